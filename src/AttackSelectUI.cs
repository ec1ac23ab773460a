/*
 * Shows up to five attack targets that the server sends as hashtables, lets the player highlight
 * one, and sends the attack packets for it. InitControl must run first, because it creates the
 * five reusable rows that SetList fills and SetItemLabel shows. SetList also starts a per-second
 * countdown. When the countdown runs out, or the panel is closed, ResetData cancels the timer and
 * hides the rows, and SendAttackEnd notifies the server. OnAttack reaches OnAttackStart, which
 * sends CS_ABLE_ATTACK, and StartAttack sends CS_ATTACK_START built from the selected row's stored
 * fields. The static support key is read by both CS_ATTACK_START builders.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AttackSelectUI : MonoBehaviour
{
	const int ATTACK_LIST_MAX = 5;
	
	/// <summary>
	/// Cached singleton, filled lazily by GetInstance.
	/// </summary>
	static AttackSelectUI instance;

	/// <summary>
	/// Static, so it is kept when the panel closes; StartAttack and SelfAttackStart pass it as the
	/// support player key of CS_ATTACK_START.
	/// </summary>
	public static int m_nSupportPlayerKey = 0;
	public static bool m_IsInvasionEnd = false;
	public static AttackSupportUI.SupportItem m_nSupportPlayer = new AttackSupportUI.SupportItem();
	/// <summary>
	/// Returns the cached instance, or else searches the scene with FindObjectOfType; if none is
	/// found it logs an error and returns null.
	/// </summary>
	public static AttackSelectUI GetInstance()
	{
		if (!instance)
		{
			instance = FindObjectOfType(typeof(AttackSelectUI)) as AttackSelectUI;
			if( !instance )
			{
				Debug.LogError(
					"There needs to be one active AttackSelectUI script on a GameObject in your scene.");
				
			}
		}
		
		return instance;
	}
	
	public GameObject m_prefab;
	public GameObject m_prefabSelfAttack;
	private GameObject m_grid;
	private GameObject m_LabelAlram;
	
	/// <summary>
	/// Seconds left on the countdown shown in m_LabelAlram.
	/// </summary>
	private int m_time;
	/// <summary>
	/// -1 means no row is selected; SetSelectItem ignores -1, and OnAttack refuses to proceed on
	/// it.
	/// </summary>
	private int m_SelectIndex = -1;
	
	/// <summary>
	/// One row of the list: the instantiated prefab, its highlight sprite, and the target fields
	/// copied from a server hashtable; lv and rp stay strings and are parsed only when shown or
	/// sent.
	/// </summary>
	private class AttackList
	{
		public GameObject prefab;
		public string strID;
		public GameObject selectedSprite;
		public int key;
		public string lv;
		public string rp;
		public int gold;
		public int food;
		public string name;
		public string urCount;
		public string srCount;
		public string rCount;
		public string nCount;
	}
	
	/// <summary>
	/// Keys 0 to ATTACK_LIST_MAX-1 are added once by InitAttackList and never removed, so the same
	/// rows are reused by every SetList.
	/// </summary>
	private Dictionary<int, AttackList> m_attackList = new Dictionary<int, AttackList>();
	
	void Awake()
	{
	}
	
	void Start()
	{
	}
	
	/// <summary>
	/// Call once per panel object: a second call would add five more rows, and Dictionary.Add
	/// throws on the repeated keys 0 to 4.
	/// </summary>
	public void InitControl()
	{
		SetStaticLabel();
		InitAttackList();
		
		// Pointing each button's UIButtonMessage at this object makes its click message reach this
		// component.
		transform.FindChild("Button-Close").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button-Attack").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("SelfAttack").GetComponent<UIButtonMessage>().target = gameObject;
		
		m_LabelAlram = transform.FindChild("Label_Alram").gameObject;
		
		transform.FindChild("Button-Find").GetComponent<UIButtonMessage>().target = gameObject;
	}
	
	void SetStaticLabel()
	{
		transform.FindChild("PanelCategory").FindChild("Panel").FindChild("Label_Explain").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1263);
		transform.FindChild("Button-Find").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1045);
		transform.FindChild("Button-Find").FindChild("Label_Food").GetComponent<UILabel>().text = CollectionMng.AttackFindCostFood.ToString();
		transform.FindChild("Button-Find").FindChild("Label_Gold").GetComponent<UILabel>().text = CollectionMng.AttackFindCostGold.ToString();
		transform.FindChild("Button-Attack").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1044);
		transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1054);
		transform.FindChild("SelfAttack").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1653);
		transform.FindChild("SelfAttack").FindChild("Label_JPN").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1653);
		transform.FindChild("SelfAttack").FindChild("Label_JPN").gameObject.SetActive(false);
	}
	
	void InitAttackList()
	{
		m_grid = transform.FindChild("PanelCategory").FindChild("PanelItems").FindChild("Grid").gameObject;
		for(int i = 0; i< ATTACK_LIST_MAX; ++i)
		{
			AttackList list = new AttackList();
			
			// The row is named by its index so CommonItem.AttackSelect can hand the name back to
			// SelectItem, which parses it.
			list.prefab = NGUITools.AddChild(m_grid, m_prefab);
			list.prefab.name = i.ToString();
			list.selectedSprite = list.prefab.transform.FindChild("Sprite_Select").gameObject;
			list.selectedSprite.SetActive(false);
			
			m_attackList.Add(i, list);
		}
		// Asks the UIGrid to lay the new children out again.
		m_grid.GetComponent<UIGrid>().repositionNow = true;
	}
	
	public void OnClosePanel()
	{
		ResetData();
		SendAttackEnd();
		UIMng.GetInstance().HideAttackSelectUI();
	}
	
	/// <summary>
	/// Ignores a click on the row that is already selected; otherwise it clears the old highlight
	/// and then sets the new one. For example, with row 1 selected, a click on "3" turns sprite 1
	/// off, sets the index to 3 and turns sprite 3 on.
	/// </summary>
	public void SelectItem(string strIndex)
	{
		int iIndex = int.Parse(strIndex);
		if(m_SelectIndex == iIndex)
			return;
		
		if(m_attackList.ContainsKey(iIndex))
		{
			SetSelectItem(m_SelectIndex,false);
			m_SelectIndex = iIndex;
			SetSelectItem(m_SelectIndex,true);
		}
		else
		{
			Debug.LogError("AttackSelectUI.cs :: SelectItem Index Error ");
		}
	}
	
	private void SetSelectItem(int index,bool bShow)
	{
		// -1 occurs on the first selection, when there is no previous highlight to clear.
		if(index == -1)
			return;
		
		if(m_attackList.ContainsKey(index))
		{
			m_attackList[index].selectedSprite.SetActive(bShow);
		}
		else
		{
			Debug.LogError("AttackSelectUI.cs :: SetSelectItem Index Error ");
		}
	}
	
	/// <summary>
	/// Entries whose KEY is 0 are skipped without using a slot, so i counts only accepted targets.
	/// For keys 12, 0, 7, slot 0 gets 12, slot 1 gets 7, and SetItemLabel(2) shows two rows and
	/// hides three. The countdown then starts, and the stamina and RP labels are refreshed.
	/// </summary>
	public void SetList(ArrayList array)
	{
		int i = 0;
		foreach(Hashtable h in array)
		{
			int nKey = int.Parse(h ["KEY"].ToString());
			if(nKey == 0)
				continue;
			
			m_attackList[i].key = nKey;
			m_attackList[i].lv = h ["LV"].ToString();
			m_attackList[i].rp = h ["RP"].ToString();
			m_attackList[i].gold = int.Parse(h ["GOLD"].ToString());
			m_attackList[i].food = int.Parse(h ["FOOD"].ToString());
			m_attackList[i].name = h ["NAME"].ToString();
			
			m_attackList[i].urCount = h ["UR"].ToString();
			m_attackList[i].srCount = h ["SR"].ToString();
			m_attackList[i].rCount = h ["R"].ToString();
			m_attackList[i].nCount = h ["N"].ToString();
			
			i++;
		}
		
		SetItemLabel(i);
		InitAlramLabel();
		
		transform.FindChild("Button-Attack").FindChild("Label_Res").GetComponent<UILabel>().text = HeroMng.GetInstance().GetAttackStamia().ToString();
		transform.FindChild("Label_Rp").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(CollectionMng.GetInstance().GetRP());
	}
	
	
	
	/// <summary>
	/// Activates and fills the first count rows and hides the rest; the hero label passes the
	/// counts to string 1259 in the order R, UR, N, SR.
	/// </summary>
	void SetItemLabel(int count)
	{
		for(int i = 0; i < ATTACK_LIST_MAX; i++)
		{
			if(i < count)
			{
				m_attackList[i].prefab.SetActive(true);
				m_attackList[i].prefab.transform.FindChild("Label_Level").GetComponent<UILabel>().text = StringMng.GetInstance().SumString("Lv",m_attackList[i].lv);
				m_attackList[i].prefab.transform.FindChild("Label_Name").GetComponent<UILabel>().text = m_attackList[i].name;
				m_attackList[i].prefab.transform.FindChild("Label_RP").GetComponent<UILabel>().text =  Util.GetInstance().GetNumberFormat(int.Parse(m_attackList[i].rp));
				
				m_attackList[i].prefab.transform.FindChild("Label_Food").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_attackList[i].food);
				m_attackList[i].prefab.transform.FindChild("Label_Gold").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_attackList[i].gold);
				m_attackList[i].prefab.transform.FindChild("Label_Hero").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1259,m_attackList[i].rCount,m_attackList[i].urCount,m_attackList[i].nCount,m_attackList[i].srCount);
			}
			else
			{
				m_attackList[i].prefab.SetActive(false);
			}
		}
		m_grid.GetComponent<UIGrid>().repositionNow = true;
	}
	
	/// <summary>
	/// m_time starts at 30, and the immediate call lowers it to 29 and shows it. InvokeRepeating
	/// then ticks once a second after a one-second delay, so about 29 seconds later the tick that
	/// reaches 0 closes the panel.
	/// </summary>
	void InitAlramLabel()
	{
		m_time = 30;
		SetAlramLabel();
		InvokeRepeating("SetAlramLabel",1,1);
	}
	void SetAlramLabel()
	{
		m_time--;
		
		// On reaching zero it does what OnClosePanel does, and also hides any open yes/no message
		// box.
		if(m_time == 0)
		{
			ResetData();
			SendAttackEnd();
			UIMng.GetInstance().HideAttackSelectUI();
			SceneMng.GetInstance().HideMessageBoxYesNo();
		}
		else
		{
			m_LabelAlram.GetComponent<UILabel>().text = StringMng.GetInstance().Get(1262,m_time.ToString());
		}
	}
	
	/// <summary>
	/// Cancels the countdown first, so no tick runs on a hidden panel. The row data fields are not
	/// cleared; the next SetList overwrites them.
	/// </summary>
	public void ResetData()
	{
		CancelInvoke("SetAlramLabel");
		SetSelectItem(m_SelectIndex,false);
		m_SelectIndex = -1;
		for(int i = 0; i < ATTACK_LIST_MAX; i++)
		{
			m_attackList[i].prefab.SetActive(false);
		}
	}
	
	/// <summary>
	/// If either gold or food is below its find cost, it shows a message with both costs and sends
	/// nothing; otherwise it clears the list and requests new targets, expecting SC_ATTACK_OTHER.
	/// </summary>
	public void OnFind()
	{
		if(CollectionMng.GetInstance().GetGold() < CollectionMng.AttackFindCostGold ||
		   CollectionMng.GetInstance().GetFood() < CollectionMng.AttackFindCostFood)
		{
			SceneMng.GetInstance().ShowMessageBox(
				StringMng.GetInstance().Get(1260,CollectionMng.AttackFindCostGold.ToString(),CollectionMng.AttackFindCostFood.ToString())
				);
			return;
		}
		
		ResetData();
		CS_ATTACK_OTHER Packet = new CS_ATTACK_OTHER();
		ConnectMng.GetInstance().SendPacket(Packet,new string[]{"SC_ATTACK_OTHER"});
	}
	
	/// <summary>
	/// Requires a selected row. While a shield is active, a yes/no box names OnAttackStart as its
	/// callback on this object; otherwise OnAttackStart runs directly.
	/// </summary>
	public void OnAttack()
	{
		if(m_SelectIndex == -1)
		{
			SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1261));
			return;
		}
		
		if(m_attackList.ContainsKey(m_SelectIndex))
		{
			if( CollectionMng.GetInstance().IsShiled() )
			{
				SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject,"OnAttackStart",string.Empty, StringMng.GetInstance().Get(1853));
			}
			else
			{
				OnAttackStart();
			}
		}
		else
		{
			Debug.LogError("AttakceSelectUI.OnAttack not found key = " + m_SelectIndex);
		}
	}
	
	void OnAttackStart()
	{
		// Sends the selected row's key; the reply is awaited as either SC_ABLE_ATTACK or
		// SC_CANT_ATTACK.
		CS_ABLE_ATTACK Packet = new CS_ABLE_ATTACK("ATTACK",m_attackList[m_SelectIndex].key);
		ConnectMng.GetInstance().SendPacket(Packet,new string[]{"SC_ABLE_ATTACK","SC_CANT_ATTACK"});
	}
	
	/// <summary>
	/// Named as the yes/no callback by SelfAttack. It backs up hero state, then sends
	/// CS_ATTACK_START with the player's own key, the fixed values 1, 1, 0, 0 and the name "self".
	/// </summary>
	void SelfAttackStart()
	{
		HeroMng.GetInstance().SetBackup();
		CS_ATTACK_START Packet = new CS_ATTACK_START(GameMng.nPlayerKey, 
		                                             1,
		                                             1,
		                                             0,
		                                             0,
		                                             "self",
		                                             m_nSupportPlayerKey,
		                                             string.Empty);
		
		ConnectMng.GetInstance().SendPacket(Packet,new string[]{"SC_ATTACK_START"});
	}
	
	void GoCristalShop()
	{
		UIMng.GetInstance().ShowShopCristal();
		UIMng.GetInstance().HideAttackSelectUI();
	}
	
	/// <summary>
	/// Compares CP with the cost: if it is too low, the yes/no box points to GoCristalShop;
	/// otherwise the box confirms and points to SelfAttackStart.
	/// </summary>
	void SelfAttack()
	{
		// 자기 자신을 칠때는 크리스탈 10개 소모
		int SelfCost = 10;
		if(CollectionMng.GetInstance().GetCP() < SelfCost)
		{
			SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject,"GoCristalShop",string.Empty, StringMng.GetInstance().Get(1655,SelfCost.ToString()));
		}
		else
		{
			SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject,"SelfAttackStart",string.Empty, StringMng.GetInstance().Get(1950, SelfCost.ToString()));
		}
	}

	/// <summary>
	/// Reads m_SelectIndex, so it needs a row still selected, which means before ResetData. lv and
	/// rp are parsed to ints here. The packet is written straight to the socket through SendJSon,
	/// with no reply list, and then the panel resets and hides.
	/// </summary>
	public void StartAttack()
	{
		CS_ATTACK_START Packet = new CS_ATTACK_START(m_attackList[m_SelectIndex].key, 
		                                             int.Parse(m_attackList[m_SelectIndex].lv),
		                                             int.Parse(m_attackList[m_SelectIndex].rp),
		                                             m_attackList[m_SelectIndex].gold,
		                                             m_attackList[m_SelectIndex].food,
		                                             m_attackList[m_SelectIndex].name,
		                                             m_nSupportPlayerKey,
		                                             string.Empty);
		
		SendJSon.Instance.SendData(TOOSocket.GetInstance().Sock, Packet._ht);
		ResetData();
		UIMng.GetInstance().HideAttackSelectUI();
	}
	
	void SendAttackEnd()
	{
		// The player key comes from PlayerPrefs "PLAYER_KEY", unlike SelfAttackStart, which uses
		// GameMng.nPlayerKey.
		CS_ATTACK_END Packet = new CS_ATTACK_END(PlayerPrefs.GetInt("PLAYER_KEY"));
		SendJSon.Instance.SendData(TOOSocket.GetInstance().Sock, Packet._ht);
	}
}
