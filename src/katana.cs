using UnityEngine;

/// <summary>
/// The katana weapon; its skill fires once Cooldown reaches 100.
/// </summary>
public class katana : MonoBehaviour
{
    public float Cooldown;
}
