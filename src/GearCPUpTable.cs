/*
 * Loads per-level cost rows from the xml/GearCPLevelUp resource at Start and answers lookups by
 * level and grade. Start creates the dictionary and LoadGearCPUpXml parses the asset, which turns
 * each root child into a GearGrade keyed by its Level value. Get only reads that dictionary, so it
 * finds nothing until Start has run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class GearCPUpTable : MonoBehaviour
{
	/// <summary>
	/// One level's six cost columns; Get maps grade 1 to Grade1 through grade 6 to Grade6.
	/// </summary>
	public class GearGrade
	{
		public int Grade1;
		public int Grade2;
		public int Grade3;
		public int Grade4;
		public int Grade5;
		public int Grade6;
	}
	
	private static GearCPUpTable instance;
	// key is level, value is GearGrade
	private Dictionary<int, GearGrade> m_GearCost;

	// 인스턴스를 가져오는 함수
	public static GearCPUpTable GetInstance()
	{
		// Unity's object test treats a destroyed component as false, so the scene is searched
		// again; when no component exists the error is logged and null is returned.
		if (false == instance) 
		{
			instance = FindObjectOfType(typeof(GearCPUpTable)) as GearCPUpTable;
			if (false == instance) 
			{
				Debug.LogError("There needs to be one active GearCPUpTable script on a GameObject in your scene.");
			}
		}
		return instance;
	}
	
	void Start()
	{
		m_GearCost = new Dictionary<int, GearGrade>();

		LoadGearCPUpXml();
	}
	
	void LoadGearCPUpXml()
	{
		TextAsset xmlFile = Resources.Load("xml/GearCPLevelUp") as TextAsset;
		
		XmlDocument xmlDoc = new XmlDocument();
		if (null == xmlDoc)
		{
			Debug.LogError("GearCPCost Xml 로딩 실패!!");
			return;
		}
		
		xmlDoc.LoadXml(xmlFile.text);
		ParsingGearCPUpXml(xmlDoc);
		xmlDoc.RemoveAll();
		xmlDoc = null;
	}

	void ParsingGearCPUpXml(XmlDocument data)
	{
		XmlElement element = data.DocumentElement;
		XmlNodeList nodelist = element.ChildNodes;

		int level = 0;

		foreach(XmlElement node in nodelist)
		{
			GearGrade tmpClass = new GearGrade();
			
			level = int.Parse(node["Level"].InnerText);
			// The six grade element names are looked up through StringMng.GetLanguage rather than
			// written here, so the columns read depend on what it returns for these keys.
			tmpClass.Grade1 = int.Parse(node[StringMng.GetInstance().GetLanguage("GradeICPCost")].InnerText);
			tmpClass.Grade2 = int.Parse(node[StringMng.GetInstance().GetLanguage("GradeIICPCost")].InnerText);
			tmpClass.Grade3 = int.Parse(node[StringMng.GetInstance().GetLanguage("GradeIIICPCost")].InnerText);
			tmpClass.Grade4 = int.Parse(node[StringMng.GetInstance().GetLanguage("GradeIVCPCost")].InnerText);
			tmpClass.Grade5 = int.Parse(node[StringMng.GetInstance().GetLanguage("GradeVCPCost")].InnerText);
			tmpClass.Grade6 = int.Parse(node[StringMng.GetInstance().GetLanguage("GradeVICPCost")].InnerText);
			
			// A repeated level is logged, and the Add below then throws ArgumentException, ending
			// the parse at that row.
			if (true == m_GearCost.ContainsKey(level))
			{
				Debug.LogError("GearCostData Lv is overlap");
			}
			
			m_GearCost.Add(level, tmpClass);
		}
	}

	public int Get(int lv, int grade)
	{
		// An unknown level gives -1, and so does a grade outside 1 to 6; Get(3, 7) returns -1 even
		// when level 3 exists.
		if (!m_GearCost.ContainsKey(lv)) 
		{
			return -1;
		}

		switch (grade) 
		{
        case 1: return m_GearCost[lv].Grade1;
        case 2: return m_GearCost[lv].Grade2;
        case 3: return m_GearCost[lv].Grade3;
        case 4: return m_GearCost[lv].Grade4;
        case 5: return m_GearCost[lv].Grade5;
        case 6: return m_GearCost[lv].Grade6;
		}
		
		return -1;
	}
}
