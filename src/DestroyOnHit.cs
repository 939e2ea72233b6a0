using UnityEngine;

/// <summary>
/// Defines only an empty Start, so it adds no behaviour of its own.
/// </summary>
public class DestroyOnHit : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
    }

}
