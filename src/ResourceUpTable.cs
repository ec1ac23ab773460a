/*
 * Loads per-level upgrade data from the xml/Upgradecost asset during Awake, keyed by each row's
 * Level. Each level holds four Resouce pairs for gold and food. The getters return one pair for a
 * level, or a -1/-1 value when the level has no row.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;

public class ResourceUpTable : MonoBehaviour
{
	/// <summary>
	/// Returned by value, so callers receive copies and cannot change the stored table.
	/// </summary>
	public struct Resouce
	{
		public int nextCost;
		public int amount;
	}

	public struct ResTable
	{
		public Resouce goldProduct;
		public Resouce goldMax;
		public Resouce foodProduct;
		public Resouce foodMax;
	}

	private static ResourceUpTable instance;

	private Dictionary<int, ResTable>	m_list		= new Dictionary<int, ResTable>();
	/// <summary>
	/// Sentinel with both fields set to -1 in Awake, returned for any level missing from m_list.
	/// </summary>
	private Resouce InvalidRes;

	public static ResourceUpTable GetInstance()
	{
		if( instance == false )
		{
			instance = FindObjectOfType(typeof(ResourceUpTable)) as ResourceUpTable;
			if( instance == false )
				Debug.LogError( "There needs to be one active ResourceUpTable script on a GameObject in your scene.");
		}
		
		return instance;
	}

	/// <summary>
	/// Loading in Awake rather than Start makes the table ready before the Start methods of other
	/// components in the loaded scene run.
	/// </summary>
	void Awake()
	{
		InvalidRes.amount = -1;
		InvalidRes.nextCost = -1;

		LoadXml();
	}

	void LoadXml()
	{
		TextAsset textAsset =  (TextAsset)Resources.Load("xml/Upgradecost");
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(textAsset.text);
		
		ParsingXml(xmlDoc);
		
		xmlDoc.RemoveAll();
		xmlDoc = null;
	}

	private void ParsingXml(XmlDocument data)
	{
		XmlElement rootEle = data.DocumentElement;
		XmlNodeList nodeList = rootEle.ChildNodes;

		foreach(XmlElement elt in nodeList)
		{
			ResTable table;
			table = new ResTable();
			// In each pair, nextCost comes from the element ending in "up" and amount from the
			// plain element. A missing element throws and aborts the load.
			table.goldProduct.nextCost	= Int32.Parse(elt["Goldoutputup"].InnerText);
			table.goldProduct.amount	= Int32.Parse(elt["Goldoutput"].InnerText);
			table.goldMax.nextCost		= Int32.Parse(elt["Goldkeepup"].InnerText);
			table.goldMax.amount		= Int32.Parse(elt["Goldkeep"].InnerText);
			table.foodProduct.nextCost	= Int32.Parse(elt["Foodoutputup"].InnerText);
			table.foodProduct.amount	= Int32.Parse(elt["Foodoutput"].InnerText);
			table.foodMax.nextCost		= Int32.Parse(elt["Foodkeepup"].InnerText);
			table.foodMax.amount		= Int32.Parse(elt["Foodkeep"].InnerText);

			// Level is parsed last, and Dictionary.Add throws on a repeated Level, which stops
			// parsing of the remaining rows.
			m_list.Add( Int32.Parse(elt["Level"].InnerText), table);
		}
	}

	public Resouce GetGoldProduct( int level )
	{
		if( m_list.ContainsKey( level ) == true)
			return m_list[level].goldProduct;
		return InvalidRes;
	}

	public Resouce GetGoldMax( int level )
	{
		if( m_list.ContainsKey( level ) == true)
			return m_list[level].goldMax;

		return InvalidRes;
	}

	public Resouce GetFoodProduct( int level )
	{
		if( m_list.ContainsKey( level ) == true)
			return m_list[level].foodProduct;
		
		return InvalidRes;
	}
	
	public Resouce GetFoodMax( int level )
	{
		if( m_list.ContainsKey( level ) == true)
			return m_list[level].foodMax;
		
		return InvalidRes;
	}

	/// <summary>
	/// Compares against the row count. With ten rows, level 10 or higher counts as max and 9 does
	/// not, which matches the data when levels run 1 to N without gaps.
	/// </summary>
	public bool IsMaxLevel( int level )
	{
		return ( m_list.Count <=  level );
	}

	/// <summary>
	/// Returns the row count, which equals the highest level only when levels are numbered 1 to N.
	/// </summary>
	public int GetMaxLevel()
	{
		return m_list.Count;
	}
}
