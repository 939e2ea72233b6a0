/*
 * Wraps Unity's Debug logging and adds a prefix to every message. For example, Log("Ads", "ready")
 * prints "WaterLogger - Ads - ready".
 */
using UnityEngine;

namespace Common {
public class WaterLogger
{
    private static readonly string TAG = "WaterLogger";
    public static void Log(string tag, string msg)
    {
        Debug.Log(string.Format("{0} - {1} - {2}", TAG, tag, msg));
    }

    public static void Log(string msg)
    {
        Debug.Log(string.Format("{0} - {1}", TAG, msg));
    }

    public static void LogWarning(string tag, string msg)
    {
        Debug.LogWarning(string.Format("{0} - {1} - {2}", TAG, tag, msg));
    }

    public static void LogWarning(string msg)
    {
        Debug.LogWarning(string.Format("{0} - {1}", TAG, msg));
    }
}
}
