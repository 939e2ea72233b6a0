using UnityEngine;

/// <summary>
/// A fighter's health bar ("Barre vert Gauche" or "Barre vert Droite").
/// </summary>
public class barre : MonoBehaviour
{
    public float Hp = 100f;
}
