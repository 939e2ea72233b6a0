/*
 * Static C# front for the interstitial and reward video ads of a Java class on Android, reached
 * through one shared AndroidJavaClass. Each Init call passes an ad id together with a shared
 * listener proxy, and the Load and Show calls that follow take no arguments. Ad events come back
 * through those listener objects rather than through return values, so callers attach handlers to
 * InstersAd or RewardAd.
 */
using UnityEngine;
public class AlnovikAdSDK
{
	private static AndroidJavaClass ajc = new AndroidJavaClass("com.waterdrop.stickman.AdSdk");
    /// <summary>
    /// Shared proxy handed to Java by InitInterstitialVideoAd; assign its Action fields to react to
    /// interstitial events, since the Load and Show calls return nothing.
    /// </summary>
    public static InterstitialVideoAdListener InstersAd = new InterstitialVideoAdListener();
    public static RewardVideoAdListener RewardAd = new RewardVideoAdListener();
    public static SplashAdListener SplashAd = new SplashAdListener();
    /// <summary>
    /// 插屏视频广告
    /// </summary>
    public static void InitInterstitialVideoAd(string adId)
    {
        Debug.Log("AlnovikAdSDK - InitInterstitialVideoAd");
        // The adId and the listener go over together, so handlers set on InstersAd are the ones
        // Java calls back into.
        ajc.CallStatic("initInterstitialVideoAd", new object[] { adId, InstersAd });

    }
    public static void LoadInterstitialVideoAd()
    {
        Debug.Log("AlnovikAdSDK - LoadInterstitialVideoAd");
        ajc.CallStatic("loadInterstitialVideoAd");
    }
    public static void ShowInterstitialVideoAd()
    {
        Debug.Log("AlnovikAdSDK - ShowInterstitialVideoAd");
        ajc.CallStatic("showInterstitialVideoAd");
    }

    /// <summary>
    /// 激励视频广告
    /// </summary>
    public static void InitRewardVideoAd(string adId)
    {
        Debug.Log("AlnovikAdSDK - InitRewardVideoAd");
        // Same pattern as the interstitial init: RewardAd is the object whose Action fields
        // receive every reward video event.
        ajc.CallStatic("initRewardVideoAd", new object[] { adId, RewardAd });
    }
    public static void LoadRewardVideoAd()
    {
        Debug.Log("AlnovikAdSDK - LoadRewardVideoAd");
        ajc.CallStatic("loadRewardVideoAd");
    }
    public static void ShowRewardVideoAd()
    {
        Debug.Log("AlnovikAdSDK - ShowRewardVideoAd");
        ajc.CallStatic("showRewardVideoAd");
    }
    public static bool IsRewardVideoAdLoaded()
    {
        // Asks Java synchronously and logs the answer before returning it, so a caller can check
        // it before calling ShowRewardVideoAd.
        var ret = ajc.CallStatic<bool>("isRewardVideoAdLoaded");
        Debug.Log("AlnovikAdSDK - IsRewardVideoAdLoaded:" + ret.ToString());
        return ret;
    }
    public static void InitSplashAd(string adId)
    {
        Debug.Log("AlnovikAdSDK - InitSplashAd");
    }
    public static void DestroySplashAd()
    {
        Debug.Log("AlnovikAdSDK - DestroySplashAd");
    }
}
