/*
 * Keeps the player's hero roster as one scene-wide MonoBehaviour. In Start it reads the hero stat
 * table and the cost tables from XML resources into dictionaries. It then builds HeroTable entries
 * from server hashtables, tutorial data or friend data through one private AddHero, which works
 * out level and enchant stats and the sort keys. It tracks the five attack slots and floor
 * placements by handle, re-sorts the list on request, and fills NGUI slot prefabs. AddHero indexes
 * the stat table directly, so the XML loading in Start must finish before any hero is added.
 * Placement changes only raise a flag, and the actual re-sort waits until RefreshSlot is called.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class HeroMng : MonoBehaviour
{
	public enum CALLTYPE
	{
		NONE, INFO, FLOOR, DETAIL, KEEP
	}
	/// <summary>
	/// RentAble returns false once this many heroes in the roster carry bRent.
	/// </summary>
	public const int	RENT_ABLE_MAX			= 2;
	/// <summary>
	/// Also serves as the divisor 10 in several places: XML rate columns are divided by it,
	/// SetAttackPower divides upRate*10 by it, and GetCurMaxLevel gives 10 levels per enchant step.
	/// </summary>
	public const int	MAX_SKILL_LEVEL			= 10;
	public const int	MAX_STRONG				= 5;
	/// <summary>
	/// Size of m_attackSlot and of its backup, so valid slot indexes are 0 to 4.
	/// </summary>
	private const int	ATTACK_SLOT_NUM			= 5;
	/// <summary>
	/// GetGradeValue returns GRADECOUNT-2 minus the grade ordinal, and the "High" sort keys
	/// subtract that result from GRADECOUNT again.
	/// </summary>
	private const int	GRADECOUNT				= 8;
	/// <summary>
	/// Multiplies the main sort key so it sits well above the grade tiebreak, which is at most 6
	/// (or 7 in the High keys).
	/// </summary>
	private const int 	SORTPIVOT				= 100000;
	/// <summary>
	/// Multiplies iHeroGroup inside GetTypeValue. ParsingHeroXml sets every group to 1, so this
	/// adds the same 10000 to every race key.
	/// </summary>
	private const int 	SORTPIVOT2				= 10000;
	public enum HERO_ATK_TYPE {melee, ranged, };
	public enum HERO_DMG_TYPE {None, Physical, Spell, };
	/// <summary>
	/// The ordinal indexes six-element arrays (Grade_ColorTag, Grade_Color2, SellPrice,
	/// LvUpCost.cost), so only N through HUR (0 to 5) are valid there.
	/// </summary>
	public enum HERO_GRADE { N, R, SR, HSR, UR, HUR, MAX, NONE };
	public enum HERO_ROLE { Fighter, Rogue, Defender, Mage, Paladin, Archer, Hunter, Wizard,None, };
	/// <summary>
	/// Each value maps to one private sort method through RunSort.
	/// </summary>
	public enum HERO_SORT { TIME, GRADE, LEVEL_A, LEVEL_D, COST, RACE, BATCH, ROLL, ENCHANT_A, ENCHANT_D, };
	public enum HERO_TYPE { Fairy, Golem, Human, Demigod, Dragon };

	/// <summary>
	/// Either "AUTO" or "MANUAL", loaded from PlayerPrefs in CheckMainHero. Being static, it is
	/// shared by every instance.
	/// </summary>
	public static string m_MainHeroType = "AUTO";
	
	/// <summary>
	/// Cached by GetInstance after the first scene search.
	/// </summary>
	static HeroMng instance;

	/// <summary>
	/// Last order passed to RunSort. RefreshSlot and the hero-adding methods re-sort with it.
	/// </summary>
	private HERO_SORT 								m_sortType = HERO_SORT.TIME;

	/// <summary>
	/// Pairs a hero ID with a multiplier that SetAttackPower applies to that hero's attack.
	/// </summary>
	public class		StrongHero
	{
		public int					heroID;
		public float				upRate;
	};
	/// <summary>
	/// Entries stay null until SetStrongHero runs. SetAttackPower reads all three, so SetStrongHero
	/// must be called first.
	/// </summary>
	private StrongHero[]			m_strongHero			= new StrongHero[3];
	
	/// <summary>
	/// One hero instance: fields received from the server, stats derived by AddHero or
	/// GetGuessHero, and precomputed sort keys.
	/// </summary>
	public class		HeroTable
	{
		/// <summary>
		/// A copy of the stat-table row, since HeroXML is a struct.
		/// </summary>
		public HeroXML				m_HeroXML;
		
		/// <summary>
		/// Unique key that every lookup in this class matches on. The placeholder made in Start
		/// uses -1.
		/// </summary>
		public int 					iHandle					= 0;
		public int 					iMoverId				= 0;
		public int 					iSkillID				= 0;
		/// <summary>
		/// -1 means the hero is not placed on a floor. Otherwise it is the stair number passed to
		/// Floor.GetFloorByStair.
		/// </summary>
		public int 					iFloorNum				= 0;
		/// <summary>
		/// -1 when the hero is outside the attack party. Otherwise it is an index 0 to 4 into
		/// m_attackSlot.
		/// </summary>
		public int 					iAtkslot				= 0;
		public int 					iLV						= 0;
		public int 					iExp					= 0;
		public int 					iExpNext				= 0;
		/// <summary>
		/// Enchant step, 0 to 5. AddHero adds each per-step bonus times this value, and SetEnchant
		/// clamps it at 5.
		/// </summary>
		public int 					iLimit					= 0;
		/// <summary>
		/// SortTime orders by this value in descending order, so the largest (newest) comes first.
		/// </summary>
		public long					lMakeTime				= 0;
		public bool					bMainHero				= false;
		/// <summary>
		/// Written only when AddHero creates the entry, so later updates for the same handle keep
		/// the first value.
		/// </summary>
		public bool					bRent					= false;
		/// <summary>
		/// Like bRent, this is set only at creation. Later AddHero calls pass the stored value to
		/// HeroRentMng.
		/// </summary>
		public int					iLeftSec				= 0;

		// Hero Status Update
		public float				fAP						= 0;
		public float				fDF						= 0;
		public float				fSpellPower				= 0;
		public float				fSpellDefense			= 0;
		public float				fHitRate				= 0;
		public float				fDodgeRate				= 0;
		public float				fHpRecovery				= 0;

		public float				fMAXHP					= 0;
		public float				fSpeed					= 0;
		public float				fAtSpeed				= 0;
		public float				fCriticalrating			= 0;
		public int					iTargetHoldCount		= 6;

		/// <summary>
		/// The sort keys are filled by AddHero for owned heroes only. The friend hero keeps zeros.
		/// </summary>
		public double				sortGrade				= 0;
		public double				sortType				= 0;
		public double				sortRole				= 0;
		public double				sortLevel_L				= 0;
		public double				sortLevel_H				= 0;
		public double				sortCost				= 0;
		public double				sortEnchant_L			= 0;
		public double				sortEnchant_H			= 0;

		/// <summary>
		/// Six bracketed color tags for label text, indexed by grade ordinal N to HUR.
		/// </summary>
		public static string[]		Grade_ColorTag			= new string[]{"[989599]","[f8ff8e]","[ff3b3b]","[75d65d]","[b38eff]","[2f74a5]"};

		/// <summary>
		/// Color values for the same six grades, in the same order as Grade_ColorTag.
		/// </summary>
		public static Color[]		Grade_Color2			= new Color[]{new Color(0.593f, 0.593f, 0.593f, 1f), new Color(0.57f, 0.519f, 0.269f, 1f), new Color(0.98f, 0.43f, 0.41f, 1f), new Color(0.210f, 0.75f, 0.639f, 1f), new Color(0.644f, 0.351f, 0.652f, 1f), new Color(0.183f, 0.453f, 0.648f, 1f)};


		/// <summary>
		/// Ten levels per enchant step on top of a base of ten. For example, iLimit 2 gives 10 +
		/// 2*10 = 30.
		/// </summary>
		public int GetCurMaxLevel() { return HeroMng.MAX_SKILL_LEVEL + iLimit * HeroMng.MAX_SKILL_LEVEL; }


		/// <summary>
		/// Compares with the grade cap from GetHeroMaxLevel (N 30 up to HUR 80) by equality, not
		/// with GetCurMaxLevel.
		/// </summary>
		public bool IsMaxLevel()
		{
			return GetInstance().GetHeroMaxLevel(m_HeroXML.Hero_Grade) == iLV;
		}

		public string GetHeroGradeColorTag()
		{
			return Grade_ColorTag[(int)m_HeroXML.Hero_Grade];
		}
		
		public Color GetHeroGradeColor()
		{
			return Grade_Color2[(int)m_HeroXML.Hero_Grade];
		}

		/// <summary>
		/// Five matches the clamp in SetEnchant and the 1 to 5 range used for the stat bonus.
		/// </summary>
		public bool IsLimitMax()
		{
			return iLimit == 5;
		}

		/// <summary>
		/// True when SkillTable reports evolution ID 0 for the current skill, meaning there is no
		/// next skill to reach.
		/// </summary>
		public bool IsMaxSkill()
		{
			if ( GetSkillEolutionID() == 0 )
				return true;
			
			return false;
		}
		// 스킬업이 가능한 상태
		public bool IsSkillUpAble()
		{
			return SkillTable.GetInstance().IsSkillUpAble(iSkillID);
		}
		// 진화 가능한 상태
		public bool IsEvolutionAble()
		{
			// All five must hold: enchant at 5, grade below HUR, not the main hero, not on a
			// floor, and level at the grade cap.
			return IsLimitMax() && m_HeroXML.Hero_Grade != HERO_GRADE.HUR && bMainHero == false && iFloorNum == -1 && IsMaxLevel();;
		}

		public int GetSkillEolutionID()
		{
			return SkillTable.GetInstance().GetEvolutionID(iSkillID);
		}

		/// <summary>
		/// A hero can be removed only when it is not the main hero and is neither on a floor nor in
		/// an attack slot.
		/// </summary>
		public bool IsRemoveAble()
		{
			return !bMainHero && iFloorNum == -1 && iAtkslot == -1;
		}
		
		public int GetBeforeSkillID()
		{
			return SkillTable.GetInstance().GetBeforeSkillID(iSkillID);
		}

		/// <summary>
		/// The grade ordinal indexes SellPrice from Awake. For example, SR is ordinal 2, so the
		/// price is 1000. Ordinals 6 and above (MAX, NONE) log an error and return 0.
		/// </summary>
		public int GetSellPrice()
		{
			int grade = (int)m_HeroXML.Hero_Grade;
			
			if (grade >= 6)
			{
				Debug.LogError("HeroMng.GetSellPrice Grade = "+grade);
				return 0;
			}
			
			return GetInstance().SellPrice[grade];
		}

		/// <summary>
		/// Picks the same-skill rate when _skillID equals this hero's skill, otherwise the
		/// different-skill rate. The parser gives both the same value, and GetSkillUpCost must find
		/// the grade or it returns null.
		/// </summary>
		public int GetSkillUpRate(int _skillID)
		{
			HeroMng.SkillEvolutionCost eCost = GetInstance().GetSkillUpCost(m_HeroXML.Hero_Grade);
			
			if (iSkillID ==_skillID)
				return eCost.sameRate;

			return eCost.diffRate;
		}
		
		/// <summary>
		/// The larger of physical and spell attack. CheckMainHero ranks heroes by it.
		/// </summary>
		public float GetHeroAtkPower()
		{
			return fAP > fSpellPower ? fAP : fSpellPower;
		}
	}
	/// <summary>
	/// Integer maths: ap * (int)(upRate*10) / 10. For example, ap 200 with upRate 1.5 gives
	/// 200*15/10 = 300, while upRate 1.25 truncates to 12 and gives 240. IDs not in m_strongHero
	/// get ap back unchanged.
	/// </summary>
	private int SetAttackPower(int id, int ap)
	{
		int retAP = ap;
		
		for(int i=0; i<3; i++)
		{
			if (id == m_strongHero[i].heroID)
			{			
				retAP = ap * (int)(m_strongHero[i].upRate*10) / HeroMng.MAX_SKILL_LEVEL;
				break;
			}
		}
		
		return retAP;
	}
	public enum CombineType
	{
		NONE, LEVEL, SKILL, GROW, ENCHANT,
	}

	/// <summary>
	/// One row per grade from SkillEvolutionCost.xml, with both rates already divided by
	/// MAX_SKILL_LEVEL.
	/// </summary>
	public class SkillEvolutionCost
	{
		public HERO_GRADE	grade		= HERO_GRADE.N;
		public int			goldCost	= 0;
		public int			foodCost	= 0;
		public int			cristalCost	= 0;
		public int			diffRate	= 0;
		public int			sameRate	= 0;
	}
	/// <summary>
	/// One row per grade and enchant-grade pair from HeroEnchantCost.xml. The rate is divided by
	/// MAX_SKILL_LEVEL on load.
	/// </summary>
	public class EnchantCost
	{
		public int 	enchant 		= 0;
		public int	gold			= 0;
		public int	food			= 0;
		public int	cristal			= 0;
		public int	rate			= 0;
	}
	
	/// <summary>
	/// Gold, food and crystal cost of an evolution, keyed by grade name in m_EvolutionCostList.
	/// </summary>
	public struct	EvolutionCost
	{
		public int	Gold;
		public int	Food;
		public int	Cristal;
	}

	/// <summary>
	/// One row per level of HeroLvupcost.xml. SetHeroExp and GetNeedFood subtract one row from
	/// another, so each cost works as a running total per grade.
	/// </summary>
	public class LvUpCost
	{
		public int 	level;
		/// <summary>
		/// Six entries indexed by grade ordinal N to HUR.
		/// </summary>
		public int[]	cost = new int[6];
	}
	
	/// <summary>
	/// One row of Herotable.xml, keyed by MoverID in m_HeroXmlTable. The "Up" fields are added per
	/// level above 1 and the "Plus" fields per enchant step.
	/// </summary>
	public struct HeroXML
	{
		public string 	strImageName;			// 히어로 이미지.
		/// <summary>
		/// ParsingHeroXml writes 1 here for every row.
		/// </summary>
		public int 		iHeroGroup;				// 마법사 컬렉션 계산을 위한 히어로 그룹.
		public string 	strFloorName;			// 층 이름.
		public string 	strHeroName;			// 히어로 이름.
		/// <summary>
		/// A 0 read from the XML is stored as -1.
		/// </summary>
		public int		iEvolutionID;			// 진화 ID.
		public HERO_GRADE		Hero_Grade;			// 히어로 등급.
		public HERO_TYPE 	Hero_Type;				// 히어로 종족.
		public string 	strFloorHeroBackground;	// 배경 이미지.
		public HERO_ROLE 		Hero_Role;				// 히어로 Role.
		public HERO_ATK_TYPE 	AtkType;				// 공격 타입.

		public HERO_DMG_TYPE	Hero_DmgType;			// 데미지 타입.
		public int				iCost;					// 코스트. 
		public int				iSklv;					// 하나의 히어로가 가질 수 있는 스킬레벨.
		public int				iSplash;				// 광역 값.

		public float			fMAXHP;					// 생명력.
		public float			fHpUp;					// 레벨 업 당 HP 증가량.
		public float			fHpPlus;				// 진화 단계 당 HP 증가량

		public float			fAP;					// 공격력.
		public float			fApUp;					// 레벨 업 당 AP 증가량.
		public float			fAttakPowerPlus;		// 진화 단계 당 AP 증가량.

		public float			fSpellPower;			// 마법력.
		public float			fSpellPowerUp;			// 레벨 업 당 마법력.
		public float			fSpellPowerPlus;		// 진화 단계 당 마법력.

		public float			fDF;					// 방어력.
		public float			fDfUp;					// 레벨 업 당 DF 증가량.
		public float			fDepfensPowerPlus;		// 진화 단계 당 DF 증가량.

		public float			fSpellDefense;			// 마법 방어력.
		public float			fSpellDefenseUp;		// 레벨 업 당 마법 방어력 증가량.
		public float			fSpellDefensePlus;		// 진화 단계 당 마법 방어력 증가량.

		public float			fSpeed;					// 이동 속도.
		public float			fSpeedPlus;				// 진화 단계 당 이동 속도 증가량.

		public float			fAtSpeed;				// 공격 속도.
		public float			fAttackSpeedPlus;		// 진화 단계 당 공격 속도 증가량

		public float			fCriticalrating;		// 치명타 공격 확률.
		public float			fCriticalratingUp;		// 레벨 업 당 치명타 확률 증가량.
		public float			fCriticalratePlus;		// 진화 단계 당 치명타 확률 증가량.

		public float			fHitRate;				// 명중률.
		public float			fHitRateUp;				// 레벨 업 당 명중률 증가량.
		public float			fHitRatePlus;			// 진화 단계 당 명중률 증가량.

		public float			fDodgeRate;				// 회피율.
		public float			fDodgeRateUp;			// 레벨 업 당 회피율 증가량.
		public float			fDodgeRatePlus;			// 진화 단계 당 회피율 증가량.

		public float			fHpRecovery;			// HP 회복력.
		public float			fHpRecoveryUp;			// 레벨 업 당 HP 회복 증가량.
		public float			fHpRecoveryPlus;		// 진화 단계 당 HP 회복 증가량.

		public string			strTexture;				// 텍스쳐를 교체해야 할 경우.
	}
	
	/// <summary>
	/// Public and static so other code can change it. GetMaxHeroCount returns it.
	/// </summary>
	public static int					m_MaxHeroCount					= 200;
	/// <summary>
	/// The owned heroes. RunSort reorders it in place, so any index from GetHeroInfo, GetIndex or
	/// IsUsingHero holds only until the next sort.
	/// </summary>
	private List<HeroTable>				m_HeroList				= new List<HeroTable>();
	/// <summary>
	/// The heroes created or updated by the last batch. Each batch method clears it first.
	/// </summary>
	private List<HeroTable>				m_HeroNewList			= new List<HeroTable>();
	public int[]						SellPrice;
	/// <summary>
	/// These tables are static, so they outlive the component. Awake empties four of them before
	/// Start reloads.
	/// </summary>
	private static Dictionary<int, 	HeroXML>	m_HeroXmlTable		= new Dictionary<int, HeroXML>();
	/// <summary>
	/// Keyed by grade name such as "SR", which is the form Hero_Grade.ToString() produces in
	/// SetCombineLevelCost.
	/// </summary>
	private static Dictionary<string, int>		m_CombineCostList	= new Dictionary<string, int>();
	/// <summary>
	/// Keyed by grade ordinal.
	/// </summary>
	private static Dictionary<int, 	SkillEvolutionCost> m_SkillUpCostList	= new Dictionary<int, SkillEvolutionCost>();
	/// <summary>
	/// Level to CP cost. Awake does not clear it, and the parser skips levels already present, so
	/// the first value loaded for a level stays.
	/// </summary>
	private static Dictionary<int, 	int>	m_LevelUpCpList	= new Dictionary<int, int>();
	private static Dictionary<string, EnchantCost>  m_EnchantCostList = new Dictionary<string, EnchantCost>();
	/// <summary>
	/// Level to LvUpCost row. GetGrowMaxLevelFood and SetHeroExp index it directly for the rows
	/// they need.
	/// </summary>
	private Dictionary<int, 	LvUpCost>	m_FoodLvUpCostList	= new Dictionary<int, LvUpCost>();
	/// <summary>
	/// Grade name to evolution cost. Only the first row per grade is kept.
	/// </summary>
	private Dictionary<string, EvolutionCost> m_EvolutionCostList = new Dictionary<string, EvolutionCost>();
	// handle 값 초기화 및 test 코드에 필요한 값.
	private int							m_MainHeroHandle			= -1;
	/// <summary>
	/// Returned by GetHeroInfo for an out-of-range index. It only exists after Start.
	/// </summary>
	private HeroTable					m_InvaildData;

	/// <summary>
	/// Raised by adding or removing heroes, and lowered by AllHeroLoaded.
	/// </summary>
	private bool						bIsHeroCountChange		= false;
	/// <summary>
	/// Raised by placement changes and consumed by RefreshSlot.
	/// </summary>
	private bool						bIsHeroNeedRefresh		= false;

	/// <summary>
	/// Filled by SetBackup. The list holds the same HeroTable objects, so only its membership and
	/// order are frozen, not the heroes' fields.
	/// </summary>
	private List<HeroTable>				m_hBackupTable			= null;
	private int[]						m_BackupAttackSlot		= null;

	/// <summary>
	/// Slot index to hero handle, with -1 meaning empty. Start and Reset fill it with -1.
	/// </summary>
	private int[]						m_attackSlot			= new int[ATTACK_SLOT_NUM];
	
	/// <summary>
	/// Built through AddHero with isFriend true, so it never joins m_HeroList or m_attackSlot.
	/// </summary>
	private HeroTable					m_FriendHero			= null;
	
	/// <summary>
	/// Handles whose rented-hero removal was put off while UIMng.RunningPack() was true.
	/// </summary>
	private List<int>					m_RemoveList			= new List<int>();

	/// <summary>
	/// One list reused by GetEvolutionAbleList. Every call clears and refills the same instance.
	/// </summary>
	private List<HeroTable>				m_EvolutionAbleList		= new List<HeroTable>();

	/// <summary>
	/// Floor to Odin buff. It stays null until the first LoadOdinBuffList or GetOdinBuff call loads
	/// it.
	/// </summary>
	private Dictionary<int, OdinBuff>           m_OdinBuffList = null;


	public class OdinBuff
	{   
		public float hpRate;
		public float damagedownRate;
	}

	/// <summary>
	/// Loads BuffofOdin.xml only on the first call. Later calls do nothing.
	/// </summary>
	public void LoadOdinBuffList()
	{
		if(m_OdinBuffList == null)
		{
			LoadOdinBuffXml();
		}
	}

	/// <summary>
	/// Loads the table if needed, then returns the buff for that floor, or logs and returns null
	/// when the floor is missing.
	/// </summary>
	public OdinBuff GetOdinBuff(int floor)
	{
		if(m_OdinBuffList == null)
		{
			LoadOdinBuffXml();
		}
		
		if(m_OdinBuffList.ContainsKey(floor))
		{
			return m_OdinBuffList[floor];
		}
		
		Util.CustomErrorLog("HeroMng.GetOdinBuff floor not found. Floor = " + floor);
		
		return null;
	}

	#region Getter&Setter
	//굉장히 중요한 역할
	static public HeroMng GetInstance() 
	{
		// Unity's bool conversion of Object is false both for null and for a destroyed component,
		// so a destroyed instance is searched for again.
		if(!instance)
		{
			instance = FindObjectOfType(typeof (HeroMng)) as HeroMng;
			if (instance == null)
				Debug.LogError("There needs to be one active HeroMng script on a GameObject in your scene.");
		}
		
		return instance;
	}
	
	/// <summary>
	/// Creates the three holders on the first call, then overwrites all three ID and rate pairs on
	/// every call.
	/// </summary>
	public void SetStrongHero(int h1, float up1, int h2, float up2, int h3, float up3)
	{
		for(int i=0; i<3; i++)
		{
			if (m_strongHero[i] == null)
			{
				m_strongHero[i] = new StrongHero();
			}
		}
		
		m_strongHero[0].heroID = h1;
		m_strongHero[0].upRate = up1;
		
		m_strongHero[1].heroID = h2;
		m_strongHero[1].upRate = up2;
		
		m_strongHero[2].heroID = h3;
		m_strongHero[2].upRate = up3;
	}
	
	public HeroTable	GetFriendHero()
	{
		return m_FriendHero;
	}
	
	public void RemoveFriendHero()
	{
		m_FriendHero = null;
	}
	
	public int	GetMaxHeroCount()
	{
		return m_MaxHeroCount;
	}
	
	#endregion
	
	private void SetNeedRefresh()
	{
		bIsHeroNeedRefresh = true;
	}
	
	/// <summary>
	/// Placement methods only raise the flag, so several changes between calls lead to one re-sort
	/// with the stored order.
	/// </summary>
	public void RefreshSlot()
	{
		if(bIsHeroNeedRefresh == true)
		{
			bIsHeroNeedRefresh = false;
			
			RunSort(m_sortType);
		}
	}

	/// <summary>
	/// Copies the hero list's references and the five slot handles. GetBackupHeroInfoHandle and the
	/// ATTACK branch of RemoveRentHero need this to have run.
	/// </summary>
	public void SetBackup()
	{
		m_hBackupTable = null;
		m_BackupAttackSlot = null;
		
		m_hBackupTable = new List<HeroMng.HeroTable>(m_HeroList);
		m_BackupAttackSlot = new int[ATTACK_SLOT_NUM];
		System.Array.Copy(m_attackSlot, 0, m_BackupAttackSlot, 0, m_attackSlot.Length);
	}
	
	public List<HeroMng.HeroTable> 		GetBackupTable()
	{
		return m_hBackupTable;
	}
	
	public int[]						GetBackupAttackSlot()
	{
		return m_BackupAttackSlot;
	}

	public List<HeroMng.HeroTable> GetHeroList()
	{
		return m_HeroList;
	}

	/// <summary>
	/// The static tables survive a scene reload, so they are cleared here. Awake runs before Start,
	/// which refills them, and the hero and combine parsers use Dictionary.Add, which throws on a
	/// key already present.
	/// </summary>
	void Awake()
	{
		m_HeroXmlTable.Clear();
		m_CombineCostList.Clear();
		m_SkillUpCostList.Clear();
		m_EnchantCostList.Clear();

		//중요도 낮음 : 판매 수익.
		SellPrice = new int[] {100, 500, 1000, 5000, 10000, 20000};
	}
	
	/// <summary>
	/// Prepares the placeholder and empty slots, then loads seven tables and logs how long they
	/// took. Several parsers choose column names through StringMng, so its language data must be
	/// ready by now.
	/// </summary>
	void Start()
	{
		m_InvaildData = new HeroTable();
		m_InvaildData.iHandle = -1;
		
		for (int i=0; i<ATTACK_SLOT_NUM; ++i)
		{
			m_attackSlot[i] = -1;
		}
		
		DateTime dt1 = DateTime.Now;
		
		LoadHeroXml();
		LoadCombineCoseXml();
		LoadSkillUpCostXml();
		LoadEvolutionCostXml();
		LoadLevelUpCpXml();
		LoadLevelUpFoodXml();
		LoadEnchantCostXml();

		TimeSpan dt3 = DateTime.Now - dt1;
		Util.CustomLog("!!! HeroMng XML Loading Time = " + dt3);
	}

	/// <summary>
	/// Empties both hero lists and all five slots. The main hero handle, friend hero, backups and
	/// sort order are left as they are.
	/// </summary>
	public void Reset()
	{
		for (int i=0; i<m_HeroList.Count; i++)
		{
			m_HeroList[i] = null;
		}

		for (int i=0; i<ATTACK_SLOT_NUM; ++i)
		{
			m_attackSlot[i] = -1;
		}

		m_HeroList.Clear();

		for (int i=0;i<m_HeroNewList.Count;i++)
		{
			m_HeroNewList[i] = null;
		}
		m_HeroNewList.Clear();
	}
	public bool IsHeroCountChange()
	{
		return bIsHeroCountChange;
	}
	
	public void AllHeroLoaded()
	{
		bIsHeroCountChange = false;
	}
	
	/// <summary>
	/// Each element must be a Hashtable holding every key read below, and a missing or malformed
	/// value throws during parsing. A handle already in the roster is updated in place instead of
	/// being added twice. After that it re-sorts, raises the count flag, and may send a main-hero
	/// pick through CheckMainHero.
	/// </summary>
	public void AddHero(ArrayList array)
	{
		m_HeroNewList.Clear();

		foreach(Hashtable e in array)
		{
			m_HeroNewList.Add(	
							  AddHero	(	
											int.Parse(e["HANDLE"].ToString()),
											int.Parse(e["ID"].ToString()),
											int.Parse(e["SKILL"].ToString()),
											int.Parse(e["FLOOR"].ToString()),
											int.Parse(e["ASLOT"].ToString()),
											int.Parse(e["LV"].ToString()),
											int.Parse(e["Exp"].ToString()),
											int.Parse(e["NExp"].ToString()),
											int.Parse(e["Limit"].ToString()),
											long.Parse(e["TIME"].ToString()),
											bool.Parse(e["MAIN"].ToString()),
											false,
											bool.Parse(e["RENT"].ToString()),
											int.Parse(e["LEFT"].ToString())
										)
							);
		}

		RunSort(m_sortType);

		bIsHeroCountChange = true;
		CheckMainHero();
	}

	/// <summary>
	/// Adds one fixed hero when the summoned count is 0 and another when it is 1. Any other count
	/// adds nothing but still forces and runs a TIME sort.
	/// </summary>
	public void AddTutorialHero()
	{
		m_HeroNewList.Clear();

        if (NewTutorialMng.m_nSummonedHeroCount == 0)
        {
            m_HeroNewList.Add(
                                AddHero(17179998,
                                        60295,
                                        110011,
                                        -1,
                                        -1,
                                        1,
                                        0,
                                        110,
                                        0,
                                        111111111111111111L,
                                        false,
                                        false,
                                        false,
                                        -1)
                            );
        }
        else if(NewTutorialMng.m_nSummonedHeroCount == 1)
        {
            
            m_HeroNewList.Add(
                               AddHero(17179999,
                                       60036,
                                       110013,
                                       -1,
                                       -1,
                                       1,
                                       0,
                                       110,
                                       0,
                                       111111111111111112L,
                                       false,
                                       false,
                                       false,
                                       -1)
                           );
        }
        
		m_sortType = HERO_SORT.TIME;
		RunSort(m_sortType);
		
		bIsHeroCountChange = true;
	}

    /// <summary>
    /// The loop runs once with i = 0, so one hero is added with the first handle and make time.
    /// </summary>
    public void AddTutorialEnchantHero()
    {
        m_HeroNewList.Clear();
        int i = 0;
        for (; i < 1; i++)
        {
            m_HeroNewList.Add(
                                AddHero(17179996 + i,
                                        60295,
                                        110011,
                                        -1,
                                        -1,
                                        1,
                                        0,
                                        110,
                                        0,
                                        111111111111111113L + i,
                                        false,
                                        false,
                                        false,
                                        -1)
                );
        }
        
        m_sortType = HERO_SORT.TIME;
        RunSort(m_sortType);
        
        bIsHeroCountChange = true;
    }

    /// <summary>
    /// Both heroes get the N-grade level cap (30) and limit 5, so IsEvolutionAble passes for them
    /// if their table grade is N.
    /// </summary>
    public void AddTutorialEvolutionHero()
    {
        m_HeroNewList.Clear();

        m_HeroNewList.Add(
                            AddHero(17179995,
                                    60005,
                                    110024, 
                                    -1,
                                    -1,
                                    GetInstance().GetHeroMaxLevel(HERO_GRADE.N),
                                    0,
                                    110,
                                    5,
                                    111111111111111115L,
                                    false,
                                    false,
                                    false,
                                    -1)
                        );

        m_HeroNewList.Add(
                            AddHero(17179996,
                                    60093,
                                    110007,
                                    -1,
                                    -1,
                                    GetInstance().GetHeroMaxLevel(HERO_GRADE.N),
                                    0,
                                    110,
                                    5,
                                    111111111111111116L,
                                    false,
                                    false,
                                    false,
                                    -1)
                        );

        m_sortType = HERO_SORT.TIME;
        RunSort(m_sortType);
        
        bIsHeroCountChange = true;
    }

    /// <summary>
    /// Adds one fixed hero at the N-grade level cap with limit 0, then re-sorts by TIME.
    /// </summary>
    public void AddTutorialEvolutionedHero()
    {
        m_HeroNewList.Clear();

        m_HeroNewList.Add(
                            AddHero(17179994,
                                    60122, 
                                    110012, 
                                    -1,
                                    -1,
                                    GetInstance().GetHeroMaxLevel(HERO_GRADE.N),
                                    0,
                                    110,
                                    0,
                                    111111111111111117L,
                                    false,
                                    false,
                                    false,
                                    -1)
                        );

        m_sortType = HERO_SORT.TIME;
        RunSort(m_sortType);
        
        bIsHeroCountChange = true;
    }

	/// <summary>
	/// With isFriend true, AddHero neither appends to m_HeroList nor computes sort keys or claims a
	/// slot. If the handle matches an owned hero, though, that owned entry is reused and
	/// overwritten.
	/// </summary>
	public void SetFriendHero(int _Handle, int _id, int _skill, int _Floor, int _Atkslot, int _LV, int _Exp, int _NextExp, int _Limit, long _mMaketime, bool _bRent, int _LeftSec)
	{
		m_FriendHero = AddHero(_Handle, _id, _skill, _Floor, _Atkslot, _LV, _Exp, _NextExp, _Limit, _mMaketime, false, true, _bRent, _LeftSec);
		UIMng.GetInstance().CompleteAttackSupport();
	}

	/// <summary>
	/// Recomputes an owned hero's stats and keys from the table. The main flag comes from comparing
	/// with m_MainHeroHandle rather than from the caller.
	/// </summary>
	public void	UpdateHeroTable(int _Handle, int _id, int _skill, int _Floor, int _Atkslot, int _LV, int _Exp, int _NextExp, int _Limit, long _mMaketime, bool _bRent, int _LeftSec)
	{
		HeroMng.HeroTable hero = AddHero(_Handle, _id, _skill, _Floor, _Atkslot, _LV, _Exp, _NextExp, _Limit, _mMaketime, 
		(m_MainHeroHandle == _Handle)? true : false,
		false, 
		_bRent, _LeftSec);

		return;
	}

	/// <summary>
	/// Finds the hero by handle or creates it, copies the given fields, rebuilds every stat from
	/// the table row, then fills sort keys and the slot map for owned heroes. For example, fAP 100,
	/// fApUp 5, level 11 and limit 2 with fAttakPowerPlus 20 gives 100 + 5*10 + 20*2 = 190.
	/// </summary>
	HeroMng.HeroTable AddHero(int _Handle, int _id, int _skill, int _Floor, int _Atkslot, int _LV, int _Exp, int _NextExp, int _Limit, long _mMaketime, bool _bMain, bool isFriend, bool _bRent, int _LeftSec)
	{
		if(_id == 60307)
		{
			_id = 60307;
		}
		
		HeroMng.HeroTable hero = GetHeroInfoHandle(_Handle);
		
		if(hero == null)
		{
			hero = new HeroMng.HeroTable();
			// Friend heroes stay outside the roster list, so count, sort and slot code never see
			// them.
			if(isFriend == false)
			{
				m_HeroList.Add(hero);
			}

			hero.bRent		= _bRent;
			hero.iLeftSec	= _LeftSec;
		}
		
		// The dictionary indexer throws for an id missing from Herotable, so _id must be a known
		// MoverID.
		hero.m_HeroXML 		= m_HeroXmlTable[_id];
		hero.iHandle 		= _Handle;
		hero.iMoverId 		= _id;
		hero.iSkillID 		= _skill;
		hero.iFloorNum 		= _Floor;
		hero.iAtkslot 		= _Atkslot;
		hero.iLV 			= _LV;
		hero.iExp 			= _Exp;
		hero.iExpNext 		= _NextExp;
		hero.iLimit 		= _Limit;
		hero.lMakeTime 		= _mMaketime;
		hero.bMainHero 		= _bMain;

		// Runs on every call with _bRent true, including updates of an existing hero, passing the
		// stored iLeftSec.
		if(_bRent == true)
		{
			HeroRentMng.GetInstance().AddRentHero(hero.iHandle, hero.iLeftSec, hero.iFloorNum);
		}

		// Only a true flag updates the handle. A false flag leaves m_MainHeroHandle unchanged.
		if(hero.bMainHero == true)
		{
			m_MainHeroHandle = hero.iHandle;
		}
		
		if(m_HeroXmlTable.ContainsKey(_id))
		{
			hero.fSpeed 			= m_HeroXmlTable[_id].fSpeed;
			hero.fAtSpeed 			= m_HeroXmlTable[_id].fAtSpeed;
			
			// Level 1 gets no per-level growth, so the multiplier is the level minus one.
			int Up_Level = hero.iLV-1;
			
			hero.fAP				= (m_HeroXmlTable[_id].fAP+m_HeroXmlTable[_id].fApUp*Up_Level);
			hero.fDF				= (m_HeroXmlTable[_id].fDF+m_HeroXmlTable[_id].fDfUp*Up_Level);
			hero.fMAXHP 			= (m_HeroXmlTable[_id].fMAXHP+m_HeroXmlTable[_id].fHpUp*Up_Level);
			hero.fSpellPower		= (m_HeroXmlTable[_id].fSpellPower+m_HeroXmlTable[_id].fSpellPowerUp*Up_Level);
			hero.fSpellDefense		= (m_HeroXmlTable[_id].fSpellDefense+m_HeroXmlTable[_id].fSpellDefenseUp*Up_Level);
			hero.fCriticalrating 	= (m_HeroXmlTable[_id].fCriticalrating+m_HeroXmlTable[_id].fCriticalratingUp*Up_Level);
			hero.fHitRate			= (m_HeroXmlTable[_id].fHitRate+m_HeroXmlTable[_id].fHitRateUp*Up_Level);
			hero.fDodgeRate			= (m_HeroXmlTable[_id].fDodgeRate+m_HeroXmlTable[_id].fDodgeRateUp*Up_Level);
			hero.fHpRecovery		= (m_HeroXmlTable[_id].fHpRecovery+m_HeroXmlTable[_id].fHpRecoveryUp*Up_Level);
			
			// Enchant bonuses apply only for limits 1 to 5. Any other value keeps the pure level
			// stats.
			if(hero.iLimit > 0 && hero.iLimit < 6)
			{
				hero.fAP 				+= m_HeroXmlTable[_id].fAttakPowerPlus*hero.iLimit;
				hero.fDF 				+= m_HeroXmlTable[_id].fDepfensPowerPlus*hero.iLimit;
				hero.fSpellPower		+= m_HeroXmlTable[_id].fSpellPowerPlus*hero.iLimit;
				hero.fSpellDefense		+= m_HeroXmlTable[_id].fSpellDefensePlus*hero.iLimit;
				hero.fSpeed 			+= m_HeroXmlTable[_id].fSpeedPlus*hero.iLimit;
				hero.fAtSpeed 			+= m_HeroXmlTable[_id].fAttackSpeedPlus*hero.iLimit;
				hero.fCriticalrating 	+= m_HeroXmlTable[_id].fCriticalratePlus*hero.iLimit;
				hero.fHitRate			+= m_HeroXmlTable[_id].fHitRatePlus*hero.iLimit;
				hero.fDodgeRate			+= m_HeroXmlTable[_id].fDodgeRatePlus*hero.iLimit;
				hero.fHpRecovery		+= m_HeroXmlTable[_id].fHpRecoveryPlus*hero.iLimit;
				hero.fMAXHP 			+= m_HeroXmlTable[_id].fHpPlus*hero.iLimit;
			}
		}
		else
		{
			Debug.LogError("히어로 이미지 Dictionary 오류" + _id);
		}

		// All keys depend on sortGrade, so it is computed first.
		if(isFriend == false)
		{
			hero.sortGrade = GetGradeValue(hero.m_HeroXML.Hero_Grade);
			hero.sortType = GetTypeValue(hero.m_HeroXML.Hero_Type, hero.sortGrade, hero.m_HeroXML.iHeroGroup);
			hero.sortRole = GetRoleValue(hero.m_HeroXML.Hero_Role, hero.sortGrade);
			hero.sortLevel_L = GetLevelValueLow(hero.iLV, hero.sortGrade);
			hero.sortLevel_H = GetLevelValueHigh(hero.iLV, hero.sortGrade);
			hero.sortCost = GetCostValue(hero.m_HeroXML.iCost, hero.sortGrade);
			hero.sortEnchant_L = GetEnchantValueLow(hero.iLimit, hero.sortGrade);
			hero.sortEnchant_H = GetEnchantValueHigh(hero.iLimit, hero.sortGrade);

			// Values outside 0 to 4, such as -1, leave m_attackSlot untouched. A previous slot
			// entry for this hero is not cleared here.
			if (hero.iAtkslot > -1 && hero.iAtkslot < ATTACK_SLOT_NUM)
			{
				m_attackSlot[hero.iAtkslot] = hero.iHandle;
			}
		}

		return hero;
	}


	/// <summary>
	/// Asks each placed hero's floor to host it by handle. Floors that GetFloorByStair does not
	/// return are skipped.
	/// </summary>
	public void CreateFloorInHero()
	{
		foreach(HeroTable hero in m_HeroList)
		{
			if(hero.iFloorNum != -1)
			{
				Floor targetFloor = Floor.GetFloorByStair(hero.iFloorNum);
				if(targetFloor)
				{
					targetFloor.SetSummonHero(hero.iHandle);
				}
			}
		}
	}

	//굉장히 중요한 함수
	double GetGradeValue(HERO_GRADE grade)
	{ 
		
		return GRADECOUNT-2 - (int)grade; 
	}

	//중요도 낮음 : 정렬용 값
	double GetTypeValue(HERO_TYPE type, double grade, int groupID)
	{
		if(type == HERO_TYPE.Demigod)		{ return groupID * SORTPIVOT2 + grade; }
		if(type == HERO_TYPE.Dragon)		{ return 1 * SORTPIVOT + groupID * SORTPIVOT2 + grade; }
		if(type == HERO_TYPE.Fairy)			{ return 2 * SORTPIVOT + groupID * SORTPIVOT2 + grade; }
		if(type == HERO_TYPE.Golem)			{ return 3 * SORTPIVOT + groupID * SORTPIVOT2 + grade; }
		if(type == HERO_TYPE.Human)			{ return 4 * SORTPIVOT + groupID * SORTPIVOT2 + grade; }
		return 4 * SORTPIVOT + groupID * SORTPIVOT2 + grade;
	}

	//중요도 낮음 : 정렬용 값
	double GetRoleValue(HERO_ROLE role, double grade)
	{
		if( role == HERO_ROLE.Archer)		{ return grade; }
		if( role == HERO_ROLE.Defender)		{ return 1 * SORTPIVOT + grade; }
		if( role == HERO_ROLE.Fighter)		{ return 2 * SORTPIVOT + grade; }
		if( role == HERO_ROLE.Hunter)		{ return 3 * SORTPIVOT + grade; }
		if( role == HERO_ROLE.Mage)			{ return 4 * SORTPIVOT + grade; }
		if( role == HERO_ROLE.Paladin)		{ return 5 * SORTPIVOT + grade; }
		if( role == HERO_ROLE.Rogue)		{ return 6 * SORTPIVOT + grade; }
		if( role == HERO_ROLE.Wizard)		{ return 7 * SORTPIVOT + grade; }
		
		return 7 * SORTPIVOT + grade;
	}

	//중요도 낮음 : 정렬용 값
	double GetLevelValueLow(int lv, double grade)
	{ 
		return lv * SORTPIVOT + grade; 
	}

	//중요도 낮음 : 정렬용 값
	double GetLevelValueHigh(int lv, double grade)
	{ 
		return lv * SORTPIVOT + (GRADECOUNT - grade); 
	}

	//중요도 낮음 : 정렬용 값
	double GetCostValue(int cost, double grade)
	{
		return cost * SORTPIVOT + grade;
	}

	//중요도 낮음 : 정렬용 값
	double GetEnchantValueLow(int Enchant, double grade)
	{
		return Enchant * SORTPIVOT + grade;
	}

	//중요도 낮음 : 정렬용 값
	double GetEnchantValueHigh(int Enchant, double grade)
	{
		return Enchant * SORTPIVOT + (GRADECOUNT - grade);
	}

#region 데이터 가져오기.

	/// <summary>
	/// An out-of-range index returns the placeholder with handle -1 instead of null, so callers can
	/// read fields without a null check.
	/// </summary>
	public HeroTable GetHeroInfo(int index)
	{
		
		
		if(index >= m_HeroList.Count || index < 0)
		{
			return m_InvaildData;
		}

		return m_HeroList[index];
	}
	
	/// <summary>
	/// Linear scan over the roster, returning null when no hero has the handle.
	/// </summary>
	public HeroTable GetHeroInfoHandle(int handle)
	{
		foreach(HeroTable hero in m_HeroList)
		{
			if(hero.iHandle == handle)
			{
				return hero;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first hero in the current sort order, which requires a non-empty list.
	/// </summary>
	public HeroTable GetTestHero()
	{

		return m_HeroList[0];
	}
	
	/// <summary>
	/// Searches the list saved by SetBackup, which must have been called first.
	/// </summary>
	public HeroTable GetBackupHeroInfoHandle(int handle)
	{
		foreach(HeroTable hero in m_hBackupTable)
		{
			if(hero.iHandle == handle)
			{
				return hero;
			}
		}
		return null;
	}

	/// <summary>
	/// Position in the current order, or -1. The position shifts after any sort.
	/// </summary>
	public int	GetHeroIndexHandle(int handle)
	{
		for(int i = 0; i < m_HeroList.Count; i++)
		{
			if(m_HeroList[i].iHandle == handle)
			{
				return i;
			}
		}
		return -1;
	}

	public int GetHeroCount() { return m_HeroList.Count; }

	/// <summary>
	/// Same scan as GetHeroIndexHandle: index of the handle, or -1 when absent.
	/// </summary>
	public int GetIndex(int handle)
	{
		for(int i=0; i<m_HeroList.Count; ++i)
		{
			if (m_HeroList[i].iHandle == handle)
			{
				return i;
			}
		}

		return -1;
	}
#endregion

#region 정렬
	
	/// <summary>
	/// Compares n2 with n1, so the largest make time comes first. List.Sort is not stable, so
	/// heroes with equal keys may swap places.
	/// </summary>
	void SortTime()
	{
		//중요도 낮음 : Sort.
		m_HeroList.Sort(delegate(HeroTable n1, HeroTable n2) { return n2.lMakeTime.CompareTo(n1.lMakeTime); });
	}

	/// <summary>
	/// Ascending grade value puts HUR first and N last.
	/// </summary>
	void SortGrade()
	{
		//중요도 낮음 : Sort.
		m_HeroList.Sort(delegate(HeroTable n1, HeroTable n2) { return n1.sortGrade.CompareTo(n2.sortGrade); });
	}

	/// <summary>
	/// Lowest level first. Within a level, the higher grade comes first.
	/// </summary>
	void SortLevelA()
	{
		//중요도 낮음 : Sort.
		m_HeroList.Sort(delegate(HeroTable n1, HeroTable n2) { return n1.sortLevel_L.CompareTo(n2.sortLevel_L); });
	}

	/// <summary>
	/// Highest level first. Within a level, the higher grade comes first.
	/// </summary>
	void SortLevelD()
	{
		//중요도 낮음 : Sort.
		m_HeroList.Sort(delegate(HeroTable n1, HeroTable n2) { return n2.sortLevel_H.CompareTo(n1.sortLevel_H); });
	}

	/// <summary>
	/// Highest cost first, comparing iCost from the table row.
	/// </summary>
	void SortCost()
	{
		//중요도 낮음 : Sort.
		m_HeroList.Sort(delegate(HeroTable n1, HeroTable n2) { return n2.m_HeroXML.iCost.CompareTo(n1.m_HeroXML.iCost); });
	}

	/// <summary>
	/// Ascending race key: race bucket, then group, then higher grade first.
	/// </summary>
	void SortRace()
	{
		//중요도 낮음 : Sort.
		m_HeroList.Sort(delegate(HeroTable n1, HeroTable n2) { return n1.sortType.CompareTo(n2.sortType); });
	}
	
	/// <summary>
	/// Ascending role key, Archer first and Wizard/None last, with higher grade first within a
	/// role.
	/// </summary>
	void SortRoll()
	{
		//중요도 낮음 : Sort.
		m_HeroList.Sort(delegate(HeroTable n1, HeroTable n2) { return n1.sortRole.CompareTo(n2.sortRole); });
	}

	/// <summary>
	/// Highest enchant first, with higher grade first within an enchant step.
	/// </summary>
	void SortEnchantD()
	{
		//중요도 낮음 : Sort.
		m_HeroList.Sort(delegate(HeroTable n1, HeroTable n2) { return n2.sortEnchant_H.CompareTo(n1.sortEnchant_H); });
	}

	/// <summary>
	/// Lowest enchant first, with higher grade first within an enchant step.
	/// </summary>
	void SortEnchantA()
	{
		//중요도 낮음 : Sort.
		m_HeroList.Sort(delegate(HeroTable n1, HeroTable n2) { return n1.sortEnchant_L.CompareTo(n2.sortEnchant_L); });
	}

	/// <summary>
	/// Priority is 1000 for a slotted hero or -1 otherwise, plus the floor number when placed,
	/// sorted descending. For example, slotted on no floor scores 1000, floor 7 only scores 6, and
	/// unplaced scores -1.
	/// </summary>
	void SortBatch()
	{
		//중요도 낮음 : Sort.
		m_HeroList.Sort(delegate(HeroTable n1, HeroTable n2) {
			//중요도 낮음 : 값 설정.
			int sortPriority_n1 = 0;
			if(n1.iAtkslot > -1)
			{
				sortPriority_n1 = 1000;
			}
			else
			{
				sortPriority_n1 = -1;
			}
			sortPriority_n1 += (n1.iFloorNum > -1)? n1.iFloorNum : 0;

			//중요도 낮음 : 값 설정.
			int sortPriority_n2 = 0;
			if(n2.iAtkslot > -1)
			{
				sortPriority_n2 = 1000;
			}
			else
			{
				sortPriority_n2 = -1;
			}
			sortPriority_n2 += (n2.iFloorNum > -1)? n2.iFloorNum : 0;

			return sortPriority_n2.CompareTo(sortPriority_n1);
		});
	}

	/// <summary>
	/// Stores the order before sorting so RefreshSlot reuses it. Values outside the enum fall
	/// through to the time sort.
	/// </summary>
	public void RunSort(HERO_SORT type)
	{
		m_sortType = type;
		
		//중요도 낮음 : 정렬 방식.
		switch(type)
		{
		case HERO_SORT.TIME:				SortTime();			return;
		case HERO_SORT.GRADE:				SortGrade();		return;
		case HERO_SORT.LEVEL_A:				SortLevelA();		return;
		case HERO_SORT.LEVEL_D:				SortLevelD();		return;
		case HERO_SORT.COST:				SortCost();			return;
		case HERO_SORT.RACE:				SortRace();			return;
		case HERO_SORT.BATCH:				SortBatch();		return;
		case HERO_SORT.ROLL:				SortRoll();			return;
		case HERO_SORT.ENCHANT_A:			SortEnchantA();		return;
		case HERO_SORT.ENCHANT_D:			SortEnchantD();		return;
		}

		SortTime();
	}

#endregion

#region 배치, 비워지는 것.



	/// <summary>
	/// slotNum must be 0 to 4. The previous handle in that slot is overwritten without touching
	/// that hero's iAtkslot, and the UI gets the index from before the deferred re-sort.
	/// </summary>
	public void AttackInsert(int handle, int slotNum)
	{
		for(int i = 0; i < m_HeroList.Count; i++)
		{
			if(m_HeroList[i].iHandle == handle)
			{
				m_HeroList[i].iAtkslot = slotNum;
				m_attackSlot[slotNum] = m_HeroList[i].iHandle;
				UIMng.GetInstance().SetHeroAttackInsert(i, slotNum);

				// Sort 후 슬롯의 위치를 바로잡아주기 위해 호출합니다.
				SetNeedRefresh();
				break;
			}
		}
	}
	
	/// <summary>
	/// Clears the slot number given, not the one stored on the hero, so the two are expected to
	/// agree.
	/// </summary>
	public void AttackPop(int handle, int slotNum)
	{
		for(int i = 0; i < m_HeroList.Count; i++)
		{
			if(m_HeroList[i].iHandle == handle)
			{
				m_HeroList[i].iAtkslot = -1;
				m_attackSlot[slotNum] = -1;
				UIMng.GetInstance().SetHeroAttackPop(slotNum);

				// Sort 후 슬롯의 위치를 바로잡아주기 위해 호출합니다.
				SetNeedRefresh();
				break;
			}
		}
	}

	/// <summary>
	/// Adds up the table cost of every roster hero whose own iAtkslot is set. It reads the heroes'
	/// fields rather than m_attackSlot, and the friend hero is not counted.
	/// </summary>
	public int GetAttackStamia()
	{
		int staminaCost = 0;
		
		for(int i = 0; i < m_HeroList.Count; i++)
		{
			if(m_HeroList[i].iAtkslot != -1)
			{
				staminaCost += m_HeroList[i].m_HeroXML.iCost;
			}
		}
		
		return staminaCost;
	}

	/// <summary>
	/// Rented heroes also report the new floor to HeroRentMng so its record matches.
	/// </summary>
	public void FloorInsert(int handle, int floorNum)
	{
		for(int i = 0; i < m_HeroList.Count; i++)
		{
			if(m_HeroList[i].iHandle == handle)
			{
				m_HeroList[i].iFloorNum = floorNum;

				if(m_HeroList[i].bRent == true)
				{
					HeroRentMng.GetInstance().SetFloorNum(handle, floorNum);
				}

				// Sort 후 슬롯의 위치를 바로잡아주기 위해 호출합니다.
				SetNeedRefresh();
				break;
			}
		}
	}

	/// <summary>
	/// Resets the floor to -1, mirrors that to HeroRentMng for rented heroes, and marks a re-sort.
	/// </summary>
	public void FloorPop(int handle)
	{
		for(int i = 0; i < m_HeroList.Count; i++)
		{
			if(m_HeroList[i].iHandle == handle)
			{
				m_HeroList[i].iFloorNum = -1;

				if(m_HeroList[i].bRent == true)
				{
					HeroRentMng.GetInstance().SetFloorNum(handle, -1);
				}

				// Sort 후 슬롯의 위치를 바로잡아주기 위해 호출합니다.
				SetNeedRefresh();
				break;
			}
		}
	}

#endregion
	
#region 강화 및 진화 기능들

	/// <summary>
	/// Looks up the combine cost by grade name. It returns 0 for an unknown handle and -1 when the
	/// grade is missing from MixCost.
	/// </summary>
	public int SetCombineLevelCost(int handle)
	{
		HeroTable hero = GetHeroInfoHandle(handle);
		
		if(hero == null)
		{
			Debug.LogError("HeroMng.SetCombineLevelCost Error"+handle);
			return 0;
		}
		
		return GetCombineCost(hero.m_HeroXML.Hero_Grade.ToString());
	}
	
	/// <summary>
	/// Same lookup as SetCombineLevelCost: the cost comes only from the hero's grade.
	/// </summary>
	public int GetCombineSkillCost(int handle)
	{
		HeroTable hero = GetHeroInfoHandle(handle);
		
		if(hero == null)
		{
			Debug.LogError("HeroMng.GetCombineSkillCost Error"+handle);
			return 0;
		}
		
		return GetCombineCost(hero.m_HeroXML.Hero_Grade.ToString());
	}

	/// <summary>
	/// Changes only the skill ID. Stats and sort keys are not recomputed.
	/// </summary>
	public void SetHeroSkillStrong(int handle, int skillID)
	{
		HeroTable hero = GetHeroInfoHandle(handle);
		
		if(hero == null)
		{
			Debug.LogError("HeroMng.GetCombineSkillCost Error"+handle);
			return;
		}
		
		hero.iSkillID = skillID;
	}

	/// <summary>
	/// Removing inside foreach is allowed here only because the loop breaks right after. Slot and
	/// floor entries are not touched.
	/// </summary>
	public void RemoveHero(int handle)
	{
		foreach(HeroTable hero in m_HeroList)
		{
			if(hero.iHandle == handle)
			{
				m_HeroList.Remove(hero);
				bIsHeroCountChange = true;
				break;
			}
		}
	}

	/// <summary>
	/// Raises the enchant by one, clamped at 5 with an error log, then rebuilds stats and keys
	/// through UpdateHeroTable. The bonus is recomputed from the table rather than added onto old
	/// stats, and no re-sort is triggered.
	/// </summary>
	public bool SetEnchant(int handle)
	{
		HeroTable hero = null;
		
		foreach(HeroTable findHero in m_HeroList)
		{
			if(findHero.iHandle == handle)
			{
				hero = findHero;
				break;
			}
		}
		
		if(hero == null)
		{
			Debug.LogError("HeroMng.SetEnchant handle not found = " + handle);
			return false;
		}
		
		hero.iLimit++;
		
		if(hero.iLimit > 5)
		{
			hero.iLimit = 5;
			Debug.LogError("HeroMng.SetEnchant Enchant Max Over = " + handle);
		}
		
		UpdateHeroTable(hero.iHandle, hero.iMoverId, hero.iSkillID, hero.iFloorNum, hero.iAtkslot, hero.iLV, hero.iExp, hero.iExpNext, hero.iLimit, hero.lMakeTime, hero.bRent, hero.iLeftSec);
		
		return true;
	}

#endregion

#region 대여 히어로 삭제.

	/// <summary>
	/// Queues a handle for RunRemoveList.
	/// </summary>
	private void AddRemoveList(int handle)
	{
		m_RemoveList.Add(handle);
	}

	/// <summary>
	/// Replays the removals queued while a pack was running, then empties the queue.
	/// </summary>
	public void RunRemoveList()
	{
		if(m_RemoveList.Count == 0)
		{
			return;
		}

		foreach(int handle in m_RemoveList)
		{
			RemoveRentHero(handle);
		}
		m_RemoveList.Clear();
	}
	
	/// <summary>
	/// Defers while UIMng.RunningPack() is true. Otherwise it frees the hero's floor or attack
	/// slot, shows string 1400, removes the hero and refreshes the hero list UI.
	/// </summary>
	public void RemoveRentHero(int handle)
	{
		if(UIMng.RunningPack() == true)
		{
			AddRemoveList(handle);
			return;
		}

		foreach(HeroTable hero in m_HeroList)
		{
			if(hero.iHandle == handle)
			{
				//중요도 낮음 : 존재하는 위치 따라.
				if(hero.iFloorNum != -1)
				{
					Floor floor = Floor.GetFloorByStair(hero.iFloorNum);
					if(floor == null)
					{
						// When the floor cannot be found, the method returns with the hero still
						// in the roster.
						return;
					}

					GameObject sumObj = floor.GetSummonHero();
					// The floor's summon is cleared only if it belongs to this handle, since the
					// floor may show another hero.
					if(sumObj != null && sumObj.GetComponent<IMover>().GetHandle() == handle)
					{
						floor.ClearSummonHero();
					}

					FloorPop(handle);
				}
				else if(hero.iAtkslot != -1)
				{
					SetNeedRefresh();
					m_attackSlot[hero.iAtkslot] = -1;
					
					if(GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK)
					{
						// In ATTACK mode the backup slots are cleared too, which requires
						// SetBackup to have filled them.
						m_BackupAttackSlot[hero.iAtkslot] = -1;
					}
				}

				SceneMng.GetInstance().ShowSystemMessage(StringMng.GetInstance().Get(1400));

				// The break after this Remove keeps the foreach from continuing over the changed
				// list.
				m_HeroList.Remove(hero);
				bIsHeroCountChange = true;

				if(HeroList.IsHeroListCreated() == true)
				{
					HeroList.GetInstance().SetListRefresh();
				}
				break;
			}
		}
	}
#endregion


	/// <summary>
	/// Returns the live array, so changes made by callers affect this manager's slots.
	/// </summary>
	public int[] GetAttackSlotList()
	{
		return m_attackSlot;
	}
#region 히어로 XML
	/// <summary>
	/// Creates the dictionary before parsing because ParsingOdinBuffXml adds straight into the
	/// field.
	/// </summary>
	void LoadOdinBuffXml()
	{
		m_OdinBuffList = new Dictionary<int, OdinBuff>();
		TextAsset asset = (TextAsset)Resources.Load("xml/BuffofOdin");
		System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
		doc.LoadXml(asset.text);
		
		ParsingOdinBuffXml(doc);
		
		doc.RemoveAll();
		doc = null;
	}
	
	/// <summary>
	/// Each child of the root is cast to XmlElement, so the file may hold only element children.
	/// Floats are parsed with the invariant culture so "." is the decimal mark on any device
	/// locale, and a repeated Floor throws on Add.
	/// </summary>
	void ParsingOdinBuffXml(System.Xml.XmlDocument data)
	{
		System.Xml.XmlElement root = data.DocumentElement;            
		System.Xml.XmlNodeList list = root.ChildNodes;
		
		foreach(System.Xml.XmlElement node in list)
		{
			OdinBuff buff = new OdinBuff();
			
			buff.hpRate = float.Parse(node["HpRate"].InnerText, CultureInfo.InvariantCulture);
			buff.damagedownRate = float.Parse(node["DamagedownRate"].InnerText, CultureInfo.InvariantCulture);
					
			m_OdinBuffList.Add(int.Parse(node["Floor"].InnerText), buff);
		}
	}

	/// <summary>
	/// Reads Herotable.xml from Resources and parses it into m_HeroXmlTable.
	/// </summary>
	void LoadHeroXml()
	{
		TextAsset asset = (TextAsset)Resources.Load("xml/Herotable");
		System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
		doc.LoadXml(asset.text);
		
		ParsingHeroXml(doc);
		
		doc.RemoveAll();
		doc = null;
	}

	/// <summary>
	/// Reads one stat row per element. Enum columns must match the enum names exactly or Enum.Parse
	/// throws, and a repeated MoverID throws on Add.
	/// </summary>
	void ParsingHeroXml(System.Xml.XmlDocument data)
	{
		System.Xml.XmlElement root = data.DocumentElement;            
		System.Xml.XmlNodeList list = root.ChildNodes;
		
		foreach(System.Xml.XmlElement node in list)
		{
			HeroXML info = new HeroXML();
			
			info.strImageName				= node["Image"].InnerText;
			info.iHeroGroup					= 1;
			// The floor and hero name columns are chosen by StringMng for the current language.
			info.strFloorName				= node[StringMng.GetInstance().GetLanguage("FloorName")].InnerText;
			info.strHeroName				= node[StringMng.GetInstance().GetLanguage("HeroName")].InnerText;
			
			info.Hero_Role					= (HERO_ROLE)	System.Enum.Parse(typeof(HERO_ROLE),		node["Role"].InnerText);
			info.Hero_Type					= (HERO_TYPE)	System.Enum.Parse(typeof(HERO_TYPE),		node["Type"].InnerText);
			info.strFloorHeroBackground		= node["FloorImage"].InnerText;
			info.iCost						= int.Parse(node["Cost"].InnerText);
			info.Hero_Grade					= (HERO_GRADE)	System.Enum.Parse(typeof(HERO_GRADE),		node["Grade"].InnerText);
			info.Hero_DmgType				= (HERO_DMG_TYPE) System.Enum.Parse(typeof(HERO_DMG_TYPE),	node["DamageType"].InnerText);
			
			info.fSpeed						= float.Parse(node["Speed"].InnerText, CultureInfo.InvariantCulture);
			info.fAtSpeed					= float.Parse(node["Attackspeed"].InnerText, CultureInfo.InvariantCulture);
			info.fCriticalrating			= float.Parse(node["Criticalrating"].InnerText, CultureInfo.InvariantCulture);
			info.fCriticalratingUp			= float.Parse(node["CriticalratingUp"].InnerText, CultureInfo.InvariantCulture);
			info.fAP						= float.Parse(node["Attackpower"].InnerText, CultureInfo.InvariantCulture);
			info.fApUp						= float.Parse(node["AttackpowerUp"].InnerText, CultureInfo.InvariantCulture);
			info.fDF						= float.Parse(node["Defensepower"].InnerText, CultureInfo.InvariantCulture);
			info.fDfUp						= float.Parse(node["DefensepowerUp"].InnerText, CultureInfo.InvariantCulture);
			info.fMAXHP						= float.Parse(node["HP"].InnerText, CultureInfo.InvariantCulture);
			info.fHpUp						= float.Parse(node["HPup"].InnerText, CultureInfo.InvariantCulture);
			info.iSplash					= int.Parse(node["Splash"].InnerText);
			info.iSklv						= int.Parse(node["SkillLv"].InnerText);
			info.AtkType					= (HERO_ATK_TYPE) System.Enum.Parse(typeof(HERO_ATK_TYPE),	node["AttackType"].InnerText);
			info.fSpellPower				= float.Parse(node["Spellpower"].InnerText, CultureInfo.InvariantCulture);
			info.fSpellPowerUp				= float.Parse(node["SpellpowerUp"].InnerText, CultureInfo.InvariantCulture);
			info.fSpellDefense				= float.Parse(node["SpellDefense"].InnerText, CultureInfo.InvariantCulture);
			info.fSpellDefenseUp			= float.Parse(node["SpellDefenseUp"].InnerText, CultureInfo.InvariantCulture);
			info.fHitRate					= float.Parse(node["HitRating"].InnerText, CultureInfo.InvariantCulture);
			info.fHitRateUp					= float.Parse(node["HitRatingUp"].InnerText, CultureInfo.InvariantCulture);
			info.fDodgeRate					= float.Parse(node["DodgeRating"].InnerText, CultureInfo.InvariantCulture);
			info.fDodgeRateUp				= float.Parse(node["DodgeRatingUp"].InnerText, CultureInfo.InvariantCulture);
			info.fHpRecovery				= float.Parse(node["HPRecovery"].InnerText, CultureInfo.InvariantCulture);
			info.fHpRecoveryUp				= float.Parse(node["HPRecoveryUp"].InnerText, CultureInfo.InvariantCulture);

			info.fAttakPowerPlus			= float.Parse(node["Attackpowerplus1"].InnerText, CultureInfo.InvariantCulture);
			info.fSpellPowerPlus			= float.Parse(node["Spellpowerplus1"].InnerText, CultureInfo.InvariantCulture);
			info.fDepfensPowerPlus			= float.Parse(node["Defensepowerplus1"].InnerText, CultureInfo.InvariantCulture);
			info.fSpellDefensePlus			= float.Parse(node["SpellDefenseplus1"].InnerText, CultureInfo.InvariantCulture);
			info.fSpeedPlus					= float.Parse(node["Speedplus1"].InnerText, CultureInfo.InvariantCulture);
			info.fAttackSpeedPlus			= float.Parse(node["Attackspeedplus1"].InnerText, CultureInfo.InvariantCulture);
			info.fCriticalratePlus			= float.Parse(node["Criticalratingplus1"].InnerText, CultureInfo.InvariantCulture);
			info.fHitRatePlus				= float.Parse(node["HitRatingplus1"].InnerText, CultureInfo.InvariantCulture);
			info.fDodgeRatePlus				= float.Parse(node["DodgeRatingplus1"].InnerText, CultureInfo.InvariantCulture);
			info.fHpRecoveryPlus			= float.Parse(node["HPRecoveryplus1"].InnerText, CultureInfo.InvariantCulture);
			info.fHpPlus					= float.Parse(node["HPupplus1"].InnerText, CultureInfo.InvariantCulture);
			info.iEvolutionID				= int.Parse(node["EvolutionID"].InnerText);
			
			// Texture is optional. Rows without it get an empty string.
			if(node["Texture"] != null)
			{
				info.strTexture				= node["Texture"].InnerText;
			}
			else
			{
				info.strTexture				= string.Empty;
			}

			// 0 in the EvolutionID column becomes -1.
			if(info.iEvolutionID == 0)
			{
				info.iEvolutionID = -1;
			}
			
			m_HeroXmlTable.Add(int.Parse(node["MoverID"].InnerText), info);
		}
	}

	/// <summary>
	/// Reads MixCost.xml and parses it into m_CombineCostList.
	/// </summary>
	void LoadCombineCoseXml()
	{
		TextAsset asset = (TextAsset)Resources.Load("xml/MixCost");
		System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
		doc.LoadXml(asset.text);
		
		ParsingCombineCostXml(doc);
		
		doc.RemoveAll();
		doc = null;
	}
	
	/// <summary>
	/// Stores the Grade text as the key, which must match HERO_GRADE names for GetCombineCost
	/// lookups to succeed. A repeated grade throws on Add.
	/// </summary>
	void ParsingCombineCostXml(System.Xml.XmlDocument data)
	{
		System.Xml.XmlElement root = data.DocumentElement;            
		System.Xml.XmlNodeList list = root.ChildNodes;
		
		foreach(System.Xml.XmlElement node in list)
		{
			m_CombineCostList.Add(node["Grade"].InnerText, int.Parse(node["Cost"].InnerText));
		}
	}

	void LoadSkillUpCostXml()
	{
		TextAsset asset = (TextAsset)Resources.Load("xml/SkillEvolutionCost");
		System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
		doc.LoadXml(asset.text);
		
		ParsingSkillUpCostXml(doc);
		
		doc.RemoveAll();
		doc = null;
	}

	/// <summary>
	/// The first row per grade wins, and later repeats are logged. The rate column name comes from
	/// StringMng.
	/// </summary>
	void ParsingSkillUpCostXml(System.Xml.XmlDocument data)
	{
		System.Xml.XmlElement root = data.DocumentElement;            
		System.Xml.XmlNodeList list = root.ChildNodes;

		string evolutionRate = StringMng.GetInstance().GetLanguage("EvolutionRate");
		string sameEvolutionRate = StringMng.GetInstance().GetLanguage("SameEvolutionRate");
	
		foreach(System.Xml.XmlElement node in list)
		{
			HERO_GRADE	grade			= (HERO_GRADE)System.Enum.Parse(typeof(HERO_GRADE), node["Grade"].InnerText);
			
			if(m_SkillUpCostList.ContainsKey((int)grade) == false)
			{
				SkillEvolutionCost info = new SkillEvolutionCost();
				
				info.grade					= grade;
				
				info.goldCost				= int.Parse(node["GoldCost"].InnerText);
				info.foodCost				= int.Parse(node["FoodCost"].InnerText);
				info.cristalCost			= int.Parse(node[StringMng.GetInstance().GetLanguage("CrystalCost")].InnerText);
				// Integer division by 10. For example, 255 becomes 25, and the same value is
				// copied into sameRate.
				info.diffRate				= int.Parse(node[evolutionRate].InnerText)/MAX_SKILL_LEVEL;
				info.sameRate				= info.diffRate;
				
				m_SkillUpCostList.Add((int)info.grade, info);
			}
			else
			{
				Debug.LogError("HeroMng.ParsingSkillUpCostXml Same Key = " + int.Parse(node["SkillLv"].InnerText));
			}
		}
	}

	/// <summary>
	/// Reads HeroEnchantCost.xml and parses it into m_EnchantCostList.
	/// </summary>
	void LoadEnchantCostXml()
	{
		TextAsset asset = (TextAsset)Resources.Load("xml/HeroEnchantCost");
		System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
		doc.LoadXml(asset.text);
		
		ParsingEnchantCostXml(doc);
		
		doc.RemoveAll();
		doc = null;
	}

	/// <summary>
	/// Keys join the grade and enchant grade through StringMng.SumString, so GetHeroEnchantCost
	/// must be given a key built the same way. Repeated keys are logged and skipped.
	/// </summary>
	void ParsingEnchantCostXml(System.Xml.XmlDocument data)
	{
		System.Xml.XmlElement root = data.DocumentElement;            
		System.Xml.XmlNodeList list = root.ChildNodes;
		
		foreach(System.Xml.XmlElement node in list)
		{
			string	grade			= node["Grade"].InnerText;
			string	enchantGrade	= node["EnchantGrade"].InnerText;
			string	key				= StringMng.GetInstance().SumString(grade, enchantGrade);
			
			if(m_EnchantCostList.ContainsKey(key) == false)
			{
				EnchantCost info = new EnchantCost();
				
				info.gold				= int.Parse(node["GoldCost"].InnerText);
				info.food				= int.Parse(node["FoodCost"].InnerText);
				info.cristal			= int.Parse(node[StringMng.GetInstance().GetLanguage("CrystalCost")].InnerText);
				// Integer division by 10, as in the skill-up rate.
				info.rate				= int.Parse(node["EnchantRate"].InnerText)/MAX_SKILL_LEVEL;
				
				m_EnchantCostList.Add(key, info);
			}
			else
			{
				Debug.LogError("HeroMng.ParsingEnchantCostXml Same Key = " + key);
			}
		}
	}

	
	/// <summary>
	/// Reads EvolutionCost.xml and parses it into m_EvolutionCostList.
	/// </summary>
	void LoadEvolutionCostXml()
	{
		TextAsset asset = (TextAsset)Resources.Load("xml/EvolutionCost");
		System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
		doc.LoadXml(asset.text);
		
		ParsingEvolutionCost(doc);
		
		doc.RemoveAll();
		doc = null;
	}
	
	/// <summary>
	/// Keeps the first row per grade name and quietly ignores later repeats.
	/// </summary>
	void ParsingEvolutionCost(System.Xml.XmlDocument data)
	{
		System.Xml.XmlElement root = data.DocumentElement;            
		System.Xml.XmlNodeList list = root.ChildNodes;
		
		foreach(System.Xml.XmlElement node in list)
		{
			EvolutionCost info = new EvolutionCost();
			
			string grade	= node["Grade"].InnerText;
			
			info.Gold		= int.Parse(node["GoldCost"].InnerText);
			info.Food		= int.Parse(node["FoodCost"].InnerText);
			info.Cristal	= int.Parse(node[StringMng.GetInstance().GetLanguage("CrystalCost")].InnerText);
			
			if(m_EvolutionCostList.ContainsKey(grade) == false)
			{
				m_EvolutionCostList.Add(grade, info);
			}
		}
	}

	/// <summary>
	/// Reads HeroCPLevelUp.xml and parses it into m_LevelUpCpList.
	/// </summary>
	void LoadLevelUpCpXml()
	{
		TextAsset asset = (TextAsset)Resources.Load("xml/HeroCPLevelUp");
		System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
		doc.LoadXml(asset.text);
		
		ParsingLevelUpCp(doc);
		
		doc.RemoveAll();
		doc = null;
	}
	
	/// <summary>
	/// One CP cost per level. GetGrowMaxLevel and GetNeedCristal read it by level.
	/// </summary>
	void ParsingLevelUpCp(System.Xml.XmlDocument data)
	{
		System.Xml.XmlElement root = data.DocumentElement;            
		System.Xml.XmlNodeList list = root.ChildNodes;
		
		foreach(System.Xml.XmlElement node in list)
		{
			int level	= int.Parse(node["Level"].InnerText);
			int cp		= int.Parse(node[StringMng.GetInstance().GetLanguage("CPCost")].InnerText);
			
			if(m_LevelUpCpList.ContainsKey(level) == false)
			{
				m_LevelUpCpList.Add(level, cp);
			}
		}
	}
	/// <summary>
	/// Reads HeroLvupcost.xml and parses it into m_FoodLvUpCostList.
	/// </summary>
	void LoadLevelUpFoodXml()
	{
		TextAsset asset = (TextAsset)Resources.Load("xml/HeroLvupcost");
		System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
		doc.LoadXml(asset.text);
		
		ParsingLvUpFood(doc);
		
		doc.RemoveAll();
		doc = null;
	}
	
	/// <summary>
	/// Fills one six-grade row per Lv. A repeated Lv throws on Add.
	/// </summary>
	void ParsingLvUpFood(System.Xml.XmlDocument data)
	{
		System.Xml.XmlElement root = data.DocumentElement;            
		System.Xml.XmlNodeList list = root.ChildNodes;
		
		foreach(System.Xml.XmlElement node in list)
		{
			LvUpCost info = new LvUpCost();

			info.level = int.Parse(node["Lv"].InnerText);
			info.cost[ (int)HERO_GRADE.N ] = int.Parse(node["Ncost"].InnerText);
			info.cost[ (int)HERO_GRADE.R ] = int.Parse(node["Rcost"].InnerText);
			info.cost[ (int)HERO_GRADE.SR ] = int.Parse(node["SRcost"].InnerText);
			info.cost[ (int)HERO_GRADE.HSR ] = int.Parse(node["HSRcost"].InnerText);
			info.cost[ (int)HERO_GRADE.UR ] = int.Parse(node["URcost"].InnerText);
			info.cost[ (int)HERO_GRADE.HUR ] = int.Parse(node["HURcost"].InnerText);

			m_FoodLvUpCostList.Add(info.level, info);
		}
	}

	/// <summary>
	/// An unknown grade logs an error and returns a struct whose three costs are all zero.
	/// </summary>
	public EvolutionCost GetEvolutionCost(string Grade)
	{
		if(m_EvolutionCostList.ContainsKey(Grade) == true)
		{
			return m_EvolutionCostList[Grade];
		}

		Debug.LogError("HeroMng.GetEvolutionCost key Error Key = "+Grade);
		
		EvolutionCost info = new EvolutionCost();
		
		info.Food = 0;
		info.Gold = 0;
		
		return info;
	}
#endregion

#region 강화 등급업 관련
	/// <summary>
	/// Returns the live batch list, which the next hero-adding call clears.
	/// </summary>
	public List<HeroTable> GetNewHeroList()
	{
		return m_HeroNewList;
	}
	
	/// <summary>
	/// True when at least one of the five slots holds -1.
	/// </summary>
	public bool IsRemainEmptySlot()
	{
		for(int i=0; i<m_attackSlot.GetLength(0); ++i)
		{
			if (m_attackSlot[i] == -1)
				return true;
		}
		
		return false;
	}
	/// <summary>
	/// The index must not be negative. Indexes past the end return false, and a hero counts as in
	/// use when it is on a floor or in a slot.
	/// </summary>
	public bool IsUsingHero(int index)
	{
		if(index >= m_HeroList.Count)
		{
			return false;
		}
		
		if(m_HeroList[index].iFloorNum != -1)
		{
			return true;
		}
		
		if(m_HeroList[index].iAtkslot != -1)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns -1 with an error log for a grade name missing from MixCost.
	/// </summary>
	public int GetCombineCost(string strGrade)
	{
		if(m_CombineCostList.ContainsKey(strGrade) == false)
		{
			Debug.LogError("HeroMng.GetCombineCost Error"+strGrade);
			return -1;
		}
		
		return m_CombineCostList[strGrade];
	}

	
	/// <summary>
	/// Returns null for a grade missing from the skill-up table, so callers such as GetSkillUpRate
	/// need the grade to be present.
	/// </summary>
	public SkillEvolutionCost GetSkillUpCost(HERO_GRADE grade)
	{
		if(m_SkillUpCostList.ContainsKey((int)grade) == false)
		{
			Debug.LogError("HeroMng.GetSkillUpCost Error"+grade);
			return null;
		}
		
		return m_SkillUpCostList[(int)grade];
	}
	
	/// <summary>
	/// Sets the level, with iExp taken from the row below (0 if that row is absent) and iExpNext
	/// from the row at lv, which must exist. For example, lv 5 at R reads row 4 and row 5 at index
	/// 1. Stats are not recomputed.
	/// </summary>
	public bool SetHeroExp(int handle, int lv)
	{
		HeroTable hero = GetHeroInfoHandle(handle);
		
		if(hero == null)
		{
			Debug.LogError("HeroMng.SetHeroExp Error!!" + handle);
			return false;
		}
		
		int Exp = 0;
		if(m_FoodLvUpCostList.ContainsKey(lv-1))
		{
			Exp = m_FoodLvUpCostList[lv-1].cost[(int)hero.m_HeroXML.Hero_Grade];
		}

		hero.iExp = Exp;
		hero.iExpNext = m_FoodLvUpCostList[lv].cost[(int)hero.m_HeroXML.Hero_Grade];
		hero.iLV = lv;
		
		return true;
	}

	/// <summary>
	/// True only when all five slots hold -1.
	/// </summary>
	public bool IsAttackSlotEmpty()
	{
		int empty = 0;
		foreach(int handle in m_attackSlot)
		{
			if(handle == -1)
			{
				empty ++;
			}
		}
		if(empty == m_attackSlot.Length)
		{
			return true;
		}
		return false;
	}
#endregion
	
#region 기타

	/// <summary>
	/// Localized race name for each HERO_TYPE, or an empty string for any other value.
	/// </summary>
	public string GetHeroTypeName(HERO_TYPE type)
	{
		//중요도 낮음 : 값 체크.
		switch(type)
		{
		case HERO_TYPE.Fairy:		return StringMng.GetInstance().Get(1322);
		case HERO_TYPE.Human:		return StringMng.GetInstance().Get(1323);
		case HERO_TYPE.Dragon:		return StringMng.GetInstance().Get(1324);
		case HERO_TYPE.Demigod:		return StringMng.GetInstance().Get(1325);
		case HERO_TYPE.Golem:		return StringMng.GetInstance().Get(1326);
		}

		return string.Empty;
	}
	
	/// <summary>
	/// The label children, Sprite_Enchant and Sprite_Main must exist on the prefab, while Sprite,
	/// Back, Sprite_Roll and Sprite_Rent are optional. The enchant sprite is chosen by iLimit 0 to
	/// 5.
	/// </summary>
	public void SetHeroSlot(Transform prefab, HeroTable hero)
	{
		prefab.FindChild("Label_Attribute").GetComponent<UILabel>().text	= GetHeroTypeName(hero.m_HeroXML.Hero_Type);
		prefab.FindChild("Label_Cost").GetComponent<UILabel>().text			= hero.m_HeroXML.iCost.ToString();
		prefab.FindChild("Label_Level").GetComponent<UILabel>().text		= StringMng.GetInstance().SumString("Lv", hero.iLV);
		prefab.FindChild("Label_Grade").GetComponent<UILabel>().text		= hero.m_HeroXML.Hero_Grade.ToString();

		//중요도 낮음 : 히어로 구분 이미지가 '카드 슬롯 프리팹'에만 있기 때문에 예외처리를 함.
		if(prefab.FindChild("Sprite") != null)
		{
			prefab.FindChild("Sprite").GetComponent<UISprite>().spriteName	= hero.m_HeroXML.strImageName;
		}
		if(prefab.FindChild("Back") != null)
		{
			prefab.FindChild("Back").GetComponent<UISprite>().spriteName	= GetGradeSpriteName(hero.m_HeroXML.Hero_Grade);
		}
		if(prefab.transform.FindChild("Sprite_Roll") != null)
		{
			prefab.transform.FindChild("Sprite_Roll").GetComponent<UISprite>().spriteName = GetRoleSpriteName(hero.m_HeroXML.Hero_Role);
		}
		prefab.transform.FindChild("Sprite_Enchant").GetComponent<UISprite>().spriteName = UiString.Enchant[hero.iLimit];
		prefab.transform.FindChild("Sprite_Main").gameObject.SetActive(hero.bMainHero);
		
		if(prefab.transform.FindChild("Sprite_Rent") != null)
		{
			prefab.transform.FindChild("Sprite_Rent").gameObject.SetActive(hero.bRent);
		}
	}
	
	/// <summary>
	/// Same layout filled from friend data. Here Sprite_Rent is required, and the main and rent
	/// markers are always hidden.
	/// </summary>
	public void SetHeroSlot(Transform prefab, SocialMng.FriendHeroInfo hero)
	{
		prefab.FindChild("Label_Attribute").GetComponent<UILabel>().text	= GetHeroTypeName(hero.type);
		prefab.FindChild("Label_Cost").GetComponent<UILabel>().text			= hero.cost.ToString();
		prefab.FindChild("Label_Level").GetComponent<UILabel>().text		= StringMng.GetInstance().SumString("Lv", hero.level);
		prefab.FindChild("Label_Grade").GetComponent<UILabel>().text		= hero.Grade.ToString();
		
		//중요도 낮음 : 히어로 구분 이미지가 '카드 슬롯 프리팹'에만 있기 때문에 예외처리를 함.
		if(prefab.FindChild("Sprite") != null)
		{
			prefab.FindChild("Sprite").GetComponent<UISprite>().spriteName	= hero.heroSprite;
		}
		if(prefab.FindChild("Back") != null)
		{
			prefab.FindChild("Back").GetComponent<UISprite>().spriteName	= GetGradeSpriteName(hero.Grade);
		}
		if(prefab.transform.FindChild("Sprite_Roll") != null)
		{
			prefab.transform.FindChild("Sprite_Roll").GetComponent<UISprite>().spriteName = GetRoleSpriteName(hero.role);
		}
		prefab.transform.FindChild("Sprite_Enchant").GetComponent<UISprite>().spriteName = UiString.Enchant[hero.limit];;
		
		prefab.transform.FindChild("Sprite_Main").gameObject.SetActive(false);
		prefab.transform.FindChild("Sprite_Rent").gameObject.SetActive(false);
	}
	
	/// <summary>
	/// HUR gets the UR plus sprite. Every other grade, including HSR, gets the SR one.
	/// </summary>
	public string GetPlusSprite(HERO_GRADE grade)
	{
		switch(grade)
		{
		case HERO_GRADE.HSR: return UiString.SR_PLUS;
		case HERO_GRADE.HUR: return UiString.UR_PLUS;
		}

		return UiString.SR_PLUS;
	}
	
	/// <summary>
	/// Indexes the role sprite array by enum ordinal.
	/// </summary>
	public string GetRoleSpriteName(HERO_ROLE role)
	{
		return UiString.Hero_Floor_Role[(int)role];
	}
	/// <summary>
	/// Indexes the grade frame sprite array by enum ordinal.
	/// </summary>
	public string GetGradeSpriteName(HERO_GRADE Grade)
	{
		return UiString.Hero_Bone[(int)Grade];
	}
	
	/// <summary>
	/// Clears the old main hero's flag and UI marker if it is still in the roster, then marks the
	/// new one. The handle must be in the roster, or GetHeroInfoHandle returns null and the
	/// assignment throws.
	/// </summary>
	public void SetMainHero(int handle)
	{
		if(m_MainHeroHandle != -1)
		{
			HeroTable prevHero = GetHeroInfoHandle(m_MainHeroHandle);
			if(prevHero != null)
			{
				prevHero.bMainHero = false;
				UIMng.GetInstance().SetMainHero(false, m_MainHeroHandle);
			}
		}
		
		GetHeroInfoHandle(handle).bMainHero = true;
		UIMng.GetInstance().SetMainHero(true, handle);
		m_MainHeroHandle = handle;

		// 정렬 해줍니다.
		SetNeedRefresh();
	}

	/// <summary>
	/// Unknown IDs get the empty-hero sprite instead of an error.
	/// </summary>
	public string GetHeroImage(int id)
	{
		if(m_HeroXmlTable.ContainsKey(id))
		{
			return m_HeroXmlTable[id].strImageName;
		}
		else
		{
			return UiString.EmptyHero;
		}
	}

	/// <summary>
	/// Unknown IDs log an error and return an empty string.
	/// </summary>
	public string GetHeroName(int id)
	{
		if(m_HeroXmlTable.ContainsKey(id))
		{
			return m_HeroXmlTable[id].strHeroName;
		}

		Debug.LogError("HeroMng.GetHeroName"+id);
		return string.Empty;
	}
	
	/// <summary>
	/// Unknown IDs log an error and return HERO_ROLE.None.
	/// </summary>
	public HERO_ROLE GetHeroRole(int id)
	{
		if(m_HeroXmlTable.ContainsKey(id))
		{
			return m_HeroXmlTable[id].Hero_Role;
		}
		
		Debug.LogError("HeroMng.GetHeroRole"+id);
		return HERO_ROLE.None;
	}

	/// <summary>
	/// Unknown IDs fall back to Fairy without logging.
	/// </summary>
	public HERO_TYPE GetHeroType(int id)
	{
		if(m_HeroXmlTable.ContainsKey(id))
		{
			return m_HeroXmlTable[id].Hero_Type;
		}
		
		return HERO_TYPE.Fairy;
	}
	
	/// <summary>
	/// Unknown IDs log an error and return -1.
	/// </summary>
	public int GetHeroCost(int id)
	{
		if(m_HeroXmlTable.ContainsKey(id))
		{
			return m_HeroXmlTable[id].iCost;
		}
		
		Debug.LogError("HeroMng.GetHeroCose"+id);
		return -1;
	}
	
	/// <summary>
	/// True when the hero's skill can still evolve and some other free hero shares its skill ID.
	/// Free means off every floor and slot, not rented and not main.
	/// </summary>
	public bool IsSkillUpable(int index)
	{
		HeroTable firstTable = GetHeroInfo(index);
		
		if(firstTable.IsMaxSkill())
		{
			return false;
		}
		else
		{
			foreach(HeroTable hero in m_HeroList)
			{
				if(firstTable.iSkillID == hero.iSkillID &&
				   hero.iFloorNum == -1 &&
				   hero.iAtkslot == -1 &&
				   hero.iHandle != firstTable.iHandle &&
				   !hero.bRent &&
				   !hero.bMainHero)
				{
					return true;
				}
			}
			return false;
		}
	}
	
	/// <summary>
	/// True while the hero's enchant is below 5.
	/// </summary>
	public bool IsLimitUpable(int index)
	{
		HeroTable firstTable = GetHeroInfo(index);
		
		if(firstTable.IsLimitMax())
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Walks every pair rather than indexing by key. Unknown IDs log and return N.
	/// </summary>
	public HERO_GRADE GetHeroGrade(int id)
	{
		foreach(KeyValuePair<int, HeroMng.HeroXML> pair in m_HeroXmlTable)
		{
			if(pair.Key == id)
			{
				HeroMng.HeroXML info = pair.Value;
				return info.Hero_Grade;
			}
		}
		
		Debug.LogError("HeroMng.GetHeroGrade id Not Fount id = " + id);
		return HERO_GRADE.N;
	}
	
	public Dictionary<int, 	HeroXML> GetHeroXML()
	{
		return m_HeroXmlTable;
	}
	
	/// <summary>
	/// Refills and returns the shared list with every roster hero that passes IsEvolutionAble.
	/// </summary>
	public List<HeroTable> GetEvolutionAbleList()
	{
		m_EvolutionAbleList.Clear();
		
		foreach(HeroTable hero in m_HeroList)
		{
			if(hero.IsEvolutionAble())
			{
				m_EvolutionAbleList.Add(hero);
			}
		}
		
		return m_EvolutionAbleList;
	}

	/// <summary>
	/// Spends the collection CP level by level from the current level. For example, CP 100 at level
	/// 10 with costs 40, 50 and 30 leaves 60, then 10, then -20, so it returns 12. If the CP never
	/// runs out it returns the grade cap, and every level in between must be in m_LevelUpCpList.
	/// </summary>
	public int GetGrowMaxLevel(HeroTable hero)
	{
		int fCollectionCP = CollectionMng.GetInstance().GetCP();
		
		int maxLv = hero.iLV;

		int termLv = GetInstance().GetHeroMaxLevel(hero.m_HeroXML.Hero_Grade);

		for(int i = maxLv; i < termLv; i++)
		{
			fCollectionCP -= m_LevelUpCpList[i];

			if(fCollectionCP < 0)
			{
				return i;
			}
		}
		
		return termLv;
	}

	/// <summary>
	/// Compares food with the running-total difference cost[i] - cost[heroLv-1]. For example, food
	/// 500 at level 5 with rows 4, 5 and 6 at 100, 200 and 700 passes i=5 (needs 100) and fails i=6
	/// (needs 600), returning 6.
	/// </summary>
	public int GetGrowMaxLevelFood(HERO_GRADE grade, int heroLv)
	{
		int fCollectionFood = CollectionMng.GetInstance().GetFood();
		
		int iLvUpCost = 0;
		
		if(m_FoodLvUpCostList.ContainsKey(heroLv-1))
		{
			iLvUpCost = m_FoodLvUpCostList[heroLv-1].cost[(int)grade];
		}

		for(int i = heroLv; i < GetHeroMaxLevel(grade); i++)
		{
			if(fCollectionFood - m_FoodLvUpCostList[i].cost[(int)grade] + iLvUpCost < 0)
			{
				return i;
			}
		}
		
		// When everything is affordable it returns the level stored in the row keyed by the grade
		// cap, so that row must exist.
		return m_FoodLvUpCostList[GetHeroMaxLevel(grade)].level;
	}

	/// <summary>
	/// Food from startLv to endLv is cost[endLv-1] - cost[startLv-1], with a missing row counted as
	/// 0. For example, 5 to 7 gives 700 - 100 = 600 with the rows above.
	/// </summary>
	public int GetNeedFood(int startLv, int endLv, HERO_GRADE grade)
	{
		int iLvUpCost = 0;
		int newExp = 0;
		
		if(m_FoodLvUpCostList.ContainsKey(startLv-1))
		{
			iLvUpCost = m_FoodLvUpCostList[startLv-1].cost[(int)grade];
		}

		if(m_FoodLvUpCostList.ContainsKey(endLv-1))
		{
			newExp = m_FoodLvUpCostList[endLv-1].cost[(int)grade];
		}

		return newExp-iLvUpCost;
	}

	/// <summary>
	/// Adds up CP costs for levels start to end-1, and returns 0 when start is not below end. For
	/// example, 10 to 12 with costs 40 and 50 gives 90.
	/// </summary>
	public int GetNeedCristal(int start, int end)
	{
		int cristal = 0;
		
		for(int i = start; i < end; ++i)
		{
			cristal += m_LevelUpCpList[i];
		}
		
		return cristal;
	}
	
	/// <summary>
	/// Counts rented heroes in the roster and allows another only below RENT_ABLE_MAX.
	/// </summary>
	public bool RentAble()
	{
		int count = 0;
		
		foreach(HeroTable hero in m_HeroList)
		{
			if(hero.bRent)
			{
				count++;
			}
		}
		
		if(count >= RENT_ABLE_MAX)
		{
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// One shared preview object, so each GetGuessHero call overwrites the one returned before.
	/// </summary>
	private HeroTable guessHero = new HeroTable();

	/// <summary>
	/// Uses the same stat formula as AddHero for a given ID, level and enchant. The enchant only
	/// feeds the bonus, and iLimit, handle, skill and placement keep leftover values.
	/// </summary>
	public HeroTable GetGuessHero(int id, int level, int enchant)
	{
		if(m_HeroXmlTable.ContainsKey(id))
		{
			guessHero.iLV = level;
			guessHero.bRent = false;
			guessHero.bMainHero = false;
			guessHero.iMoverId = id;
			
			guessHero.m_HeroXML = m_HeroXmlTable[id];

			int Up_Level = guessHero.iLV-1;
			
			guessHero.fAP = (m_HeroXmlTable[id].fAP+m_HeroXmlTable[id].fApUp*Up_Level);
			guessHero.fDF = (m_HeroXmlTable[id].fDF+m_HeroXmlTable[id].fDfUp*Up_Level);
			guessHero.fMAXHP = (m_HeroXmlTable[id].fMAXHP+m_HeroXmlTable[id].fHpUp*Up_Level);
			guessHero.fSpellPower = (m_HeroXmlTable[id].fSpellPower+m_HeroXmlTable[id].fSpellPowerUp*Up_Level);
			guessHero.fSpellDefense = (m_HeroXmlTable[id].fSpellDefense+m_HeroXmlTable[id].fSpellDefenseUp*Up_Level);
			guessHero.fSpeed = m_HeroXmlTable[id].fSpeed;
			guessHero.fAtSpeed = m_HeroXmlTable[id].fAtSpeed;
			guessHero.fCriticalrating = (m_HeroXmlTable[id].fCriticalrating+m_HeroXmlTable[id].fCriticalratingUp*Up_Level);
			guessHero.fHitRate = (m_HeroXmlTable[id].fHitRate+m_HeroXmlTable[id].fHitRateUp*Up_Level);
			guessHero.fDodgeRate = (m_HeroXmlTable[id].fDodgeRate+m_HeroXmlTable[id].fDodgeRateUp*Up_Level);
			guessHero.fHpRecovery = (m_HeroXmlTable[id].fHpRecovery+m_HeroXmlTable[id].fHpRecoveryUp*Up_Level);
			
			if(enchant > 0 && enchant < 6)
			{
				guessHero.fAP 			   += m_HeroXmlTable[id].fAttakPowerPlus*enchant;
				guessHero.fDF 			   += m_HeroXmlTable[id].fDepfensPowerPlus*enchant;
				guessHero.fSpellPower	   += m_HeroXmlTable[id].fSpellPowerPlus*enchant;
				guessHero.fSpellDefense	   += m_HeroXmlTable[id].fSpellDefensePlus*enchant;
				guessHero.fSpeed 		   += m_HeroXmlTable[id].fSpeedPlus*enchant;
				guessHero.fAtSpeed 		   += m_HeroXmlTable[id].fAttackSpeedPlus*enchant;
				guessHero.fCriticalrating  += m_HeroXmlTable[id].fCriticalratePlus*enchant;
				guessHero.fHitRate		   += m_HeroXmlTable[id].fHitRatePlus*enchant;
				guessHero.fDodgeRate	   += m_HeroXmlTable[id].fDodgeRatePlus*enchant;
				guessHero.fHpRecovery	   += m_HeroXmlTable[id].fHpRecoveryPlus*enchant;
				guessHero.fMAXHP 		   += m_HeroXmlTable[id].fHpPlus*enchant;
			}
		
			return guessHero;
		}

		Debug.LogError("HeroMng.GetGuessHero id not found. id =" + id);
		return null;
	}

	/// <summary>
	/// The key must be built the same way as in ParsingEnchantCostXml. Unknown keys log and return
	/// null.
	/// </summary>
	public EnchantCost GetHeroEnchantCost(string key)
	{
		if(m_EnchantCostList.ContainsKey(key))
		{
			return m_EnchantCostList[key];
		}

		Debug.LogError("HeroMng.GetHeroEnchantCost key not found : " + key);
		
		return null;
	}

	//중요한 함수.
	public int GetHeroMaxLevel(HERO_GRADE grade)
	{
		switch(grade)
		{
		case HERO_GRADE.N:			return 30;
		case HERO_GRADE.R:			return 40;
		case HERO_GRADE.SR:			return 50;
		case HERO_GRADE.HSR:		return 60;
		case HERO_GRADE.UR:			return 70;
		case HERO_GRADE.HUR:		return 80;
		}

		Debug.LogError("HeroMng.GetHeroMaxLevel Error");

		return 0;
	}

	/// <summary>
	/// An ID of 0 gives the first color without a table lookup. Other IDs go through GetHeroGrade,
	/// which falls back to N for unknown IDs.
	/// </summary>
	public Color GetGradeColor(int id)
	{
		if(id == 0)
		{
			return HeroTable.Grade_Color2[0];
		}
		else
		{
			HERO_GRADE grade = GetInstance().GetHeroGrade(id);

			return HeroTable.Grade_Color2[(int)grade];
		}
	}

	/// <summary>
	/// Color tag text for the grade, indexed by ordinal.
	/// </summary>
	public string GetGradeColor(HERO_GRADE grade)
	{
		return HeroTable.Grade_ColorTag[(int)grade];
	}
		
	/// <summary>
	/// Writes a colored "Lv" plus the table skill level, a line break, and the card skill name.
	/// </summary>
	public void SetSkillName(Transform trans, HeroTable hero)
	{
		trans.FindChild("Using").GetComponent<UILabel>().text = StringMng.GetInstance().SumString("[00ff70]Lv", hero.m_HeroXML.iSklv, "\n", SkillTable.GetInstance().GetSkillNameForCard(hero.iSkillID));
	}

	
	/// <summary>
	/// Reads the AUTO or MANUAL mode, storing AUTO when the key is absent, and stops for MANUAL. In
	/// AUTO it asks the server to make the strongest hero main. Local flags are not changed here.
	/// </summary>
	public void CheckMainHero()
	{
		//중요도 낮음 : 주인공 정의.
		if(PlayerPrefs.HasKey("TOO_MAINHERO"))
		{
			m_MainHeroType = PlayerPrefs.GetString("TOO_MAINHERO");
		}
		else
		{
			PlayerPrefs.SetString("TOO_MAINHERO", "AUTO");
		}

		//중요도 낮음 : 수동이면 수정하지 않음.
		if(m_MainHeroType.CompareTo("MANUAL") == 0)
		{
			return;
		}

		//중요도 낮음 : 값 선언.
		float			highHero_AtkPower			= -1;
		int				highHero_Handle				= -1;

		//중요도 낮음 : 가장 높은 값을 가진 히어로를 찾음.
		for(int i = 0; i < m_HeroList.Count; ++i)
		{
			// Because the start value is -1 and the test is >=, the first hero always qualifies
			// and ties go to the later hero in the current order. For example, with 120, 150 and
			// 150 the third hero wins.
			if(m_HeroList[i].GetHeroAtkPower() >= highHero_AtkPower)
			{
				highHero_AtkPower = m_HeroList[i].GetHeroAtkPower();
				highHero_Handle = m_HeroList[i].iHandle;
			}
		}

		//중요도 낮음 : 설정.
		if(highHero_Handle != -1)
		{
			CS_MAINHERO_PICK pakcet = new CS_MAINHERO_PICK(highHero_Handle);
			ConnectMng.GetInstance().SendPacket(pakcet, "SC_MAINHERO_PICK");
		}
	}

	
	
#endregion
}
