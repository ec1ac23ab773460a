/*
 * Bridges the game to the Android host activity for login, billing, account and Facebook features.
 * Static helpers call methods on the UnityPlayer currentActivity, and the instance methods receive
 * results back as strings. loginCallback decodes the login JSON and updates the shared static
 * login state: type, UID, token, Facebook ID and name, guest flag and login count. JniLoginCall
 * then either completes the first game login or, on later logins, sends a server request. The
 * Facebook helpers act only when the stored login type is FB_LOGIN.
 */
using UnityEngine;
using System.Collections;
using System;

public class WelvevioCallback : MonoBehaviour {

	/// <summary>
	/// Login type from the last accepted callback. It drives the guest status and every Facebook
	/// check.
	/// </summary>
	static string loginType = string.Empty;
	/// <summary>
	/// Starts as "0", which SendFuid treats as having no Facebook ID.
	/// </summary>
	public static string facebookID = "0";
	public static string facebookName = string.Empty;
	public static string accessToken;

	static int 	IsLogin	= 0;
	public static bool	IsGuest	= false;
	/// <summary>
	/// Successful logins seen so far. A value above 1 marks a re-login, which changes how
	/// loginCallback and JniLoginCall behave.
	/// </summary>
	public static int	loginCount = 0;

	public static void SetGuest(bool bFlag)
	{
		IsGuest = bFlag;
	}

	public static void SetGoogleBillingData(string _orderID, long _purchaseTime, string _productID)
	{
		Util.CustomLog("wayicallback = SetGoogleBillingData");
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		// Purchase time arrives in milliseconds and is sent in seconds: 12,345,678 ms becomes
		// 12,345.
		long subTime = _purchaseTime / 1000;
		// The fields are joined with ":" in this order: product ID, price, order ID, seconds, test
		// flag as an integer and crystal count.
		string strGoogleBillingInfoMessage = StringMng.GetInstance().SumString(_productID, ":", Purchase.m_Cristal.Money, ":", _orderID, ":", subTime, ":", (int)GameMng.bTest, ":", Purchase.m_Cristal.Cristalcount);
		currentActivity.Call("CallGoogleBilling", strGoogleBillingInfoMessage);
	}
	
	public static void SetWelvevioAccountSetting()
	{		
		Util.CustomLog("wayicallback = SetWelvevioAccountSetting");
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("accountSetting");
	}
	
	public static void CallCustomerCenter()
	{		
		Util.CustomLog("wayicallback = CallCustomerCenter");
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("customerService");
	}
	
	public static void SetWelvevioAccountReSet()
	{
		Util.CustomLog("wayicallback = SetWelvevioAccountReSet");
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("logout");
	}
	
