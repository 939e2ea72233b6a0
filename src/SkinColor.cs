using UnityEngine;

/// <summary>
/// Has no behaviour of its own; ActionCtrl.init applies the skin tint.
/// </summary>
public class SkinColor : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
