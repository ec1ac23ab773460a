/*
 * Loads hero purchase costs from xml/Herobuycost in Awake, keyed by each row's Count value. Get
 * returns the BP or crystal cost for a count. Loading in Awake fills the table before any Start
 * method of the scene's active objects runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml;

public class HeroBuyTable : MonoBehaviour
{
    public struct HeroBuyData
    {
        public int iCount;
        public int iCrystalCost;
        public int iBpCost;
    }
	
	private static HeroBuyTable instance;
	// key is count, value is HeroBuyData
	private Dictionary<int, HeroBuyData> m_HeroBuyData = new Dictionary<int, HeroBuyData>();

	// 인스턴스를 가져오는 함수
	public static HeroBuyTable GetInstance()
	{
		if (false == instance) 
		{
			instance = FindObjectOfType(typeof(HeroBuyTable)) as HeroBuyTable;
			if (false == instance) 
			{
				Debug.LogError("Error");
			}
		}
		return instance;
	}
	
	void Awake()
	{
		LoadCostXml();
	}
	
	void LoadCostXml()
	{
		TextAsset xmlFile = Resources.Load("xml/Herobuycost") as TextAsset;
		
		XmlDocument xmlDoc = new XmlDocument();
		if (null == xmlDoc)
		{
            Debug.Log("Herobuycost Xml 로딩 실패!!");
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

        // One struct value is reused for every row; Add stores a copy, so later rows leave earlier
        // entries unchanged.
        HeroBuyData tmpClass;
        tmpClass.iCount = 0;
        tmpClass.iCrystalCost = 0;

		foreach(XmlElement node in nodelist)
		{
            // Rows without a Count element are skipped.
            if (null == node["Count"])
            {
                continue;
            }

            tmpClass.iCount = int.Parse(node["Count"].InnerText);
            // The crystal cost column name comes from StringMng.GetLanguage, while BPCost is a
            // fixed name.
            tmpClass.iCrystalCost = int.Parse(node[StringMng.GetInstance().GetLanguage("CrystalCost")].InnerText);
			tmpClass.iBpCost = int.Parse(node["BPCost"].InnerText);
			
			// A repeated count is logged and skipped, keeping the first row.
			if (true == m_HeroBuyData.ContainsKey(tmpClass.iCount)) 
			{
				Debug.LogError("BuildCost CostData Index is Exist");
                continue;
			}
			
			m_HeroBuyData.Add(tmpClass.iCount, tmpClass);
		}
	}

    /// <summary>
    /// Returns -1 for a count with no row; otherwise isBp true picks the BP cost and false the
    /// crystal cost, so Get(2, true) returns BPCost of the Count 2 row.
    /// </summary>
    public int Get(int _count, bool isBp)
	{
        int iCost = 0;
		if (false == m_HeroBuyData.ContainsKey (_count)) 
		{           
            return -1;
		}
        else
        {
            if (true == isBp)
            {
                iCost = m_HeroBuyData[_count].iBpCost;
            }
            else 
            {
                iCost = m_HeroBuyData[_count].iCrystalCost;
            }           
        }

        return iCost;
	}
}
