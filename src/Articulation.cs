using UnityEngine;

/// <summary>
/// Marks a fighter's limb whose sprite takes the suit's skin colour.
/// </summary>
public class Articulation : MonoBehaviour
{
}
