/*
 * Loads gear definitions and their level-up, evolution and bag-slot cost tables from XML resources
 * at Start, then keeps one list that mixes these catalogue entries with gears the player owns in
 * the bag. Catalogue entries carry time -1 and use their ID as index. Bag entries are copies that
 * AddGearBag makes from a catalogue entry: they are typed BAG, stamped with a caller-supplied time
 * and given the running index counter. The add and remove methods keep the bag count, the new-bag
 * flag and ItemGrid.SelectedIndex in step, and most lookups are linear scans that return the first
 * match.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

public class XmlLoader : MonoBehaviour
{
    public enum GEARGRADE
    {
        NONE,
        I,
        II,
        III,
        IV,
        V,
        VI
    }

	/// <summary>
	/// Cached by GetInstance after the first scene search.
	/// </summary>
	private static XmlLoader instance;
    /// <summary>
    /// Shared scratch document: each Load method assigns it, its Parsing method reads it, and it is
    /// cleared and set to null afterwards, so the loads must run one after another.
    /// </summary>
    public XmlDocument XmlGear;
    public enum GearAddDmgType
    {
        NONE,
        DEMIGOT,
        FAIRY,
        DRAGON,
        HUMAN,
        GOLEM
    }
    public enum GearType
    {
        NONE,
        CALL,
        LINE,
        BAG,
        SPEC
    }
    /// <summary>
    /// One gear record, used both for catalogue rows parsed from the Gears XML and for owned copies
    /// in the bag; time stays -1 for catalogue rows.
    /// </summary>
    public class Gears
    {
        public int index;
        public GearType nType;
        public string strName;
        public string strImage;
        public int nPrice;
        public int iRestrictLevel;
        public int iLevel;
        public int iExp;
        public int id;
        public int iSizeH;
        public int iSizeV;
        public bool bIsSeilingType;
        public string strDefault;
        public string strAdvance;
        public string strSkilll = string.Empty;
        public bool bSellType;
        public GearAddDmgType AddDamageType;
        public bool bCallType;
        public long time = -1;
        public string sortData;
        public int iStartLevel;
        public int iEndLevel;
        public int iEvolutionID;
        public int iEvolutionGroup;
        public int iSellPrice;
        public bool bStrongType;
        public GEARGRADE GearGrade;
        public HeroMng.HERO_DMG_TYPE dmgType;
        public int iAtkType;

        /// <summary>
        /// Maps iAtkType 0, 1 and 2 to string entries 1725, 1726 and 1727; any other value falls
        /// back to 1725.
        /// </summary>
        public string GetTypeString()
        {
            if (iAtkType == 0)
            {
                return StringMng.GetInstance().Get(1725);
            }
            else if (iAtkType == 1)
            {
                return StringMng.GetInstance().Get(1726);
            }
            else if (iAtkType == 2)
            {
                return StringMng.GetInstance().Get(1727);
            }
            return StringMng.GetInstance().Get(1725);
        }
    }
    private List<Gears> GearList;
    /// <summary>
    /// Reused by GetGearListFit: each call clears and refills this same list, so a list returned
    /// earlier changes on the next call.
    /// </summary>
    private List<Gears> GearListFit;
    /// <summary>
    /// Running counter, incremented once per parsed catalogue row and once per added bag gear; it
    /// becomes the index of each new bag gear.
    /// </summary>
    private int index;

    /// <summary>
    /// Set from outside through SetBagMax, while curBagCount moves with AddGearBag and
    /// RemoveGearBag.
    /// </summary>
    private int maxBagCount;
    private int curBagCount;

    public const int BAG_EMPTY = 50000;
    public const int BAG_LOCK = 50001;
    public const int USE_ITEM_ID = 50028;
    public const int BAG_MAX = 50;
    public class GearBagCost
    {
        public int id;
        public int cristal;
        public int gold;
    }
    /// <summary>
    /// Bag slot opening costs keyed by the OpenGrade value; GetOpenCost looks them up with the
    /// current maxBagCount.
    /// </summary>
    private Dictionary<int, GearBagCost> GearOpenCost;
    public class GearEvolutionCost
    {
        public int gold;
        public int food;
        public int cristal;
    }
    /// <summary>
    /// Keyed by the Grade element text, which GetEvolutionCost matches against GEARGRADE names such
    /// as "III".
    /// </summary>
    private Dictionary<string, GearEvolutionCost> GearEvolutionCostList;

    public const int MAX_TYPE = 6;
    public class GearLevelUpCost
    {
        public int[] Cost = new int[MAX_TYPE];
    }
    private Dictionary<int, GearLevelUpCost> GearLevelupCostList;
    /// <summary>
    /// The level-up, evolution and gear tables load first, with their loading time logged. The
    /// open-cost dictionary is created just before LoadOpenCost because ParsingOpenCost adds to it.
    /// SortGear then orders the catalogue by sortData.
    /// </summary>
    void Start()
    {
        index = 0;
        GearList = new List<Gears>();
        GearListFit = new List<Gears>();
        GearEvolutionCostList = new Dictionary<string, GearEvolutionCost>();
        GearLevelupCostList = new Dictionary<int, GearLevelUpCost>();

        DateTime baseTime = DateTime.Now;
        LoadLevelUpCost();
        LoadEvolutionCost();
        LoadGearData();
        TimeSpan loadingTime = DateTime.Now - baseTime;
        Util.CustomLog("!!! XmlLoader XML Loading Time = " + loadingTime); 

        GearOpenCost = new Dictionary<int, GearBagCost>();
        LoadOpenCost();

        this.SortGear();
    }
    /// <summary>
    /// Finds the XmlLoader in the scene on the first call and caches it; if none is active, it logs
    /// an error and returns null.
    /// </summary>
    public static XmlLoader GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(XmlLoader)) as XmlLoader;
            if (!instance)
            {
                Debug.LogError("There needs to be one active XmlLoader script on a GameObject in your scene.");
            }
        }
        return instance;
    }

    public List<Gears> GetGearList()
    {
        return GearList;
    }

    public List<Gears> GetGearListFit(GearType type)
    {
        GearListFit.Clear();
        foreach (Gears data in GearList)
        {
            if (data.nType == type)
            {
                GearListFit.Add(data);
            }
        }
        return GearListFit;
    }

    void Update()
    {
    }

    public Gears GetGear(int findIndex)
    {
        foreach (Gears data in GearList)
        {
            if (data.index == findIndex)
            {
                return data;
            }
        }
        return null;
    }
    /// <summary>
    /// Matching only time == -1 restricts the result to catalogue rows, so bag copies sharing the
    /// ID are skipped.
    /// </summary>
    public Gears GetGearforID(int id)
    {
        foreach (Gears data in GearList)
        {
            if (data.id == id && data.time == -1)
            {
                return data;
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the price of the first entry with the ID in list order, or 0 if there is none; bag
    /// copies carry nPrice 0, so list order decides which price comes back.
    /// </summary>
    public int GetGearPrice(int id)
    {
        foreach (Gears data in GearList)
        {
            if (data.id == id)
            {
                return data.nPrice;
            }
        }
        return 0;
    }
    public int GetGearID(int findIndex)
    {
        foreach (Gears data in GearList)
        {
            if (data.index == findIndex)
            {
                return data.id;
            }
        }
        return -1;
    }
    public int GetGearLevel(int findIndex)
    {
        foreach (Gears data in GearList)
        {
            if (data.index == findIndex)
            {
                return data.iLevel;
            }
        }
        return -1;
    }
    void LoadLevelUpCost()
    {
        TextAsset xml = (TextAsset)Resources.Load("xml/GearLvupcost");

        XmlGear = new XmlDocument();
        XmlGear.LoadXml(xml.text);

        ParsingLevelUpCost();

        XmlGear.RemoveAll();
        XmlGear = null;
    }
    void ParsingLevelUpCost()
    {
        XmlElement root = XmlGear.DocumentElement;
        XmlNodeList nodeList = root.ChildNodes;
        foreach (XmlElement node in nodeList)
        {
            int iLevel = int.Parse(node["Lv"].InnerText);
            GearLevelUpCost data = new GearLevelUpCost();
            data.Cost[0] = int.Parse(node["ICost"].InnerText);
            data.Cost[1] = int.Parse(node["IICost"].InnerText);
            data.Cost[2] = int.Parse(node["IIICost"].InnerText);
            data.Cost[3] = int.Parse(node["IVCost"].InnerText);
            data.Cost[4] = int.Parse(node["VCost"].InnerText);
            data.Cost[5] = int.Parse(node["VICost"].InnerText);
            // A repeated Lv value makes Dictionary.Add throw and stops the load.
            GearLevelupCostList.Add(iLevel, data);
        }
    }
    public int GetGearLevelUpCost(int level, GEARGRADE grade)
    {
        if (GearLevelupCostList.ContainsKey(level))
        {
            return GearLevelupCostList[level].Cost[(int)(grade - 1)];
        }
        else
        {
            Util.CustomErrorLog("XmlLoader.GetGearLevelUpCost not found key. key = " + level);
            return -1;
        }
    }
    void LoadOpenCost()
    {
        TextAsset xml = (TextAsset)Resources.Load("xml/Opencost");

        XmlGear = new XmlDocument();
        XmlGear.LoadXml(xml.text);

        ParsingOpenCost();

        XmlGear.RemoveAll();
        XmlGear = null;
    }
    void ParsingOpenCost()
    {
        XmlElement root = XmlGear.DocumentElement;
        XmlNodeList nodeList = root.ChildNodes;
        foreach (XmlElement node in nodeList)
        {
            GearBagCost data = new GearBagCost();
            data.id = int.Parse(node["OpenGrade"].InnerText);
            data.gold = int.Parse(node["Cost"].InnerText);
            // The crystal column name comes from StringMng.GetLanguage, as do several element
            // names in ParsingGear.
            data.cristal = int.Parse(node[StringMng.GetInstance().GetLanguage("CrystalCost")].InnerText);
            GearOpenCost.Add(data.id, data);
        }
    }
    void LoadEvolutionCost()
    {
        TextAsset xml = (TextAsset)Resources.Load("xml/GearEvolutionCost");

        XmlGear = new XmlDocument();
        XmlGear.LoadXml(xml.text);

        ParsingEvolutionCost();

        XmlGear.RemoveAll();
        XmlGear = null;
    }
    void ParsingEvolutionCost()
    {
        XmlElement root = XmlGear.DocumentElement;
        XmlNodeList nodeList = root.ChildNodes;
        foreach (XmlElement node in nodeList)
        {
            GearEvolutionCost data = new GearEvolutionCost();
            data.gold = int.Parse(node["GoldCost"].InnerText);
            data.food = int.Parse(node["FoodCost"].InnerText);
            data.cristal = int.Parse(node[StringMng.GetInstance().GetLanguage("CrystalCost")].InnerText);
            GearEvolutionCostList.Add(node["Grade"].InnerText, data);
        }
    }
    void LoadGearData()
    {
        TextAsset xml = (TextAsset)Resources.Load("xml/Gears");

        XmlGear = new XmlDocument();
        XmlGear.LoadXml(xml.text);

        ParsingGear();

        XmlGear.RemoveAll();
        XmlGear = null;
    }

    /// <summary>
    /// Joins filename onto the folder above Application.persistentDataPath, found by cutting the
    /// path at its last '/'.
    /// </summary>
    string pathForDocumentsFile(string filename)
    {
        string path = Application.persistentDataPath;
        path = path.Substring(0, path.LastIndexOf('/'));
        return Path.Combine(path, filename);
    }

    /// <summary>
    /// Elements read without a null check (Image, Type, Price, Level, GridH, GridW, SellType,
    /// SeilingType, ID, StartLv, EndLv, GearGroup, Grade, EnchantType, and the names returned for
    /// Name and STDstr) must exist. Otherwise the indexer yields null and reading InnerText throws.
    /// The remaining elements are optional and are checked first.
    /// </summary>
    void ParsingGear()
    {
        XmlElement root = XmlGear.DocumentElement;
        XmlNodeList nodeList = root.ChildNodes;
        foreach (XmlElement node in nodeList)
        {
            Gears data = new Gears();
            data.strName = node[StringMng.GetInstance().GetLanguage("Name")].InnerText;
            data.strImage = node["Image"].InnerText;
            data.nType = GetGearType(node["Type"].InnerText);
            data.strDefault = node[StringMng.GetInstance().GetLanguage("STDstr")].InnerText;
            if (node[StringMng.GetInstance().GetLanguage("ADVANCEstr")] != null)
            {
                data.strAdvance = node[StringMng.GetInstance().GetLanguage("ADVANCEstr")].InnerText;
            }
            if (node[StringMng.GetInstance().GetLanguage("SKILLstr")] != null)
            {
                data.strSkilll = node[StringMng.GetInstance().GetLanguage("SKILLstr")].InnerText;
            }
            data.nPrice = int.Parse(node["Price"].InnerText);
            data.iRestrictLevel = int.Parse(node["Level"].InnerText);
            data.iSizeH = int.Parse(node["GridH"].InnerText);
            // GridW is stored in iSizeV and GridH in iSizeH.
            data.iSizeV = int.Parse(node["GridW"].InnerText);
            // SellType 0 gives bSellType true and any other value gives false; GetUnLockList lists
            // only gears with bSellType true.
            int _tmp = int.Parse(node["SellType"].InnerText);
            if (_tmp == 0)
            {
                data.bSellType = true;
            }
            else
            {
                data.bSellType = false;
            }
            int iType = int.Parse(node["SeilingType"].InnerText);
            data.bIsSeilingType = (iType == 1) ? true : false;
            data.id = int.Parse(node["ID"].InnerText);
            if (node["DamageType"] != null)
            {
                // The DamageType text must be a HERO_DMG_TYPE member name, or Enum.Parse throws.
                data.dmgType = (HeroMng.HERO_DMG_TYPE)Enum.Parse(typeof(HeroMng.HERO_DMG_TYPE), node["DamageType"].InnerText);
            }
            // StartLv fills both iLevel here and iStartLevel below, so a catalogue gear sits at
            // its start level.
            data.iLevel = int.Parse(node["StartLv"].InnerText);

            if (node["UPdamage"] != null)
            {
                data.AddDamageType = GetAddDmgType(data.id, node["UPdamage"].InnerText);
            }
            else
            {
                data.AddDamageType = GearAddDmgType.NONE;
            }

            data.iEndLevel = int.Parse(node["EndLv"].InnerText);
            if (node["EvolutionGearID"] != null)
            {
                data.iEvolutionID = int.Parse(node["EvolutionGearID"].InnerText);
            }
            data.iEvolutionGroup = int.Parse(node["GearGroup"].InnerText);
            data.iStartLevel = int.Parse(node["StartLv"].InnerText);
            if (node["SellPrice"] != null)
            {
                data.iSellPrice = int.Parse(node["SellPrice"].InnerText);
            }
            // The Grade text must name a GEARGRADE member such as "IV", or Enum.Parse throws.
            data.GearGrade = (GEARGRADE)Enum.Parse(typeof(GEARGRADE), node["Grade"].InnerText);
            // sortData joins name and level through StringMng.SumString and is the key that
            // SortGear compares.
            data.sortData = StringMng.GetInstance().SumString(data.strName, data.iLevel);

            if (node["AttackType"] != null)
            {
                data.iAtkType = int.Parse(node["AttackType"].InnerText);
            }

            // Any EnchantType other than "0" sets bStrongType.
            if (node["EnchantType"].InnerText.CompareTo("0") != 0)
            {
                data.bStrongType = true;
            }
            else
            {
                data.bStrongType = false;
            }
            // Catalogue rows use their ID as index, so GetGear with an ID finds them.
            data.index = data.id;
            GearList.Add(data);
            index++;
        }
    }

    /// <summary>
    /// Maps the UPdamage text to a GearAddDmgType by exact, case-sensitive comparison; an unknown
    /// value logs the gear ID and returns NONE.
    /// </summary>
    GearAddDmgType GetAddDmgType(int id, string str)
    {
        if (str.CompareTo("Demigod") == 0)
        {
            return GearAddDmgType.DEMIGOT;
        }
        else if (str.CompareTo("Fairy") == 0)
        {
            return GearAddDmgType.FAIRY;
        }
        else if (str.CompareTo("Dragon") == 0)
        {
            return GearAddDmgType.DRAGON;
        }
        else if (str.CompareTo("Human") == 0)
        {
            return GearAddDmgType.HUMAN;
        }
        else if (str.CompareTo("Golem") == 0)
        {
            return GearAddDmgType.GOLEM;
        }

        Debug.LogError("XmlLoader.GetAddDmgType id Error = " + id);

        return GearAddDmgType.NONE;
    }

    /// <summary>
    /// Builds a new list on each call, in list order, of gears whose restriction level equals the
    /// given level and whose bSellType is true.
    /// </summary>
    public List<Gears> GetUnLockList(int level)
    {
        List<Gears> list = new List<Gears>();
        foreach (Gears data in GearList)
        {
            if (data.iRestrictLevel == level && data.bSellType == true)
            {
                list.Add(data);
            }
        }


        return list;
    }

    /// <summary>
    /// Unlike GetUnLockList, this ignores bSellType and the bag/catalogue split, so it returns true
    /// if any entry has that restriction level.
    /// </summary>
    public bool IsUnLockList(int level)
    {
        foreach (Gears data in GearList)
        {
            if (data.iRestrictLevel == level)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Only LINE, SPEC and CALL come from XML; BAG is assigned by AddGearBag, and any other text
    /// logs a message and yields NONE.
    /// </summary>
    GearType GetGearType(string strType)
    {
        if (strType.CompareTo("LINE") == 0)
        {
            return GearType.LINE;
        }
        else if (strType.CompareTo("SPEC") == 0)
        {
            return GearType.SPEC;
        }
        else if (strType.CompareTo("CALL") == 0)
        {
            return GearType.CALL;
        }

        Debug.Log("Gears Type Error!!");
        return GearType.NONE;
    }

    /// <summary>
    /// Does nothing if an entry with this time already exists, which keeps times unique; the ID
    /// must match a catalogue row. The copy takes the catalogue data but the caller's level and
    /// exp, price 0, type BAG, bCallType set if the source was CALL, and the next index. It then
    /// raises the bag count and the new-bag flag.
    /// </summary>
    public void AddGearBag(long time, int id, int level, int exp)
    {
        if (this.ContainsID(time))
        {
            return;
        }
        Gears bagData = new Gears();
        Gears gearData = this.GetGearforID(id);
        bagData.strName = gearData.strName;
        bagData.strImage = gearData.strImage;
        bagData.strDefault = gearData.strDefault;
        bagData.strAdvance = gearData.strAdvance;
        bagData.strSkilll = gearData.strSkilll;
        bagData.iRestrictLevel = gearData.iRestrictLevel;
        bagData.iSizeH = gearData.iSizeH;
        bagData.iSizeV = gearData.iSizeV;
        bagData.bIsSeilingType = gearData.bIsSeilingType;
        bagData.id = gearData.id;
        bagData.iEndLevel = gearData.iEndLevel;
        bagData.iEvolutionID = gearData.iEvolutionID;
        bagData.iEvolutionGroup = gearData.iEvolutionGroup;
        bagData.iStartLevel = gearData.iStartLevel;
        bagData.iSellPrice = gearData.iSellPrice;
        bagData.GearGrade = gearData.GearGrade;
        bagData.bStrongType = gearData.bStrongType;

        bagData.time = time;
        bagData.iLevel = level;
        bagData.nType = GearType.BAG;
        if (gearData.nType == GearType.CALL)
        {
            bagData.bCallType = true;
        }
        else
        {
            bagData.bCallType = false;
        }
        bagData.index = index;
        bagData.nPrice = 0;
        bagData.iExp = exp;
        bagData.iAtkType = gearData.iAtkType;
        GearList.Add(bagData);
        index++;
        curBagCount++;

        SetNewBagGearFlag(true);
    }
    public bool ContainsID(long time)
    {
        foreach (Gears data in GearList)
        {
            if (data.time == time)
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Expects the selection to hold a bag gear: it removes the gear at ItemGrid.SelectedIndex,
    /// clears the selection, lowers the bag count and raises the new-bag flag.
    /// </summary>
    public void RemoveGearBag()
    {
        GearList.Remove(GetSelectedBagGear());
        ItemGrid.SelectedIndex = -1;
        curBagCount--;
        SetNewBagGearFlag(true);
    }

    /// <summary>
    /// Returns false when nothing matches the selected index; otherwise it returns true only for a
    /// BAG entry.
    /// </summary>
    public bool IsBagGear()
    {
        if (this.GetGear(ItemGrid.SelectedIndex) == null)
        {
            return false;
        }
        return GetGear(ItemGrid.SelectedIndex).nType == GearType.BAG;
    }

    public Gears GetSelectedBagGear()
    {
        return this.GetGear(ItemGrid.SelectedIndex);
    }
    public void SetBagMax(int count)
    {
        maxBagCount = count;
    }
    public int GetBagMax()
    {
        return maxBagCount;
    }
    public int GetCurBagCount()
    {
        return curBagCount;
    }
    /// <summary>
    /// The bag counts as full once curBagCount reaches maxBagCount; for example, max 20 with count
    /// 20 gives true.
    /// </summary>
    public bool IsBagFull()
    {
        if (maxBagCount <= curBagCount)
        {
            return true;
        }
        return false;
    }
    public void SortGear()
    {
        // Sorts the shared list in place by sortData, while SortGearIndex sorts it by id; either
        // way, catalogue and bag entries interleave.
        GearList.Sort(delegate(Gears n1, Gears n2) { return n1.sortData.CompareTo(n2.sortData); });
    }
    public void SortGearIndex()
    {
        GearList.Sort(delegate(Gears n1, Gears n2) { return n1.id.CompareTo(n2.id); });
    }
    /// <summary>
    /// The cost of opening slots is keyed by the current maximum; if no row has that OpenGrade, it
    /// logs an error and returns null.
    /// </summary>
    public GearBagCost GetOpenCost()
    {
        int key = maxBagCount;
        if (!GearOpenCost.ContainsKey(key))
        {
            Debug.LogError("XmlLoader.cs GetOpenCost key Error" + key);
            return null;
        }

        return GearOpenCost[key];
    }

    /// <summary>
    /// Returns the first matching name, or a "Not Found Gear id" text with the ID appended.
    /// </summary>
    public string GetGearName(int id)
    {
        foreach (Gears data in this.GetGearList())
        {
            if (data.id == id)
            {
                return data.strName;
            }
        }
        return StringMng.GetInstance().SumString("Not Found Gear id ", id);
    }

    /// <summary>
    /// Raised whenever bag gears are added or removed; it is cleared only when outside code calls
    /// SetNewBagGearFlag(false).
    /// </summary>
    bool bNewBagGear;

    public bool IsNewBagGear()
    {
        return bNewBagGear;
    }

    public void SetNewBagGearFlag(bool bSet)
    {
        bNewBagGear = bSet;
    }
    /// <summary>
    /// Returns bag gears at their end level that name an evolution target, meaning iEvolutionID is
    /// not 0.
    /// </summary>
    public List<Gears> GetEvolutionAbleList()
    {
        List<Gears> list = new List<Gears>();
        foreach (Gears data in GearList)
        {
            if (data.iLevel == data.iEndLevel && data.iEvolutionID != 0 && data.nType == GearType.BAG)
            {
                list.Add(data);
            }
        }

        return list;

    }
    /// <summary>
    /// Returns null when no row exists for the grade's name, for example NONE.
    /// </summary>
    public GearEvolutionCost GetEvolutionCost(GEARGRADE grade)
    {
        if (GearEvolutionCostList.ContainsKey(grade.ToString()))
        {
            return GearEvolutionCostList[grade.ToString()];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Fills a StoreItem prefab for a bag gear: the object is named after gear.time, and child
    /// labels and sprites are found by name, so those children must exist under the prefab. The
    /// enchant label shows only for bStrongType gears.
    /// </summary>
    public void SetEvolutionGear(GameObject prefab, Gears gear, StoreItem.CALLTYPE type)
    {
        prefab.name = gear.time.ToString();
        prefab.GetComponent<StoreItem>().SetType(type);
        prefab.transform.FindChild("Label_CurLevel").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().Get(1042, gear.iLevel.ToString());
        prefab.transform.FindChild("Label_Gold").GetComponentInChildren<UILabel>().text = "-";
        prefab.transform.FindChild("Label_Level").GetComponentInChildren<UILabel>().text = gear.GetTypeString();
        prefab.transform.FindChild("Label_Gold_s").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().Get(1329);
        prefab.transform.FindChild("Label_Name").GetComponentInChildren<UILabel>().text = gear.strName;
        prefab.transform.FindChild("Label_Level_s").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().Get(1328);
        prefab.transform.FindChild("Sprite_Gear").GetComponentInChildren<UISprite>().spriteName = gear.strImage;
        prefab.transform.FindChild("Sprite_Lock").gameObject.SetActive(false);
        prefab.transform.FindChild("Sprite_Gear").GetComponentInChildren<UISprite>().MakePixelPerfect();
        prefab.transform.FindChild("Label_Empty").gameObject.SetActive(false);
        prefab.transform.FindChild("Sprite_Back").GetComponent<UISprite>().spriteName = UiString.ItemBackNomal;
        if (gear.bStrongType)
        {
            prefab.GetComponent<StoreItem>().m_Label_Enchant.SetActive(true);
            prefab.GetComponent<StoreItem>().m_Label_Enchant.GetComponent<UILabel>().text = StringMng.GetInstance().Get(1383);
        }
        else
        {
            prefab.GetComponent<StoreItem>().m_Label_Enchant.SetActive(false);
        }
    }


    /// <summary>
    /// Removes the first entry with this time and clears the selection only if it pointed at that
    /// gear. The break right after Remove is required, because continuing a foreach after changing
    /// the list would throw.
    /// </summary>
    public void RemoveGearBag(long time)
    {
        foreach (Gears data in GearList)
        {
            if (data.time == time)
            {
                GearList.Remove(data);
                this.curBagCount--;
                if (ItemGrid.SelectedIndex == data.index)
                {
                    ItemGrid.SelectedIndex = -1;
                }
                break;
            }
        }
    }
    /// <summary>
    /// Adds the evolved gear with exp 0, then shows the evolution message naming the source and
    /// target gears.
    /// </summary>
    public void AddEvolutionGearBag(int id, long time, int level)
    {
        AddGearBag(time, id, level, 0);
        SetEvolutionMes(id);
    }

    /// <summary>
    /// Returns the iEndLevel of the first entry with this ID, or 0 if there is none; bag copies
    /// carry the catalogue end level, so either kind of entry gives the same value.
    /// </summary>
    public int GetMaxLevel(int id)
    {

        int maxLevel = 0;
        foreach (Gears data in this.GetGearList())
        {
            if (data.id == id)
            {
                maxLevel = data.iEndLevel;
                break;
            }
        }
        return maxLevel;
    }

    /// <summary>
    /// Sets every entry with this time to its end level with exp 0 and shows one message for each.
    /// </summary>
    public void LevelUpInGearBag(long time)
    {
        for (int i = 0; i < GearList.Count; i++)
        {
            if (GearList[i].time == time)
            {
                GearList[i].iLevel = GearList[i].iEndLevel;
                GearList[i].iExp = 0;
                MessageMng.GetInstance().AddMessageBox_None(GearList[i].strName+"\n\nMax Level up");
            }
        }
    }

    /// <summary>
    /// The source name comes from the first gear whose iEvolutionID equals id and the target name
    /// from the gear with that id. Either stays empty if not found, and both are passed into string
    /// 1377.
    /// </summary>
    void SetEvolutionMes(int id)
    {
        string StartGearName = string.Empty;
        foreach (Gears data in GetGearList())
        {
            if (data.iEvolutionID == id)
            {
                StartGearName = data.strName;
                break;
            }
        }
        string EndGearName = string.Empty;
        foreach (Gears data in GetGearList())
        {
            if (data.id == id)
            {
                EndGearName = data.strName;
                break;
            }
        }
        MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1377, StartGearName, EndGearName));
    }

    /// <summary>
    /// Returns bag gears still below their end level.
    /// </summary>
    public List<Gears> GetLevelUpAbleList()
    {
        List<Gears> list = new List<Gears>();
        foreach (Gears data in GearList)
        {
            if (data.iLevel < data.iEndLevel && data.nType == GearType.BAG)
            {
                list.Add(data);
            }
        }

        return list;
    }
}
