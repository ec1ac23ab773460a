using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Floor construction prices keyed by the number of the floor being built (1 for the first floor
/// above the base floors), loaded from xml/BuildingCost the first time it is asked for.
/// </summary>
public class BuildingCostData
{
	public enum ConstructType
	{
		GOLD,
		CRYSTAL,
	}

	public struct CostData
	{
		public int iFloor;
		public int iGold;
		public int iCrystal;
	}

	private static BuildingCostData instance;
	// key is floor number, value is CostData
	private Dictionary<int, CostData> m_CostData = new Dictionary<int, CostData>();

	public static BuildingCostData GetInstance()
	{
		if (null == instance)
		{
			instance = new BuildingCostData();
			instance.LoadCostXml();
		}
		return instance;
	}

	void LoadCostXml()
	{
		TextAsset xmlFile = Resources.Load("xml/BuildingCost") as TextAsset;

		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(xmlFile.text);
		ParsingXml(xmlDoc);
		xmlDoc.RemoveAll();
		xmlDoc = null;
	}

	void ParsingXml(XmlDocument data)
	{
		XmlElement element = data.DocumentElement;
		XmlNodeList nodelist = element.ChildNodes;

		CostData tmpData;
		foreach (XmlElement node in nodelist)
		{
			tmpData.iFloor = int.Parse(node["Floor"].InnerText);
			tmpData.iGold = int.Parse(node["Gold"].InnerText);
			tmpData.iCrystal = int.Parse(node["Crystal"].InnerText);

			// Duplicate floors keep the first row and are logged.
			if (m_CostData.ContainsKey(tmpData.iFloor))
			{
				Debug.LogError("BuildCost CostData Index is Exist");
				continue;
			}

			m_CostData.Add(tmpData.iFloor, tmpData);
		}
	}

	/// <summary>
	/// Gold or crystal price of building floor number level; -1 when the table has no such floor.
	/// </summary>
	public int Get(int level, ConstructType type)
	{
		if (false == m_CostData.ContainsKey(level))
		{
			Debug.LogError("BuildingCostData.Get level Error : " + level);
			return -1;
		}

		if (ConstructType.CRYSTAL == type)
		{
			return m_CostData[level].iCrystal;
		}
		return m_CostData[level].iGold;
	}
}
