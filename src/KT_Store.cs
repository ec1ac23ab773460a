using UnityEngine;
using System.Collections.Generic;

#if UNITY_ANDROID
public class KT_Store : MonoBehaviour
{
	private string APP_ID = "YOUR_KT_APP_ID";

	private string ITEM_1 = "too_cristal_20";
	private string ITEM_2 = "too_cristal_120";
	private string ITEM_3 = "too_cristal_240";
	private string ITEM_4 = "too_cristal_640";
	private string ITEM_5 = "too_cristal_1280";
	private string ITEM_6 = "too_cristal_1920";
	private string ITEM_7 = "too_cristal_3000";

	public GameObject m_StoreEventListener = null;

	private string m_purchaseItem;
	private bool isPurchasing = true;

	private static KT_Store instance;

	public static KT_Store GetInstance()
	{
		if (!instance)
		{
			instance = FindObjectOfType(typeof(KT_Store)) as KT_Store;
			if (!instance)
				Debug.LogError("There needs to be one active KT_Store script on a GameObject in your scene.");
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

	public void CallBackOllehIap(string jsonString)
	{
		isPurchasing = true;

		Util.CustomLog("(CallBackOllehIap)" + jsonString);
		
		var dict = MiniJSON.Json.Deserialize(jsonString) as Dictionary<string, object>;
		Util.CustomLog("(CallBackOllehIap)dict['Result']: " + (string)dict["Result"]);

		if ((dict["Result"].ToString()).Equals("1"))
		{
			OnPurchaseComplete((string)dict["ItemId"]);
		}
		else
		{
			if(UIMng.IsVailed()) UIMng.GetInstance().m_panelPurchaseing.SetActive(false);

			SceneMng.GetInstance().ShowMessageBox((string)dict["Code"]);
		}
	}

	public void OnPurchaseComplete(string str)
	{
		Util.CustomLog("KT_Store:OnPurchaseComplete = " + str);

		ConnectMng.GetInstance().SendPacket(new CS_BUY_CR(Purchase.m_Cristal.Cristalcount, Purchase.m_Cristal.Money, APP_ID, m_purchaseItem, "KT", "", (int)Purchase.PS_TYPE, ""), "SC_BUY_CR");
		m_purchaseItem = string.Empty;
	}

	private void InitIAP()
	{
		Util.CustomLog("InitIAP_1");

		m_StoreEventListener.SetActive(true);
		
		AndroidOllehIAP.Init(CallBackOllehIap);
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

			default:
				return;
		}

		Util.CustomLog("KT_Store popPurchaseDlg : " + m_purchaseItem);
		Purchase.m_Cristal = cristal;
		if(isPurchasing)
		{
			isPurchasing = false;
			AndroidOllehIAP.Purchase(APP_ID, m_purchaseItem);
		}
	}
}
#endif
