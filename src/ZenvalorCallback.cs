/*
 * Handles string callbacks for login, logout, payment and order creation. A login reply is parsed
 * as JSON, and a uid in it starts GameMng.LogIn. applyOrder parses a key=value list and sends an
 * order-create packet. payDone maps status codes to a message, and on success queries the order
 * and adds price to a static balance.
 */
using UnityEngine;

public class ZenvalorCallback : MonoBehaviour {
	private static double balance = 0;
	private static string paymentRecord = "当前玩家游戏币总数 ： "+balance;
	public static string price = "0.1";
	public static string m_orderID;
	public void logoutCallback(string message)
	{
		Util.CustomLog ("logoutCallback = " + message);
		Title.bTouchLoginStart = false;
	}

	public void loginSuccessCallback(string message)
	{
		Util.CustomLog("loginSuccessCallback = " + message);

		// Without a "uid" key, the loading indicator stays as it is and no login happens.
		var json = MiniJSON.MiniJSON.JsonDecode(message) as System.Collections.Hashtable;
		
		if (json.ContainsKey("uid")) 
		{
			GameMng.m_UID = json["uid"].ToString();
			Title.GetInstance().ShowLoadingIndicator(false);
			GameMng.LogIn();
		}
	}
	public void loginFailCallback(string message)
	{
		Util.CustomLog ("loginFailCallback = " + message);
		Title.GetInstance ().ShowLoadingIndicator (false);
		Title.bTouchLoginStart = false;
	}
	public void payDone(string status)
	{
		UIMng.GetInstance().HideShopCristal();
		Util.CustomLog ("Pay Finished!");
		
		// Success requires status "0" and an order id other than "0". The balance is kept only in
		// this static field and grows by price each time.
		if (status.Equals("0") && !m_orderID.Equals("0")) //pay done success
		{
			CS_CH_QUERY qu = new CS_CH_QUERY(m_orderID);
			SendJSon.Instance.SendData( TOOSocket.GetInstance().Sock, qu._ht );
			balance += System.Convert.ToDouble(price);
			paymentRecord = "支付成功，现有游戏币 : "+balance+" 个";
		}
		else if (status.Equals("1"))
		{
			paymentRecord = "支付失败，现有游戏币 : "+balance+" 个";
		}
		else if (status.Equals("2"))
		{
			paymentRecord = "支付结果未知，请查询服务器。现有游戏币 : "+balance+" 个";
		}
		else if (status.Equals("3"))
		{
			// Status "3" appends to the previous record instead of replacing it.
			paymentRecord = paymentRecord+"登录已失效，请重新登录。现有游戏币 : "+balance+" 个";
		}
		else
		{
			paymentRecord = "未知编码。现有游戏币 : "+balance+" 个";
		}
		
		SceneMng.GetInstance().ShowMessageBox(paymentRecord);
	}

	public void applyOrder(string message)
	{
		//android Pay respond
		m_orderID ="0" ;
		UIMng.GetInstance ().m_panelPurchaseing.SetActive (false);
		SceneMng.GetInstance().HideConnect();
		Util.CustomLog ("applyOrder : " + message);
		// Strips brackets and every space, then splits on commas. Example: "[uid=7, price=1, ]"
		// becomes "uid=7,price=1," and then, after the trailing comma is trimmed, the pairs uid=7
		// and price=1.
		string reSetMessage = message;
		reSetMessage = reSetMessage.Replace("[", string.Empty);
		reSetMessage = reSetMessage.Replace("]", string.Empty);
		reSetMessage = reSetMessage.Replace(" ", string.Empty);
		
		System.Collections.Generic.Dictionary<string, string> CreateOrderDic = new System.Collections.Generic.Dictionary<string, string>();
		
		string[] lstkeyValue = reSetMessage.TrimEnd(',').Split(',');
		
		foreach (string strkeyValue in lstkeyValue)
		{
			string[] keyValuearray = strkeyValue.Split('=');
			// Only the text up to a second '=' is kept as the value. A repeated key or a piece
			// without '=' throws here.
			CreateOrderDic.Add(keyValuearray[0], keyValuearray[1]);
		}

		Util.CustomLog(CreateOrderDic["uid"]);
		Util.CustomLog(CreateOrderDic["nick_name"]);
		Util.CustomLog(CreateOrderDic["goods_name"]);
		Util.CustomLog(CreateOrderDic["price"]);
		Util.CustomLog(CreateOrderDic["pay_method"]);
		
		
		// All five keys must be present, or the lookups above throw before any packet is sent.
		CS_CH_CREATE ct = new CS_CH_CREATE( CreateOrderDic["uid"].ToString(), CreateOrderDic["nick_name"].ToString(), CreateOrderDic["goods_name"].ToString(), CreateOrderDic["price"].ToString(), CreateOrderDic["pay_method"].ToString() );
		SendJSon.Instance.SendData( TOOSocket.GetInstance().Sock, ct._ht );
		
	}
}
