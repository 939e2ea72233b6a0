/*
 * Reports app pause, resume and quit to Umeng analytics from a GameObject that is kept alive
 * across scene loads.
 */
using Umeng;
using UnityEngine;
/// <summary>
/// Umeng安卓生命周期回调。
/// </summary>
public class UmengAndroidLifeCycleCallBack : MonoBehaviour
{
    private void Awake()
    {
        // Without DontDestroyOnLoad the object would be destroyed at the next scene load, and
        // later pauses would go unreported.
        DontDestroyOnLoad(transform.gameObject);
    }

    //需要添加下面两个方法
    void OnApplicationPause(bool isPause)
    {
        if (isPause)
            Analytics.onPause();
        else
            Analytics.onResume();
    }
    void OnApplicationQuit()
    {
        Analytics.onKillProcess();
    }
}
