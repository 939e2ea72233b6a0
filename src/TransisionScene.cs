using UnityEngine;

/// <summary>
/// Marks the scene transition effect, hidden when a round ends.
/// </summary>
public class TransisionScene : MonoBehaviour
{
}
