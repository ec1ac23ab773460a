/*
 * Builds the shop catalogue from the xml/Shoptable asset and keeps the player's owned item counts.
 * Several rows can share an ItemID, and each fills one of up to four count and price slots chosen
 * by ItemGroup. Type, use type and sprite come from the first row seen for that ID. The catalogue
 * is filled in Start. The owned counts change through AddItemList, SetItem and AddItem, and each
 * of those calls sets InventoryUI.bRefresh.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Xml;
using System.Collections.Generic;

public class ShopTable : MonoBehaviour
{
	public enum ITEM_TYPE
	{
		NONE	= 0,
		USE_MIX,
		USE_INVENTORY,
		USE_GEAR,
		USE_FRIEND,
		USE_ENCHANT,
		USE_SKILLENCHANT,
		NOT_BUY,
		AUTO,
		TEMP_50033
	}

	public enum USE_TYPE
	{
		NONE	= 0,
		HEROGATCHA,
		GEARRANDOMBOX,
		ACTINGPOINT,
		STAMINA,
		GOLD,
		FOOD,
		BP,
		RANDOMBOX
	}

	/// <summary>
	/// One catalogue entry: count[i] and price[i] describe slot i, and slots with no row stay 0.
	/// </summary>
	public class ShopItem
	{
		public const int MAXCOUNT = 4;
		public string	strName;
		public string	strExplain;
		public string	strSprite;
		public int		id;
		public ITEM_TYPE type;
		public USE_TYPE  useType;
		public int[]	count = new int[MAXCOUNT];
		public int[]	price = new int[MAXCOUNT];
		/// <summary>
		/// Stays true unless some row for the item has InventoryType exactly "FALSE".
		/// </summary>
		public bool		bInventoryType = true;
	}

	private static ShopTable		  instance;
	private Dictionary<int, ShopItem>	m_ItemList = new Dictionary<int, ShopItem>();
	/// <summary>
	/// Owned item counts keyed by item ID. This map is independent of m_ItemList, so an ID here
	/// need not be in the catalogue.
	/// </summary>
	private Dictionary<int, int>		m_MyItemList = new Dictionary<int, int>();
	private static Dictionary<string, int> fx;

	public static ShopTable GetInstance()
	{
		if( instance == false )
		{
			instance = FindObjectOfType(typeof(ShopTable)) as ShopTable;
			if( instance == false )
				Debug.LogError( "There needs to be one active ShopTable script on a GameObject in your scene.");
		}
		
		return instance;
	}

	void Start()
	{
		LoadStingXml();
	}

	void LoadStingXml()
	{
		TextAsset textAsset =  (TextAsset)Resources.Load("xml/Shoptable");
		XmlDocument xmlDoc = new XmlDocument();
		if( xmlDoc == null )
		{
			Debug.LogError("Shoptable Xml 로딩 실패!!");
			return;
		}
		
		xmlDoc.LoadXml(textAsset.text);
		
		ParsingXml(xmlDoc);
		
		xmlDoc.RemoveAll();
		xmlDoc = null;
	}

	private void ParsingXml(XmlDocument data)
	{
		XmlElement roottEle = data.DocumentElement;
		XmlNodeList nodeList = roottEle.ChildNodes;

		foreach(XmlElement elt in nodeList)
		{
			int id = Int32.Parse(elt["ItemID"].InnerText);
			// ItemGroup is 1-based in the data and becomes the array slot, so group 1 fills
			// count[0] and price[0]. A value outside 1 to 4 throws IndexOutOfRangeException.
			int group = Int32.Parse(elt["ItemGroup"].InnerText) - 1;

			ShopItem item;
			if( m_ItemList.ContainsKey(id) == true )
			{
				item = m_ItemList[id];
			}
			else
			{
				item = new ShopItem();
				item.id = id;
				// Element names for type, name, description and price are looked up through
				// StringMng.GetInstance().GetLanguage, so StringMng must already be usable when
				// Start runs.
				item.type = GetItemType(elt[StringMng.GetInstance().GetLanguage("ItemType")].InnerText, id);
				item.useType = (USE_TYPE)Enum.Parse(typeof( USE_TYPE), elt["UseType"].InnerXml);
				item.strSprite = elt["Sprite"].InnerText;
				m_ItemList.Add(id, item);
			}

			// Name and description are overwritten by every later row that has them, so the last
			// such row for an ID wins.
			if(elt[StringMng.GetInstance().GetLanguage("Name")] != null)
				item.strName = elt[StringMng.GetInstance().GetLanguage("Name")].InnerText;
			if(elt[StringMng.GetInstance().GetLanguage("STDstr0")] != null)
				item.strExplain = elt[StringMng.GetInstance().GetLanguage("STDstr0")].InnerText;
			// CompareTo is case-sensitive, so "false" keeps the default true; once set to false,
			// later rows cannot set it back.
			if( elt["InventoryType"] != null )
				if( elt["InventoryType"].InnerText.CompareTo("FALSE") == 0 )
					item.bInventoryType = false;
			item.count[group] = Int32.Parse(elt["Stack"].InnerText);
			item.price[group]= Int32.Parse(elt[StringMng.GetInstance().GetLanguage("Buyprice")].InnerText);
		}
	}

	/// <summary>
	/// Maps the type text to ITEM_TYPE. NOT_BUY on item 50033 becomes TEMP_50033, and unknown text
	/// logs an error and returns NONE.
	/// </summary>
	private ITEM_TYPE GetItemType(string strType, int id)
	{
		switch( strType )
		{
		case "USE_MIX":
			return ITEM_TYPE.USE_MIX;
		case "USE_INVENTORY":
			return ITEM_TYPE.USE_INVENTORY;
		case "USE_ENCHANT":
			return ITEM_TYPE.USE_ENCHANT;
		case "USE_SKILLENCHANT":
			return ITEM_TYPE.USE_SKILLENCHANT;
		case "USE_GEAR":
			return ITEM_TYPE.USE_GEAR;
		case "USE_FRIEND":
			return ITEM_TYPE.USE_FRIEND;
		case "NOT_BUY":
			if( id == 50033)
				return ITEM_TYPE.TEMP_50033;
			return ITEM_TYPE.NOT_BUY;
		case "AUTO":
			return ITEM_TYPE.AUTO;
		}

		Debug.LogError("ShopTable.cs GetItemType error!!!");
		return ITEM_TYPE.NONE;
	}

	/// <summary>
	/// Both return the live dictionaries, so changes made by callers affect this table directly.
	/// </summary>
	public Dictionary<int, ShopItem> GetItemList()		{ return m_ItemList; }
	public Dictionary<int, int> GetMyItemList()			{ return m_MyItemList; }

	/// <summary>
	/// Each entry must be a Hashtable whose ID and COUNT values print as integers. Counts are
	/// applied as totals through SetItem, not added.
	/// </summary>
	public void AddItemList(ArrayList array)
	{
		foreach( Hashtable i in array )
		{ 
			SetItem( int.Parse(i["ID"].ToString()), int.Parse(i["COUNT"].ToString()) );
		}
	}

	/// <summary>
	/// Sets the owned total. A total of 0 removes an existing entry, and 0 for an unknown ID only
	/// logs an error. For example, SetItem(7, 3) then SetItem(7, 0) leaves no entry for 7.
	/// </summary>
	public void SetItem(int id, int totalCount)
	{
		if( m_MyItemList.ContainsKey(id) == true )
		{
			if( totalCount == 0 )
			{
				m_MyItemList.Remove(id);
			}
			else
			{
				m_MyItemList[id] = totalCount;
			}
		}
		else
		{
			if( totalCount != 0 )
			{
				m_MyItemList.Add(id, totalCount);
			}
			else
			{
				Debug.LogError("ShopTable.AddItem SetItem totalCount 0, id = " + id);
			}
		}

		InventoryUI.bRefresh = true;
	}

	/// <summary>
	/// Adds a delta. A known ID is changed by count and kept even if the sum reaches 0 or below,
	/// unlike in SetItem. A new ID is added only for a nonzero count.
	/// </summary>
	public void AddItem(int id, int count)
	{
		if( m_MyItemList.ContainsKey(id) == true )
		{
			m_MyItemList[id] += count;
		}
		else
		{
			if( count != 0 )
				m_MyItemList.Add(id, count);
			else
				Debug.LogError("ShopTable.AddItem count is 0, id = " + id);
		}

		InventoryUI.bRefresh = true;
	}

	/// <summary>
	/// Unknown IDs give the text "ID Error" rather than null, as in GetSpriteName.
	/// </summary>
	public string GetItemName(int id)
	{
		if( m_ItemList.ContainsKey(id) == true )
		{
			return m_ItemList[id].strName;
		}

		return "ID Error";
	}

	public string GetSpriteName(int id)
	{
		if( m_ItemList.ContainsKey(id) == true )
		{
			return m_ItemList[id].strSprite;
		}
		
		return "ID Error";
	}

	public ITEM_TYPE GetItemType(int id)
	{
		if( m_ItemList.ContainsKey(id) == true )
		{
			return m_ItemList[id].type;
		}

		return ITEM_TYPE.NONE;
	}

	public USE_TYPE GetUseType( int id )
	{
		if( m_ItemList.ContainsKey(id) == true )
		{
			return m_ItemList[id].useType;
		}
		
		return USE_TYPE.NONE;
	}

	/// <summary>
	/// Returns the owned count, or 0 when the item is not held.
	/// </summary>
	public int GetItemCount(int ID)
	{
		if( m_MyItemList.ContainsKey(ID) == true )
			return m_MyItemList[ID];
		return 0;
	}

	/// <summary>
	/// Returns false for IDs outside the catalogue as well as for items marked non-inventory.
	/// </summary>
	public bool IsInventoryType(int id)
	{
		if( m_ItemList.ContainsKey(id) == true )
		{
			return m_ItemList[id].bInventoryType;
		}
		
		return false;
	}

	public ShopItem GetShopItem(int id)
	{
		if( m_ItemList.ContainsKey(id) == true )
		{
			return m_ItemList[id];
		}
		
		return null;
	}
}
