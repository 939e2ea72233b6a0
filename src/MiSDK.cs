/*
 * Static bridge to a Java helper. Init hands the shared PluginCallback to Java, and Exit and
 * Verify store the caller's handlers on that same instance before asking Java to act. Init
 * therefore has to run first, and each later call replaces the handlers set by the one before.
 */
using UnityEngine;
using System;
public class MiSDK
{
	private static AndroidJavaClass ajc = new AndroidJavaClass ("com.waterdrop.stickman.GameCenterHelper");

	private static PluginCallback pcb = new PluginCallback ();

	/// <summary>
	/// SDK初始化
	/// </summary>
	public static void Init ()
	{
		ajc.CallStatic ("setPluginCallback", pcb);
	}

	/// <summary>
	/// 小米退出接口
	/// </summary>
	public static void Exit (Action OnExit)
	{
		pcb.OnExit = OnExit;
		ajc.CallStatic ("exit");
	}

	/// <summary>
	/// 小米防沉迷接口
	/// </summary>
	public static void Verify (Action<string> OnVerifiedSuccess, Action<string, int> OnVerifiedFailed)
	{
		pcb.OnVerifiedSuccess = OnVerifiedSuccess;
		pcb.OnVerifiedFailed = OnVerifiedFailed;
		ajc.CallStatic ("verify");
	}
	/// <summary>
	/// 休闲专题跳转
	/// </summary>
	public static void Jump ()
	{
		ajc.CallStatic ("jumpLeisureSubject");
	}
}
