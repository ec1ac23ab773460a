/*
 * Loads the skill table from the XML text asset "xml/SkillTable" into a dictionary keyed by skill
 * ID when the component starts, then serves lookups by ID. The localized name and description are
 * read from element names that StringMng builds with a language suffix. ReferSkill resolves the
 * two refer IDs on request. Lookups made before Start has run find an empty dictionary and fall
 * back to each getter's default.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

public class SkillTable : MonoBehaviour
{
    /// <summary>
    /// One parsed skill row. A value of -1 marks a field whose element was absent, except m_fTime,
    /// which the parser sets to 0 in that case.
    /// </summary>
    public class SkillDB
    {
        public string m_strName = string.Empty;
        public int m_iID = -1;
        public int m_iReferID1 = -1;
        public int m_iReferID2 = -1;
        public int m_iReferValue1 = -1;
        public int m_iReferValue2 = -1;
        public float m_fTime = -1;
        public float m_fTimeChange = -1;
        public int m_iCollTime = -1;
        public int m_iCollTimeChange = -1;
        public int m_iActiveSFX = -1;
        public int m_iKeepSFX = -1;
        public string m_strIcon = string.Empty;
        public string m_strDesc = string.Empty;
        public int m_iSkillGroup = -1; // Common에 있는 Group 참조
        public float m_fInvokeType; // 스킬 발동 타입. skillInvokeType enum 참조
        /// <summary>
        /// Stays 0 when the row has no EvolutionSkillID, and the evolution getters read 0 as
        /// "cannot evolve".
        /// </summary>
        public int m_iEvolutionID;
        public int m_InvokeRating; // 발동 확률
    }

    private static SkillTable instance;
    private Dictionary<int, SkillDB> m_SkillDB = new Dictionary<int, SkillDB>();


    //////////////////   public 함수   ////////////////////////

    // 이 스크립트를 Hierarchy창에 로딩되어 있는 GameObject에 Attach 해주시면 instance가 살아있습니다 
    public static SkillTable GetInstance()
    {
        // The scene lookup runs only while no instance is cached, so every later call reuses the
        // first component found.
        if (!instance)
        {
            // FindObjectOfType()는 Hierarchy에서 스트립트가 붙어있는 GameObject를 찾는 함수입니다
            instance = FindObjectOfType(typeof(SkillTable)) as SkillTable;

            if (!instance)
            {
                Debug.LogError("There needs to be one active SkillTable script on a GameObject in your scene.");
            }
        }
        // Returns null when no component is in the scene, so callers chained on GetInstance() fail
        // there.
        return instance;
    }
    
    void Start()
    {
        System.DateTime BeforeTime = System.DateTime.Now;
        LoadStingXml();
        System.TimeSpan TimeDiff = System.DateTime.Now - BeforeTime;
        Util.CustomLog("!!! SkillTable XML Loading Time = " + TimeDiff);
    }

    ////////////////////   Function   //////////////////
    void LoadStingXml()
    {
        TextAsset textasset = (TextAsset)Resources.Load("xml/SkillTable"); //TextAsset으로 가져옴 
        XmlDocument NewsXmlData = new XmlDocument();

        if (NewsXmlData == null)
        {
            Debug.LogError("SkillTable Xml 로딩 실패!!");
            return;
        }

        NewsXmlData.XmlResolver = null;
        NewsXmlData.LoadXml(textasset.text);    //Text를 읽어 옴

        ParsingXml(NewsXmlData);                 //읽어온 XML파일 Parsing 해옴.
        NewsXmlData.RemoveAll();               //다 사용한 XML Data를 반환해줌
        NewsXmlData = null;
    }

    void ParsingXml(XmlDocument data)
    {
        XmlElement docuElement = data.DocumentElement;                      // XML문서의 root 노드를 얻어옴        
        XmlNodeList pList = docuElement.ChildNodes;                         // root노드 하위에 있는 모든 노드를 가져옴.

        foreach (XmlElement sNode in pList)                                    //ParentDir를 조회하기 위해 ForEach문 
        {
            // ID is required. The ContainsKey check below keeps the first row with a given ID and
            // logs and skips any later duplicate.
            int Tmp = int.Parse(sNode["ID"].InnerText);
            SkillDB skilldb = new SkillDB();

            if (m_SkillDB.ContainsKey(Tmp) == true)
            {
                Debug.LogError("m_ReferSkillDB ID error!!!!! = " + Tmp);
                continue;
            }

            skilldb.m_iID = Tmp;
            try
            {
                // The element name depends on the language, e.g. "Name_TW" for TW. If it is
                // missing, the exception is logged and the name stays empty while the row is still
                // stored.
                skilldb.m_strName = sNode[StringMng.GetInstance().GetLanguage("Name")].InnerText;
            }
            catch (System.Exception)
            {
                Util.CustomLog("SkillTable Read Error = " + skilldb.m_iID);

            }

            if (sNode["InvokeType"] != null)
                skilldb.m_fInvokeType = float.Parse(sNode["InvokeType"].InnerText, CultureInfo.InvariantCulture);
            if (sNode["ReferID1"] != null)
                skilldb.m_iReferID1 = int.Parse(sNode["ReferID1"].InnerText);
            if (sNode["ReferID2"] != null)
                skilldb.m_iReferID2 = int.Parse(sNode["ReferID2"].InnerText);
            if (sNode["ReferValue1"] != null)
                skilldb.m_iReferValue1 = int.Parse(sNode["ReferValue1"].InnerText);
            if (sNode["ReferValue2"] != null)
                skilldb.m_iReferValue2 = int.Parse(sNode["ReferValue2"].InnerText);

            if( sNode["Time"] != null)
                skilldb.m_fTime = float.Parse(sNode["Time"].InnerText, CultureInfo.InvariantCulture);
            else
                skilldb.m_fTime = 0;

            // CoolTime has no presence check, so every row must contain it.
            skilldb.m_iCollTime = int.Parse(sNode["CoolTime"].InnerText);

            if (sNode["ActiveSFX"] != null)
                skilldb.m_iActiveSFX = int.Parse(sNode["ActiveSFX"].InnerText);

            if (sNode["KeepSFX"] != null)
                skilldb.m_iKeepSFX = int.Parse(sNode["KeepSFX"].InnerText);

            if( sNode["ICon"] != null)
                skilldb.m_strIcon = sNode["ICon"].InnerText;
            // GetLanguage("Desc") gives e.g. "Desc_KOR", and the row keeps an empty description
            // when that element is missing.
            if (sNode[StringMng.GetInstance().GetLanguage("Desc")] != null)
                skilldb.m_strDesc = sNode[StringMng.GetInstance().GetLanguage("Desc")].InnerText;
            
            // for evolution
            if (sNode["Timechange"] != null)
                skilldb.m_fTimeChange = float.Parse(sNode["Timechange"].InnerText, CultureInfo.InvariantCulture);
            if (sNode["CoolTimechange"] != null)
                skilldb.m_iCollTimeChange = int.Parse(sNode["CoolTimechange"].InnerText);

            // for condition
            if (sNode["SkillGroup"] != null)
                skilldb.m_iSkillGroup = int.Parse(sNode["SkillGroup"].InnerText);
            if (sNode["EvolutionSkillID"] != null)
                skilldb.m_iEvolutionID = int.Parse(sNode["EvolutionSkillID"].InnerText);

            // Like CoolTime, InvokeRating has no presence check and must be in every row.
            skilldb.m_InvokeRating = int.Parse(sNode["InvokeRating"].InnerText);


            m_SkillDB.Add(Tmp, skilldb);
            
        }
    }

    public string GetSkillDesc(int id)
    {
        if (m_SkillDB.ContainsKey(id))
            return m_SkillDB[id].m_strDesc;

        return string.Empty;
    }

    public SkillDB GetData(int id)
    {
        if (m_SkillDB.ContainsKey(id))
            return m_SkillDB[id];

        return null;
    }

    /// <summary>
    /// Both out values come from ReferSkill's lookup with the stored IDs, which may still be -1.
    /// Both are null only when the skill ID itself is unknown.
    /// </summary>
    public void GetReferSkillData(int id, out ReferSkill.ReferSkillDB refer1, out ReferSkill.ReferSkillDB refer2)
    {
        SkillDB SD = GetData(id);

        if (SD != null)
        {
            refer1 = ReferSkill.GetInstance().GetData(SD.m_iReferID1);
            refer2 = ReferSkill.GetInstance().GetData(SD.m_iReferID2);
        }
        else
        {
            refer1 = null;
            refer2 = null;
        }
    }

    public string GetSkillName(int id)
    {
        if (m_SkillDB.ContainsKey(id))
            return m_SkillDB[id].m_strName;

        // An unknown ID gives a visible placeholder rather than null, e.g. id 42 gives "ID
        // Error42".
        return StringMng.GetInstance().SumString("ID Error", id);
    }
    public string GetSkillNameForCard(int id)
    {
        string strTmp = GetSkillName(id);

        // The line break goes before the character that precedes '['. For "Fire [II]", '[' is at 5
        // and the insert is at 4, giving "Fire\n [II]". For "A[B]", the break goes at the very
        // start. A name with no '[' or starting with '[' comes back unchanged.
        int tmp = strTmp.IndexOf("[");
        if (tmp > 0)
        {
            strTmp = strTmp.Insert(--tmp, "\n");
        }

        return strTmp;
    }

    public string GetSkillIcon(int id)
    {
        if (m_SkillDB.ContainsKey(id))
            return m_SkillDB[id].m_strIcon;

        return string.Empty;
    }

    /// <summary>
    /// Returns -1 for an unknown ID, which is the same value a row without SkillGroup holds.
    /// </summary>
    public int GetGroup(int id)
    {
        if (m_SkillDB.ContainsKey(id))
            return m_SkillDB[id].m_iSkillGroup;
        
        Debug.LogError("SkillTable.GetGroup id not found. id = " + id);

        return -1;
    }

    public bool IsSkillUpAble(int id)
    {
        if (m_SkillDB.ContainsKey(id))
        {
            // A skill can evolve when EvolutionSkillID was present and nonzero.
            return m_SkillDB[id].m_iEvolutionID != 0;
        }

        Debug.LogError("SkillTable.IsSkillUpAble id not found. id = " + id);

        return false;
    }

    public int GetEvolutionID(int id)
    {
        if (m_SkillDB.ContainsKey(id))
        {
            return m_SkillDB[id].m_iEvolutionID;
        }

        Debug.LogError("SkillTable.GetEvolutionID id not found. id = " + id);

        return 0;
    }

    /// <summary>
    /// Does a linear scan of all rows and returns the first one found whose evolution target
    /// matches. Passing 0 matches any skill without an evolution. The result is 0 when nothing
    /// matches, the same value GetEvolutionID returns for "none".
    /// </summary>
    public int GetBeforeSkillID(int evolutionId)
    {
        foreach (KeyValuePair<int, SkillDB> kvp in m_SkillDB)
        {
            if (evolutionId == kvp.Value.m_iEvolutionID)
            {
                return kvp.Key;
            }
        }

        Debug.LogError("SkillTable.GetBeforeSkillID id not found. id = " + evolutionId);

        return 0;
    }

}
