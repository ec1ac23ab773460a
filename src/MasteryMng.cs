/*
 * Holds a mastery catalog loaded from two XML resources on Start, plus the point-spending state of
 * the player and of an opponent. Each MasteryInpo rebuilds itself from a list of ID/COUNT rows: it
 * copies catalog entries, sums points per category in AccPoint and turns them into stat bonuses in
 * Ablilty. The manager also tracks total and remaining points, purchased extra masteries and
 * crystal costs keyed by purchase number. Start must have loaded the catalog before any SetUseList
 * call, since rows are resolved through GetMasteryData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

public class MasteryMng : MonoBehaviour
{
	public enum MASTERY_TYPE
	{
		NONE	= 0,
		Hero	= 1,
		Gear	= 2,
		Utillity= 3,
	}

	public enum COST_TYPE
	{
		NONE		= 0,
		Reset		= 1,
		ExtraMastery= 2,
	}

	/// <summary>
	/// One catalog row. ParsingXml leaves iUsePoint at zero; only the copies built by
	/// MasteryInpo.SetUseList carry a spent count.
	/// </summary>
	public class MasteryData
	{
		public int 				id;
		public string			strName;
		public MASTERY_TYPE		tType;
		public int				iTier;
		public int				iPoint;
		public int 				iCondition;
		public string			strAblilty;
		public float			fAblilty1;
		public float			fAblilty2;
		public int				UnitID;
		public int				iUsePoint;
		public string			sprite;

		public MasteryData()
		{
		}

		/// <summary>
		/// Tier 1 entries return string 1745 alone. Any other tier formats string 1742 with the
		/// category name (1739, 1740 or 1741, empty for NONE) and iCondition as arguments.
		/// </summary>
		public string GetNeedString()
		{
			string str = string.Empty;
			
			if(iTier == 1)
			{
				return StringMng.GetInstance().Get(1745);
			}
			
			if(tType == MASTERY_TYPE.Hero)
			{
				str = StringMng.GetInstance().Get(1739);
			}
			else if(tType == MASTERY_TYPE.Gear)
			{
				str = StringMng.GetInstance().Get(1740);
			}
			else if(tType == MASTERY_TYPE.Utillity)
			{
				str = StringMng.GetInstance().Get(1741);
			}
			else
			{
				str = string.Empty;
			}
			
			str = StringMng.GetInstance().Get(1742, str, iCondition.ToString());
			
			return str;
		}
		
		public void MasteryDataSet(int _id,string _strName,MASTERY_TYPE _tType,int _iTier, int _iPoint, int _iCondition,string _strAblilty,float _fAblilty1, float _fAblilty2, int _UnitID, int _iUsePoint)
		{
			id        = _id;
			strName   = _strName;
			tType     = _tType;
			iTier     = _iTier;
			iPoint    = _iPoint;
			iCondition= _iCondition;
			strAblilty= _strAblilty;
			fAblilty1 = _fAblilty1;
			fAblilty2 = _fAblilty2;
			UnitID	  = _UnitID;
			iUsePoint = _iUsePoint;
		}
	}

	/// <summary>
	/// Running totals of points spent per category, filled by SetAccPoint and UsePoint.
	/// </summary>
	public class AccPoint
	{
		public int heroPoint;
		public int gearPoint;
		public int utilPoint;
		
		public AccPoint()
		{
		}

		public void Clear()
		{
			heroPoint = 0;
			gearPoint = 0;
			utilPoint = 0;
		}
	}

	/// <summary>
	/// Stat bonuses for one side, grouped by the HERO, GEAR and UTILL regions below and all zero
	/// until SetAblilty runs.
	/// </summary>
	public class Ablilty
	{
		#region HERO
		public float h_PhsicalA = 0;
		public float h_PhsicalD = 0;
		public float h_MagicA = 0;
		public float h_MagicD = 0;
		public float h_AttakSpeed = 0;
		public float h_Speed = 0;
		public float h_Critical	= 0;
		public float h_Hp = 0;
		public float h_HpRecovery = 0;
		public float h_Dodge = 0;
		public float h_Hit = 0;
		#endregion HERO

		#region GEAR
		public float g_PhsicalA = 0;
		public float g_MagicA = 0;
		public float g_Critical = 0;
		public float g_AttackSpeed = 0;
		public float g_Hit = 0;
		public float g_LineGear = 0;
		public float g_SpecialGear = 0;


		#endregion GEAR

		#region UTILL
		public float u_SkillCoolTime = 0;
		public float u_GearSkillInvokeRate = 0;
		public float u_EnemySpeed = 0;
		public float u_DropGold = 0;
		public float u_DropFood = 0;
		#endregion UTILL
		
		public Ablilty()
		{
		}

		public void Reset()
		{
			h_PhsicalA = 0;
			h_PhsicalD = 0;
			h_MagicA = 0;
			h_MagicD = 0;
			h_AttakSpeed = 0;
			h_Speed = 0;
			h_Critical	= 0;
			h_Hp = 0;
			h_HpRecovery = 0;
			h_Dodge = 0;
			h_Hit = 0;
			
			g_PhsicalA = 0;
			g_MagicA = 0;
			g_Critical = 0;
			g_AttackSpeed = 0;
			g_Hit = 0;
			g_LineGear = 0;
			g_SpecialGear = 0;
			
			u_SkillCoolTime = 0;
			u_GearSkillInvokeRate = 0;
			u_EnemySpeed = 0;
			u_DropGold = 0;
			u_DropFood = 0;
		}

		/// <summary>
		/// Maps a mastery ID to the field or fields it drives, each set rather than added to the
		/// per-point value times the points spent; e.g. fAblilty1 0.5 with iUsePoint 4 gives 2. IDs
		/// without a case, such as 15 and 17, change nothing, and a later call for the same ID
		/// overwrites the earlier value.
		/// </summary>
		public void SetAblilty(MasteryData data)
		{
			switch(data.id)
			{
				case	1:	h_PhsicalA = data.fAblilty1 * data.iUsePoint;
							h_MagicA = data.fAblilty2 * data.iUsePoint;
							break;
				case 	2:	h_PhsicalD = data.fAblilty1 * data.iUsePoint;
							h_MagicD = data.fAblilty2 * data.iUsePoint;
							break;
				case 	3:	h_AttakSpeed = data.fAblilty1 * data.iUsePoint;
							h_Speed = data.fAblilty2 * data.iUsePoint;
							break;
				case 	4:	h_Critical = data.fAblilty1 * data.iUsePoint;
							break;				
				case 	5:	h_Hp = data.fAblilty1 * data.iUsePoint;
							break;
				case 	6:	h_HpRecovery = data.fAblilty1 * data.iUsePoint;
							break;
				case 	7:	h_Dodge = data.fAblilty1 * data.iUsePoint;
							h_Hit = data.fAblilty2 * data.iUsePoint;
							break;
				case	8:	g_PhsicalA = data.fAblilty1 * data.iUsePoint;
							break;
				case	9:	g_MagicA = data.fAblilty1 * data.iUsePoint;
							break;
				case	10:	g_Critical = data.fAblilty1 * data.iUsePoint;
							break;
				case	11:	g_AttackSpeed = data.fAblilty1 * data.iUsePoint;
							break;
				case	12:	g_LineGear = data.fAblilty1 * data.iUsePoint;
							break;
				case	13:	g_SpecialGear = data.fAblilty1 * data.iUsePoint;
							break;
				case	14:	g_Hit = data.fAblilty1 * data.iUsePoint;
							break;
				case	16:	u_SkillCoolTime = data.fAblilty1 * data.iUsePoint;
							break;
				case	18:	u_GearSkillInvokeRate = data.fAblilty1 * data.iUsePoint;
							break;
				case	19:	u_DropGold = data.fAblilty1 * data.iUsePoint;
							break;
				case	20:	u_DropFood = data.fAblilty1 * data.iUsePoint;
							break;
				case	21:	u_EnemySpeed = data.fAblilty1 * data.iUsePoint;
							break;
			}
		}
	}

	/// <summary>
	/// Spending state for one side: the mastery copies in use, the per-category totals and the
	/// resulting bonuses.
	/// </summary>
	public class MasteryInpo
	{
		public Dictionary<int, MasteryData> useList = new Dictionary<int, MasteryData>();
		public AccPoint accPoint = new AccPoint();
		private Ablilty ablilty = new Ablilty();
		public MasteryInpo()
		{
		}

		public void SetUseList(ArrayList array)
		{
			// All three stores are cleared first, so each call replaces the previous state. A null
			// array leaves the side with no masteries.
			useList.Clear();
			accPoint.Clear();
			ablilty.Reset();

			if(array == null)
			{
				return;
			}

			foreach( Hashtable table in array)
			{
				int id = int.Parse(table[ "ID" ].ToString());
				// GetMasteryData hands back a fresh copy, so writing the count here leaves the
				// catalog entry untouched.
				MasteryData data = MasteryMng.GetInstance().GetMasteryData(id);
				data.iUsePoint = int.Parse(table[ "COUNT" ].ToString());
				// Dictionary.Add throws on a repeated key, so the list may hold each ID only once.
				useList.Add(id, data);
				SetAccPoint(id, data.iUsePoint, data.tType);
				ablilty.SetAblilty(data);
			}
		}

		private void SetAccPoint(int id,int count,  MASTERY_TYPE type)
		{
			switch(type)
			{
			case MASTERY_TYPE.Gear:
				accPoint.gearPoint += count;
				break;
			case MASTERY_TYPE.Hero:
				accPoint.heroPoint += count;
				break;
			case MASTERY_TYPE.Utillity:
				accPoint.utilPoint += count;
				break;
			}
		}
		
		/// <summary>
		/// Adds one point to the category's total without touching useList or the bonuses; NONE
		/// changes nothing.
		/// </summary>
		public void UsePoint(int id,MASTERY_TYPE type)
		{
			switch(type)
			{
			case MASTERY_TYPE.Gear:
				accPoint.gearPoint++;
				break;
			case MASTERY_TYPE.Hero:
				accPoint.heroPoint ++;
				break;
			case MASTERY_TYPE.Utillity:
				accPoint.utilPoint ++;
				break;
			}
		}

		public Ablilty GetAblity()
		{
			return ablilty;
		}
	}

	public class MasteryCost
	{
		public COST_TYPE costType;
		public int extraNumber;
		public int crystalCost;
	}

	/// <summary>
	/// Number of masteries per category; ParsingXml derives UnitID as (id - 1) modulo this value.
	/// </summary>
	public const int MAX_MASTERY = 7;

	private static MasteryMng	instance;
	private int m_remainPoint = 0;
	private int m_totalPoint = 0;
	/// <summary>
	/// Raised by SetTotalPoint when the total changes, and cleared once ShowMessage has shown the
	/// notice.
	/// </summary>
	private bool m_bNewPoint;

	private int m_iExtraMasteryCount;

	/// <summary>
	/// Crystal cost of a reset, replaced by the Reset row's cost when the four-argument SetUseList
	/// runs.
	/// </summary>
	public int INIT_COST = 10;

	private MasteryInpo myMastery = new MasteryInpo();
	private MasteryInpo enemyMastery = new MasteryInpo();

	/// <summary>
	/// Cost rows keyed by their Number column; only the first row for each number is kept.
	/// </summary>
	private Dictionary<int,MasteryCost>		m_BuyMasteryCost = new Dictionary<int,MasteryCost>();

	public Dictionary<int,MasteryData>		m_dataList = new Dictionary<int, MasteryData>();
	
	public static MasteryMng GetInstance()
	{
		if( instance == null ) 
		{
			instance = FindObjectOfType( typeof( MasteryMng ) ) as MasteryMng;
			if( instance == null ) {
				Debug.LogError("There needs to be one active MasteryMng script on a GameObject in your scene.");
			}
		} 
		return instance;
	}

	public void Start()
	{
		LoadXml();

		LoadMasteryCostXml();
	}

	/// <summary>
	/// In ATTACK games a friendly request gets the player's own bonuses. In every other game type
	/// the mapping flips: friendly units get enemyMastery and unfriendly ones get the player's.
	/// </summary>
	public Ablilty GetMasteryAblilty(bool bFriendly)
	{
		if(GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK)
		{
			if(bFriendly == true)
			{
				return myMastery.GetAblity();
			}
			else
			{
				return enemyMastery.GetAblity();
			}
		}
		else
		{
			if(bFriendly == false)
			{
				return myMastery.GetAblity();
			}
			else
			{
				return enemyMastery.GetAblity();
			}
		}
	}

	public void AddExtraCount()
	{
		m_iExtraMasteryCount++;
	}

	/// <summary>
	/// Applies the change in total to the remaining points instead of recomputing them. E.g. total
	/// 10, remaining 3 and a new total of 12 give a change of 2 and remaining 5, and raise the
	/// notice flag. A drop in the total lowers the remaining points the same way.
	/// </summary>
	public void SetTotalPoint(int totalPoint)
	{
		if(totalPoint != m_totalPoint)
		{
			m_bNewPoint = true;
		}
		else
		{
			m_bNewPoint = false;
		}

		int changePoint = totalPoint - m_totalPoint;

		m_totalPoint = totalPoint;
		m_remainPoint += changePoint;
	}
	
	/// <summary>
	/// Replaces both counters outright, with remaining set to total minus used, then rebuilds the
	/// player's masteries.
	/// </summary>
	public void SetUseList(ArrayList list, int totalPoint, int usePoint)
	{
		m_totalPoint = totalPoint;
		m_remainPoint = totalPoint - usePoint;
		
		myMastery.SetUseList(list);
	}

	public void SetUseList(ArrayList list, int totalPoint, int usePoint, int buyExtraCount)
	{
		m_totalPoint = totalPoint;
		m_remainPoint = totalPoint - usePoint;
		
		myMastery.SetUseList(list);

		// If several rows have type Reset, whichever the dictionary enumerates last sets
		// INIT_COST. With none, INIT_COST keeps its current value.
		foreach(KeyValuePair<int, MasteryCost> kvp in m_BuyMasteryCost)
		{
			if(kvp.Value.costType == COST_TYPE.Reset)
			{
				INIT_COST = kvp.Value.crystalCost;
			}
		}
		m_iExtraMasteryCount = buyExtraCount;
	}

	public int GetExtraMasteryCount()
	{
		return m_iExtraMasteryCount;
	}

	public void SetEnemyMastery(ArrayList list)
	{
		enemyMastery.SetUseList(list);
	}
	
	public void ShowMessage()
	{
		if(m_bNewPoint == true)
		{
			m_bNewPoint = false;
			SceneMng.GetInstance().ShowSystemMessage(StringMng.GetInstance().Get(1750));
		}
	}
	
	private void LoadXml()
	{
		TextAsset textXml = (TextAsset)Resources.Load("xml/Mastery");

		XmlDocument data = new XmlDocument();
		data.LoadXml(textXml.text);
		ParsingXml(data);
		data.RemoveAll();
		data = null;
	}

	
	/// <summary>
	/// Each child of the root becomes one catalog entry keyed by MasteryID; a repeated ID makes Add
	/// throw.
	/// </summary>
	void ParsingXml(XmlDocument data)
	{
		XmlElement elmRoot = data.DocumentElement;
		XmlNodeList nodelistMon = elmRoot.ChildNodes;
		string language1 = StringMng.GetInstance().GetLanguage("ETC1");
		string language2 = StringMng.GetInstance().GetLanguage("ETC2");
		foreach (XmlElement nodeMon in nodelistMon)
		{
			MasteryData tData = new MasteryData();
			
			tData.id			= int.Parse(nodeMon["MasteryID"].InnerText);
			tData.strName		= nodeMon["MasteryName"].InnerText;	
			// Enum.Parse needs the MasteryType text to be an enum name such as Hero, or a numeric
			// value.
			tData.tType			= (MASTERY_TYPE)System.Enum.Parse(typeof(MASTERY_TYPE), nodeMon["MasteryType"].InnerXml);
			tData.iTier			= int.Parse(nodeMon["Tier"].InnerText);
			tData.iPoint		= int.Parse(nodeMon["Point"].InnerText);
			tData.iCondition	= int.Parse(nodeMon["ConsumePoint"].InnerText);
			tData.fAblilty1		= float.Parse(nodeMon["Ability1Up"].InnerText, CultureInfo.InvariantCulture);
			tData.fAblilty2		= float.Parse(nodeMon["Ability2Up"].InnerText, CultureInfo.InvariantCulture);
			tData.strAblilty	= nodeMon[language1].InnerText;
			// The second-language text is appended after a newline unless the cell is "0".
			if(nodeMon[language2].InnerText.Equals("0") == false)
			{
				tData.strAblilty = StringMng.GetInstance().SumString(tData.strAblilty, "\n", nodeMon[language2].InnerText);
			}
			// E.g. IDs 1 and 8 both give UnitID 0, and ID 9 gives 1. GetMasteryData(type, unitID)
			// pairs this with the category to find an entry.
			tData.UnitID		= (tData.id-1) % MAX_MASTERY;
			tData.sprite		= nodeMon["Sprite"].InnerText;
 
			m_dataList.Add(tData.id, tData);
		}
	}

	private void LoadMasteryCostXml()
	{
		TextAsset textXml = (TextAsset)Resources.Load("xml/Masterycost");
		
		XmlDocument data = new XmlDocument();
		data.LoadXml(textXml.text);
		ParsingMasteryCostXml(data);
		data.RemoveAll();
		data = null;
	}
	void ParsingMasteryCostXml(XmlDocument data)
	{
		XmlElement elmRoot = data.DocumentElement;
		XmlNodeList nodelistMon = elmRoot.ChildNodes;
		foreach (XmlElement nodeMon in nodelistMon)
		{
			MasteryCost tData = new MasteryCost();

			tData.costType = (COST_TYPE)System.Enum.Parse(typeof(COST_TYPE), nodeMon["Type"].InnerXml);
			tData.crystalCost	= int.Parse(nodeMon["CrystalCost"].InnerText);
			tData.extraNumber	= int.Parse(nodeMon["Number"].InnerText);

			if(!m_BuyMasteryCost.ContainsKey(tData.extraNumber))
			{
				m_BuyMasteryCost.Add(tData.extraNumber, tData);
			}
		}
	}
	
	public int GetBuyMasteryCost(int extraNum)
	{
		if(m_BuyMasteryCost.ContainsKey(extraNum))
		{
			return m_BuyMasteryCost[extraNum].crystalCost;
		}
		// -1 marks a purchase number with no cost row.
		return -1;
	}
	
	public int GetMaxBuyMasteryPoint()
	{
		// One less than the number of cost rows; e.g. four rows give 3.
		return m_BuyMasteryCost.Count -1;
	}

	private void SetRemainPoint( int remainPoint)
	{
		m_remainPoint = remainPoint;
	}

	public int GetRemainPoint()
	{
		return m_remainPoint;
	}
	
	public MasteryData	GetMasteryData(int id)
	{
		if(m_dataList.ContainsKey(id) == true)
		{
			// Returns a copy, so callers may change iUsePoint without altering the catalog.
			// Unknown IDs log an error and return null.
			MasteryData data = new MasteryData();
			data.MasteryDataSet(m_dataList[id].id, m_dataList[id].strName, m_dataList[id].tType, m_dataList[id].iTier , m_dataList[id].iPoint, m_dataList[id].iCondition, m_dataList[id].strAblilty, m_dataList[id].fAblilty1, m_dataList[id].fAblilty2 ,m_dataList[id].UnitID, m_dataList[id].iUsePoint);
			return data;
		}
		
		Debug.LogError("MasteryMng.GetMasteryData id not Fount id = " + id);
		return null;
	}

	/// <summary>
	/// Returns the first catalog entry, in dictionary order, that matches both category and UnitID.
	/// It returns the stored instance itself, not a copy.
	/// </summary>
	public MasteryData	GetMasteryData(MASTERY_TYPE type, int unitID)
	{
		foreach(KeyValuePair<int, MasteryData> kvp in m_dataList)
		{
			if(kvp.Value.tType == type && kvp.Value.UnitID == unitID)
			{
	    		return kvp.Value;
			}
		}
		
		Debug.LogError("MasteryMng.GetMasteryData id not Fount unitID = " + unitID);
		return null;
	}

	/// <summary>
	/// Copies the player's point totals and every in-use mastery, so callers can change the result
	/// freely. Bonuses are not copied and start at zero in the new object.
	/// </summary>
	public MasteryInpo GetMasteryInfo()
	{
		MasteryInpo data = new MasteryInpo();
		data.accPoint.heroPoint = myMastery.accPoint.heroPoint;
		data.accPoint.gearPoint = myMastery.accPoint.gearPoint;
		data.accPoint.utilPoint = myMastery.accPoint.utilPoint;

		foreach(KeyValuePair<int, MasteryData> kvp in  myMastery.useList)
		{
			MasteryData newData = new MasteryData();
			newData.MasteryDataSet(kvp.Value.id, kvp.Value.strName, kvp.Value.tType, kvp.Value.iTier , kvp.Value.iPoint, kvp.Value.iCondition, kvp.Value.strAblilty, kvp.Value.fAblilty1, kvp.Value.fAblilty2 ,kvp.Value.UnitID, kvp.Value.iUsePoint);
			data.useList.Add(kvp.Key, newData);
		}

		return data;
	}
}
