using UnityEngine;

/// <summary>
/// Marks a weapon's hitting part, removed when its fighter dies.
/// </summary>
public class CollisionWeapon : MonoBehaviour
{
}
