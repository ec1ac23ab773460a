/*
 * Keeps static gift box definitions and the player's list of received gifts, and uses PlayerPrefs
 * to track whether any received gift is new. Start loads xml/Giftboxtable into GiftID-to-GiftBox
 * entries and xml/GiftboxString into a map from an ID to a gift box ID. GetGiftStringName follows
 * that map to a shop item name. Received gifts arrive singly through AddGetGiftBox or in a batch
 * through AddGetGiftBoxList. Both append to m_GetGiftList and update the TOO_NEW_GIFTLIST key
 * string and the TOO_NEW_GIFT flag from it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml;

public class GiftTable : MonoBehaviour {
	public class GiftBox
	{
		public int GiftID;
		public int ItemID;
		public int Count = 0;
		
		public string GetItemSprite()
		{
			return ShopTable.GetInstance().GetSpriteName(ItemID);
		}
	}

	public class GetGiftBox
	{
		public int key;
		public string strFrom;
		public int giftID;
		public string strMail;
		public DateTime getTime;
	}
	
	private static GiftTable instance;
	
	private char split = ',';
	// key is GiftID, value is GiftBox
	private Dictionary<int, GiftBox> m_GiftList = new Dictionary<int, GiftBox>();
	
	/// <summary>
	/// Maps an ID to a GiftID of m_GiftList; GetGiftStringName reads it.
	/// </summary>
	private Dictionary<int, int> m_GiftBoxString = new Dictionary<int, int>();

	private List<GetGiftBox> m_GetGiftList = new List<GetGiftBox>();

	/// <summary>
	/// True only while AddGetGiftBoxList runs, so AddGetGiftBox skips its per-gift flag and save
	/// and CheckNewBox decides once for the whole batch.
	/// </summary>
	private bool bIsListAdd = false;

	// 인스턴스를 가져오는 함수
	public static GiftTable GetInstance()
	{
		if (false == instance) 
		{
			instance = FindObjectOfType(typeof(GiftTable)) as GiftTable;
			if (false == instance) 
			{
				Debug.LogError("There needs to be one active GiftTable script on a GameObject in your scene.");
			}
		}
		return instance;
	}
	
	void Start()
	{
		LoadStingXml();
		LoadXmlDataGiftboxString();
	}
	
	void LoadStingXml()
	{
		TextAsset xmlFile = Resources.Load("xml/Giftboxtable") as TextAsset;
		
		XmlDocument xmlDoc = new XmlDocument();
		if(null == xmlDoc)
		{
			Debug.LogError("Giftboxtable Xml 로딩 실패!!");
			return;
		}
		
		xmlDoc.LoadXml(xmlFile.text);
		ParsingXml(xmlDoc);
		xmlDoc.RemoveAll();
		xmlDoc = null;
	}
	
	void ParsingXml(XmlDocument data)
	{
		var element = data.DocumentElement;
		
		var nodelist = element.ChildNodes;
		
		foreach(XmlElement node in nodelist)
		{
			GiftBox gb = new GiftBox();
			gb.GiftID = int.Parse(node["GiftID"].InnerText);
			gb.Count = int.Parse(node["Count"].InnerText);
			gb.ItemID = int.Parse(node["ItemID"].InnerText);

			// A repeated GiftID is logged and skipped, so the first row wins.
			if (true == m_GiftList.ContainsKey(gb.GiftID))
			{
				Debug.LogError("GiftTable 중복 키 : " + gb.GiftID);
			}
			else
			{
				m_GiftList.Add(gb.GiftID, gb);
			}
		}
	}
	
	public int GetItemID(int giftID)
	{
		if (true == m_GiftList.ContainsKey(giftID)) 
		{
			return m_GiftList[giftID].ItemID;
		}
		
		Debug.LogError("GiftTable.GetItemID not Found giftID = " + giftID);
		return -1;
	}

	public int GetItemCount(int giftID)
	{
		if (true == m_GiftList.ContainsKey(giftID)) 
		{
			return m_GiftList[giftID].Count;
		}
		
		Debug.LogError("GiftTable.GetItemCount not Found giftID = " + giftID);
		return -1;
	}

	public void AddGetGiftBox(int key, string strFrom, int giftID, string strMail, long time)
	{
		GetGiftBox ggb = new GetGiftBox();
		ggb.key = key;
		ggb.strFrom = strFrom;
		ggb.giftID = giftID;
		ggb.strMail = strMail;
		// time is taken as DateTime ticks, units of 100 nanoseconds since the start of year 1.
		ggb.getTime = new DateTime(time);

		m_GetGiftList.Add(ggb);

		// Outside a batch every single gift counts as new: the flag is set and the key list saved
		// at once.
		if (false == bIsListAdd)
		{
			PlayerPrefs.SetInt("TOO_NEW_GIFT", 1);
			SaveBoxList();
		}
	}

	public void AddGetGiftBoxList(ArrayList array)
	{
		bIsListAdd = true;

		foreach(Hashtable table in array)			
		{
			AddGetGiftBox(int.Parse(table["GIFT"].ToString()),				// key
						  table["FROM"].ToString(),							// From nickname
						  int.Parse(table["BOX"].ToString()),				// Box ID
						  table["MAIL"].ToString(),							// mailstring
						  long.Parse(table["TIME"].ToString()));			// get time
		}

		bIsListAdd = false;

		// When the list is still empty after the batch, CheckNewBox is skipped, so the saved keys
		// stay as they were and the menu is not updated.
		if (0 < m_GetGiftList.Count)
		{
			CheckNewBox();
		}
	}

	/// <summary>
	/// Sets the new-gift flag when any received key is missing from the saved keys, then saves the
	/// current keys and refreshes the menu. With saved "5,9" and keys 5, 9 and 12, key 12 sets the
	/// flag. With no saved string the flag is left unchanged. An empty saved string splits into one
	/// empty entry, so every gift then counts as new.
	/// </summary>
	void CheckNewBox()
	{
		if (true == PlayerPrefs.HasKey("TOO_NEW_GIFTLIST")) 
		{
			string[] keylist = PlayerPrefs.GetString("TOO_NEW_GIFTLIST").Split(split);
			Dictionary<string, string> keyChklist = new Dictionary<string, string>();
			
			for (int i = 0; i < keylist.Length; ++i) 
			{
				keyChklist.Add(keylist[i], keylist[i]);
				
			}
			
			bool bIsNewBox = false;
			
			if (0 != keylist.Length)
			{
				foreach (GetGiftBox box in m_GetGiftList)
				{
					if (false == keyChklist.ContainsKey(box.key.ToString()))
					{
						bIsNewBox = true;
						break;
					}
				}
			}
			
			if (true == bIsNewBox)
			{
				PlayerPrefs.SetInt("TOO_NEW_GIFT", 1);
			}
		}
		
		SaveBoxList();
		SceneMng.GetInstance().UpdateMenu();
	}

	void SaveBoxList()
	{
		string keylist = string.Empty;
		
		int i = 0;
		
		foreach (GetGiftBox box in m_GetGiftList)
		{
			// The separator is passed for each key except the last, so the stored list ends
			// without one.
			if (m_GetGiftList.Count - 1 == i)
			{
				keylist = StringMng.GetInstance().SumString(keylist, box.key);
			}
			else
			{
				keylist = StringMng.GetInstance().SumString(keylist, box.key, split);
			}
			
			++i;
		}
		
		PlayerPrefs.SetString("TOO_NEW_GIFTLIST", keylist);
	}

	/// <summary>
	/// Returns the live list rather than a copy, so a caller's changes alter this table's state.
	/// </summary>
	public List<GetGiftBox> GetGiftList()
	{
		return m_GetGiftList;
	}

	/// <summary>
	/// Clears only the new-gift flag; the received list and the saved keys stay.
	/// </summary>
	public void RemoveGetGiftList()
	{
		PlayerPrefs.SetInt("TOO_NEW_GIFT", 0);
	}

	public void RemoveGiftBox(int key)
	{
		foreach (GetGiftBox box in m_GetGiftList)
		{
			if (key == box.key)
			{
				// Returns right after removing, because continuing the foreach over the changed
				// list would throw; only the first gift with that key is removed.
				m_GetGiftList.Remove(box);
				return;
			}
		}
	}

	public void LoadXmlDataGiftboxString()
	{
		TextAsset xmlFile = Resources.Load("xml/GiftboxString") as TextAsset;
		
		XmlDocument xmlDoc = new XmlDocument();
		if(null == xmlDoc)
		{
			Debug.LogError("GiftboxString Xml 로딩 실패!!");
			return;
		}
		
		xmlDoc.LoadXml(xmlFile.text);
		ParsingGiftBoxStringXml(xmlDoc);
		xmlDoc.RemoveAll();
		xmlDoc = null;
	}

	void ParsingGiftBoxStringXml(XmlDocument data)
	{
		var element = data.DocumentElement;
		
		var nodelist = element.ChildNodes;
		
		foreach(XmlElement node in nodelist)
		{
			m_GiftBoxString.Add(int.Parse(node["ID"].InnerText), int.Parse(node["GiftBoxID"].InnerText));
		}
	}

	/// <summary>
	/// A missing id makes the dictionary indexer throw KeyNotFoundException. A gift box ID absent
	/// from m_GiftList makes GetItemID log and pass -1 on to ShopTable.
	/// </summary>
	public string GetGiftStringName(int id)
	{
		// 기프트 박스 id가 들어온다.
		int itemId = GetItemID(m_GiftBoxString[id]);

		return ShopTable.GetInstance().GetItemName(itemId);
	}
}
