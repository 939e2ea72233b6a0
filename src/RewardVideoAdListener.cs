/*
 * Receives reward video ad events from Java through AndroidJavaProxy and forwards each one to a
 * matching optional Action, logging every call. The events cover load results (success, failure),
 * playback (start, complete, error, close), landing page open and close, clicks, and the reward
 * itself. Java resolves these methods by name and argument types, so the signatures here must keep
 * matching the Java interface.
 */
using System;
using UnityEngine;

public class RewardVideoAdListener : AndroidJavaProxy
{
    public RewardVideoAdListener() : base("com.waterdrop.stickman.IRewardVideoAdListener")
    {
    }

    public void onAdSuccess()
    {
        Debug.Log("MiAdSDK - RewardVideo - invoke onAdSuccess");
        if (OnAdSuccess != null)
        {
            OnAdSuccess();
        }
    }
    /// <summary>
    /// Message-only failures are reported with code 0, so OnAdFailed receives a code and a message
    /// from both overloads.
    /// </summary>
    public void onAdFailed(string msg)
    {
        Debug.Log("MiAdSDK - RewardVideo - invoke onAdFailed");
        if (OnAdFailed != null)
        {
            OnAdFailed(0, msg);
        }
    }
    public void onAdFailed(int code, string msg)
    {
        Debug.Log("MiAdSDK - RewardVideo - invoke onAdFailed, code:" + code + ", msg:" + msg);
        if (OnAdFailed != null)
        {
            OnAdFailed(code, msg);
        }
    }
    /// <summary>
    /// The click position is only logged: OnAdClick takes no arguments and does not receive it.
    /// </summary>
    public void onAdClick(long currentPosition)
    {
        Debug.Log("MiAdSDK - RewardVideo - invoke onAdClick:" + currentPosition);
        if (OnAdClick != null)
        {
            OnAdClick();
        }
    }

    public void onVideoPlayStart()
    {
        Debug.Log("MiAdSDK - RewardVideo - invoke onVideoPlayStart");
        if (OnVideoPlayStart != null)
        {
            OnVideoPlayStart();
        }
    }
    public void onVideoPlayComplete()
    {
        Debug.Log("MiAdSDK - RewardVideo - invoke onVideoPlayComplete");
        if (OnVideoPlayComplete != null)
        {
            OnVideoPlayComplete();
        }
    }
    public void onVideoPlayError(string msg)
    {
        Debug.Log("MiAdSDK - RewardVideo - invoke onVideoPlayError");
        if (OnVideoPlayError != null)
        {
            OnVideoPlayError(msg);
        }
    }
    /// <summary>
    /// Unlike a click, the close position is forwarded to the handler.
    /// </summary>
    public void onVideoPlayClose(long currentPosition)
    {
        Debug.Log("MiAdSDK - RewardVideo - invoke onVideoPlayClose");
        if (OnVideoPlayClose != null)
        {
            OnVideoPlayClose(currentPosition);
        }
    }

    public void onLandingPageOpen()
    {
        Debug.Log("MiAdSDK - RewardVideo - invoke onLandingPageOpen");
        if (OnLandingPageOpen != null)
        {
            OnLandingPageOpen();
        }
    }
    public void onLandingPageClose()
    {
        Debug.Log("MiAdSDK - RewardVideo - invoke onLandingPageClose");
        if (OnLandingPageClose != null)
        {
            OnLandingPageClose();
        }
    }

    /// <summary>
    /// Reward data arrives as an untyped object array and is passed on as is; handlers must cast
    /// each element themselves.
    /// </summary>
    public void onReward(object[] objects)
    {
        Debug.Log("MiAdSDK - RewardVideo - invoke onReward");
        if (OnReward != null)
        {
            OnReward(objects);
        }
    }

    public Action OnAdSuccess;
    public Action<int, string> OnAdFailed;
    public Action OnAdClick;

    public Action OnVideoPlayStart;
    public Action OnVideoPlayComplete;
    public Action<string> OnVideoPlayError;
    public Action<long> OnVideoPlayClose;

    public Action OnLandingPageOpen;
    public Action OnLandingPageClose;

    public Action<object[]> OnReward;
}
