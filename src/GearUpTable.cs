/*
 * Holds two tables read from XML resources at Start: per-ID gear data from xml/GearUpTable and
 * per-level experience thresholds from xml/GearExpTable. Start also logs how long both loads took.
 * Each loader reads a TextAsset into an XmlDocument and hands it to a parser that fills a
 * dictionary; GetData and GetMaxExp only read those dictionaries. A LevelTable stores m_iExpGroup
 * zero-based, so it fits directly as the groupID of GetMaxExp, which indexes an ExpTable's Group
 * array.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml;
using System.Globalization;

public class GearUpTable : MonoBehaviour
{
	// 상태.
	public enum GearAttribute
	{
		NOMAL = 0,
		FIRE,
		ICE,
		POISON,
		LIGHT,
		METAL
	};

	/// <summary>
	/// One gear row; fields whose XML elements are optional keep these defaults, so a row without
	/// model or skill elements has -1 in those IDs.
	/// </summary>
	public class LevelTable
	{
        public float m_fDamage = 0f;
        public float m_fDamageUp = 0f;
        public int m_iExpGroup = 0;
        public float m_fNeedTime = 0f;
        public float m_fInterval = 0f;
        public float m_fMinDistance = 0f;
        public int m_EnchantStone = 0;
        public int m_iLvupcost = 0;
        public int m_iLvupcostup = 0;
        public float m_fSpellDamage = 0f;
        public float m_fSpellDamageUp = 0f;
        public float m_fHitRate = 0f;
        public float m_fHitRateUp = 0f;
        public float m_fCriticalrate = 0f;
        public float m_fCriticalrateUp = 0f;
        public GearAttribute m_attribute;

        public int m_ModelID = -1;
		public int m_nSkillID = -1;
        public int m_nSkillID2 = -1;
	}

    /// <summary>
    /// Experience thresholds for one level, one entry per group, indexed 0 to GROUP_MAX - 1.
    /// </summary>
    public class ExpTable
    {
        public int[] Group = new int[GROUP_MAX];
    }

    private const int GROUP_MAX = 24;
	
	private static GearUpTable instance;

    private Dictionary<int, ExpTable> m_ExpList = new Dictionary<int, ExpTable>();//<Level,Exp Table>

    private Dictionary<int, LevelTable> m_GearData = new Dictionary<int, LevelTable>();// <ID,Data>

	// 인스턴스를 가져오는 함수
	public static GearUpTable GetInstance()
	{
		if (false == instance) 
		{
			instance = FindObjectOfType(typeof(GearUpTable)) as GearUpTable;
			if (false == instance) 
			{
				Debug.LogError("There needs to be one active GearUpTable script on a GameObject in your scene.");
			}
		}
		return instance;
	}
	
	void Start()
	{
		DateTime LoadXmlTime = System.DateTime.Now;

        LoadStingXml();
        LoadExpXml();

		System.TimeSpan endDate = System.DateTime.Now - LoadXmlTime;
		Util.CustomLog("!!! GearUpTable XML Loading Time = " + endDate);
	}
	
    void LoadExpXml()
    {
        TextAsset xmlFile = Resources.Load("xml/GearExpTable") as TextAsset;
        
        XmlDocument xmlDoc = new XmlDocument();
        if(null == xmlDoc)
        {
            Debug.LogError("GearExpTable Xml 로딩 실패!!");
            return;
        }
        
        xmlDoc.LoadXml(xmlFile.text);
        ParsingExpXml(xmlDoc);
        xmlDoc.RemoveAll();
        xmlDoc = null;
    }

    void ParsingExpXml(XmlDocument data)
    {
        var element = data.DocumentElement;

        var nodelist = element.ChildNodes;

        string strExpGroup = "ExpGroup";

        // Builds the 24 column names once, from "ExpGroup" and the numbers 1 to 24, so the row
        // loop reuses them; index i holds the name for group i + 1.
        string[] strGroup = new string[GROUP_MAX];

        for (int i = 0; i < GROUP_MAX; ++i)
        {
            strGroup[i] = StringMng.GetInstance().SumString(strExpGroup, (i + 1).ToString());
        }

        foreach (XmlElement node in nodelist)
        {
            ExpTable tmpClass = new ExpTable();

            // Every level row needs all 24 group columns; a missing one makes the node lookup null
            // and the parse throws.
            int nLv = int.Parse(node["Lv"].InnerText);

            for (int i = 0; i < GROUP_MAX; ++i)
            {
                tmpClass.Group[i] = int.Parse(node[strGroup[i]].InnerText);
            }

            // A repeated Lv makes Add throw ArgumentException.
            m_ExpList.Add(nLv, tmpClass);
        }
    }

    /// <summary>
    /// Returns the experience needed at curLevel for a zero-based group. groupID -1 gives 1, a
    /// level above the row count gives 0, and a missing level logs and gives 1. A stored value of
    /// zero or less also becomes 1, so 0 comes back only for the above-count case.
    /// </summary>
    public int GetMaxExp(int curLevel, int groupID)
    {
        if (-1 == groupID)
        {
            return 1;
        }

        // Compares with the row count, not the keys: with 50 rows numbered 1 to 50, curLevel 51
        // returns 0 before any lookup.
        if (curLevel > m_ExpList.Count)
        {
            return 0;
        }

        if (false == m_ExpList.ContainsKey(curLevel))
        {
            Debug.LogError("GearUpTable.GetMaxExp not Found curLevel = " + curLevel);
            return 1;
        }
        if (groupID >= GROUP_MAX)
        {
            Debug.LogError("GearUpTable.GetMaxExp not Found groupID = " + groupID );
        }

        if (m_ExpList[curLevel].Group[groupID] <= 0)
        {
            return 1;
        }

        return m_ExpList[curLevel].Group[groupID];
    }

	void LoadStingXml()
	{
		TextAsset xmlFile = Resources.Load("xml/GearUpTable") as TextAsset;
		
		XmlDocument xmlDoc = new XmlDocument();
		if(null == xmlDoc)
		{
			Debug.LogError("GearUpTable Xml 로딩 실패!!");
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
			int id = int.Parse(node["ID"].InnerText);
			
			LevelTable tmpClass = new LevelTable();
            if(node["ExpGroup"] != null)
            {
                // The XML group number is one-based; subtracting 1 gives the array index, so
                // ExpGroup 3 is stored as 2 and reads Group[2]. Rows without ExpGroup keep 0, the
                // first group.
                tmpClass.m_iExpGroup = int.Parse(node["ExpGroup"].InnerText) - 1;
            }
			// Time and Interval are required; floats use the invariant culture, so "0.5" parses
			// the same under any device locale.
			tmpClass.m_fNeedTime = float.Parse (node["Time"].InnerText, CultureInfo.InvariantCulture);
			tmpClass.m_fInterval = float.Parse (node["Interval"].InnerText, CultureInfo.InvariantCulture);
            if(node["SkillID"] != null)
            {
                tmpClass.m_nSkillID = int.Parse (node["SkillID"].InnerText);
            }
            if(node["SkillID2"] != null)
            {
                tmpClass.m_nSkillID2 = int.Parse (node["SkillID2"].InnerText);
            }
            if(node["MinDist"] != null)
            {
			    tmpClass.m_fMinDistance = float.Parse (node["MinDist"].InnerText, CultureInfo.InvariantCulture);
            }
            if(node["Damage"] != null)
            {
			    tmpClass.m_fDamage = float.Parse (node["Damage"].InnerText, CultureInfo.InvariantCulture);
            }
			if(node["DamageUp"] != null)
			{
				tmpClass.m_fDamageUp = float.Parse (node["DamageUp"].InnerText, CultureInfo.InvariantCulture);
			}
            if(node["Enchantstone"] != null)
            {
                tmpClass.m_EnchantStone = int.Parse (node["Enchantstone"].InnerText);
            }
			if(node["ModelID"] != null)
			{
				tmpClass.m_ModelID = int.Parse(node["ModelID"].InnerText);
			}

            if (node["Lvupcost"] != null)
            {
                tmpClass.m_iLvupcost = int.Parse(node["Lvupcost"].InnerText);
            }
            if (node["Lvupcostup"] != null)
            {
                tmpClass.m_iLvupcostup = int.Parse(node["Lvupcostup"].InnerText);
            }

            // Type text must match a GearAttribute name exactly, case included, such as FIRE; the
            // spell, hit and critical columns after it are required as well.
            tmpClass.m_attribute = (GearAttribute)Enum.Parse(typeof(GearAttribute), node["Type"].InnerText);
            tmpClass.m_fSpellDamage = float.Parse(node["SpellDamage"].InnerText, CultureInfo.InvariantCulture);
            tmpClass.m_fSpellDamageUp = float.Parse(node["SpellDamageUp"].InnerText, CultureInfo.InvariantCulture);
            tmpClass.m_fHitRate = float.Parse(node["HitRating"].InnerText, CultureInfo.InvariantCulture);
            tmpClass.m_fHitRateUp = float.Parse(node["HitRatingUp"].InnerText, CultureInfo.InvariantCulture);
            tmpClass.m_fCriticalrate = float.Parse(node["Criticalrating"].InnerText, CultureInfo.InvariantCulture);
            tmpClass.m_fCriticalrateUp = float.Parse(node["CriticalratingUp"].InnerText, CultureInfo.InvariantCulture);

            // A repeated ID makes Add throw; the catch logs it and keeps the first row stored for
            // that ID.
            try
            {
                m_GearData.Add(id, tmpClass);
            }
            catch (Exception)
            {
                Util.CustomLog("GearUp Table Error ID = " + id);
            }
		}
	}

	/// <summary>
	/// Returns the stored LevelTable itself, so a caller's changes show up in every later GetData
	/// for that ID; an unknown ID logs and returns null.
	/// </summary>
	public LevelTable GetData(int id)
	{
		if(false == m_GearData.ContainsKey(id))
		{
			Debug.LogError("GearUpTable ID를 찾을 수 없다.!!!!!!" + id);
			return null;
		}
		
		return m_GearData[id];
	}
}
