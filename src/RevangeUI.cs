/*
 * Lists past attacks on the player as revenge slots built from server data, one prefab instance
 * per entry under an NGUI grid, and starts a revenge from a chosen slot. InitControls must run
 * before SetRevange because it finds the grid. SetRevange clears the grid children and m_SlotList,
 * parses the ArrayList into m_SlotList, then instantiates and fills one slot per entry. RunRevange
 * later looks up the target key by RKey, which also becomes the slot object's name.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class RevangeUI : MonoBehaviour {
	/// <summary>
	/// Inside RevangeUI this nested struct hides the RevangeInfo component class; each instance is
	/// parsed from one Hashtable entry.
	/// </summary>
	private	struct RevangeInfo
	{
		public string name;
		public int		RKey;
		public int		key;
		public int		level;
		public long		time;
		public int		loseGold;
		public int		loseFood;
		public int		losePoint;
		public bool		succ;
		public bool		revanged;
	};
	
	private Transform				m_grid;
	public GameObject				m_RevangeItem;
	
	List<RevangeInfo> m_SlotList = new List<RevangeInfo>();
	
	void Awake()
	{
	}
	
	void Start()
	{
	}

	public void InitControls ()
	{
		transform.FindChild("Button-CLOSE").GetComponent<UIButtonMessage>().target = gameObject;
		
		m_grid = transform.FindChild("PanelCategory").transform.FindChild("PanelItems").FindChild("Grid");
		transform.FindChild ("Label-Name").GetComponent<UILabel>().text = StringMng.GetInstance ().Get (1215);
	}

	public void SetRevange ( ArrayList array )
	{
		transform.FindChild("Label-Explain").GetComponentInChildren<UILabel>().text = StringMng.GetInstance ().Get (1216);

		ClearSlot();
		
		AddRevangeList ( array );
		SetRevangeList ();
		
		transform.FindChild("Label-Rp").GetComponent<UILabel>().text	= Util.GetInstance().GetNumberFormat( CollectionMng.GetInstance().GetRP() );
	}
	
	/// <summary>
	/// Each element must be a Hashtable holding all ten keys. A missing key gives a null reference,
	/// and a malformed number makes Parse throw, either way leaving the entries parsed so far in
	/// m_SlotList. bool.Parse accepts "True" or "False" in any letter case.
	/// </summary>
	void AddRevangeList( ArrayList array )
	{
		foreach ( Hashtable data in array )
		{
			RevangeInfo info = new RevangeInfo();
			info.name		= data["NAME"].ToString();
			info.RKey		= int.Parse(data["RKEY"].ToString());
			info.key		= int.Parse(data["KEY"].ToString());
			info.level 		= int.Parse(data["LV"].ToString());
			info.time		= long.Parse(data["TIME"].ToString());
			info.loseGold	= int.Parse(data["GOLD"].ToString());
			info.loseFood	= int.Parse(data["FOOD"].ToString());
			info.losePoint	= int.Parse(data["RP"].ToString());
			info.succ		= bool.Parse(data["SUCC"].ToString());
			info.revanged	= bool.Parse(data["REVENGE"].ToString());
			
			m_SlotList.Add ( info );
		}
	}
	
	/// <summary>
	/// Destroy is deferred to the end of the frame, so the old slot objects still exist while
	/// SetRevangeList adds the new ones in the same call.
	/// </summary>
	public  void ClearSlot()
	{
		foreach( Transform child in m_grid )
		{
			Destroy( child.gameObject );
		}
		
		m_SlotList.Clear();
	}
	
	void SetRevangeList()
	{
		foreach ( RevangeInfo info in m_SlotList )
		{
			Transform t = NGUITools.AddChild ( m_grid.gameObject, m_RevangeItem).transform;
			SetRevangeSlot ( t, info );
		}
		
		m_grid.GetComponent<UIGrid>().repositionNow = true;
	}
	
	void SetRevangeSlot( Transform prefab, RevangeInfo inpo )
	{		
		prefab.name = inpo.RKey.ToString();
		
		prefab.FindChild("Label_Name").GetComponentInChildren<UILabel>().text	= inpo.name;
		prefab.FindChild("Label_Level").GetComponentInChildren<UILabel>().text	= StringMng.GetInstance().SumString("Lv", inpo.level );
		
		// Zero shows a plain "0"; otherwise a minus sign precedes the formatted amount, so 1500
		// lost gold shows "-" followed by the formatted 1500.
		if ( inpo.loseGold == 0 ) prefab.FindChild("Label_Gold").GetComponentInChildren<UILabel>().text	= inpo.loseGold.ToString();
		else prefab.FindChild("Label_Gold").GetComponentInChildren<UILabel>().text	= StringMng.GetInstance().SumString("-", Util.GetInstance().GetNumberFormat( inpo.loseGold ));
		
		if ( inpo.loseFood == 0 ) prefab.FindChild("Label_Food").GetComponentInChildren<UILabel>().text	= inpo.loseFood.ToString();
		else prefab.FindChild("Label_Food").GetComponentInChildren<UILabel>().text	= StringMng.GetInstance().SumString("-", Util.GetInstance().GetNumberFormat( inpo.loseFood ));
		
		// The stored time is read as DateTime ticks and compared with the local current time. For
		// example, a gap of 26 hours 5 minutes shows "1d 2h 5m ago".
		DateTime oldDate	= new DateTime(inpo.time);
		TimeSpan diff		= DateTime.Now - oldDate;
		
		prefab.FindChild("Label_Ago").GetComponent<UILabel>().text		= diff.Days.ToString() + "d " + diff.Hours.ToString() + "h " + diff.Minutes + "m ago";
		
		// A failed attack shows its RP with an NGUI yellow colour tag and a plus sign.
		if ( inpo.succ == false )
		{
			prefab.FindChild("Label_RP").GetComponentInChildren<UILabel>().text		= StringMng.GetInstance().SumString( "[ffff00]+", inpo.losePoint );
			prefab.FindChild("Label_Succ").GetComponentInChildren<UILabel>().text	= StringMng.GetInstance().Get(1217);
		}
		else
		{
			prefab.FindChild("Label_RP").GetComponentInChildren<UILabel>().text		= inpo.losePoint.ToString();
			prefab.FindChild("Label_Succ").GetComponentInChildren<UILabel>().text	= StringMng.GetInstance().Get(1218);
		}

		// Disabling the collider makes the button unclickable once the revenge has been taken.
		prefab.FindChild("Button_Revange").GetComponent<BoxCollider>().enabled	= !inpo.revanged;
		prefab.FindChild("Button_Revange").FindChild("Label").GetComponent<UILabel>().text = !inpo.revanged ? StringMng.GetInstance().Get(1055) : StringMng.GetInstance().Get(1327);
	}

	/// <summary>
	/// Stops with a low-stamina message when the attack stamina cost exceeds current stamina.
	/// Otherwise it sends RKey and the key found by FindKey.
	/// </summary>
	public void RunRevange( int RKey )
	{
		if ( HeroMng.GetInstance().GetAttackStamia() > CollectionMng.GetInstance().GetStamina() )
		{
			UIMng.GetInstance().LowStaminaMessage();
			
			return;
		}
	
		CS_GO_REVENGE data = new CS_GO_REVENGE( RKey, FindKey( RKey ) );
		ConnectMng.GetInstance().SendPacket( data, "SC_GO_REVENGE" );
	}
	
	/// <summary>
	/// Searches m_SlotList linearly. When no entry has this RKey it logs an error and returns -1,
	/// and RunRevange sends that -1 unchanged.
	/// </summary>
	public int FindKey( int RKey )
	{
		foreach ( RevangeInfo rInfo in m_SlotList )
		{
			if ( rInfo.RKey == RKey ) return rInfo.key;
		}
		
		Debug.LogError("RevangeUI.FindeRKey key Error");
		return -1;
	}
	
	/// <summary>
	/// Only "Succ" closes the panel. The three known failure strings each show one message, and any
	/// other string is logged as an error.
	/// </summary>
	public void SetExplain( int key, string str )
	{
		if ( str.CompareTo("Succ") == 0 )
		{
			HidePanel();
		}
		else if ( str.CompareTo("Already") == 0 )
		{
			SceneMng.GetInstance().ShowMessageBox( StringMng.GetInstance().Get(1219) );
		}
		else if ( str.CompareTo("LogIn") == 0 )
		{
			SceneMng.GetInstance().ShowMessageBox( StringMng.GetInstance().Get(1220) );
		}
		else if ( str.CompareTo("SHIELD") == 0 )
		{
			SceneMng.GetInstance().ShowMessageBox( StringMng.GetInstance().Get(1628) );
		}
		else
		{
			Debug.LogError("RevangeUI.SetExplain Error" + str );
		}
	}
	
	public void HidePanel()
	{
		UIMng.GetInstance().HideRevange();
	}
}
