/*
 * Keeps a table of Facebook friends keyed by Facebook user id and fills it in two stages.
 * AddFriend loads names and the app-user flag from a JSON array. SetFaceBookFriendInpo then copies
 * game data from server hashtables onto matching entries and starts picture downloads.
 * ReqFacebookFriendInfo sends the ids of app users to the server. The remaining methods look
 * entries up by id or, by scanning the whole table, by PlayerKey; GetInstance finds the single
 * scene instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;

public class FacebookMng : MonoBehaviour {
	/// <summary>
	/// Cached by GetInstance after the first scene search.
	/// </summary>
	private static FacebookMng instance;

	/// <summary>
	/// One friend record, filled by AddFriend (name, app-user flag) and later by
	/// SetFaceBookFriendInpo (game fields).
	/// </summary>
	public class FacebookInfo
	{
		public string strName = string.Empty;
		/// <summary>
		/// Stays 0 until SetFaceBookFriendInpo matches this friend's id.
		/// </summary>
		public long FUID = 0;
		public bool bisAppUser = false;
		public Texture2D image = null;
		public int PlayerKey = 0;
		public int Level = 0;
		public bool bisRequested = false;
		public bool bisGameFriend = false;
		public string strCharName = null;
		public int heroHandle = 0;
		public int heroID = 0;
	}

	//Debug
	private Texture2D test;
	private Texture2D test2;

	Dictionary<long, FacebookInfo> m_facebookList = new Dictionary<long, FacebookInfo>();
	/// <summary>
	/// Scratch list that ReqFacebookFriendInfo clears and refills before each send.
	/// </summary>
	ArrayList	m_facebookArray = new ArrayList();
	/// <summary>
	/// Returned by GetFriendNameforPlayerKey when no entry has the given PlayerKey.
	/// </summary>
	public string notFoundTag = "@!_NOT_FOUND_@!";
	/// <summary>
	/// Graph API picture address template; {0} is replaced by the user id.
	/// </summary>
	string graphUrl = "http://graph.facebook.com/{0}/picture?type=large";
	/// <summary>
	/// SendFacebookHello takes no argument, so OnHello stores the chosen friend's id here.
	/// </summary>
	long HelloKey;
	
	public static FacebookMng GetInstance()
	{
		// Unity's object test is true for null or a destroyed instance, so the scene is searched
		// again; if none is found, the error is logged and null is returned.
		if(!instance)
		{
			instance = FindObjectOfType(typeof(FacebookMng)) as FacebookMng;
			if (!instance)
			{
				Debug.LogError ("There needs to be one active FacebookMng script on a GameObject in your scene.");
			}
		}

		return instance;
	}
	
	public void AddFriend(string jsonObj)
	{
		// Each element must have "uid", "name" and "is_app_user"; a missing field or an id that is
		// not a number throws.
		JsonData jsonArr = JsonMapper.ToObject(jsonObj);
		for(int i = 0; i < jsonArr.Count; ++i)
		{
			FacebookInfo info = new FacebookInfo();
			long key = long.Parse(jsonArr[i]["uid"].ToString());
			info.strName = jsonArr[i]["name"].ToString();

			string appUser = jsonArr[i]["is_app_user"].ToString();
			// Only the exact text "True" marks an app user; any other text leaves the flag false.
			if(appUser.CompareTo("True") == 0)
			{
				info.bisAppUser = true;
			}
			else
			{
				info.bisAppUser = false;
			}

			// Dictionary.Add throws on a repeated uid, so loading the same friends twice without
			// clearing fails partway through.
			m_facebookList.Add(key, info);
			Debug.Log("facebookFriend" +key+"-"+info.strName+"-"+appUser);
		}
	}

	// Use this for initialization
	void Start () 
	{

	}

	void TestAddFriend(string name, long fUID, bool bGameUser, int playerKey, int level, bool brequested)
	{
		FacebookInfo info = new FacebookInfo();
		info.strName = name;
		info.bisAppUser = bGameUser;
		info.PlayerKey = playerKey;
		info.Level = level;
		info.bisRequested = brequested;

		// The picture arrives later through the coroutine, so image stays null until the download
		// finishes.
		StartCoroutine(GetFacebookProfilePicture(info,fUID));

		m_facebookList.Add(fUID,info);
	}

	public void GetFriendImage()
	{
		foreach(KeyValuePair<long,FacebookInfo> info in m_facebookList)
		{
			// Only app users already matched by the server (nonzero PlayerKey) get pictures.
			if(info.Value.bisAppUser && info.Value.PlayerKey != 0)
			{
				StartCoroutine(GetFacebookProfilePicture(info.Value,info.Key));
			}
		}
	}

	private IEnumerator GetFacebookProfilePicture(FacebookInfo inpo, long fUID)
	{
		Util.CustomLog("GetFacebook Picture"+inpo.strName);

		// This is the Graph API resource that will provide us the profile picture
		string request = string.Format(graphUrl, fUID);

		WWW loader = new WWW(request);
		
		// wait until the picture is loaded
		yield return loader;
		
		// pull the profile picture out of the loader on success
		inpo.image = loader.texture;
	}

	public Dictionary<long, FacebookInfo> GetFriendList()
	{
		// Returns the live table, so callers' changes alter this manager's state.
		return m_facebookList;
	}

	public void SetRequested(int playerKey)
	{
		long key = 0;
		foreach(KeyValuePair<long,FacebookInfo> info in m_facebookList)
		{
			// Takes the first entry whose PlayerKey matches.
			if(info.Value.PlayerKey == playerKey)
			{
				key = info.Key;
				break;
			}
		}

		if(m_facebookList.ContainsKey(key))
		{
			m_facebookList[key].bisRequested = true;
		}
	}

	public void SetFaceBookFriendInpo(ArrayList array)
	{
		foreach (Hashtable ht in array)
		{
			
			// Every field is read as text and parsed; a missing key or a non-numeric value throws
			// and stops the loop.
			long fUID = long.Parse(ht ["FUID"].ToString());
			int keyID = int.Parse(ht ["KEYID"].ToString());
			int Lv = int.Parse(ht ["LV"].ToString());
			string nick = ht ["NICK"].ToString();
			int hHandle = int.Parse(ht ["HHANDLE"].ToString());
			int hid = int.Parse(ht ["HID"].ToString());

			if(m_facebookList.ContainsKey(fUID))
			{
				m_facebookList[fUID].PlayerKey = keyID;
				m_facebookList[fUID].Level = Lv;
				m_facebookList[fUID].strCharName = nick;
				m_facebookList[fUID].heroHandle = hHandle;
				m_facebookList[fUID].heroID = hid;
				m_facebookList[fUID].FUID = fUID;
			}
			else
			{
				Debug.LogError("FacebookMng.SetFaceBookFriendInpo is key not fount");
			}
		}

		// Runs after the loop because GetFriendImage skips entries whose PlayerKey is still 0.
		GetFriendImage();
		Util.CustomLog("SetFaceBookFriendInpo");
	}
	
	public void ReqFacebookFriendInfo()
	{
		if(!WelvevioCallback.IsFacebookUser())
		{
			return;
		}

		m_facebookArray.Clear();

		foreach(KeyValuePair<long,FacebookInfo> info in m_facebookList)
		{
			if(info.Value.bisAppUser)
			{
				// Only the Facebook id is filled; the other fields are sent as 0 or empty.
				FaceFriend facebookUser = new FaceFriend(0,info.Key,string.Empty,0,0,0);
				m_facebookArray.Add(facebookUser._ht2);
			}
		}
		
		CS_FACEBOOK_FRIEND _packet = new CS_FACEBOOK_FRIEND(m_facebookArray);
		ConnectMng.GetInstance().SendPacket(_packet, new string[1]{"SC_FACEBOOK_FRIEND"});
	}

	public void SetCancleRequest(long key)
	{
		if(m_facebookList.ContainsKey(key))
		{
			m_facebookList[key].bisRequested = false;
		}
	}

	public void OnHello(int key)
	{
		foreach(KeyValuePair<long,FacebookMng.FacebookInfo> info in m_facebookList)
		{
			if(key == info.Value.PlayerKey)
			{
				HelloKey = info.Key;
				// Passes this object and the name of SendFacebookHello with message 1903, which
				// shows the friend's name.
				SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject, "SendFacebookHello", string.Empty, StringMng.GetInstance().Get(1903,new string[]{info.Value.strName}));
			}
		}
	}

	void SendFacebookHello()
	{
		WelvevioCallback.ShowFacebookBrag(HelloKey);
	}

	public FacebookInfo GetFacebookInpo(long key)
	{
		if(m_facebookList.ContainsKey(key))
		{
			// Returns null rather than throwing when the id is unknown.
			return m_facebookList[key];
		}

		return null;
	}

	public string GetFriendNameforPlayerKey(int key)
	{
		string strName = notFoundTag;

		foreach(KeyValuePair<long,FacebookInfo> info in m_facebookList)
		{
			if(info.Value.PlayerKey == key)
			{
				Debug.Log("FacebookTest 1"+info.Value.strName);
				strName = info.Value.strName;
				break;
			}
		}

		return strName;
	}
}
