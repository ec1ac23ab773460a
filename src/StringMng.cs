using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Xml;

/************************
*   StringMng
*   String Table을 loding 해 출력해주는 Class.
************************/

public class StringMng : MonoBehaviour
{
	/// <summary>
	/// Loads text rows from xml/StringTable and then xml/EventString into a single ID map. An ID
	/// repeated in either file throws on Add.
	/// </summary>
	private static StringMng instance;
	string m_Tag = "%s";
	int m_TagLength = 2;
    public string testUID;

    public LANGUAGE m_language = LANGUAGE.TW;

	/// <summary>
	/// String-table ids the code names directly; the number in each name is the id.
	/// </summary>
	public const int CONTANT_300_1042 = 1042;
	public const int CONTANT_300_1043 = 1043;
	public const int CONTANT_300_1172 = 1172;
	public const int CONTANT_300_1620 = 1620;
	public const int CONTANT_300_1621 = 1621;
	public const int CONTANT_300_1850 = 1850;
	public const int CONTANT_300_1851 = 1851;

	/// <summary>
	/// Label ids of the hero floor-placement screen, kept in their own range (2300-2313).
	/// </summary>
	public static class eLID
	{
		public const int LW_ENCHANT			= 2300;
		public const int LW_EVOLUTION		= 2301;
		public const int HEROGROW_GROWTH	= 2302;
		public const int LW_SKILL			= 2303;
		public const int HEROINFO_TITLE		= 2304;
		public const int LW_BATCH			= 2305;
		public const int BM_FLOOR			= 2306;
		public const int LW_SKILLNAME		= 2307;	// %s skill name, %s skill description
		public const int HEROINFO_ENCHANT	= 2308;	// %s enchant level
		public const int HEROINFO_SLCT		= 2309;
		public const int LW_CANUSEINHOUR	= 2310;	// %s hours
		public const int LW_CANUSEINMIN		= 2311;	// %s minutes
		public const int LW_CANUSEINSEC		= 2312;
		public const int FLOOR_FINISH		= 2313;
	}

	private Dictionary<int, string> m_StrList;
	private StringBuilder m_sb;
	private string m_strType;

	//////////////////   public 함수   ////////////////////////

	// 이 스크립트를 Hierarchy창에 로딩되어 있는 GameObject에 Attach 해주시면 instance가 살아있습니다 
	public static StringMng GetInstance()
	{
		if (!instance)
		{
			// FindObjectOfType()는 Hierarchy에서 스트립트가 붙어있는 GameObject를 찾는 함수입니다
			instance = FindObjectOfType(typeof(StringMng)) as StringMng;
			
			if (!instance)
			{
				Debug.LogError("There needs to be one active StringMng script on a GameObject in your scene.");
			}
		}
		
		return instance;
	}

    public LANGUAGE GetLanguage()
	{
		return m_language;
	}

    public string GetTestUID()
    {
        return testUID;
    }


    /// <summary>
    /// Appends the language suffix, e.g. "Desc" gives "Desc_KOR". Any value outside the listed
    /// cases returns null.
    /// </summary>
    public string GetLanguage(string str)
    {
        if (m_strType == null)
        {
            SetLanguage(m_language);
        }

        switch (m_strType)
        {
            case "ENG":
                return(str + "_ENG");
            case "KOR":
                return (str + "_KOR");
            case "JPN":
                return (str + "_JPN");
            case "CH":
                return (str + "_CH");
            case "TW":
                return (str + "_TW");
            default:
                return null;

        }
    }
	////////////////   Function   //////////////////
    public enum LANGUAGE
    {
        KOR,
        ENG,
        JPN,
        CH,
        TW
    }

