/*
 * Registers an empty static hook that Unity runs once after the first scene loads.
 */
using UnityEngine;


public class Start : MonoBehaviour
{
    #region Debug方法
    [RuntimeInitializeOnLoadMethod]
    static void Initialize()
    {
    }
    #endregion
}
