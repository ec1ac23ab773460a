/*
 * Passes a notification request to the Android activity Unity is running in. Init must run first:
 * it caches the activity in static fields, and RegisterNotification returns early with a log line
 * while that cache is empty.
 */
using UnityEngine;

public class NotificationMng : MonoBehaviour
{
	#region singleton
	
	private static NotificationMng instance;
	
	public static NotificationMng GetInstance()
	{
		if(!instance)
		{
			instance = FindObjectOfType(typeof (NotificationMng)) as NotificationMng;
			if (!instance)
			{
				Debug.LogError ("There needs to be one active NotificationMng script on a GameObject in your scene.");
			}
		}
		return instance;
	}
	#endregion
	
	private static AndroidJavaObject _activity;
	private static AndroidJavaClass jc;
	
	public void Init()
	{
		jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		_activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
	}
	
	public void RegisterNotification(string ticker ,  string title, string message, long time)
	{
		if(null == _activity) 
		{
			Util.CustomLog("RegisterNotification : _activity == null");
			return;
		}
		Util.CustomLog("RegisterNotification : " + ticker);
		// Calls a Java method named RegisterNotification on the cached activity, passing the four
		// arguments in this order, with time as a long.
		_activity.Call("RegisterNotification", new object[]{ticker , title, message, time});
	}
}
