/*
 * Loads per-monster stats from the text asset at Resources path xml/Mover into a dictionary keyed
 * by each row's ID element, then serves them by ID. Start reads and parses the whole file once.
 * After that, GetData and IsBoss only read the dictionary, so calls made before this component's
 * Start find no entries. Each child element of the root becomes one MoverDB. Other code reaches
 * the table through the scene instance that GetInstance finds and caches.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;

public class MoverTable : MonoBehaviour
{
	/// <summary>
	/// Holds one parsed row. Fields fed by optional elements stay 0 when the element is absent, and
	/// m_Type stays NORMAL when its text does not parse.
	/// </summary>
	public class MoverDB
	{
		public int m_iHP;
		public float m_fAttackPower;
		public float m_fDefensePower;

		public int m_iDropGold;
		public int m_iDropRating;
		public int m_iDropExp;

		public float m_fSpeed;
		public float m_fScale;

		public int m_iSkillID;
		public int m_iSkillChance;
		
		public int m_iEffectID;
		public int m_EffectChance;
		public float m_fSpellPower;
		public float m_fSpellDefense;

		public float m_fHitRate;
		public float m_fDodgeRate;
		public float m_fCriticalrating;

		//Level
		public float m_fHPUp;

		public int m_iDropGoldUp;
		public int m_iDropExpUp;

		public float m_fAttackPowerUp;
		public float m_fDefensePowerUp;
		public float m_fCriticalratingUp;
		public float m_fSpellPowerUp;
		public float m_fSpellDefenseUp;
		public float m_fHitRateUp;
		public float m_fDodgeRateUp;

		public	float	m_fHPUpPlus;
		public	float	m_fAttackPowerUpPlus;
		public	float	m_fSpellPowerUpPlus;
		public	float	m_fDefensePowerUpPlus;
		public	float	m_fSpellDefenseUpPlus;
		public	float	m_fCriticalratingUpPlus;
		public	float	m_fHitRateUpPlus;
		public	float	m_fDodgeRateUpPlus;

		public string m_strTexutre;

		public TYPE m_Type;

		/// <summary>
		/// Parsed from the DamageType element; it is left at the enum's zero value when parsing
		/// fails.
		/// </summary>
		public HeroMng.HERO_DMG_TYPE m_AttackType;
	}

	public enum TYPE
	{
		NORMAL	= 0,
		BOSS	= 1,
		RARE	= 2,
	}

	private static MoverTable		  instance;
	private Dictionary<int, MoverDB>	m_MonsterDB = new Dictionary<int, MoverDB>(); 

	/// <summary>
	/// On first call, finds the active MoverTable in the scene and caches it. If none exists, it
	/// logs an error and returns null, so callers must cope with null.
	/// </summary>
	public static MoverTable GetInstance()
	{
		// Unity's bool conversion on UnityEngine.Object is false both for null and for a destroyed
		// object, so a destroyed cached instance triggers a fresh search.
		if( instance == false )
		{
			instance = FindObjectOfType(typeof(MoverTable)) as MoverTable;
			if( instance == false )
				Debug.LogError( "There needs to be one active MonsterTable script on a GameObject in your scene.");
		}
		
		return instance;
	}

	void Start()
	{
		// Wall-clock time around the load is logged, covering both reading the asset and parsing
		// it.
		System.DateTime startTime = System.DateTime.Now;
		LoadStingXml();
		System.TimeSpan tempTime = System.DateTime.Now - startTime;
		Util.CustomLog("!!! MoverTable XML Loading Time = " + tempTime);
	}
	
	void LoadStingXml()
	{
		// The asset must exist at this path: Resources.Load returns null otherwise, reading its
		// text then throws, and nothing is loaded.
		TextAsset textAsset =  (TextAsset)Resources.Load("xml/Mover");
		XmlDocument xmlDoc = new XmlDocument();
		if( xmlDoc == null )
		{
			Debug.LogError("Monster Xml 로딩 실패!!");
			return;
		}

		xmlDoc.LoadXml(textAsset.text);

		ParsingXml(xmlDoc);

		// Clears the parsed DOM once every row has been copied into MoverDB objects; the table
		// keeps no reference to XML nodes.
		xmlDoc.RemoveAll();
		xmlDoc = null;
	}

	private void ParsingXml(XmlDocument data)
	{
		XmlElement roottEle = data.DocumentElement;
		XmlNodeList nodeList = roottEle.ChildNodes;
		
		// Every child of the root must be an element, because the foreach casts each node to
		// XmlElement and a comment node would throw InvalidCastException.
		foreach(XmlElement elt in nodeList)
		{
			int id = Int32.Parse(elt["ID"].InnerText);
			MoverDB db = new MoverDB();

			// A repeated ID is logged and skipped, so the first row with that ID wins and the
			// MoverDB created above is discarded.
			if( m_MonsterDB.ContainsKey(id) == true )
			{
				Debug.LogError("MonsterTable ID error!!!!! = " + id);
				continue;
			}
				
			// Required elements: if one is missing, elt[...] is null and throws
			// NullReferenceException, which stops the rest of the load. Decimal values are parsed
			// with the invariant culture.
			db.m_iHP = Int32.Parse(elt["HP"].InnerText);
			db.m_iDropGold = Int32.Parse(elt["DropGold"].InnerText);
			db.m_iDropRating = Int32.Parse(elt["Droprating"].InnerText);
			db.m_iDropExp = Int32.Parse(elt["DropExp"].InnerText);
			db.m_fSpeed = float.Parse(elt["Speed"].InnerText, CultureInfo.InvariantCulture);
			db.m_fScale = float.Parse(elt["Scale"].InnerText, CultureInfo.InvariantCulture);
			db.m_fAttackPower = float.Parse(elt["Attackpower"].InnerText, CultureInfo.InvariantCulture);
			db.m_fDefensePower = float.Parse(elt["Defensepower"].InnerText, CultureInfo.InvariantCulture);
			db.m_iSkillID = Int32.Parse(elt["SkillID"].InnerText);
			db.m_iSkillChance = Int32.Parse(elt["Skillchances"].InnerText);
			db.m_EffectChance = Int32.Parse(elt["Effectchances"].InnerText);
			db.m_fSpellPower = float.Parse(elt["Spellpower"].InnerText, CultureInfo.InvariantCulture);
			db.m_fSpellDefense = float.Parse(elt["SpellDefense"].InnerText, CultureInfo.InvariantCulture);
			// Criticalrating and EffectID are optional and stay 0 when absent, unlike the
			// neighbouring required fields.
			if( elt["Criticalrating"] != null )
				db.m_fCriticalrating = float.Parse(elt["Criticalrating"].InnerText, CultureInfo.InvariantCulture);
			db.m_fDodgeRate = float.Parse(elt["DodgeRating"].InnerText, CultureInfo.InvariantCulture);
			db.m_fHitRate = float.Parse(elt["HitRating"].InnerText, CultureInfo.InvariantCulture);
			if( elt["EffectID"] != null )
				db.m_iEffectID = Int32.Parse(elt["EffectID"].InnerText);

			// Of the level-growth values, only HPUp, DropGoldUp, DropExpUp, AttackpowerUp,
			// DefensepowerUp and CriticalratingUp are optional; the four parsed below are
			// required.
			if( elt["HPUp"] != null )
				db.m_fHPUp = float.Parse(elt["HPUp"].InnerText, CultureInfo.InvariantCulture);
			if( elt["DropGoldUp"] != null )
				db.m_iDropGoldUp = Int32.Parse(elt["DropGoldUp"].InnerText);
			if( elt["DropExpUp"] != null )
				db.m_iDropExpUp = Int32.Parse(elt["DropExpUp"].InnerText);
			if( elt["AttackpowerUp"] != null )
				db.m_fAttackPowerUp = float.Parse(elt["AttackpowerUp"].InnerText, CultureInfo.InvariantCulture);
			if( elt["DefensepowerUp"] != null )
				db.m_fDefensePowerUp = float.Parse(elt["DefensepowerUp"].InnerText, CultureInfo.InvariantCulture);
			if( elt["CriticalratingUp"] != null )
				db.m_fCriticalratingUp = float.Parse(elt["CriticalratingUp"].InnerText, CultureInfo.InvariantCulture);
			db.m_fSpellPowerUp = float.Parse(elt["SpellpowerUp"].InnerText, CultureInfo.InvariantCulture);
			db.m_fSpellDefenseUp = float.Parse(elt["SpellDefenseUp"].InnerText, CultureInfo.InvariantCulture);
			db.m_fDodgeRateUp = float.Parse(elt["DodgeRatingUp"].InnerText, CultureInfo.InvariantCulture);
			db.m_fHitRateUp = float.Parse(elt["HitRatingUp"].InnerText, CultureInfo.InvariantCulture);

			// All eight plus1 elements are required; a missing or malformed one ends the load like
			// the required fields above.
			db.m_fHPUpPlus = float.Parse(elt["HPplus1"].InnerText, CultureInfo.InvariantCulture);
			db.m_fAttackPowerUpPlus = float.Parse(elt["Attackpowerplus1"].InnerText, CultureInfo.InvariantCulture);
			db.m_fSpellPowerUpPlus = float.Parse(elt["Spellpowerplus1"].InnerText, CultureInfo.InvariantCulture);
			db.m_fDefensePowerUpPlus = float.Parse(elt["Defensepowerplus1"].InnerText, CultureInfo.InvariantCulture);
			db.m_fSpellDefenseUpPlus = float.Parse(elt["SpellDefenseplus1"].InnerText, CultureInfo.InvariantCulture);
			db.m_fCriticalratingUpPlus = float.Parse(elt["Criticalratingplus1"].InnerText, CultureInfo.InvariantCulture);
			db.m_fHitRateUpPlus = float.Parse(elt["HitRatingplus1"].InnerText, CultureInfo.InvariantCulture);
			db.m_fDodgeRateUpPlus = float.Parse(elt["DodgeRatingplus1"].InnerText, CultureInfo.InvariantCulture);
			// A missing Texture gives an empty string rather than null, so the field is never null
			// after parsing.
			if( elt["Texture"] != null )
				db.m_strTexutre = elt["Texture"].InnerText;
			else
				db.m_strTexutre = string.Empty;

			try
			{
				// Enum.Parse is case-sensitive and also accepts numeric text: "BOSS" gives BOSS
				// and "2" gives RARE. A name that matches no member is logged, and m_Type keeps
				// NORMAL.
				TYPE type = (TYPE)Enum.Parse(typeof( TYPE), elt["Type"].InnerText);
				db.m_Type = type;
			}
			catch( Exception )
			{
				Debug.Log(elt["Type"].InnerText + " Enum을 찾을수 없습니다!");
			}

			try
			{
				// The same rule applies to DamageType against HeroMng.HERO_DMG_TYPE; a failure is
				// only logged, so the row is still added.
				db.m_AttackType = (HeroMng.HERO_DMG_TYPE)Enum.Parse(typeof( HeroMng.HERO_DMG_TYPE), elt["DamageType"].InnerText);
			}
			catch( Exception )
			{
				Debug.Log(elt["DamageType"].InnerText + " Enum을 찾을수 없습니다!");
			}

			// Rows parsed before a throwing row stay in the dictionary, since each is added as
			// soon as it is complete.
			m_MonsterDB.Add(id, db);
		}
	}
	/// <summary>
	/// Returns the stored MoverDB itself, not a copy, so changing its fields changes them for every
	/// later caller. An unknown ID logs an error and returns null.
	/// </summary>
	public MoverDB GetData(int id)
	{
		if( m_MonsterDB.ContainsKey(id) == true )
			return m_MonsterDB[id];

		Debug.LogError("MonsterTabel ID를 찾을 수 없다.!!!!!!" + id);
		return null;
	}
	/// <summary>
	/// True only for a known ID whose Type parsed to BOSS. RARE and NORMAL rows give false, and
	/// unknown IDs give false after logging an error.
	/// </summary>
	public bool IsBoss( int id )
	{
		if( m_MonsterDB.ContainsKey(id) == true )
		{
			if( m_MonsterDB[id].m_Type == TYPE.BOSS )
				return true;
			return false;
		}

		Debug.LogError("MonsterTabel.IsBoss ID를 찾을 수 없다.!!!!!!" + id);
		return false;
	}
}
