using UnityEngine;

/// <summary>
/// Marks a fighter's leg.
/// </summary>
public class Jambe : MonoBehaviour
{
}
