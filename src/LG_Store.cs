using UnityEngine;
using System.Collections.Generic;

#if UNITY_ANDROID
public class LG_Store : MonoBehaviour
{
	private string APP_ID = "YOUR_LGU_APP_ID";
	
	private string ITEM_1 = "Q02D10682130";
	private string ITEM_2 = "Q02D10682131";
	private string ITEM_3 = "Q02D10682132";
	private string ITEM_4 = "Q02D10682133";
	private string ITEM_5 = "Q02D10682134";
	private string ITEM_6 = "Q02D10682135";
	private string ITEM_7 = "Q02D10682136";

	public GameObject m_StoreEventListener = null;

	private string m_purchaseItem;
	private bool isPurchasing = true;
	
	private static LG_Store instance;
	
	public static LG_Store GetInstance()
	{
		if (!instance)
		{
			instance = FindObjectOfType(typeof(LG_Store)) as LG_Store;
			if (!instance)
				Debug.LogError("There needs to be one active LG_Store script on a GameObject in your scene.");
		}
		
		return instance;
	}
	
	void Start()
	{  
		InitIAP();
	}
	
	void OnDestroy()
	{
	}
	
	public void CallBackLGUIap(string jsonString)
	{
		isPurchasing = true;

		Util.CustomLog("(LGIAPCallBack)" + jsonString);		
		
		var dict = MiniJSON.Json.Deserialize(jsonString) as Dictionary<string, object>;
		Util.CustomLog("(LGIAPCallBack)dict['Result']: " + (string)dict["Result"]);			
		
		if ((dict["Result"].ToString()).Equals("1"))
		{
			OnPurchaseComplete(m_purchaseItem);	
		}
		else
		{
			if(UIMng.IsVailed()) UIMng.GetInstance().m_panelPurchaseing.SetActive(false);
		}
	}
	
	public void OnPurchaseComplete(string str)
	{
		Util.CustomLog("LG_Store:OnPurchaseComplete = " + str);
		
		ConnectMng.GetInstance().SendPacket(new CS_BUY_CR(Purchase.m_Cristal.Cristalcount, Purchase.m_Cristal.Money, APP_ID, m_purchaseItem, "LG", "", (int)Purchase.PS_TYPE, ""), "SC_BUY_CR");
		m_purchaseItem = string.Empty;
	}
	
	private void InitIAP()
	{
		Util.CustomLog("InitIAP_1");

		m_StoreEventListener.SetActive(true);

		AndroidLGUIAP.Init(CallBackLGUIap, APP_ID);
	}
	
	public void onError(string jsonString)
	{
		Util.CustomLog("(onError)" + jsonString);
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
		
		Util.CustomLog("LG_Store popPurchaseDlg : " + m_purchaseItem);

		Purchase.m_Cristal = cristal;

		if(isPurchasing)
		{
			isPurchasing = false;
			AndroidLGUIAP.Purchase(APP_ID, m_purchaseItem);
		}
	}
}
#endif
