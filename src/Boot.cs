using UnityEngine;

/// <summary>
/// Marks a foot that kills on contact like a weapon.
/// </summary>
public class Boot : MonoBehaviour
{
}
