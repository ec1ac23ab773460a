/*
 * Parses a deep-link string and, for the two recognised page kinds, sends a gift-box request
 * packet and sometimes opens a store page. Input arrives either through OnCustomURL or from the
 * URL held in Logo.m_pushCustomURL. Any string that does not match the expected shape is dropped
 * without effect.
 */
using UnityEngine;
using System;

public class CustomURL : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private static void ProcessCustomURL(string arg)
	{
		// Splitting on '=' gives three parts, e.g. "prefix?page=giftbox&id=123%abc" becomes
		// ["prefix?page", "giftbox&id", "123%abc"]. The middle part then names the page before '&'
		// and must say "id" after it.
		string[] urlStr = arg.Split ('=');
		
		if(urlStr.Length < 3)
			return;
		
		if(urlStr[0].CompareTo("toogame://com.app.activity?page") != 0)
			return;
		
		string[] splitPage = urlStr[1].Split('&');
		
		if(splitPage.Length < 2)
			return;
		
		if(splitPage[1].CompareTo("id") != 0)
			return;
		// 선물보상.
		if(splitPage[0].CompareTo("giftbox") == 0)
		{	
			// '%' separates the numeric gift ID from an optional title. "123%abc" sends ID 123
			// titled "abc", while "123" alone uses the fixed default title. A non-numeric ID drops
			// the request.
			string[] giftBoxStr = urlStr[2].Split('%');
			int nID;
			if(!int.TryParse (giftBoxStr[0], out nID))
				return;
			if(giftBoxStr.Length <= 1)
			{
				CS_GIFT_BOX pk = new CS_GIFT_BOX("보상", nID, "push");
				ConnectMng.GetInstance().SendPacket(pk, new string[]{"SC_GIFT_BOX"});
			}
			else
			{
				CS_GIFT_BOX pk = new CS_GIFT_BOX(giftBoxStr[1], nID, "push");
				ConnectMng.GetInstance().SendPacket(pk, new string[]{"SC_GIFT_BOX"});
			}
		}
		else if(splitPage[0].CompareTo("window") == 0)
		{
			// Window codes are compared as exact strings, so only "55" and "60" do anything. Each
			// sends its own fixed event gift before opening a store page.
			if(urlStr[2].CompareTo("55") == 0)
			{
				// 선물.
				CS_GIFT_BOX pk = new CS_GIFT_BOX("댓글달기 이벤트", 10009, "event");
				ConnectMng.GetInstance().SendPacket(pk, new string[]{"SC_GIFT_BOX"});
				// Opne URL.
				Application.OpenURL("market://details?id=com.melvebex.too");
			}
			else if(urlStr[2].CompareTo("60") == 0)
			{
				// 선물.
				CS_GIFT_BOX pk = new CS_GIFT_BOX("댓글달기 이벤트2", 10047, "event");
				ConnectMng.GetInstance().SendPacket(pk, new string[]{"SC_GIFT_BOX"});
				// Opne URL.
				Application.OpenURL(GameMng.GetStoreURL());
			}
		}
		else
		{
			return;
		}
	}
	
	public static void ProcessPushMessageCustomURL()
	{
		// PUSH Custom URL 처리 :)
		ProcessCustomURL(Logo.m_pushCustomURL);
		// The stored URL is cleared after it is handled, so a later call does not send the same
		// gift again.
		Logo.m_pushCustomURL = string.Empty;
	}


#region CUSTOM_URL.
	public void OnCustomURL(string arg)
	{
		ProcessCustomURL(arg);
	}
	
#endregion

}
