/*
 * Loads rows of eleven float stats from the xml/MaxData resource at Start and serves them by the
 * text of each row's Type element. LoadXml reads the asset into an XmlDocument, and ParsingXml
 * copies each row into a MaxData. GetMaxData looks a type up later, so lookups made before Start
 * finish find nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

public class MaxDataTable : MonoBehaviour {
	/// <summary>
	/// One row's stats; the XML element names differ from the fields, for example PhysicalAttack
	/// fills PhysicalA and Speed fills MoveSpeed.
	/// </summary>
	public class MaxData
	{
		public float     HP;                                  ///< 체력
		public float     PhysicalA;                           ///< 물리 공격
		public float     PhysicalD;                           ///< 물리 방어
		public float     MagicA;                              ///< 마법 공격
		public float     MagicD;                              ///< 마법 방어
		public float     AttackSpeed;                         ///< 공격 속도
		public float     MoveSpeed;                           ///< 이동 속도
		public float     Hit;                                 ///< 적중
		public float     Dodge;                               ///< 회피
		public float     Critical;                            ///< 치명타
		public float     HpRecovery;                          ///< HP 회복
	}
	
	private static MaxDataTable instance;

	private Dictionary<string, MaxData> m_dataList = new Dictionary<string, MaxData>();
	
	/// <summary>
	/// Unity's object test treats a destroyed component as false, so the scene is searched again;
	/// with no component present the error is logged and null returned.
	/// </summary>
	public static MaxDataTable GetInstance()
	{
		if (false == instance) 
		{
			instance = FindObjectOfType(typeof(MaxDataTable)) as MaxDataTable;
			if (false == instance) 
			{
				Debug.LogError("There needs to be one active MaxDataTable script on a GameObject in your scene.");
			}
		}
		return instance;
	}
	
	public void Start()
	{
        LoadXml();
    }

    private void LoadXml()
    {
        TextAsset xmlFile = Resources.Load("xml/MaxData") as TextAsset;

        XmlDocument xmlDoc = new XmlDocument();

        xmlDoc.LoadXml(xmlFile.text);
        ParsingXml(xmlDoc);
        xmlDoc.RemoveAll();
        xmlDoc = null;
    }

    private void ParsingXml(XmlDocument data)
    {
        var element = data.DocumentElement;

        var nodelist = element.ChildNodes;

        foreach (XmlElement node in nodelist)
        {
            MaxData tmpClass = new MaxData();

            // All eleven stat elements and Type are required in every row; floats use the
            // invariant culture, so "1.25" reads as 1.25 under any device locale.
            tmpClass.HP = float.Parse(node["HP"].InnerText, CultureInfo.InvariantCulture);
            tmpClass.PhysicalA = float.Parse(node["PhysicalAttack"].InnerText, CultureInfo.InvariantCulture);
            tmpClass.PhysicalD = float.Parse(node["PhysicalDefense"].InnerText, CultureInfo.InvariantCulture);
            tmpClass.MagicA = float.Parse(node["MagicAttack"].InnerText, CultureInfo.InvariantCulture);
            tmpClass.MagicD = float.Parse(node["MagicDefense"].InnerText, CultureInfo.InvariantCulture);
            tmpClass.AttackSpeed = float.Parse(node["AttackSpeed"].InnerText, CultureInfo.InvariantCulture);
            tmpClass.MoveSpeed = float.Parse(node["Speed"].InnerText, CultureInfo.InvariantCulture);
            tmpClass.Hit = float.Parse(node["Hit"].InnerText, CultureInfo.InvariantCulture);
            tmpClass.Dodge = float.Parse(node["Dodge"].InnerText, CultureInfo.InvariantCulture);
            tmpClass.Critical = float.Parse(node["Critical"].InnerText, CultureInfo.InvariantCulture);
            tmpClass.HpRecovery = float.Parse(node["HpRecovery"].InnerText, CultureInfo.InvariantCulture);

            // The Type text is the key exactly as written, so lookups are case sensitive and a
            // repeated Type makes Add throw.
            m_dataList.Add(node["Type"].InnerText, tmpClass);
        }
    }

    /// <summary>
    /// Returns the stored MaxData itself, so a caller's changes persist; an unknown type logs and
    /// returns null.
    /// </summary>
    public MaxData GetMaxData(string type)
    {
        if (true == m_dataList.ContainsKey(type))
        {
            return m_dataList[type];
        }

        Debug.LogError("MaxDataTable.GetMaxData type Error : " + type );
        return null;
    } 
}
