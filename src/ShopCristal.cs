/*
 * Runs the crystal purchase panel: InitControl parses the query rows into m_list by row order and
 * fills the seven panel slots, and OnBuy0 to OnBuy6 pass their slot index to OnBuyMessage.
 * OnBuyMessage stores that slot in m_curKey and opens a yes/no box whose yes button calls
 * OnSendBuy by name, which picks a product id and hands the package to the purchase service in
 * Purchase.PS_TYPE. The static m_callType is set through SetCallType before the panel opens, and
 * OnHidePanel reads and clears it to decide whether to reopen the mastery screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopCristal : MonoBehaviour {

	public enum CALL_TYPE
	{
		NONE = 0,
		MASTERY,
	}	
	
	/// <summary>
	/// SetLabel walks slots 0 to MAX_COUNT-1, fiOSMoney holds one price per slot, and OnBuy0 to
	/// OnBuy6 cover the same seven indices, so these counts must change together.
	/// </summary>
	const int MAX_COUNT = 7;									///< 물량
	const string PanelName = "Panel";							///< 생성할 이름	
	/// <summary>
	/// Static, so every instance shares one value; it stays set until OnHidePanel resets it to
	/// NONE.
	/// </summary>
	public static CALL_TYPE m_callType = CALL_TYPE.NONE;

	/// <summary>
	/// Indexed by slot number, not by the row's Money, so the dollar price shown and confirmed on
	/// iOS depends only on the slot's position.
	/// </summary>
	float[] fiOSMoney = {0.99f, 4.99f, 9.99f, 24.99f, 47.99f, 64.99f, 94.99f};					///<iOS과금액

	public struct Cristal
	{
		public int Cristalcount;								///<단계별 크리스탈 갯수		
		public int Money; 										///<단계별 금액
		public int DiscountRate;								///<단계별 할인율
		public int BonusCristal;								///<보너스 크리스탈
		public int BonusItemID_1;								///<보너스1 아이템ID
		public int BonusItemCount_1;							///<보너스1 아이템Count
		public int BonusItemID_2;								///<보너스2 아이템ID
		public int BonusItemCount_2;							///<보너스2 아이템Count
		public int index;										///<생성데이터 정보
		public Transform obj;									///<생성되어진 값.
	}

	/// <summary>
	/// Keys are row positions 0, 1, 2 and so on in query order; SetLabel and OnBuyMessage look rows
	/// up by these keys.
	/// </summary>
	Dictionary<int, Cristal> m_list = new Dictionary<int, Cristal>();	///<크리스탈 정보
	/// <summary>
	/// Stays -1 until OnBuyMessage accepts a key; OnSendBuy indexes m_list with it, so it must only
	/// run after a successful OnBuyMessage.
	/// </summary>
	int m_curKey = -1;	
	
	/// @cond private

	void Awake()
	{
		// Adds a scale tween with 0.2f to the panel; Init resets it through UIMng.TweenScaleReset.
		UIMng.AddTweenScale(gameObject, 0.2f);
		// The button gets its target and label in InitControl but stays hidden. WelvevioBilling is
		// never shown from here.
		transform.FindChild("Button_WelvevioBilling").gameObject.SetActive(false);
	}
	/// @endcond

	/// 클릭 애니메이션 초기화
	public void Init()
	{
		UIMng.TweenScaleReset(gameObject);
	}

	/// 호출타입 설정
	///@param	_type	호출타입
	public static void SetCallType(CALL_TYPE type)
	{
		m_callType = type;
	}

	/// 문자열 초기화
	public void InitControl(ArrayList array)
	{
		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Label-Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1207);
		
		transform.FindChild("Button_WelvevioBilling").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_WelvevioBilling").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1929);
		
		// SetLabel reads m_list, so the rows must be parsed first; calling InitControl twice on
		// one instance throws, because Dictionary.Add rejects the repeated keys.
		SetList(array);	
		SetLabel();
	}

	///DB값을 tempTable에 저장.
	///@param	array	 Query문으로 얻은 값
	void SetList(ArrayList array)
	{
		int idx = 0;		

		foreach(Hashtable ht in array)
		{
			Cristal cs;
			cs = new Cristal();

			// Each column value is parsed with int.Parse, so a non-numeric value throws
			// FormatException and a missing column throws on the null ToString.
			cs.Cristalcount = int.Parse(ht["COUTN"].ToString());
			cs.Money = int.Parse(ht["COST"].ToString());
			cs.DiscountRate = int.Parse(ht["RATE"].ToString());
			cs.BonusCristal = int.Parse(ht["BCP"].ToString());
			// Equals idx here, since both count the rows added so far.
			cs.index = m_list.Count;		
			int key1 = int.Parse(ht["BITEM1"].ToString());
			// A bonus key of 0 means no bonus item; the ID is then left at 0, which SetLabel
			// treats as an empty bonus slot, and the count keeps its default of 0.
			if(key1 != 0)
			{
				cs.BonusItemID_1 = GiftTable.GetInstance().GetItemID(key1);
				cs.BonusItemCount_1 = GiftTable.GetInstance().GetItemCount(key1);
			}
			else
			{
				cs.BonusItemID_1 = 0;
			}
			int key2 = int.Parse(ht["BITEM2"].ToString());
			if(key2 != 0)
			{
				cs.BonusItemID_2 = GiftTable.GetInstance().GetItemID(key2);
				cs.BonusItemCount_2 = GiftTable.GetInstance().GetItemCount(key2);
			}
			else
			{
				cs.BonusItemID_2 = 0;
			}
			
			m_list.Add(idx, cs);
			idx++;		
		}		
	}
	
	/// 상품정보 셋팅
	void SetLabel()
	{
		for(int i = 0; i < MAX_COUNT; i++)
		{
			if(m_list.ContainsKey(i))
			{
				Cristal cr = m_list[i];
				// Finds the slot's child by joining PanelName and the index; a missing slot row
				// logs an error in the else branch instead of touching the panel.
				cr.obj = transform.FindChild(StringMng.GetInstance().SumString(new object[]{PanelName, i}));
				cr.obj.FindChild("Button").GetComponent<UIButtonMessage>().target = gameObject;
				cr.obj.FindChild("Label_Cristal").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(cr.Cristalcount);
				
				// iOS shows "$" plus the fixed slot price, e.g. slot 2 shows $9.99; other servers
				// show "NT$" plus the row's formatted Money.
				if(GameMng.m_ServerTypeSelect == GameMng.ServerType.iOS)
					cr.obj.FindChild("Label_Money").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(new object[]{"$",fiOSMoney[i].ToString()});
				else
					cr.obj.FindChild("Label_Money").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(new object[]{"NT$", Util.GetInstance().GetNumberFormat(cr.Money)});
				
				cr.obj.FindChild("Label_Sale").gameObject.SetActive(false);
				
				Transform tm = cr.obj.FindChild(PanelName);				
				if(tm && tm.FindChild("Label_Bonus") != null)
				{
					tm.FindChild("Label_Bonus").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1928);	// 특별 보너스
				}
				// Only slots 2 and up get their bonus crystal count and bonus items filled in;
				// slots 0 and 1 keep whatever their panel already shows.
				if(i > 1)
				{
					Transform bonus = cr.obj.transform.FindChild(PanelName);
					bonus.FindChild("Label_BCP").GetComponent<UILabel>().text = cr.BonusCristal.ToString();
					// An item ID of 0 hides both the count label and the sprite, e.g. a row with
					// BITEM1 = 0 shows only the second bonus item.
					if(cr.BonusItemID_1 == 0)
					{
						bonus.FindChild("Label_Count1").gameObject.SetActive(false);
						bonus.FindChild("Sprite_Item1").gameObject.SetActive(false);
					}
					else
					{
						bonus.FindChild("Label_Count1").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(new object[]{"x", cr.BonusItemCount_1.ToString()});
						bonus.FindChild("Sprite_Item1").GetComponent<UISprite>().spriteName = ShopTable.GetInstance().GetSpriteName(cr.BonusItemID_1);
					}
					if(cr.BonusItemID_2 == 0)
					{
						bonus.FindChild("Label_Count2").gameObject.SetActive(false);
						bonus.FindChild("Sprite_Item2").gameObject.SetActive(false);
					}
					else
					{
						bonus.FindChild("Label_Count2").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(new object[]{"x", cr.BonusItemCount_2.ToString()});
						bonus.FindChild("Sprite_Item2").GetComponent<UISprite>().spriteName = ShopTable.GetInstance().GetSpriteName(cr.BonusItemID_2);
					}
				}
			}
			else
			{
				Debug.LogError("ShopCristal.cs InitContorl Error" + i);
			}
		}
	}
	
	/// 구매하기 메세지
	///@param	Key	몇번째 패키지냐
	public void OnBuyMessage(int Key)
	{
		// Unknown keys are logged and ignored, leaving m_curKey at its earlier value.
		if(!m_list.ContainsKey(Key))
		{
			Debug.LogError("ShopCristal.cs OnSendBuy Key Error" + Key);
			return;
		}
		m_curKey = Key;

		Cristal cr = m_list[m_curKey];

		// Both branches fill message 1208 with the crystal count and a price; only the price text
		// differs, matching the labels SetLabel shows.
		if(GameMng.m_ServerTypeSelect != GameMng.ServerType.iOS)
			SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject, "OnSendBuy", string.Empty, StringMng.GetInstance().Get(1208, new string[]{Util.GetInstance().GetNumberFormat(cr.Cristalcount), Util.GetInstance().GetNumberFormat(cr.Money)}));
		else
			SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject, "OnSendBuy", string.Empty, StringMng.GetInstance().Get(1208, new string[]{Util.GetInstance().GetNumberFormat(cr.Cristalcount), StringMng.GetInstance().SumString(new object[]{"$",fiOSMoney[m_curKey].ToString()})}));
	}

	/// 구매버튼 클릭
	public void OnSendBuy()
	{
		Cristal cr = m_list[m_curKey];

		string pid = string.Empty;

		// Maps the package size to a product id; a count outside these seven leaves pid empty, and
		// only the NORMAL branch sends pid.
		switch(cr.Cristalcount)
		{
			case 20:
			pid = "com.welvevio.too.product001";
			break;
			case 120:
			pid = "com.welvevio.too.product002";
			break;
			case 240:
			pid = "com.welvevio.too.product003";
			break;
			case 640:
			pid = "com.welvevio.too.product004";
			break;
			case 1280:
			pid = "com.welvevio.too.product005";
			break;
			case 1920:
			pid = "com.welvevio.too.product006";
			break;
			case 3000:
			pid = "com.welvevio.too.product007";
			break;
		}

		// The purchasing overlay is shown for every service except NORMAL, and only when
		// UIMng.IsVailed() is true.
		if(Purchase.PS_TYPE != PURCHASE_SERVICE.NORMAL && UIMng.IsVailed())
		{
			UIMng.GetInstance().m_panelPurchaseing.SetActive(true);
		}
		
		// The buying state is set before any branch. The iOS branch, and the Zenvalor branch with
		// an empty UID, start nothing that would clear it here.
		GameMng.SendBuyingState(true);

		// Each store branch receives the whole Cristal value; NORMAL sends a buy packet straight
		// to the server and waits for SC_BUY_CR.
		switch(Purchase.PS_TYPE)
		{
			case PURCHASE_SERVICE.NORMAL:{
				CS_BUY_CR packet = new CS_BUY_CR(cr.Cristalcount, cr.Money, GoogleStore.APP_ID, pid, string.Empty, string.Empty, (int)Purchase.PS_TYPE, string.Empty);
				ConnectMng.GetInstance().SendPacket(packet, new string[]{"SC_BUY_CR"});
			}break;
			case PURCHASE_SERVICE.GOOGLE:{
				GoogleStore.purchaseProduct(cr);
			}break;
			case PURCHASE_SERVICE.SKT:{
				T_Store.GetInstance().popPurchaseDlg(cr);
			}break;
			case PURCHASE_SERVICE.KT:{
				KT_Store.GetInstance().popPurchaseDlg(cr);
			}break;
			case PURCHASE_SERVICE.LGU:{
				LG_Store.GetInstance().popPurchaseDlg(cr);
			}break;
			case PURCHASE_SERVICE.iOS:{
			}break;
			case PURCHASE_SERVICE.Zenvalor:{
				// Fetches the current Android activity through UnityPlayer so its pay method can
				// be called with the order text.
				AndroidJavaClass unityPlayerJc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject activityJo = unityPlayerJc.GetStatic<AndroidJavaObject>("currentActivity");
				// Nothing is sent when the user ID is empty.
				if (!GameMng.m_UID.Equals(string.Empty)) {
					// Doubled braces produce literal braces, so the format yields a JSON object
					// with five string fields, e.g. price "30" for Money 30.
					string format = "{{\"gameName\" : \"{0}\", \"productName\" : \"{1}\", \"nickName\" : \"{2}\", \"price\" : \"{3}\", \"uid\" : \"{4}\"}}";
					// Stored before pay is called, for the callback class to read later.
					ZenvalorCallback.price = cr.Money.ToString();
					string order = string.Format(format, new object[]
					{
						"塔防骑士团",
						"Cristal",
						"test",
						cr.Money.ToString(),
						GameMng.m_UID
					});
					Util.CustomLog("ShowShopCristal = " + order);
					activityJo.Call("pay", new object[]
					{
						order
					});
				}
			}break;
			case PURCHASE_SERVICE.Welvevio:{
				GoogleStore.purchaseProduct(cr);
			}break;
		}
	}

	/// 구매패키지 선택(20)
	public void OnBuy0()
	{
		// Each OnBuyN passes its own slot index N, which is the key of the Nth query row and the
		// PanelN slot.
		OnBuyMessage(0);
	}

	/// 구매패키지 선택(120)
	public void OnBuy1()
	{
		OnBuyMessage(1);
	}

	/// 구매패키지 선택(240)
	public void OnBuy2()
	{
		OnBuyMessage(2);
	}

	/// 구매패키지 선택(640)
	public void OnBuy3()
	{
		OnBuyMessage(3);
	}

	/// 구매패키지 선택(1280)
	public void OnBuy4()
	{
		OnBuyMessage(4);
	}

	/// 구매패키지 선택(1920)
	public void OnBuy5()
	{
		OnBuyMessage(5);
	}

	/// 구매패키지 선택(3000)
	public void OnBuy6()
	{
		OnBuyMessage(6);
	}
	
	/// 닫기버튼 클릭
	public void OnHidePanel()
	{
		// Only MASTERY reopens another screen; NONE just closes the shop.
		CALL_TYPE type = m_callType;
		switch(type)
		{
		case CALL_TYPE.MASTERY:
			UIMng.GetInstance().ShowMasteryUI();
			break;
		}

		m_callType = CALL_TYPE.NONE;
		UIMng.GetInstance().HideShopCristal();
	}
	
	/// <summary>
	/// Private message handler for the button that InitControl points at this object; it only
	/// forwards to WelvevioCallback.SetWelvevioBilling.
	/// </summary>
	void WelvevioBilling()
	{
		WelvevioCallback.SetWelvevioBilling();
	}
} // end public class ShopCristal : MonoBehaviour 