	/// <summary>
	/// Loading runs in Awake so the text is ready before SkillTable.Start reads language element
	/// names.
	/// </summary>
	void Awake()
	{
        m_StrList = new Dictionary<int, string>();
        m_sb = new StringBuilder();

		SetLanguage(m_language);
        System.DateTime BeforeTime = System.DateTime.Now;
        LoadStingXml("xml/StringTable");
        LoadStingXml("xml/EventString");
        System.TimeSpan TimeDiff = System.DateTime.Now - BeforeTime;
        Util.CustomLog("!!! StringMng XML Loading Time = " + TimeDiff);
	}

    void LoadStingXml(string path)
    {
        TextAsset textasset = (TextAsset)Resources.Load(path); //TextAsset으로 가져옴 
        XmlDocument NewsXmlData = new XmlDocument();

        if (NewsXmlData == null)
        {
            Debug.Log("String Xml 로딩 실패!!");
            return;
        }

        NewsXmlData.XmlResolver = null;
        NewsXmlData.LoadXml(textasset.text);    //Text를 읽어 옴

		ParsingXml(NewsXmlData);                 //읽어온 XML파일 Parsing 해옴.
		NewsXmlData.RemoveAll();               //다 사용한 XML Data를 반환해줌
		NewsXmlData = null;
    }

	void SetLanguage(LANGUAGE type)
	{
		m_strType = type.ToString();
	}


	void ParsingXml(XmlDocument data)
	{
        XmlElement docuElement = data.DocumentElement;                      // XML문서의 root 노드를 얻어옴        
        XmlNodeList pList = docuElement.ChildNodes;                         // root노드 하위에 있는 모든 노드를 가져옴.
        string strTmp = string.Empty;
        int ID = 0;
		foreach (XmlElement sNode in pList)                                    //ParentDir를 조회하기 위해 ForEach문 
		{
            if (sNode["ID"] == null)
            {
                continue;
            }
            
            try
            {
                ID = int.Parse(sNode["ID"].InnerText);
                // Reads the element named by the bare language, e.g. "TW", unlike the suffixed
                // names used in skill rows. If that read fails, the row is skipped and nothing
                // is stored under this ID.
                strTmp = sNode[m_strType].InnerText;
            }
            catch (System.Exception)
            {
                Util.CustomLog("ParsingXml Exception ID = (" + ID + ")");
                continue;
            }

            m_StrList.Add(ID, strTmp);
		}
	}

	public string Get(int id)
	{
        string str;
        if (!m_StrList.TryGetValue(id, out str))
        {
            str = " is not fount in StringDB";
            str = str.Insert(0, id.ToString());
        }

		return str;
	}

	/// <summary>
	/// Each argument replaces the next "%s" from left to right. Arguments beyond the number of tags
	/// are ignored, and unmatched tags stay in the text. Because the search restarts from the
	/// beginning, an argument that itself contains "%s" gets filled by the next argument.
	/// </summary>
	public string Get(int id, params string[] list)
	{
        string str;
        if (!m_StrList.TryGetValue(id, out str))
        {
            str = " is not fount in StringDB";
            str = str.Insert(0, id.ToString());
        }
        else
        {
            foreach (string data in list)
            {
                int index = str.IndexOf(m_Tag);
				if (index == -1)	//2014.07.17 for error log
					break;
                // m_TagLength must equal m_Tag.Length, or the text around the tag gets cut or left
                // behind.
                str = str.Remove(index, m_TagLength);
                str = str.Insert(index, data);
            }
        }
		return str;
	}

    public string Get(string strOrigin, params string[] list)
	{
        string str = strOrigin;
        foreach (string data in list)
        {
            int index = str.IndexOf(m_Tag);
			if (index == -1)	//2014.07.17 for error log
				break;
            str = str.Remove(index, m_TagLength);
            str = str.Insert(index, data);
        }
		return str;
	}

    /// <summary>
    /// A single builder is reused and cleared on each call. The returned string is a copy, but
    /// concurrent callers would interleave their pieces.
    /// </summary>
    public string SumString(params object[] list)
    {
        m_sb.Remove(0, m_sb.Length);

        foreach (var data in list)
        {
            m_sb.Append(data);
        }

        return m_sb.ToString();
    }
}
