/*
 * Shows a list of support players built from server helper and friend lists, where each row counts
 * down a per-second cooldown before it can be chosen. InitControl must run before SetData, because
 * SetData adds rows under the grid that InitControl finds. The static mode set by SetType picks
 * the title and decides which request OpenSelect sends. LateUpdate ticks every row's countdown
 * once a second. A row with time left can be cleared by spending a reset item, whose count is
 * reread from ShopTable and pushed to every row. Playing alone, Complete and OnClose destroy all
 * rows and hide the panel, while selecting a row only records it in AttackSelectUI and sends a
 * pick request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AttackSupportUI : MonoBehaviour {

	/// <summary>
	/// Item used both to reset a row's countdown and to read the owned count from ShopTable.
	/// </summary>
	const int RESETITEM_ID = 50029; // itemnumber.txt 참조
	
	public GameObject prefab;
	/// <summary>
	/// One row of the list: the player's level, name and hero, the grade colour for that hero, the
	/// row's instantiated object and its remaining cooldown in seconds.
	/// </summary>
	public class SupportItem
	{
		public int level;
		public string name;
		public int heroID;
		public int heroHandle;
		public Color gradeColor;
		public GameObject obj;
		public long remainTime;
		public bool IsFriend;

		public SupportItem()
		{
		}

		/// <summary>
		/// A heroID of 0 marks an empty deck, and such rows keep grade N for their colour instead
		/// of querying HeroMng.
		/// </summary>
		public SupportItem(int _key, int _level, string _name, int _heroID, int _heroHandle, long _remainTime, bool bFriend)
		{
			level = _level;
			name = _name;
			heroID = _heroID;
			heroHandle = _heroHandle;
			remainTime = _remainTime;
			
			HeroMng.HERO_GRADE grade = HeroMng.HERO_GRADE.N;
			if (heroID != 0)
			{
				grade = HeroMng.GetInstance().GetHeroGrade(heroID);
			}
			gradeColor = HeroMng.HeroTable.Grade_Color2[(int)grade];

			IsFriend = bFriend;
		}
		/// <summary>
		/// Writes the reset-item label, using a different string when count is 0 or less, and
		/// enables Select only when no cooldown remains.
		/// </summary>
		public void SetItem(int count)
		{
			if (count <= 0)
			{
				obj.transform.FindChild("Button_Item").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1755);
			}
			else
			{
				obj.transform.FindChild("Button_Item").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1754, count.ToString());
			}

			if(remainTime > 0)
				obj.transform.FindChild("Button_Select").GetComponent<UIButton>().isEnabled = false;
			else
				obj.transform.FindChild("Button_Select").GetComponent<UIButton>().isEnabled = true;
		}
		/// <summary>
		/// Called once per second; it decrements first and then shows the result, so a row added
		/// with 3726 seconds shows 01:02:05 right away (3725 gives hour 1, remainder 125 gives min
		/// 2 and second 5). Reaching zero re-enables Select, and a row already at zero is left
		/// untouched.
		/// </summary>
		public void SetTime()
		{
			if (remainTime <= 0)
				return;
			remainTime--;

			string str;
			if (remainTime <= 0)
			{
				str = "00:00:00";
				obj.transform.FindChild("Button_Select").GetComponent<UIButton>().isEnabled = true;
			}
			else
			{
				long sec = remainTime;
				long hour = 0;
				long min = 0;
				long second = 0;

				if (sec >= 3600)
				{
					hour = sec / 3600;
					sec = sec % 3600;

				}
				// Seconds under 60 skip the division, so min stays 0.
				if (sec >= 60)
				{
					min = sec / 60;
					second = sec % 60;
				}
				else
				{
					second = sec;
				}
				str = StringMng.GetInstance().SumString(string.Format("{0:D2}", hour), ":",
												string.Format("{0:D2}", min), ":",
												string.Format("{0:D2}", second));
			}
			obj.transform.FindChild("Label_Time").GetComponent<UILabel>().text = str;
		}
		/// <summary>
		/// Zeroes the countdown so SetTime stops ticking this row, and re-enables Select.
		/// </summary>
		public void ReSetTime()
		{
			remainTime = 0;
			obj.transform.FindChild("Label_Time").GetComponent<UILabel>().text = "00:00:00";

			obj.transform.FindChild("Button_Select").GetComponent<UIButton>().isEnabled = true;
		}
	}
	public GameObject HeroPrifab;
	/// <summary>
	/// Hero detail panel, hidden until SetHeroInfo shows it.
	/// </summary>
	private GameObject m_HeroInfo;

	private GameObject m_HeroPrifab;
	private GameObject m_Grid;
	
	/// <summary>
	/// Rows keyed by the server's FKEY; the same key names the row's GameObject and is what the On*
	/// handlers look up.
	/// </summary>
	Dictionary<int, SupportItem> m_List = new Dictionary<int, SupportItem>();

	/// <summary>
	/// Static, so the mode set by SetType before the panel fills is shared by all instances; it
	/// chooses the title and the request OpenSelect sends.
	/// </summary>
	public static Type m_curType = Type.NONE;

	public enum Type
	{
		NONE,
		ATTACK,		//침략하기
		REVENGE,	//복수하기
		KEEP,
	}

	/// <summary>
	/// Fraction of a second carried between frames: LateUpdate ticks at most once per frame and
	/// keeps the remainder, so 1.3 accumulated leaves 0.3.
	/// </summary>
	private float m_accTime = 0.0f;
	/// <summary>
	/// Owned reset items, cached from ShopTable by SetData, UseTimeReset and ItemRecount.
	/// </summary>
	private int m_itemCount = 0;
	public void LateUpdate()
	{
		m_accTime += Time.deltaTime;

		if (m_accTime > 1)
		{
			m_accTime -= 1;
			SetTime();
		}
	}

	private void SetTime()
	{
		foreach (KeyValuePair<int, SupportItem> kvp in m_List)
		{
			kvp.Value.SetTime();
		}
	}
		
	/// <summary>
	/// With no reset items it opens the mini shop instead; otherwise it sends a reset request only
	/// for a known row still cooling down, so a row at zero sends nothing.
	/// </summary>
	public void OnTimeReset(int key)
	{
		if (m_itemCount <= 0)
		{
			UIMng.GetInstance().ShowMiniShop(RESETITEM_ID, MiniItemShopUI.CALL_TYPE.FRIEND);
		}
		else
		{
			if (m_List.ContainsKey(key))
			{
				if (m_List[key].remainTime > 0)
				{
					CS_RESET_HELPER cs = new CS_RESET_HELPER(RESETITEM_ID, key);
					ConnectMng.GetInstance().SendPacket(cs, "SC_RESET_HELPER");
				}
			}
			else
			{
				Debug.LogError("AttackSupportUI.OnTimeReset key not found key = " + key);
			}
		}
	}
	/// <summary>
	/// Clears the row's countdown, then rereads the item count and refreshes every row, since that
	/// count is shared by all of them.
	/// </summary>
	public void UseTimeReset(int key)
	{
		if (m_List.ContainsKey(key))
		{
			m_List[key].ReSetTime();

			m_itemCount = ShopTable.GetInstance().GetItemCount(RESETITEM_ID);
			foreach (KeyValuePair<int, SupportItem> kvp in m_List)
			{
				kvp.Value.SetItem(m_itemCount);
			}
		}
	}
	
	/// <summary>
	/// Must run before SetData and SetHeroInfo: it finds the grid that rows are added under and
	/// builds the hero detail card.
	/// </summary>
	public void InitControl()
	{
		m_HeroInfo = transform.FindChild("PanelInfo").gameObject;
		m_HeroInfo.transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Alone").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1358);

		transform.FindChild("Button_Alone").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;

		m_Grid = transform.FindChild("PanelRequest").FindChild("PanelItems").FindChild("Grid").gameObject;

		transform.FindChild("SubTitle").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1615);
		transform.FindChild("ExpTitle").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1934);
		
		InitHeroInpo();
	}

	/// <summary>
	/// Creates the hero card at the panel's HeroPos marker and leaves the panel hidden.
	/// </summary>
	void InitHeroInpo()
	{
		m_HeroInfo = transform.FindChild("PanelInfo").gameObject;
		m_HeroInfo.transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;
		
		m_HeroPrifab = NGUITools.AddChild(m_HeroInfo, HeroPrifab);
		m_HeroPrifab.transform.localPosition = m_HeroInfo.transform.FindChild("HeroPos").localPosition;
		m_HeroPrifab.GetComponent<HeroCard>().Init(CARD_TYPE.NORMAL);
		m_HeroInfo.SetActive(false);
	}

	/// <summary>
	/// Helper entries are added before friend entries and marked not-friend. Each Hashtable must
	/// hold FKEY, LV, FNAME, HID, HHANDLE and TIME: a missing key makes ToString throw on null, a
	/// non-numeric value makes Parse throw, and a repeated FKEY makes Dictionary.Add throw. The
	/// grid is repositioned once, after all rows are in.
	/// </summary>
	public void SetData(ArrayList friend, ArrayList helper)
	{
		SetTypeLabel();
		m_itemCount = ShopTable.GetInstance().GetItemCount(RESETITEM_ID);

		foreach (Hashtable data in helper)
		{
			AddItem(int.Parse(data["FKEY"].ToString()),
					int.Parse(data["LV"].ToString()),
					data["FNAME"].ToString(),
					int.Parse(data["HID"].ToString()),
					int.Parse(data["HHANDLE"].ToString()),
					long.Parse(data["TIME"].ToString()),
					false);
		}

		foreach (Hashtable data in friend)
		{
			AddItem(int.Parse(data["FKEY"].ToString()),
					int.Parse(data["LV"].ToString()),
					data["FNAME"].ToString(),
					int.Parse(data["HID"].ToString()),
					int.Parse(data["HHANDLE"].ToString()),
					long.Parse(data["TIME"].ToString()),
					true);
		}
		m_Grid.GetComponent<UIGrid>().repositionNow = true;
	}

	public static void SetType(Type type)
	{
		m_curType = type;
	}

	/// <summary>
	/// Anything other than ATTACK, including REVENGE, gets the second title.
	/// </summary>
	public void SetTypeLabel()
	{
		if (m_curType == Type.ATTACK)
		{
			transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1355);
		}
		else
		{
			transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1356);
		}
	}

	/// <summary>
	/// Builds the row object under the grid and hides the grade sprite for an empty deck. It fills
	/// the hero image, level, name and Select label, and blanks the helper tag for friends. It then
	/// shows the first countdown and item state before registering the row.
	/// </summary>
	void AddItem(int pKey, int pLevel, string pName, int heroID, int heroHandle, long remainTime, bool bFriend)
	{
		SupportItem item = new SupportItem(pKey, pLevel, pName, heroID, heroHandle, remainTime, bFriend);
		item.obj = NGUITools.AddChild(m_Grid, prefab);

		if (heroID == 0)
		{
			item.obj.transform.FindChild("Sprite").gameObject.SetActive(false);
		}
		else
		{
			item.obj.transform.FindChild("Sprite").GetComponent<UISprite>().color = item.gradeColor;
		}
		
		item.obj.transform.FindChild("Button_Info").FindChild("Sprite_Hero").GetComponent<UISprite>().spriteName = HeroMng.GetInstance().GetHeroImage(item.heroID);
		item.obj.transform.FindChild("Label_Level").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1042, item.level.ToString());
		item.obj.transform.FindChild("Label_Name").GetComponent<UILabel>().text = item.name;
		
		item.obj.transform.FindChild("Button_Select").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1357);

		if (bFriend)
		{
			item.obj.transform.FindChild("Label_Helper").GetComponent<UILabel>().text = string.Empty;
		}
		else
		{
			item.obj.transform.FindChild("Label_Helper").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1865);
		}

		item.SetTime();
		item.SetItem(m_itemCount);

		if (heroID != 0)
		{
			HeroMng.HERO_GRADE grade = HeroMng.GetInstance().GetHeroGrade(heroID);
		}
		
		// Naming the object by key ties the visible row to its m_List entry.
		item.obj.name = pKey.ToString();
		m_List.Add(pKey, item);
	}

	public void OnCloseInfo()
	{
		m_HeroInfo.SetActive(false);
	}
	
	/// <summary>
	/// Empty decks get a message box; otherwise the hero details are requested by the row's hero
	/// handle.
	/// </summary>
	public void OnHeroInfo(int key)
	{
		if (m_List.ContainsKey(key))
		{
			if (m_List[key].heroID == 0)
			{
				// 빈덱은 패싱
				SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1300));
			}
			else
			{
				CS_HELPERHERO cs = new CS_HELPERHERO(m_List[key].heroHandle);
				ConnectMng.GetInstance().SendPacket(cs, "SC_HELPERHERO");
			}
		}
	}

	/// <summary>
	/// Ignores unknown keys and rows still cooling down. The key and row are stored in
	/// AttackSelectUI's static fields before the pick request is sent.
	/// </summary>
	public void OnSelectSupport(int key)
	{
		if (m_List.ContainsKey(key))
		{
			if (m_List[key].heroID == 0)
			{
				// 빈덱은 패싱
				SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1300));
			}
			else
			{
				if (m_List[key].remainTime > 0)
					return;

				AttackSelectUI.m_nSupportPlayerKey = key;
				AttackSelectUI.m_nSupportPlayer = m_List[key];

				CS_PICKHELPER cs = new CS_PICKHELPER(m_List[key].heroHandle);
				ConnectMng.GetInstance().SendPacket(cs, "SC_PICKHELPER");
			}
		}
	}
	/// <summary>
	/// Shows the detail panel and fills the name and skill labels, the stat graph and the hero card
	/// slot from the given table.
	/// </summary>
	public void SetHeroInfo(SocialMng.FriendHeroInfo table)
	{
		m_HeroInfo.SetActive(true);
		
		Transform BaseInfo = m_HeroInfo.transform.FindChild("HeroBaseInfo");
		BaseInfo.FindChild("Label_Name").GetComponent<UILabel>().text = table.name;
		BaseInfo.FindChild("Label_SkillLevel").GetComponent<UILabel>().text = StringMng.GetInstance().SumString("Lv", table.skillLv);
		BaseInfo.FindChild("Label_SkillName").GetComponent<UILabel>().text = table.skillName;
		BaseInfo.FindChild("Label_SkillDesc").GetComponent<UILabel>().text = table.skillDesc;

		DrawGraph();
		HeroMng.GetInstance().SetHeroSlot(m_HeroPrifab.transform, table);

	}

	/// <summary>
	/// Clears the chosen support key to 0, removes the rows and sends the attack or revenge request
	/// as Complete does, then drops the friend hero from HeroMng.
	/// </summary>
	public void OnAlonePlay()
	{
		AttackSelectUI.m_nSupportPlayerKey = 0;
		AttackSelectUI.m_nSupportPlayer.IsFriend = true;

		RemoveList();

		OpenSelect();
		UIMng.GetInstance().HideAttackSupport();

		HeroMng.GetInstance().RemoveFriendHero();
	}

	/// <summary>
	/// ATTACK and REVENGE each send their own request; NONE or KEEP only logs an error and sends
	/// nothing.
	/// </summary>
	private void OpenSelect()
	{
		if (m_curType == Type.ATTACK)
		{
			CS_ATTACK_OTHER cs = new CS_ATTACK_OTHER();
			ConnectMng.GetInstance().SendPacket(cs, "SC_ATTACK_OTHER");
		}
		else if(m_curType == Type.REVENGE)
		{
			CS_REVENGE cs = new CS_REVENGE();
			ConnectMng.GetInstance().SendPacket(cs, "SC_REVENGE");
		}
		else
		{
			Debug.LogError("AttackSupportUI.OnClose type Error");
		}
	}
	/// <summary>
	/// Objects are destroyed while the dictionary still references them, and only then is the
	/// dictionary cleared, so a later SetData starts empty and the same keys can be added again.
	/// </summary>
	private void RemoveList()
	{
		foreach (KeyValuePair<int, SupportItem> kvp in m_List)
		{
			NGUITools.Destroy(kvp.Value.obj);
		}
		m_List.Clear();
		Util.GetInstance().Optimization();
	}

	/// <summary>
	/// Same teardown as OnClose, but it also sends the attack or revenge request.
	/// </summary>
	public void Complete()
	{
		RemoveList();
		OpenSelect();
		UIMng.GetInstance().HideAttackSupport();
	}
	public void OnClose()
	{
		RemoveList();
		UIMng.GetInstance().HideAttackSupport();
	}

/// <summary>
/// Rereads the reset-item count and refreshes every row's item label and Select state.
/// </summary>
public void ItemRecount()
	{
		m_itemCount = ShopTable.GetInstance().GetItemCount(RESETITEM_ID);
		foreach (KeyValuePair<int, SupportItem> kvp in m_List)
		{
			kvp.Value.SetItem(m_itemCount);
		}
	}
	/// <summary>
	/// The graph is initialised before SetHero is given the friend table.
	/// </summary>
	public void DrawGraph()
	{
		m_HeroInfo.transform.FindChild("HeroGraph").GetComponent<FriendHeroGraph>().InitControl();
		m_HeroInfo.transform.FindChild("HeroGraph").GetComponent<FriendHeroGraph>().SetHero(SocialMng.GetInstance().GetFriendTable(), 250f, 0.007f, Color.green);

		
	}
}
