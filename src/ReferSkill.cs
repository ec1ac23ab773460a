/*
 * Loads skill reference rows from the xml/ReferSkill text asset into a dictionary keyed by
 * ReferID, following the same steps as MoverTable. Start parses the file once. GetData then looks
 * rows up and returns null for unknown IDs without logging.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System;

public class ReferSkill : MonoBehaviour
{
	/// <summary>
	/// Integer fields start at -1, so a row without TransID keeps m_iTransID at -1; the enum fields
	/// start at their zero values.
	/// </summary>
	public class ReferSkillDB
	{
		public REFERSKILL.DEST		m_iDest;
		public int					m_iValue = -1;
		public REFERSKILL.TARGET	m_iTarget;
		public int					m_iTransID = -1;
		public int					m_iReferID = -1;
	}

	private static ReferSkill		  instance;
	private Dictionary<int, ReferSkillDB>	m_ReferSkillDB = new Dictionary<int, ReferSkillDB>(); 
	
	public static ReferSkill GetInstance()
	{
		if( instance == false )
		{
			instance = FindObjectOfType(typeof(ReferSkill)) as ReferSkill;
			if( instance == false )
				Debug.LogError( "There needs to be one active ReferSkill script on a GameObject in your scene.");
		}
		
		return instance;
	}
	
	void Start()
	{
		System.DateTime startTime = System.DateTime.Now;
		LoadStingXml();
		System.TimeSpan tempTime = System.DateTime.Now - startTime;
		Util.CustomLog("!!! ReferSkill XML Loading Time = " + tempTime);
	}
	
	void LoadStingXml()
	{
		TextAsset textAsset =  (TextAsset)Resources.Load("xml/ReferSkill");
		XmlDocument xmlDoc = new XmlDocument();
		if( xmlDoc == null )
		{
			Debug.LogError("Monster Xml 로딩 실패!!");
			return;
		}
		
		xmlDoc.LoadXml(textAsset.text);
		
		ParsingXml(xmlDoc);
		
		xmlDoc.RemoveAll();
		xmlDoc = null;
	}
	
	private void ParsingXml(XmlDocument data)
	{
		XmlElement roottEle = data.DocumentElement;
		XmlNodeList nodeList = roottEle.ChildNodes;
		
		foreach(XmlElement elt in nodeList)
		{
			int id = Int32.Parse(elt["ReferID"].InnerText);
			ReferSkillDB db = new ReferSkillDB();
			
			// A repeated ReferID is logged and skipped, keeping the first row.
			if( m_ReferSkillDB.ContainsKey(id) == true )
			{
				Debug.LogError("m_ReferSkillDB ID error!!!!! = " + id);
				continue;
			}
			
			db.m_iReferID = id;

			// A Dest or Target name that does not parse is logged with the ID and leaves the enum
			// at its zero value; the row is still stored.
			try
			{
				REFERSKILL.DEST type = (REFERSKILL.DEST)Enum.Parse(typeof( REFERSKILL.DEST), elt["Dest"].InnerText);
				db.m_iDest = type;
			}
			catch( Exception )
			{
				Debug.Log(elt["Dest"].InnerText + " Enum을 찾을수 없습니다! = " + id);
			}
			
			// Value is required and has no try block, so missing or non-numeric text throws and
			// stops the remaining rows.
			db.m_iValue = Int32.Parse(elt["Value"].InnerText);
			
			try
			{
				REFERSKILL.TARGET type = (REFERSKILL.TARGET)Enum.Parse(typeof( REFERSKILL.TARGET), elt["Target"].InnerText);
				db.m_iTarget = type;
			}
			catch( Exception )
			{
				Debug.Log(elt["Target"].InnerText + " Enum을 찾을수 없습니다! " + id);
			}

			if( elt["TransID"] != null )
				db.m_iTransID = Int32.Parse(elt["TransID"].InnerText);

			m_ReferSkillDB.Add(id, db);
		}
	}
	/// <summary>
	/// Returns the stored instance, which all callers share.
	/// </summary>
	public ReferSkillDB GetData(int id)
	{
		if( m_ReferSkillDB.ContainsKey(id) == true )
			return m_ReferSkillDB[id];
		return null;
	}
}
