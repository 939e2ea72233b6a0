/*
 * Holds per-player inspector settings: control type, movement speed and skin color.
 */
using UnityEngine;

public class PlayerProperty : MonoBehaviour {
    public Duel.CtrlType ctrlType;
    public float speed;
    public Color skinColor;
}
