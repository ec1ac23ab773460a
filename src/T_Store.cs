using UnityEngine;
using System;
using System.Collections.Generic;

#if UNITY_ANDROID

public class T_Store : MonoBehaviour
{
	private string APP_ID = "YOUR_TSTORE_APP_ID";

	private string ITEM_1 = "0901248682";
	private string ITEM_2 = "0901248683";
	private string ITEM_3 = "0901248684";
	private string ITEM_4 = "0901248685";
	private string ITEM_5 = "0901248686";
	private string ITEM_6 = "0901248687";
	private string ITEM_7 = "0901248688";

	private string m_purchaseItem;
	private bool isPurchasing = true;
	// result variables
	private string api_version = string.Empty;
	private string identifier = string.Empty;
	private string method = string.Empty;
	private string code = string.Empty;
	private string message = string.Empty;
	private string txid = string.Empty;			// 거래번호, 결제 승인시 필요한 정보.
	private string receipt = string.Empty;		// 영수증 정보 
	// purchase_info variables
	private string a_name = string.Empty;
	private string id = string.Empty;
	private string price = string.Empty;

    public GameObject m_StoreEventListener = null;

	private static T_Store instance;
	
	public static T_Store GetInstance()
	{
		if (!instance)
		{
			instance = FindObjectOfType(typeof(T_Store)) as T_Store;
			if (!instance)
				Debug.LogError("There needs to be one active T_Store script on a GameObject in your scene.");
		}
		
		return instance;
	}
	
	void Start()
	{  
		InitIAP();
	}
	
	void OnDestroy()
	{
		AndroidTstore.Exit();
	}

	private void InitIAP()
	{
		m_StoreEventListener.SetActive(true);
	}
	
	public void popPurchaseDlg(ShopCristal.Cristal cristal)
	{
		switch (cristal.Cristalcount)
		{
			case 20:
				m_purchaseItem = ITEM_1;
				break;
				
			case 120:
				m_purchaseItem = ITEM_2;
				break;
				
			case 240:
				m_purchaseItem = ITEM_3;
				break;
				
			case 640:
				m_purchaseItem = ITEM_4;
				break;
				
			case 1280:
				m_purchaseItem = ITEM_5;
				break;
				
			case 1920:
				m_purchaseItem = ITEM_6;
				break;
				
			case 3000:
				m_purchaseItem = ITEM_7;
				break;
				
			default :
				return;
		}
		
		Util.CustomLog("TStore popPurchaseDlg : " + m_purchaseItem);
		Purchase.m_Cristal = cristal;

		if(isPurchasing)
		{
			isPurchasing = false;
			AndroidTstore.Purchase(APP_ID, m_purchaseItem, "", "000000000_01000000000_0000000000", TstoreCallBack, TstoreCallBackError);
			ResultToDefault();
		}	
	}
	
	public void TstoreCallBack(string jsonString)
	{
		Util.CustomLog("(TstoreCallBack)" + jsonString);
		
		isPurchasing = true;

		if(!Deserialize(jsonString)) return;
		
		m_purchaseItem = string.Empty;
	}
	
	public void TstoreCallBackError(string jsonString)
	{
		if(UIMng.IsVailed()) UIMng.GetInstance().m_panelPurchaseing.SetActive(false);
		Util.CustomLog("(TstoreCallBackError)" + jsonString);
	}
	
	private bool Deserialize(string jsonString)
	{
		var dict = MiniJSON.Json.Deserialize(jsonString) as Dictionary<string, object>;
		api_version = (string)dict["api_version"];
		Util.CustomLog("dict['api_version']: " + api_version);
		
		identifier = (string)dict["identifier"];
		Util.CustomLog("dict['identifier']: " + identifier);		
		
		method = (string)dict["method"];
		Util.CustomLog("dict['method']: " + method);
		
		
		var resultDic = (Dictionary<string, object>)dict["result"];

		code = (string)resultDic["code"];
		Util.CustomLog("result Json code : " + code);
		message = (string)resultDic["message"];
		Util.CustomLog("result Json message : " + message);
		
		if(code.Equals("0000"))
		{
			txid = (string)resultDic["txid"];
			Util.CustomLog("result Json txid : " + txid);	
			
			receipt = (string)resultDic["receipt"];
			Util.CustomLog("result Json receipt : " + receipt);
			
			var productList = (List<object>)resultDic["product"];
			var purchaseInfoDic = (Dictionary<string, object>)productList[0];
			
			a_name = (string)purchaseInfoDic["name"];
			Util.CustomLog("product Json name : " + purchaseInfoDic["name"]);
			
			id = (string)purchaseInfoDic["id"];
			Util.CustomLog("product Json id : " + id);
			
			long priceInt = (long)purchaseInfoDic["price"];
			Util.CustomLog("product Json priceInt : " + priceInt);
			
			price = priceInt.ToString();
			Util.CustomLog("product Json price : " + price);

			ConnectMng.GetInstance().SendPacket(new CS_BUY_CR(Purchase.m_Cristal.Cristalcount, Purchase.m_Cristal.Money, APP_ID, txid, receipt, "", (int)Purchase.PS_TYPE, ""), "SC_BUY_CR");
		}
		else
		{
			SceneMng.GetInstance().ShowMessageBox(message);
			if(UIMng.IsVailed()) UIMng.GetInstance().m_panelPurchaseing.SetActive(false);
			return false;
		}

		return true;
	}
	
	private void ResultToDefault()
	{
		api_version = identifier = method = code = message = string.Empty;
		txid = receipt = a_name = id = price = string.Empty;
	}
}
#endif
