/*
 * Loads reward definitions and stage definitions from XML resources at Start and keeps them in
 * VentureList and VentureRewardList. Rewards load first, because stage parsing checks reward ids
 * to insert a reward entry after its stage. Clear states arrive from the server through
 * SetClearList and SetClearFlag, where extreme clears mark VentureClearArray. SetRewardList
 * recomputes each reward's bClear from the run of stages it covers, and claim states arrive
 * through SetRewardState.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class VentureLoader : MonoBehaviour {

	/// <summary>
	/// Highest stage id per chapter, indexed by the chapter's int value.
	/// </summary>
	public static int[] VentureEndID = null;
	private static VentureLoader instance;
	/// <summary>
	/// Offset added to a stage id to form the index of its reward entry.
	/// </summary>
	public static int REWARDID = 10000;
	/// <summary>
	/// Applied as the cost of every stage.
	/// </summary>
	public static int VENTURE_COST = 5;
	public enum VentureType : int
	{
		NONE = 0,
		I = 1,
		II,
		III,
		IV,
		V,
		VI,
		MAX,
	};
	
	public enum VentureRewardType : int
	{
		NOTCLEAR = 0,
		CLEAR,
		GET,
	};

	public string path;
	public XmlDocument XmlVenture;
	
	public class VentureData {
		public int iVentureLv;
		public int iExp;
		public int iGold;
		public int iFood;
		public int iBp;
		public bool	bIsClear = false;
		public int iEnchantGrade;
	}
	
	public class Ventures
	{
		public string strName;
		public string strImage;
		public VentureType Chapter;
		public int iCost;
		public int index;
		public int iRestrictLevel;		//최소조건Level
		public VentureData[] data = new VentureData[ VenturePack.VentureModeMax ];
	}
	
	public class VentureReward
	{
		public int index;
		public int id;
		public int startid;
		public bool bClear;
		public bool bGet;
		public int itemID;
	}
	
	private List<Ventures> VentureList;
	private List<Ventures> VentureListType;
	
	private List< VentureReward > VentureRewardList;
	
	private bool[] VentureClearArray;
	public VentureType m_lastRunChapter = VentureType.I;
	
	public static VentureLoader GetInstance()
	{
		if ( !instance )
		{
			instance = FindObjectOfType(typeof(VentureLoader)) as VentureLoader;
			if ( !instance )
				Debug.LogError ("There needs to be one active VentureLoader script on a GameObject in your scene.");
		}
		
		return instance;
	}

	public List<Ventures> GetVentureList()
	{
		return VentureList;
	}
	
	/// <summary>
	/// Clears and refills one shared list, so a list returned earlier changes on the next call.
	/// </summary>
	public List< Ventures > GetVentureList( VentureType type )
	{
		VentureListType.Clear();
		foreach( Ventures venture in VentureList ) {
			if( venture.Chapter == type ) {
				VentureListType.Add( venture );
			}
		}
		return VentureListType;
	}
	
	// Use this for initialization
	void Start () {
		// Seven slots cover chapter values NONE through VI.
		VentureEndID = new int[ 7 ];
		VentureList = new List<Ventures>();
		VentureListType = new List< Ventures >();
		VentureRewardList = new List< VentureReward >();
		
		System.DateTime time = System.DateTime.Now;

		// Must run before LoadVentureData, whose IsRewardId checks read VentureRewardList.
		LoadRewardData();
		LoadVentureData();
		
		System.TimeSpan diffResult = System.DateTime.Now - time;
        Util.CustomLog("!!! VentureLoader XML Loading Time = " + diffResult);
		
		
		InitClearArray();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Removes the first match only; the break is needed because the list cannot change while the
	/// foreach is running.
	/// </summary>
	public void RemoveVenture( int id ) {
		
		VentureGrid.SelectedIndex = -1;
		foreach( Ventures del in VentureList ) {
			if( id == del.index ) {
				VentureList.Remove( del );
				break;
			}
		}
		if( null != VentureGrid.IsMakeInstance() )
		{
			VentureGrid.GetInstance().ClearList();
		}
	}
	
	void LoadRewardData()
	{
	    TextAsset txt = (TextAsset)Resources.Load("xml/MidReward");
	    XmlVenture = new XmlDocument();
		XmlVenture.LoadXml(txt.text);
		
		ParsingRewardData();
		
		// The document is dropped after parsing; the parsed lists hold all the data.
		XmlVenture.RemoveAll();
		XmlVenture = null;
	}
	
	void ParsingRewardData()
	{
		 XmlElement root = XmlVenture.DocumentElement;
         XmlNodeList questNodeList = root.ChildNodes;
		
		 int count = 0;
		 foreach(XmlElement quest in questNodeList)
         {
			VentureReward reward = new VentureReward();
			reward.id = int.Parse(quest["ID"].InnerText);
			reward.itemID = int.Parse(quest["ItemID"].InnerText);
			reward.bClear = false;
			reward.bGet = false;
			// Index is the reward's position in the file, which SetStartID relies on.
			reward.index = count;
			reward.startid = SetStartID( reward.index );
			VentureRewardList.Add( reward );
			count++;
		}
	}
	
	/// <summary>
	/// A reward covers stages from the previous reward's id plus one up to its own id, the first
	/// starting at 1; ids 5 then 12 give the second a startid of 6. The previous reward must
	/// already be in the list, otherwise an error is logged and 1 returned.
	/// </summary>
	int SetStartID( int index ) {
		if( index == 0 ) {
			return 1;
		}

		
		foreach( VentureReward reward in VentureRewardList ) {
			if( reward.index == index - 1 ) {
				return reward.id + 1;
			}
		}
		Debug.LogError("VentureLoader.SetStartID Error" + index);
		
		return 1;
	}
	
	public Ventures GetVenture( int findIndex ) {
		foreach( Ventures temp in VentureList ) {
			if( temp.index == findIndex ) {
				return temp;
			}
		}
	
		return null;
	}
	
	void LoadVentureData()
	{
	    TextAsset txt = (TextAsset)Resources.Load("xml/Venture");
	
	    XmlVenture = new XmlDocument();
		XmlVenture.LoadXml(txt.text);
		
		ParsingVenture();
		
		XmlVenture.RemoveAll();
		XmlVenture = null;
	}
	
	void ParsingVenture()
	{
		XmlElement root = XmlVenture.DocumentElement;
    	XmlNodeList questNodeList = root.ChildNodes;
		
		// Each XML element holds one stage in one mode; the first element for an ID creates the
		// stage, and later ones only add data for their mode. The name element is chosen by the
		// current language.
		foreach(XmlElement quest in questNodeList) {
			Ventures venture;
			int index = int.Parse( quest[ "ID" ].InnerText );
			venture = GetVenture( index );
			if( null == venture ) {
				venture = new Ventures();
				venture.index = index;
				venture.strName = quest[ StringMng.GetInstance().GetLanguage( "Name" ) ].InnerText;
				venture.strImage	= quest[ "Image" ].InnerText;
				venture.Chapter		= (VentureType) int.Parse( quest[ "Chapter" ].InnerText );
				venture.iCost		= VENTURE_COST;
				venture.iRestrictLevel	= int.Parse( quest[ "Level" ].InnerText );
				VentureList.Add( venture );
				
				// Keeps the largest stage id seen for this chapter.
				if( VentureEndID[ (int)venture.Chapter ] < index ) {
					VentureEndID[ (int)venture.Chapter ] = index;
				}
				
				// The reward entry is added right after its stage, so the reward row follows that
				// stage in list order; it has no mode data.
				if( true == IsRewardId( venture.index ) ) {
					Ventures reward = new Ventures();
					reward.index = venture.index + REWARDID;
					reward.Chapter = venture.Chapter;
					VentureList.Add( reward );
				}
				
			}
			
			// Mode must be below VentureModeMax, since it indexes data.
			int mode = int.Parse( quest[ "Mode" ].InnerText );
			venture.data[ mode ] = new VentureData();
			venture.data[ mode ].iVentureLv	= int.Parse( quest[ "VentureLv" ].InnerText );
			venture.data[ mode ].iExp		= int.Parse( quest[ "Exp" ].InnerText );
			venture.data[ mode ].iFood		= int.Parse( quest[ "Food" ].InnerText );
			venture.data[ mode ].iGold		= int.Parse( quest[ "Gold" ].InnerText );
			venture.data[ mode ].iEnchantGrade		= int.Parse( quest[ "EnchantGrade" ].InnerText );
		}
	}
	
	bool IsRewardId( int id ) {
		foreach( VentureReward reward in VentureRewardList ) {
			if( reward.id == id ) {
				return true;
			}
		}
		return false;
	}
	
	void InitClearArray() {
		// One extra slot lets stage ids index the array directly; SetClearFlag and SetRewardList
		// read it by id, so ids must not exceed VentureList.Count.
		VentureClearArray = new bool[ VentureList.Count + 1 ];
		for( int i = 0; i < VentureList.Count + 1; i ++ ) {
			VentureClearArray[ i ] = false;
		}
	}
	
	/// <summary>
	/// Logs an error and returns null when no reward has this id; SetRewardPrefab checks for that
	/// null.
	/// </summary>
	public VentureReward GetRewardData( int id ) {
		foreach( VentureReward reward in VentureRewardList ) {
			if( id == reward.id ) {
				return reward;
			}
		}
		
		Debug.LogError("VentureLoader.GetRewardClear() id Error" + id);
		return null;
	}
	
	/// <summary>
	/// Each entry is a Hashtable with ID and MODE; flags are set without recomputing, then rewards
	/// are recomputed once, and chapter 1 also requests the claim states from the server.
	/// </summary>
	public void SetClearList( ArrayList list, int chapter ) {
		if( null == list ) {
			return ;
		}
		
		foreach( Hashtable clearList in list ) {
			
			SetClearFlag( int.Parse( clearList[ "ID" ].ToString() ), int.Parse( clearList[ "MODE" ].ToString() ), false );
		}
		
		SetRewardList();
		if( 1 == chapter ) {
			SendVentureRewardState();
		}
	}
	
	void SendVentureRewardState() {
		CS_ALL_MIDREWARDS packet = new CS_ALL_MIDREWARDS();
		ConnectMng.GetInstance().SendPacket( packet, new string[ 1 ]{ "SC_ALL_MIDREWARDS" } );
	}
	
	/// <summary>
	/// Marks as claimed every reward whose id appears under REWARD; ids with no reward are skipped.
	/// </summary>
	public void SetRewardState( ArrayList array ) {
		
		foreach( Hashtable hashTable in array ) {
			int reward = int.Parse( hashTable[ "REWARD" ].ToString() );
			foreach( VentureReward find in VentureRewardList ) {
				if( reward == find.id ) {
					find.bGet = true;
					break;
				}
			}
		}
	}
	
	public void SetRewardState( int id ) {
		foreach( VentureReward find in VentureRewardList ) {
			if( id == find.id ) {
				find.bGet = true;
				break;
			}
		}
		
	}
	
	/// <summary>
	/// A reward counts as cleared only when every stage from startid to id is extreme-cleared;
	/// startid 6 and id 12 checks stages 6 to 12.
	/// </summary>
	void SetRewardList() {
		foreach( VentureReward reward in VentureRewardList ) {
			reward.bClear = true;
			for( int j = reward.startid; j < reward.id + 1; j ++ ) {
				if( false == VentureClearArray[ j ] ) {
					reward.bClear = false;
					break;
				}
			}
		}
	}
	
	public string GetRewardSprite( int id ) {
		foreach( VentureReward reward in VentureRewardList ) {
			if( reward.id == id ) {
				return ShopTable.GetInstance().GetSpriteName( reward.itemID );
			}
		}
		Util.CustomErrorLog( "VentureLoader.GetRewardSprite id Error = " + id );
		return string.Empty;
	}
	
	public string GetRewardName( int id ) {
		foreach( VentureReward reward in VentureRewardList ) {
			if( reward.id == id ) {
				return ShopTable.GetInstance().GetItemName( reward.itemID );
			}
		}
		Util.CustomErrorLog( "VentureLoader.GetRewardName id Error = " + id );
		return string.Empty;
	}
	
	/// <summary>
	/// Only an extreme clear marks VentureClearArray; with bSetClearArray true the reward states
	/// are recomputed at once.
	/// </summary>
	public void SetClearFlag( int id, int mode, bool bSetClearArray )
	{
		foreach( Ventures temp in VentureList )
		{
			if( temp.index == id )
			{
				temp.data[ mode ].bIsClear = true;
				if( mode == VenturePack.VentureExtreme ) {
					VentureClearArray[ id ] = true;
				}
				break;
			}
		}
		
		if( bSetClearArray ) {
			SetRewardList();
		}
	}
	
	/// <summary>
	/// Collects the stages whose restrict level equals this level exactly.
	/// </summary>
	public List< Ventures > GetUnLockList( int level ) {
		List< Ventures > list = new List< Ventures >();
		foreach( Ventures temp in VentureList )
		{
			if( temp.iRestrictLevel == level )
			{
				list.Add( temp );
			}
		}
		return list;
	}
	
	public bool IsUnLockList( int level ) {
		foreach( Ventures temp in VentureList )
		{
			if( temp.iRestrictLevel == level )
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// True when every stage of the chapter that has normal data has normal cleared; reward
	/// entries, which lack data, are skipped, and a chapter with no stages also gives true.
	/// </summary>
	public bool BeforeClear( VentureType before ) {
		foreach( Ventures venture in VentureList ) {
			if( venture.Chapter == before ) {
				if( null == venture.data[ VenturePack.VentureNormal ] ) {
					continue;
				}
				
				if( false == venture.data[ VenturePack.VentureNormal ].bIsClear ) {
					return false;
				}
			}
		}
		return true;
	}
	
	public void SetCurrentChapter( VentureType type ) {
		m_lastRunChapter = type;
	}
	
	/// <summary>
	/// True only while the last chapter run is chapter I, which is also the default.
	/// </summary>
	public bool IsRunFirst() {
		return m_lastRunChapter == VentureType.I;
	}
}
