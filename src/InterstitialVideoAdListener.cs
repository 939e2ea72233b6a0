/*
 * Receives interstitial video ad events from Java as an AndroidJavaProxy and forwards each one to
 * an optional C# Action field, logging every call. Java finds these methods by name, so the
 * lower-case method names and their parameter lists must match the Java interface. If one is
 * renamed, that event no longer reaches its handler.
 */
using System;
using UnityEngine;
public class InterstitialVideoAdListener : AndroidJavaProxy
{
    public InterstitialVideoAdListener() : base("com.waterdrop.stickman.IInterstitialVideoAdListener")
    {
    }

    public void onVideoPlayComplete()
    {
        Debug.Log("MiAdSDK - InterstitialVideoAd - invoke onVideoPlayComplete");
        if (OnVideoPlayComplete != null)
        {
            OnVideoPlayComplete();
        }
    }
    public void onAdReady()
    {
        Debug.Log("MiAdSDK - InterstitialVideoAd - invoke onAdReady");
        if (OnAdReady != null)
        {
            OnAdReady();
        }
    }
    public void onAdClose()
    {
        Debug.Log("MiAdSDK - InterstitialVideoAd - invoke onAdClose");
        if (OnAdClose != null)
        {
            OnAdClose();
        }
    }
    public void onAdShow()
    {
        Debug.Log("MiAdSDK - InterstitialVideoAd - invoke onAdShow");
        if (OnAdShow != null)
        {
            OnAdShow();
        }
    }
    /// <summary>
    /// The message-only failure form reports code 0, so OnAdFailed handlers get the same (int,
    /// string) shape from both overloads.
    /// </summary>
    public void onAdFailed(string msg)
    {
        Debug.Log("MiAdSDK - InterstitialVideoAd - invoke onAdFailed");
        if (OnAdFailed != null)
        {
            OnAdFailed(0, msg);
        }
    }
    public void onAdFailed(int code, string msg)
    {
        Debug.Log("MiAdSDK - InterstitialVideoAd - invoke onAdFailed, code:" + code + ", msg:" + msg);
        if (OnAdFailed != null)
        {
            OnAdFailed(code, msg);
        }
    }
    public void onAdClick()
    {
        Debug.Log("MiAdSDK - InterstitialVideoAd - invoke onAdClick");
        if (OnAdClick != null)
        {
            OnAdClick();
        }
    }

    /// <summary>
    /// The null checks above skip unset handlers, so any of these fields may stay null.
    /// </summary>
    public Action OnVideoPlayComplete;
    public Action OnAdReady;
    public Action OnAdClose;
    public Action OnAdShow;
    public Action<int, string> OnAdFailed;
    public Action OnAdClick;
}
