using UnityEngine;

/// <summary>
/// Marks a fighter's sprite that the skin colour applies to.
/// </summary>
public class skinad : MonoBehaviour
{
}
