/*
 * Declares an empty MonoBehaviour; attaching it adds no behavior.
 */
using UnityEngine;


namespace Ad
{
    public class AdManagerTopOnNew : MonoBehaviour
    {
        
    }
}
