/*
 * Loads achievement definitions from an XML resource into a table keyed by group and priority, and
 * tracks for each group which priority is current and what value it has built up. Init parses the
 * XML once. SetAchievementData(ArrayList) then imports progress records per group, and
 * SetAchievementData(int) shows the reward of a group's current entry and moves the group on by
 * one priority. Both overloads end by calling SetImportData, which recomputes each entry's show
 * type and value from its group's state. Until one of them runs, every entry keeps the default
 * show type NOTSHOW.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AchievementMng : MonoBehaviour
{
    public enum AchieveType
    {
        GRADE = 0,
        PVE,
        PVP,
        SPECIAL,
        MAX,
        NUM = MAX
    }

    public enum AchieveReward
    {
        GOLD = 0,
        FOOD,
        GOLD_FOOD,
        BP,
        CP,
        ITEM,
        MAX
    }

    public enum AchieveShowType
    {
        NOTSHOW = 0,
        COMPLETE,
        CURRENT,
        RECIEVED,
        // Entries past the group's current one are hidden from the list.
        HIDDEN = NOTSHOW
    }

    /// <summary>
    /// One achievement entry as read from XML; m_curValue and m_ShowType are the only fields
    /// changed after parsing, and only through SetData.
    /// </summary>
    public class AchieveData
    {
        public int m_id;
        public int m_group;     //업적 그룹
        public AchieveType m_type;
        public int m_priority;  //우선순위
        public string m_strName;    //이름
        public string m_strDesc;    //설명
        public int m_maxValue;      //목표 값
        public int m_curValue;      //현재 값
        public AchieveReward m_rewardType;  //리워드 타입
        public int m_rewardValue;           //리워드 값
        public bool m_isGauge;              //게이지 유무 (true : 0~max / false : 0)

        public AchieveShowType m_ShowType;  //노출 타입

        public int m_defaultValue;          //설치할 때 초기 값

        public AchieveData()
        {

        }

        /// <summary>
        /// A CURRENT entry is promoted to COMPLETE when its value already reaches the goal, and any
        /// other type is stored as given. Example: with max 50, a value of 60 with CURRENT gives
        /// COMPLETE, while 40 stays CURRENT.
        /// </summary>
        public void SetData(int curValue, AchieveShowType type)
        {
            SetValue(curValue);

            if (type == AchieveShowType.CURRENT)
            {
                if (IsComplete() == true)
                    m_ShowType = AchieveShowType.COMPLETE;
                else
                    m_ShowType = type;
            }
            else
                m_ShowType = type;
        }

        /// <summary>
        /// A goal of zero or less counts as complete for any value at or above it.
        /// </summary>
        public bool IsComplete()
        {
            return (m_curValue >= m_maxValue);
        }

        /// <summary>
        /// Gauge entries report progress as a 0..1 fraction and others report 0. Example: cur 30 of
        /// max 50 gives 0.6, and cur 80 gives 1.6, which is clamped to 1.
        /// </summary>
        public float GetSliderValue()
        {
            float fReturn = 0f;
            if (m_isGauge == true)
            {
                fReturn = m_curValue / (float)m_maxValue;
            }
            else
            {
                fReturn = 0f;
            }

            if (fReturn > 1f)
                fReturn = 1f;
            else if (fReturn < 0f)
                fReturn = 0f;

            return fReturn;
        }

        /// <summary>
        /// Never stores less than m_defaultValue, so entries set to 0 for RECIEVED or NOTSHOW still
        /// hold the default. Example: with a default of 5, a value of 0 is stored as 5.
        /// </summary>
        private void SetValue(int value)
        {
            if (value < m_defaultValue)
                m_curValue = m_defaultValue;
            else
                m_curValue = value;
        }
    }

    /// <summary>
    /// Progress state shared by every entry of one group: the current priority, the accumulated
    /// value, and the priorities found in the XML for that group.
    /// </summary>
    public class UserData
    {
        public int m_curPriority;           //현재 우선순위
        public int m_value;                 //누적 값
        public List<int> m_priorityList;    //우선순위 id 리스트

        /// <summary>
        /// The current priority starts at 1 whatever priority created the record; the given
        /// priority only seeds the list.
        /// </summary>
        public UserData(int priority)
        {
            m_curPriority = 1;
            m_value = 0;
            m_priorityList = new List<int>();
            m_priorityList.Add(priority);
        }

        /// <summary>
        /// Linear scan; a repeated priority is logged and not added, so each priority appears once
        /// per group.
        /// </summary>
        public void AddID(int priority)
        {
            foreach (int priorityID in m_priorityList)
            {
                if (priorityID == priority)
                {
                    Util.CustomErrorLog("AchievementMng.UserData Class.AddID Duplicate priority. priority = " + priority);
                    return;
                }
            }
            m_priorityList.Add(priority);
        }

        /// <summary>
        /// Overwrites both values with what the progress record holds, with no check against the
        /// priority list.
        /// </summary>
        public void SetUserData(int curPriority, int value)
        {
            m_curPriority = curPriority;
            m_value = value;
        }

        /// <summary>
        /// The value is not reset here, so the next SetImportData gives the new current entry the
        /// same m_value.
        /// </summary>
        public void IncreasePriority()
        {
            m_curPriority++;
        }
    }

    /// <summary>
    /// Multiplier that packs group and priority into one int key; priorities must stay below it, or
    /// keys of neighbouring groups overlap.
    /// </summary>
    private const int MAKE_KEY_VALUE = 100000;

    private static AchievementMng instance;

    private bool m_bInit;

    /// <summary>
    /// Keyed by group ID and filled during parsing alongside m_AchieveList.
    /// </summary>
    private Dictionary<int, UserData> m_UserDataList = new Dictionary<int, UserData>();
    /// <summary>
    /// Keyed by GetAchieveKey(group, priority), not by the XML ID.
    /// </summary>
    private Dictionary<int, AchieveData> m_AchieveList = new Dictionary<int, AchieveData>();

    /// <summary>
    /// Finds the scene's component on the first call; if none is active it logs and returns null.
    /// </summary>
    public static AchievementMng GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(AchievementMng)) as AchievementMng;
            if (!instance)
            {
                Debug.LogError("There needs to be one active AchievementMng script on a GameObject in your scene.");
            }
        }

        return instance;
    }

    //////////////////////////////////////////////////
    //Init
    //////////////////////////////////////////////////
    public bool IsInit()
    {
        return m_bInit;
    }

    /// <summary>
    /// Returns the live dictionary, so callers see later SetImportData updates and can also change
    /// it.
    /// </summary>
    public Dictionary<int, AchieveData> GetAchieveList()
    {
        return m_AchieveList;
    }

    /// <summary>
    /// Runs once; the dictionaries are recreated before parsing so the XML fills them from empty.
    /// </summary>
    public void Init()
    {
        if (IsInit() == true)
            return;

        m_UserDataList = new Dictionary<int, UserData>();
        m_AchieveList = new Dictionary<int, AchieveData>();

        LoadXmlData();

        m_bInit = true;
    }

    public void LoadXmlData()
    {
        // A missing resource leaves asset null, and reading asset.text then throws.
        TextAsset asset = (TextAsset)Resources.Load("xml/Archievement");

        System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
        // With no resolver, external DTDs or entities named in the text are not fetched.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(asset.text);

        ParsingXml(xmlDoc);

        // The parsed data now lives in the dictionaries, so the DOM is dropped.
        xmlDoc.RemoveAll();
        xmlDoc = null;
    }

    /// <summary>
    /// Each child of the root is one entry. Every child element read below must exist and hold an
    /// integer where parsed; otherwise parsing throws partway and leaves the dictionaries partly
    /// filled.
    /// </summary>
    private void ParsingXml(System.Xml.XmlDocument data)
    {
        System.Xml.XmlElement element = data.DocumentElement;
        System.Xml.XmlNodeList nodeList = element.ChildNodes;

        // Name and description are read from elements whose tag names depend on the current
        // language.
        string nameLanguageSta = StringMng.GetInstance().GetLanguage("Name");
        string descLanguageSta = StringMng.GetInstance().GetLanguage("Description");

        foreach (System.Xml.XmlElement xmlElement in nodeList)
        {
            AchieveData datum = new AchieveData();

            datum.m_id = int.Parse(xmlElement["ID"].InnerText);
            datum.m_group = int.Parse(xmlElement["Group"].InnerText);
            datum.m_type = (AchieveType)int.Parse(xmlElement["Type"].InnerText);
            datum.m_priority = int.Parse(xmlElement["Priority"].InnerText);
            datum.m_strName = xmlElement[nameLanguageSta].InnerText;
            datum.m_strDesc = xmlElement[descLanguageSta].InnerText;
            datum.m_maxValue = int.Parse(xmlElement["Value"].InnerText);
            datum.m_rewardType = (AchieveReward)int.Parse(xmlElement["RewardType"].InnerText);
            datum.m_rewardValue = int.Parse(xmlElement["RewardValue"].InnerText);
            // Only the value 1 turns the gauge on; any other number gives false.
            datum.m_isGauge = (int.Parse(xmlElement["Gauge"].InnerText) == 1) ? true : false;
            datum.m_defaultValue = int.Parse(xmlElement["DefaultValue"].InnerText);

            int key = GetAchieveKey(datum.m_group, datum.m_priority);

            // On a duplicate key the first entry is kept and the later one is logged and dropped,
            // though its priority is still passed to the group record below.
            if (m_AchieveList.ContainsKey(key) == false)
            {
                m_AchieveList.Add(key, datum);
            }
            else
            {
                Util.CustomErrorLog("AchievemenMng.ParsingXml key duplicate. key = " + key);
            }

            // The first entry of a group creates its UserData; later entries only add their
            // priority.
            if (m_UserDataList.ContainsKey(datum.m_group) == true)
            {
                m_UserDataList[datum.m_group].AddID(datum.m_priority);
            }
            else
            {
                UserData userData = new UserData(datum.m_priority);
                m_UserDataList.Add(datum.m_group, userData);
            }
        }
    }

    //////////////////////////////////////////////////
    //Key
    //////////////////////////////////////////////////
    private int GetAchieveKey(int group, int priority)
    {
        // Example: group 12 with priority 3 gives 12 * 100000 + 3 = 1200003.
        return (group * MAKE_KEY_VALUE) + priority;
    }

    public int GetID(int key)
    {
        // Recovers the priority part of a key: 1200003 % 100000 = 3.
        return key % MAKE_KEY_VALUE;
    }

    //////////////////////////////////////////////////
    //Get Data
    //////////////////////////////////////////////////
    public AchieveData GetAchieveData(int key)
    {
        // Missing keys are logged and give null, so callers must check the result.
        if (m_AchieveList.ContainsKey(key))
        {
            return m_AchieveList[key];
        }

        Util.CustomErrorLog("AchievementMng.GetAchieveData key not found. key = " + key);
        return null;
    }

    //////////////////////////////////////////////////
    //Process Result
    //////////////////////////////////////////////////
    private void SetImportData()
    {
        // For each group, entries below the current priority become RECIEVED, the equal one
        // becomes CURRENT (or COMPLETE) with the group's value, and higher ones become NOTSHOW.
        // Example: current 2, priorities 1, 2 and 3, value 40 gives RECIEVED, CURRENT and NOTSHOW
        // in that order.
        foreach (KeyValuePair<int, UserData> kvp in m_UserDataList)
        {
            int prioCur = kvp.Value.m_curPriority;
            foreach (int priority in kvp.Value.m_priorityList)
            {
                int achieveKey = GetAchieveKey(kvp.Key, priority);

                if (m_AchieveList.ContainsKey(achieveKey))
                {
                    if (prioCur > m_AchieveList[achieveKey].m_priority)
                    {
                        m_AchieveList[achieveKey].SetData(0, AchieveShowType.RECIEVED);
                    }
                    else if (prioCur == m_AchieveList[achieveKey].m_priority)
                    {
                        m_AchieveList[achieveKey].SetData(kvp.Value.m_value, AchieveShowType.CURRENT);
                    }
                    else
                    {
                        m_AchieveList[achieveKey].SetData(0, AchieveShowType.NOTSHOW);
                    }
                }
                else
                {
                    Debug.LogError("AchievementMng.SetImportData key not fount. key = " + achieveKey);
                }
            }
        }
    }

    public void SetAchievementData(ArrayList array)
    {
        // Each Hashtable carries the group under "G", the current priority under "P" and the value
        // under "V". Values are parsed from their string form, so a missing key throws.
        foreach (Hashtable achieve in array)
        {
            int group = int.Parse(achieve["G"].ToString());

            // Unknown groups are logged and skipped; groups absent from the array keep their
            // previous state.
            if (m_UserDataList.ContainsKey(group))
            {
                m_UserDataList[group].SetUserData(int.Parse(achieve["P"].ToString()), int.Parse(achieve["V"].ToString()));
            }
            else
            {
                Debug.LogError("AchievementMng.SetAchievementData(Array) groupID not fount. groupID = " + group);
            }
        }
        SetImportData();
    }

    public void SetAchievementData(int groupID)
    {
        // Shows the reward of the group's current entry, then advances the group even when no
        // entry exists for that priority.
        if (m_UserDataList.ContainsKey(groupID))
        {
            int peiority = m_UserDataList[groupID].m_curPriority;
            int key = GetAchieveKey(groupID, peiority);

            if (m_AchieveList.ContainsKey(key))
            {
                switch (m_AchieveList[key].m_rewardType)
                {
                    case AchieveReward.GOLD:
                        MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1966, new string[] { Util.GetInstance().GetNumberFormat(m_AchieveList[key].m_rewardValue) }));
                        break;

                    case AchieveReward.FOOD:
                        MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1967, new string[] { Util.GetInstance().GetNumberFormat(m_AchieveList[key].m_rewardValue) }));
                        break;

                    case AchieveReward.GOLD_FOOD:
                        // GOLD_FOOD formats the same reward value twice, once with each string,
                        // joined by a newline.
                        string resultString = StringMng.GetInstance().SumString(
                            new object[]
                            {
                                StringMng.GetInstance().Get(1966, new string[] { Util.GetInstance().GetNumberFormat(m_AchieveList[key].m_rewardValue)}),
                                "\n",
                                StringMng.GetInstance().Get(1967, new string[] { Util.GetInstance().GetNumberFormat(m_AchieveList[key].m_rewardValue) })
                            });

                        MessageMng.GetInstance().AddMessageBox_None(resultString);
                        break;

                    case AchieveReward.BP:
                        MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1969, new string[] { Util.GetInstance().GetNumberFormat(m_AchieveList[key].m_rewardValue) }));
                        break;

                    case AchieveReward.CP:
                        MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1968, new string[] { Util.GetInstance().GetNumberFormat(m_AchieveList[key].m_rewardValue) }));
                        break;

                    case AchieveReward.ITEM:
                        // ITEM shows the gift name looked up from the reward value, with a count
                        // of 1.
                        MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1334, new string[] { GiftTable.GetInstance().GetGiftStringName(m_AchieveList[key].m_rewardValue), "1" }));
                        break;
                }
            }
            // Advancing here makes the next entry current, and the SetImportData call below then
            // marks this one RECIEVED.
            m_UserDataList[groupID].IncreasePriority();
        }
        else
        {
            Debug.LogError("AchievementMng.SetAchievementData(One) groupID not fount. groupID = " + groupID);
        }


        SetImportData();
    }

    //////////////////////////////////////////////////
    //End Process Result
    //////////////////////////////////////////////////
}
