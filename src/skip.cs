using UnityEngine;

/// <summary>
/// Both lifecycle methods are empty, so attaching this component does nothing per frame.
/// </summary>
public class skip : MonoBehaviour
{
	/// <summary>
	/// Static and shared by every caller; readonly fixes only the array reference, so any code can
	/// still overwrite its characters.
	/// </summary>
	public static readonly char[] c = new char[] {'K','E','Y','_','H','E','R','E'}; 

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
