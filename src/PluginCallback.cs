/*
 * Receives exit and verification results from Java and forwards them to Action fields that MiSDK
 * fills in before each request. Java calls these methods by name, so their names and parameter
 * types must stay in step with the Java interface.
 */
using System;
using UnityEngine;
/// <summary>
/// 用于接收所有的回调事件的类,由java调用的函数都为小写字母开头
/// </summary>
public class PluginCallback : AndroidJavaProxy
{
    public PluginCallback() : base("com.waterdrop.stickman.PluginCallback")
    {

    }

    public void onExit()
    {
        Debug.Log("调用onExit");
        if (OnExit != null)
        {
            OnExit();
        }
    }
    public void onVerifiedSuccess(string resultMsg)
    {
        Debug.Log("调用onVerifiedSuccess");
        if (OnVerifiedSuccess != null)
        {
            OnVerifiedSuccess(resultMsg);
        }
    }
    /// <summary>
    /// The message comes first and the code second, matching the Action&lt;string, int&gt; order
    /// that MiSDK.Verify takes.
    /// </summary>
    public void onVerifiedFailed(string resultMsg, int resultCode)
    {
        Debug.Log("调用onVerifiedFailed");
        if (OnVerifiedFailed != null)
        {
            OnVerifiedFailed(resultMsg, resultCode);
        }
    }

    public Action OnExit;
    public Action<string> OnVerifiedSuccess;
    public Action<string, int> OnVerifiedFailed;
}