	public static void SetWelvevioBilling()
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		string message = "&serverid=";
		message = StringMng.GetInstance().SumString(message, GameMng.ServerID, "&roleid=");
		currentActivity.Call("CallWelvevioBilling", message);
	}

	public void loginCallback( string message )
	{
		Debug.Log("wayicallback = loginCallback");
		// The native side sends JSON. Each expected key is checked before use, and a missing key
		// is only logged.
		Hashtable ht = MiniJSON.MiniJSON.JsonDecode(message) as Hashtable;
		if (ht.ContainsKey ("isLogin"))
		{
			IsLogin = int.Parse(ht["isLogin"].ToString());
			if(IsLogin == 1)
			{
				// The count is raised before the type checks. A NOT_LOGIN result undoes it below,
				// while the other early returns keep it.
				loginCount++;
				string strLoginType = string.Empty;
				if (ht.ContainsKey ("loginType"))
				{
					strLoginType = ht["loginType"].ToString();
				}
				else
				{
					Util.CustomLog("welvevio:loginType is not found");
				}

				if( strLoginType.CompareTo( "NOT_LOGIN" ) == 0 )
				{
					loginCount--;
					Title.GetInstance().SetTouchOn();
					return;
				}
				// On a re-login, a quick (guest) login is ignored and the previous account stays.
				if( loginCount > 1 && strLoginType.CompareTo( "QUICK_LOGIN" ) == 0 )
				{
					return;
				}

				loginType = strLoginType;
				if (ht.ContainsKey ("uid"))
				{
					// A re-login to the same UID stops here, so nothing is sent again.
					if ( GameMng.m_UID.CompareTo(ht["uid"].ToString()) == 0 && loginCount > 1 )
					{
						Util.CustomLog("Uid Same before Uid");
						return;
					}
					
					GameMng.m_UID = ht["uid"].ToString(); 
					//안전장치
					if( GameMng.m_UID.CompareTo(string.Empty) == 0 )
					{
						GameMng.m_UID = string.Empty;
					}
				}
				else
				{
					Util.CustomLog("welvevio:uid is not found");
				}
				// Must run after loginType is stored, because CheckGuestUser reads it.
				CheckGuestUser();
				if (ht.ContainsKey ("nAccessToken"))
				{
					accessToken = ht["nAccessToken"].ToString();	
				}
				else
				{
					Util.CustomLog("welvevio:accessToken is not found");
				}
				if (ht.ContainsKey ("facebookID"))
				{
					facebookID = ht["facebookID"].ToString();	
				}
				else
				{
					Util.CustomLog("welvevio:facebookID is not found");
				}
				if (ht.ContainsKey ("facebookName"))
				{
					facebookName = ht["facebookName"].ToString();	
				}
				else
				{
					Util.CustomLog("welvevio:facebookName is not found");
				}

				// Requires the login type, UID and guest flag set above, since JniLoginCall
				// branches on them.
				JniLoginCall();
			}
			else
			{
				Util.CustomLog("welvevio:login is fail");
			}
		}
		else
		{
			Util.CustomLog("welvevio:Fail_hash");
		}
	}

	public void SetMyfacebookID(string fuid)
	{
		facebookID = fuid;
	}

	public void CheckGuestUser()
	{
		// WELVEVIO_LOGIN and FB_LOGIN are full accounts and QUICK_LOGIN is a guest. Any other
		// value leaves IsGuest unchanged.
		if(loginType.CompareTo( "WELVEVIO_LOGIN" ) == 0 || loginType.CompareTo( "FB_LOGIN" ) == 0)
		{
			SetGuest(false);
		}
		else if(loginType.CompareTo( "QUICK_LOGIN" ) == 0)
		{
			SetGuest(true);
		}
		else
		{
			Debug.LogError("LoginType Error");
		}
		Util.CustomLog("LoginType is " + loginType);
	}
	
	/// <summary>
	/// The first login completes the game login and hides the loading indicator. Later logins send
	/// a request only for non-guests, and because the UID is parsed as an int, a non-numeric UID
	/// throws. Both paths then request the Facebook friend list.
	/// </summary>
	public void JniLoginCall()
	{
		if( loginCount > 1 )
		{
			if(IsGuest)
			{
				Util.CustomLog("JniLoginCall 1>login_Guest");
			}
			else
			{
				Util.CustomLog("JniLoginCall 1>login_NotGuest");
				CS_REQ_OFFCAILID p = new CS_REQ_OFFCAILID( int.Parse( GameMng.m_UID ) );
				ConnectMng.GetInstance().SendPacket( p, new string[] { "SC_REQ_OFFCAILID" } );
			}
		}
		else
		{
			Util.CustomLog("JniLoginCall 1==login");
			GameMng.LogIn();
			Title.GetInstance().ShowLoadingIndicator(false);
			Util.CustomLog("Welvevio Login call Success1");
		}
		Util.CustomLog("Facebook ID = " + facebookID);
		Util.CustomLog("Facebook Name = " + facebookName);
		GetFacebookList();
	}

	void InvalidChangeMessage()
	{
		// Logs the account out through the activity before showing message 1904.
		SetWelvevioAccountReSet();
		SceneMng.GetInstance().ShowMessageBox( StringMng.GetInstance().Get(1904) );
	}

	void GetFacebookList()
	{
		if( loginType.CompareTo( "FB_LOGIN" ) == 0 )
		{
			Util.CustomLog("wayicallback = requestFriends_U-FacebookUser");
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("requestFriends");		
		}
		else
		{
			Util.CustomLog("wayicallback = requestFriends_U-NotFacebookUser");
		}
	}
	/// <summary>
	/// Receives the friend IDs as a JSON string and passes it to FacebookMng without parsing it.
	/// </summary>
	public void callbackFacebookList(string jsonObj)
	{
		Util.CustomLog("callbackFacebookList");
		//jsonObj_type; String jsonObj 친구의 FUID들을 알려줌. 
		FacebookMng.GetInstance().AddFriend(jsonObj);
	}
	public void callbackFacebookInfo(string _facebookid)
	{
		facebookID = _facebookid;
	}

	public void callbackFacebookName(string _facebookname)
	{
		facebookName = _facebookname;
	}

	public static bool IsFacebookUser()
	{
		if(loginType.CompareTo( "FB_LOGIN" ) == 0)
		{
			return true;	
		}
		return false;
	}

	/// <summary>
	/// Does nothing unless the login type is FB_LOGIN.
	/// </summary>
	public static void ShowFacebookInvite()
	{
		if( false == IsFacebookUser() )
		{
			return;
		}
		Util.CustomLog("wayicallback = ShowFacebookInvite");
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("inviteFriends", "UIMASTER", "YOUR_FACEBOOK_INVITATION_ID");
	}

	public static void ShowFacebookBrag( long FUID )
	{
		//자랑하기 : requestBrag(fuid, gameName:String)  자신의 일을 알림으로 띄움
		//fb 로그인 유저 체크.
		if( false == IsFacebookUser() )
		{
			return;
		}
		Util.CustomLog("wayicallback = ShowFacebookBrag");
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("requestBrag", FUID.ToString(), "TowerOfOdin");
	}

	public void TestXcode( string msg )
	{
		Util.CustomLog("!!!!!!!!!!!!" + msg);
	}
	
	public static void SendFuid()
	{
		// Sends only for Facebook logins whose stored ID sorts after the default "0". The ID must
		// parse as a long.
		if(IsFacebookUser() && facebookID.CompareTo("0") == 1)
		{
			Debug.Log("newFacebook_SendFuid2_" + facebookID);
			CS_UPDATE_FUID p = new CS_UPDATE_FUID( long.Parse( facebookID ) );
			SendJSon.Instance.SendData( TOOSocket.GetInstance().Sock, p._ht );
		}
	}
}
