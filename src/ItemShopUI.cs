using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Item shop: lists every buyable Shoptable item; picking a row shows it with its four
/// quantity/price tiers, paid in crystals.
/// </summary>
public class ItemShopUI : MonoBehaviour {

	/// <summary>
	/// Tier buttons Panel_Item0 to Panel_Item3 match the four price tiers of a shop item.
	/// </summary>
	private const int BTN_COUNT = ShopTable.ShopItem.MAXCOUNT;

	public enum CALL_TYPE
	{
		NONE,   // opened from the shop menu or a shortage prompt
	}

	public GameObject itemPrefab;
	private GameObject m_Grid;
	private GameObject m_BuyPanel;
	private GameObject[] BuyBtn = new GameObject[BTN_COUNT];
	private Dictionary<int, GameObject> m_ItemList = new Dictionary<int, GameObject>();
	private ShopTable.ShopItem m_myShopItem;
	private CALL_TYPE m_CallType = CALL_TYPE.NONE;
	private int m_HeroIndex = -1;
	private int m_buyCount = 0;

	void Awake()
	{
		UIMng.AddTweenScale(gameObject, 0.2f);
	}

	/// <summary>
	/// Runs once when the shop is created: one row per item that has a price and is not marked
	/// NOT_BUY. Each row's name is its item id, which CommonItem.OnShopItem hands back to
	/// SelectItem.
	/// </summary>
	public void InitControl()
	{
		transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1211);
		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;

		m_BuyPanel = transform.FindChild("Panel_Buy").gameObject;
		for (int i = 0; i < BTN_COUNT; ++i)
		{
			BuyBtn[i] = m_BuyPanel.transform.FindChild(StringMng.GetInstance().SumString("Panel_Item", i)).gameObject;
			BuyBtn[i].GetComponent<UIButtonMessage>().target = gameObject;
		}

		m_Grid = transform.FindChild("PanelCategory/PanelItems/Grid").gameObject;
		foreach (KeyValuePair<int, ShopTable.ShopItem> kvp in ShopTable.GetInstance().GetItemList())
		{
			ShopTable.ShopItem item = kvp.Value;
			if (item.type == ShopTable.ITEM_TYPE.NOT_BUY || item.type == ShopTable.ITEM_TYPE.TEMP_50033 || item.price[0] <= 0)
			{
				continue;
			}

			GameObject row = NGUITools.AddChild(m_Grid, itemPrefab);
			row.GetComponent<CommonItem>().SetItemData(CommonItem.CALL_TYPE.SHOP, item.id, 0);
			row.transform.FindChild("Sprite_Back").GetComponent<UIButtonMessage>().target = row;
			row.transform.FindChild("Label_Name").GetComponent<UILabel>().text = item.strName;
			row.transform.FindChild("Label_Desc").GetComponent<UILabel>().text = item.strExplain;
			row.transform.FindChild("Label_Price").GetComponent<UILabel>().text = item.price[0].ToString();
			row.transform.FindChild("Sprite_Select").gameObject.SetActive(false);
			m_ItemList.Add(item.id, row);
		}
		m_Grid.GetComponent<UIGrid>().repositionNow = true;
	}

	public void Init(CALL_TYPE type, int heroIndex)
	{
		Init(type);
		m_HeroIndex = heroIndex;
	}

	/// <summary>
	/// Every opening starts with no item picked, so the tier buttons stay hidden until a row is
	/// chosen.
	/// </summary>
	public void Init(CALL_TYPE type)
	{
		UIMng.TweenScaleReset(gameObject);
		m_CallType = type;
		m_HeroIndex = -1;

		SetSelect(false);
		m_myShopItem = null;
		m_BuyPanel.SetActive(false);
	}

	void SetSelect(bool bShow)
	{
		if (null != m_myShopItem && m_ItemList.ContainsKey(m_myShopItem.id))
		{
			m_ItemList[m_myShopItem.id].transform.FindChild("Sprite_Select").gameObject.SetActive(bShow);
		}
	}

	/// <summary>
	/// item is the row's name, the shop item id as text.
	/// </summary>
	public void SelectItem(string item)
	{
		SetSelect(false);
		m_myShopItem = ShopTable.GetInstance().GetShopItem(int.Parse(item));
		SetSelect(true);

		m_BuyPanel.SetActive(true);
		m_BuyPanel.transform.FindChild("Label_ItemName").GetComponent<UILabel>().text = m_myShopItem.strName;
		m_BuyPanel.transform.FindChild("Label_Explane").GetComponent<UILabel>().text = m_myShopItem.strExplain;
		m_BuyPanel.transform.FindChild("ItemSprite").GetComponent<UISprite>().spriteName = m_myShopItem.strSprite;

		// Tiers without a row in the table have a count of 0 and are hidden.
		for (int i = 0; i < BTN_COUNT; ++i)
		{
			BuyBtn[i].SetActive(m_myShopItem.count[i] > 0);
			BuyBtn[i].transform.FindChild("Label_CpCount").GetComponent<UILabel>().text = m_myShopItem.price[i].ToString();
			BuyBtn[i].transform.FindChild("Label_ItemCount").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1190, m_myShopItem.count[i].ToString());
		}
	}

	public void OnClose()
	{
		UIMng.GetInstance().HideItemShopUI();
	}

	public void OnBuy0()
	{
		OnBuy(0);
	}
	public void OnBuy1()
	{
		OnBuy(1);
	}
	public void OnBuy2()
	{
		OnBuy(2);
	}
	public void OnBuy3()
	{
		OnBuy(3);
	}

	/// <summary>
	/// Same rule as the mini shop: short of crystals, Yes opens the crystal shop; otherwise Yes
	/// sends the purchase of the chosen tier.
	/// </summary>
	void OnBuy(int index)
	{
		if (null == m_myShopItem)
		{
			return;
		}

		m_buyCount = m_myShopItem.count[index];
		int needeCristal = m_myShopItem.price[index];
		if (CollectionMng.GetInstance().GetCP() < needeCristal)
		{
			SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject, "BuyCristal", string.Empty, StringMng.GetInstance().Get(1191));
		}
		else
		{
			SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject, "SendBuyItem", string.Empty, StringMng.GetInstance().Get(1192, needeCristal.ToString()));
		}
	}

	void BuyCristal()
	{
		UIMng.GetInstance().ShowShopCristal();
	}

	/// <summary>
	/// SC_BUY_ITEM sets the new total and shows the bought name and count.
	/// </summary>
	void SendBuyItem()
	{
		CS_BUY_ITEM buyItem = new CS_BUY_ITEM(m_myShopItem.id, m_buyCount, string.Empty);
		ConnectMng.GetInstance().SendPacket(buyItem, new string[] { "SC_BUY_ITEM" });
	}
}
