// Stand-in for the Korean store billing plug-ins (SK T store, KT olleh IAP, LG U+ IAP): nothing is ever paid, so every purchase answers its callback with a failure; there is no way to make one succeed.
using System;
using UnityEngine;

/// <summary>
/// SK T store: a purchase reports to onError (T store's failure callback).
/// </summary>
public class AndroidTstore
{
	public static void Purchase(string appId, string productId, string tid, string bpInfo, Action<string> onSuccess, Action<string> onError)
	{
		Debug.Log("AndroidTstore: purchase " + productId);
		if (onError != null)
		{
			onError("{\"method\":\"request_purchase\",\"result\":{\"code\":\"9999\",\"message\":\"No T store here: purchase not paid\"}}");
		}
	}

	/// <summary>
	/// Closes the store session.
	/// </summary>
	public static void Exit()
	{
	}
}

/// <summary>
/// KT olleh IAP: the callback given to Init gets every purchase result.
/// </summary>
public class AndroidOllehIAP
{
	static Action<string> s_callback;

	public static void Init(Action<string> callback)
	{
		s_callback = callback;
	}

	public static void Purchase(string appId, string productId)
	{
		Debug.Log("AndroidOllehIAP: purchase " + productId);
		if (s_callback == null)
		{
			Debug.LogError("AndroidOllehIAP: Purchase before Init");
			return;
		}
		s_callback("{\"Result\":\"0\",\"Code\":\"No olleh store here: purchase not paid\",\"ItemId\":\"" + productId + "\"}");
	}
}

/// <summary>
/// LG U+ IAP: the callback given to Init gets every purchase result.
/// </summary>
public class AndroidLGUIAP
{
	static Action<string> s_callback;

	public static void Init(Action<string> callback, string appId)
	{
		s_callback = callback;
	}

	public static void Purchase(string appId, string productId)
	{
		Debug.Log("AndroidLGUIAP: purchase " + productId);
		if (s_callback == null)
		{
			Debug.LogError("AndroidLGUIAP: Purchase before Init");
			return;
		}
		s_callback("{\"Result\":\"0\",\"ItemId\":\"" + productId + "\"}");
	}
}
