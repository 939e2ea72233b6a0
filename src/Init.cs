/*
 * Runs the startup scene. It disables logging, sets up the splash and announcement, and computes a
 * hash of a streaming-assets config file. It then keeps the localization object alive and loads
 * the Menu scene two seconds later. The config helpers chain together: configFilePath builds a
 * platform path, getImgPath reads the file and strips whitespace, and getImgName turns the bytes
 * into an MD5 hex string.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Networking;
using System;
using System.Security.Cryptography;

using System.IO;
using System.Text.RegularExpressions;
public class Init : MonoBehaviour
{
    [SerializeField] private Image splashIcon;
    [SerializeField] private Image secondSplash;

    [SerializeField] private GameObject announcement;//广告
    [SerializeField] private GameObject screenImg;//广告取屏幕
    [SerializeField] private Sprite[] icons;
    [SerializeField] private Camera mainCamera;
    private RectTransform splashRtf;
    private void Awake()
    {
        splashRtf = splashIcon.transform as RectTransform;
    }

    private void OnHideUnity(bool isGameShown)
    {
        // Freezes scaled time while the game is hidden and restores normal speed when it is shown
        // again.
        if (!isGameShown)
        {
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
        }
    }
    

    private void Start()
    {
        // With the logger disabled, none of the Debug.Log or LogError calls below produce output.
        Debug.unityLogger.logEnabled = false;
        Debug.Log("初始化游戏");
        
        // The icons array needs at least two sprites.
        splashIcon.sprite = icons[1];
        announcement.SetActive(true);
        splashRtf.anchoredPosition = new Vector2(0, 90);
        getImgPath(configFilePath("hippo-ads-config.json"));

        GameObject lean = GameObject.Find("LeanLocalization");
        if (lean != null) {
            // Keeps the localization object alive across the Menu scene load.
            DontDestroyOnLoad (lean);
        }
        


        // Invoke uses scaled time, so the Menu load is delayed while timeScale is 0.
        Invoke("Go", 2);
    }
    

    private void showSecondSplash()
    {
            
        // Waits 0.8 s, fades the splash icon's alpha to 0 over 1 s, then turns on the second
        // splash.
        Sequence sequence = DOTween.Sequence();
        sequence.SetDelay(0.8f);
        sequence.Append(DOTweenModuleUI.DOFade(splashIcon, 0, 1));
        sequence.AppendCallback(() => { secondSplash.gameObject.SetActive(true); });

    }

    private void AyncGo()
    {
    }

    private void Go()
    {

        SceneManager.LoadScene("Menu");
        
    }
    #region 更新图片
    private void updateSplash()
    {
        Application.Quit();
    }

    // 获取图片名称
    private string getImgName(Byte[] bytedata)
    {
        try
        {
            // An MD5 digest is 16 bytes, and each byte becomes two lowercase hex digits, giving a
            // 32-character string. If hashing throws, the method returns an empty string.
            byte[] hashByteArray = new MD5CryptoServiceProvider().ComputeHash(bytedata);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < hashByteArray.Length; i++)
            {
                sb.Append(hashByteArray[i].ToString("x2"));
            }
            return sb.ToString();
        }
        catch (Exception e)
        {
            return string.Empty;
        }
    }

    // 获取文件config路径
	private string configFilePath(string configFileName){
        string filePath;
        // On iOS the file sits in a Raw subfolder. On Android the path is a jar:file URL into the
        // APK's assets folder, which File APIs cannot open.
        if (Application.platform == RuntimePlatform.IPhonePlayer){
            filePath = System.IO.Path.Combine(Application.streamingAssetsPath + "/Raw", configFileName);
        } else if (Application.platform == RuntimePlatform.Android){
            filePath = System.IO.Path.Combine("jar:file://" + Application.dataPath + "!assets/", configFileName);
        } else {
			filePath = System.IO.Path.Combine(Application.streamingAssetsPath, configFileName);
		}
		return filePath;
    }

    // 读取json/config基本文件
    private string getImgPath(string filePath){

        #region 如果不存在
        // The existence check is skipped on Android because the path there is a URL, not a file
        // path.
        if (Application.platform != RuntimePlatform.Android && !File.Exists(filePath))
        {
            Debug.LogError("[GameConfigManager] Error! Could not find file path: " + filePath);
            return "";
        }
        #endregion

        #region 读取文件转为string
        string jsonData = "";
        if (Application.platform == RuntimePlatform.Android)
        {
            WWW reader = new WWW(filePath);
            // Polls until the request finishes so the method can return synchronously.
            while (!reader.isDone) { }
            jsonData = reader.text;
        }
        else
        {
            jsonData = File.ReadAllText(filePath);
        }
        #endregion

        #region 拿到配置文件
        // A missing or empty file returns an empty string instead of a hash.
        if (jsonData == null || "" == jsonData)
        {
            Debug.LogError("[GameConfigManager] Error! File is empty, path: " + filePath);
            return "";
        }
        #endregion

        #region 处理文件格式
        // All whitespace is removed before hashing, so files that differ only in spacing or line
        // breaks produce the same hash.
        try
        {
            //去除文件中的空格
            string resultStr = Regex.Replace(jsonData, @"\s", "");
            //获取md5值
            string md5Ret = getImgName(System.Text.Encoding.UTF8.GetBytes(resultStr));
            return md5Ret;
        }
        catch (Exception e)
        {
            Debug.LogError("[GameConfigManager] Error! convert json object cause exception. message: " + e.Message);
            return "";
        }
        #endregion
    }
    #endregion
}
