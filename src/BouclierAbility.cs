using UnityEngine;

/// <summary>
/// The shield ability; sizeMax is the size the shield grows to.
/// </summary>
public class BouclierAbility : MonoBehaviour
{
    public float sizeMax = 6f;
}
