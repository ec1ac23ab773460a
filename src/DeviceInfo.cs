/*
 * Requests device details from the current Android activity through Java calls that return
 * nothing. The values are stored into the static fields when the matching Android* methods are
 * called, each with one string. A field stays null until its method runs. RegistrationId is not
 * requested by GetDeviceInpo and is set only through AndroidRegistrationId.
 */
using UnityEngine;

public class DeviceInfo : MonoBehaviour
{
	public static string PhoneNumber   		= null;
	public static string PhoneSimOperatorNumber = null;
	public static string PhoneModelName		= null;
	public static string PhoneFirmwareVersion	= null;
	public static string PhoneOSVersion			= null;
	public static string RegistrationId		= null;
	
	public static AndroidJavaObject  			activity;		// Android  
		
	static DeviceInfo instance;
	
	public static DeviceInfo GetInstance()
	{
		if(!instance) {
			instance = FindObjectOfType(typeof(DeviceInfo)) as DeviceInfo;
			if (!instance) 
				Debug.LogError ("There needs to be one active DeviceInfo script on a GameObject in your scene.");
		}
		return instance;
	}
	
	void Start ()
	{
		GetDeviceInpo();
	}
	
	public void GetDeviceInpo()
	{
		// The running activity is read from Unity's UnityPlayer.currentActivity static field. This
		// needs the Android player.
		AndroidJavaClass  jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); 
		// Return values are not used. Results are expected through the Android* methods below.
		jo.Call("GetPhoneNumber", new object[0]);
		jo.Call("GetSimOperatorName", new object[0]);
		jo.Call("GetModelName", new object[0]);
		jo.Call("GetFirmwareVersion", new object[0]);
		jo.Call("GeOSVersion", new object[0]);
	}
	
	public void AndroidPhoneNum (string arg)
	{
		Util.CustomLog("DeviceInfo.AndroidPhoneNum" + arg);
		PhoneNumber = arg;
	}
	
	public void AndroidPhoneSimOperationName (string arg)
	{
		Util.CustomLog("DeviceInfo.AndroidPhoneSimOperationName" + arg);
		PhoneSimOperatorNumber = arg;
	}
	
	public void AndroidPhoneModelName (string arg)
	{
		Util.CustomLog("DeviceInfo.AndroidPhoneModelName" + arg);
		PhoneModelName = arg;
	}
	
	public void AndroidPhoneFirmwareVersion (string arg)
	{
		Util.CustomLog("DeviceInfo.AndroidPhoneFirmwareVersion" + arg);
		PhoneFirmwareVersion = arg;
	}
	
	public void AndroidPhoneOSVersion (string arg)
	{
		Util.CustomLog("DeviceInfo.AndroidPhoneOSVersion" + arg);
		PhoneOSVersion = arg;
	}
	public void AndroidRegistrationId (string arg)
	{
		Debug.Log("DeviceInfo.AndroidRegistrationId" + arg);
		RegistrationId = arg;
	}
	
	void Update () 
	{
	}
}
