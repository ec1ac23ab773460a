using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Inventory: one row per held item that belongs in the inventory, with its count and a use button
/// for the items that can be used from here.
/// </summary>
public class InventoryUI : MonoBehaviour {

	/// <summary>
	/// Set by ShopTable whenever a held count changes; the list is rebuilt the next time it is
	/// shown or, while open, on the next frame.
	/// </summary>
	public static bool bRefresh = true;

	public GameObject itemPrefab;
	private GameObject m_Grid;
	private List<GameObject> m_ItemList = new List<GameObject>();

	void Awake()
	{
		UIMng.AddTweenScale(gameObject, 0.2f);
	}

	void Update()
	{
		if (bRefresh)
		{
			RefreshList();
		}
	}

	public void InitControl()
	{
		transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1840);
		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;

		m_Grid = transform.FindChild("PanelCategory/PanelItems/Grid").gameObject;
		// A new panel always builds its list, whatever the flag says.
		bRefresh = true;
	}

	public void SetData()
	{
		UIMng.TweenScaleReset(gameObject);

		if (bRefresh)
		{
			RefreshList();
		}
	}

	/// <summary>
	/// Rows are named by item id, which CommonItem.OnReciveInventoryItem hands back to OnUse.
	/// </summary>
	void RefreshList()
	{
		bRefresh = false;

		foreach (GameObject row in m_ItemList)
		{
			NGUITools.Destroy(row);
		}
		m_ItemList.Clear();

		foreach (KeyValuePair<int, int> kvp in ShopTable.GetInstance().GetMyItemList())
		{
			if (kvp.Value <= 0 || false == ShopTable.GetInstance().IsInventoryType(kvp.Key))
			{
				continue;
			}

			GameObject row = NGUITools.AddChild(m_Grid, itemPrefab);
			CommonItem item = row.GetComponent<CommonItem>();
			item.SetItemData(CommonItem.CALL_TYPE.INVENTORY, kvp.Key, kvp.Value);
			item.SetInvenType(ShopTable.GetInstance().GetItemType(kvp.Key), ShopTable.GetInstance().GetShopItem(kvp.Key).strExplain);
			row.transform.FindChild("Button").GetComponent<UIButtonMessage>().target = row;
			row.transform.FindChild("Label_Name").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(ShopTable.GetInstance().GetItemName(kvp.Key), "[ffff00] x", kvp.Value);
			m_ItemList.Add(row);
		}

		m_Grid.GetComponent<UIGrid>().repositionNow = true;
	}

	void OnClose()
	{
		UIMng.GetInstance().HideInventory();
	}

	/// <summary>
	/// Uses one of the item. The server answers with the new count (SC_USE_ITEM), a hero or gear
	/// from a box (SC_HERO_ITEM, SC_RANDOMBOX), crystals for the item (SC_ITEMTOCR) or why it
	/// cannot be used (SC_USE_ITEM_FAIL).
	/// </summary>
	public void OnUse(int id)
	{
		CS_USE_ITEM packet = new CS_USE_ITEM(id);
		ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_USE_ITEM", "SC_USE_ITEM_FAIL", "SC_HERO_ITEM", "SC_RANDOMBOX", "SC_ITEMTOCR" });
	}
}
