/*
 * Keeps a GameObject across scene loads and forwards pause, resume and quit to Umeng Analytics.
 */
using Umeng;
using UnityEngine;

/// <summary>
/// 友盟统计
/// </summary>
public class UmengManager : MonoBehaviour
{
	private void Awake()
	{
		DontDestroyOnLoad(transform.gameObject);
	}

	/// <summary>
	/// When isPause is true the app is going to the background; when it is false the app has
	/// returned.
	/// </summary>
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
