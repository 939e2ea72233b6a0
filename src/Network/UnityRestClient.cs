/*
 * Fetches the game config from a remote endpoint on a GameObject that persists across scenes,
 * parses it into WaterConfig.config and raises onRemoteDataChanged on success. initConfig starts
 * startGetConfig, which marks a fetch as running around getFromRemote. A failed request other than
 * 404 schedules Retry, which waits with exponential backoff, lets any running fetch finish, then
 * starts a new one.
 */
using System.Collections;
using System.Collections.Generic;
using Config;
using UnityEngine;
using UnityEngine.Networking;

namespace Network
{
    public class UnityRestClient : MonoBehaviour
    {
        public delegate void RemoteDataChangedEventHandler(object sender, System.EventArgs e);

        public event RemoteDataChangedEventHandler onRemoteDataChanged;

        private void Awake()
        {
            // DontDestroyOnLoad keeps the client and its coroutines alive across scene loads.
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// False after a network-level error; an HTTP error means the server answered, so the flag
        /// is set true in that case.
        /// </summary>
        public bool hasInternet { get; set; }

        public static UnityRestClient createGameObject()
        {
            return new GameObject("UnityRestClient").AddComponent<UnityRestClient>();
        }

        public void initConfig()
        {
            StartCoroutine(startGetConfig());
        }

        private IEnumerator startGetConfig()
        {
            // retreiveInfo lets Retry wait out a fetch that is already running before it starts
            // another.
            retreiveInfo = true;

            yield return getFromRemote();

            retreiveInfo = false;
        }

        private IEnumerator getFromRemote()
        {
            var url = string.Format("https://game.sdk.example/api/v1/getConfig");
            var from = new Dictionary<string, string>();
            // The request posts the package name, version code, version name and a fixed "android"
            // os as form fields.
            from.Add("pkg_name", Global.PKG_NAME);
            from.Add("ver_code", Global.VER_CODE.ToString());
            from.Add("ver_name", Global.VER_NAME);
            from.Add("os", "android");
            using var www = UnityWebRequest.Post(url, from);
            // UnityWebRequest.timeout is in seconds.
            www.timeout = 10;
            yield return www.SendWebRequest();
            if (www.isNetworkError || www.isHttpError)
            {
                hasInternet = !www.isNetworkError;
                Debug.Log("WaterLogger - UnityRestClient - " +
                          string.Format("Failed to retrieve data from game config {0} {1}", www.responseCode, www.error));
                // A 404 is treated as final and is not retried.
                if (www.responseCode != 404) StartCoroutine(Retry());
                yield break;
            }

            // A success resets the backoff, so later failures start again from the shortest delay.
            retries = 1;
            hasInternet = true;
            try
            {
                // An empty body or a parse failure sets config to null and skips the change event.
                if (string.IsNullOrEmpty(www.downloadHandler.text)) throw new System.Exception("JSON Empty");
                Debug.Log("WaterLogger - UnityRestClient - " + string.Format("get config from remote: {0}", www.downloadHandler.text));
                WaterConfig.getInstance().config = JsonUtility.FromJson<ConfigData>(www.downloadHandler.text);
            }
            catch (System.Exception e)
            {
                Debug.Log("WaterLogger - UnityRestClient - " + e.ToString());
                WaterConfig.getInstance().config = null;
                yield break;
            }

            if (onRemoteDataChanged != null) onRemoteDataChanged(this, null);
        }

        private IEnumerator Retry()
        {
            if (retries > 10) yield break;
            // The delay doubles with each attempt: retries 1 waits 2^1*100 = 200 ms, 2 waits 400
            // ms, and retries 10 waits 102.4 s. Above 10 no further attempt is made.
            var waitingTime = Mathf.Pow(2, retries) * 100;
            retries++;
            yield return new WaitForSeconds(waitingTime * .001f);
            yield return WaitFinishRetreivingInfo();
            StartCoroutine(startGetConfig());
        }

        private IEnumerator WaitFinishRetreivingInfo()
        {
            while (retreiveInfo) yield return null;
        }

        private int retries = 1;
        private bool retreiveInfo;
    }
}
