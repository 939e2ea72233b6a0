/*
 * Keeps a single persistent component that checks once a minute whether a stored timestamp has
 * expired and, if so, fetches a notice from a remote service. The timestamp lives in PlayerPrefs
 * under timer.24h. The fetched text and a new-notice flag are written to notice.text and
 * notice.new for other code to read. Awake enforces one instance across scenes, Start schedules
 * updateMin, and check24H starts the request coroutine.
 */
using Common;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class LocalTimerManager : MonoBehaviour
{

    private static LocalTimerManager instance;
    public static LocalTimerManager Instance { get { return instance; } }
    private void Awake()
    {
        if (instance != null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

	private void Start()
	{
        // Runs updateMin immediately and then every 60 seconds, calling it by method name.
        InvokeRepeating("updateMin", 0, 60);
	}

	private void updateMin()
	{
        check24H();
	}

    private void check24H()
    {
        string str = PlayerPrefs.GetString("timer.24h");
        DateTime dt;
        if (string.IsNullOrEmpty(str))
        {
            dt = System.DateTime.Now;
            PlayerPrefs.SetString("timer.24h", dt.ToString("yyyyMMddHH:mm:ss"));
            StartCoroutine(startGetNotice());
        }
        else
        {
            dt = DateUtil.ParseTime(str);
            var timeRemain = Common.DateUtil.CountTimeRemain(dt, System.DateTime.Now, new DateUtil.TimeRemain(1, 0, 0, 0));
            // Only an elapsed window, as reported by CountTimeRemain, resets the stamp and
            // triggers a refetch.
            if (timeRemain.isZero())
            {
                dt = System.DateTime.Now;
                PlayerPrefs.SetString("timer.24h", dt.ToString("yyyyMMddHH:mm:ss"));
                StartCoroutine(startGetNotice());
            }
        }
    }
    IEnumerator startGetNotice()
    {
        yield return getFromRemote();
    }

    IEnumerator getFromRemote()
    {
        var url = String.Format("https://cs.sdk.notice.example/api/v1/fetch");
        var form = new System.Collections.Generic.Dictionary<string, string>();
        form.Add("pkg_name", Global.PKG_NAME);
        form.Add("ver_code", Global.VER_CODE.ToString());
        form.Add("ver_name", Global.VER_NAME);
        form.Add("os", "android");
        form.Add("bucket", "notice");

        using var www = UnityWebRequest.Post(url, form);
        www.timeout = 10;
        yield return www.SendWebRequest();
        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(NoticeClient.LOG_PREFIX + String.Format("Failed to retrieve data from game config {0} {1}", www.responseCode, www.error));
            // On a network or HTTP error, any earlier notice is cleared and flagged as not new.
            PlayerPrefs.SetString("notice.text", "");
            PlayerPrefs.SetInt("notice.new", 0);
            yield break;
        }

        try
        {
            // An empty body is routed into the catch so that it is logged, leaving the stored
            // notice untouched.
            if (string.IsNullOrEmpty(www.downloadHandler.text))
            {
                throw new Exception("JSON Empty");
            }

            Debug.Log(NoticeClient.LOG_PREFIX + String.Format("get config from remote: {0}", www.downloadHandler.text));
            var gameConfig = JsonUtility.FromJson<NoticeConfig>(www.downloadHandler.text);
            PlayerPrefs.SetInt("notice.new", 1);
            PlayerPrefs.SetString("notice.text", gameConfig.notice);
        }
        catch (Exception e)
        {
            Debug.Log(NoticeClient.LOG_PREFIX + e.ToString());
            yield break;
        }
    }
}
