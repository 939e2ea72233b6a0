/*
 * Receives splash ad events from Java through AndroidJavaProxy and relays dismiss, show, failure
 * and click to optional Action fields. Java matches these methods by name and signature, so they
 * must stay aligned with the Java interface.
 */
using System;
using UnityEngine;

public class SplashAdListener : AndroidJavaProxy
{
    public SplashAdListener() : base("com.waterdrop.stickman.ISplashAdListener")
    {
    }
    public void onAdDismissed()
    {
        // The log also records whether a dismiss handler is attached, which shows when a dismissal
        // arrives before any handler was set.
        Debug.Log("MiAdSDK - SplashAd - invoke onAdDismissed," + (OnAdDismissed != null));
        if (OnAdDismissed != null)
        {
            OnAdDismissed();
        }
    }
    public void onAdShow()
    {
        Debug.Log("MiAdSDK - SplashAd - invoke onAdShow");
        if (OnAdShow != null)
        {
            OnAdShow();
        }
    }
    /// <summary>
    /// Message-only failures become code 0 for OnAdFailed.
    /// </summary>
    public void onAdFailed(string msg)
    {
        Debug.Log("MiAdSDK - SplashAd - invoke onAdFailed, msg:" + msg);
        if (OnAdFailed != null)
        {
            OnAdFailed(0, msg);
        }
    }
    public void onAdFailed(int code, string msg)
    {
        Debug.Log("MiAdSDK - SplashAd - invoke onAdFailed, code:" + code + ", msg:" + msg);
        if (OnAdFailed != null)
        {
            OnAdFailed(code, msg);
        }
    }
    public void onAdClick()
    {
        Debug.Log("MiAdSDK - SplashAd - invoke onAdClick");
        if (OnAdClick != null)
        {
            OnAdClick();
        }
    }
    public Action OnAdDismissed;
    public Action OnAdShow;
    public Action<int, string> OnAdFailed;
    public Action OnAdClick;
}
