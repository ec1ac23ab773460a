/*
 * Fills an NGUI grid with shop cells for one gear category. Cells are stored in m_gridList under a
 * 1-based slot key, so they are reused when the category changes and surplus cells are destroyed.
 * Each cell is named after its gear index, or after 50000 or 50001 for empty bag slots. A click
 * reaches OnSelectItem through StoreItem with that name, which drives the highlight, the
 * description label, two graphs and the buy button state. Start must run before ResetIndex or any
 * selection, because it resolves the sibling widgets and creates the graphs; the nested
 * ExtendBagPanel runs the storage expansion dialog opened from a locked bag slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemGrid : MonoBehaviour
{
    /// <summary>
    /// Cached by GetInstance; StoreItem reaches the grid through it rather than through a stored
    /// reference.
    /// </summary>
    private static ItemGrid instance;

    public GameObject graphPrefab;
    public GameObject Item;

    private UIGrid grid = null;
    private UILabel label = null;

    private UIDraggablePanel dragPanel = null;
    private GameObject m_Graph = null;
    private GameObject m_Graph2 = null;
    private UILabel m_MaxLevel = null;

    /// <summary>
    /// Maps slot key to cell; AddItemList hands out keys from 1 with no gaps, and its trailing
    /// cleanup relies on that.
    /// </summary>
    private Dictionary<int, GameObject> m_gridList = new Dictionary<int, GameObject>();
    private ExtendBagPanel m_UpPanel = new ExtendBagPanel();

    /// <summary>
    /// Gear index of the highlighted cell, or -1 when none; being static, it is shared by every
    /// ItemGrid and outlives any one of them.
    /// </summary>
    public static int SelectedIndex = -1;
    
    /// <summary>
    /// Searches the scene only when the cached reference is missing or destroyed, using Unity's
    /// overloaded bool test; returns null after logging if no ItemGrid is active.
    /// </summary>
    public static ItemGrid GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(ItemGrid)) as ItemGrid;
            if (!instance)
                Debug.LogError("There needs to be one active ItemGrid script on a GameObject in your scene.");
        }
        return instance;
    }

    void Start()
    {
        grid = GetComponent<UIGrid>();
        // These lookups assume the grid sits three levels below the root that holds Label-Explane,
        // MessageBox, Label_After and Graph; a missing child makes FindChild return null and the
        // chained call throws.
        label = transform.parent.parent.parent.transform.FindChild("Label-Explane").GetComponentInChildren<UILabel>();
        dragPanel = transform.parent.parent.transform.GetComponentInChildren<UIDraggablePanel>();
        GameObject upPanel = transform.parent.parent.parent.transform.FindChild("MessageBox").gameObject;
        m_UpPanel.SetInit(upPanel, gameObject);
        m_MaxLevel = transform.parent.parent.parent.transform.FindChild("Label_After").GetComponentInChildren<UILabel>();

        InitGraph();
    }

    private void InitGraph()
    {
        // Both graphs hang from that root rather than the grid, so the grid does not lay them out
        // or scroll them; they share the prefab and x/y, and differ only in z (-10 and -11) to
        // give the two lines separate depths.
        m_Graph = NGUITools.AddChild(gameObject.transform.parent.parent.parent.gameObject, graphPrefab);
        Vector3 pos = Vector3.zero;
        pos.x = -93.72f;
        pos.y = -314.22f;
        pos.z = -10.0f;
        m_Graph.transform.localPosition = pos;

        m_Graph2 = NGUITools.AddChild(gameObject.transform.parent.parent.parent.gameObject, graphPrefab);
        pos.z = -11.0f;
        m_Graph2.transform.localPosition = pos;

        // The five graph captions come from the string table by fixed ids.
        gameObject.transform.parent.parent.parent.transform.FindChild("Graph").FindChild("Label_1").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1702);
        gameObject.transform.parent.parent.parent.transform.FindChild("Graph").FindChild("Label_2").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1704);
        gameObject.transform.parent.parent.parent.transform.FindChild("Graph").FindChild("Label_3").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1710);
        gameObject.transform.parent.parent.parent.transform.FindChild("Graph").FindChild("Label_4").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1706);
        gameObject.transform.parent.parent.parent.transform.FindChild("Graph").FindChild("Label_5").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1708);
    }

    public void ResetIndex()
    {
        // Unhighlights the old cell before forgetting its index, then hides both graphs, so
        // InitGraph must already have run.
        if (SelectedIndex != -1)
        {
            ChangeItemSprite(SelectedIndex, false);
        }

        SelectedIndex = -1;

        m_Graph.SetActive(false);
        m_Graph2.SetActive(false);
    }

    public void AddItemList(XmlLoader.GearType type)
    {
        List<XmlLoader.Gears> list = XmlLoader.GetInstance().GetGearListFit(type);

        // Running slot key: raised for each listed gear and stepped back for a level-locked one,
        // so shown gears get consecutive keys 1, 2, 3 with no gaps.
        int iDisableCount = 0;
        foreach (XmlLoader.Gears tempGear in list)
        {
            // Gear that is not for sale is left out of every category except BAG.
            if (false == tempGear.bSellType && XmlLoader.GearType.BAG != type)
                continue; 

            ++iDisableCount;
            // Gear above the player's level is not shown at all unless its own type is BAG; with
            // player level 10 and restrictions 5, 15, 8, the first and third gears get keys 1 and
            // 2.
            if (tempGear.iRestrictLevel > CollectionMng.GetInstance().GetPlayerLevel() &&
                tempGear.nType != XmlLoader.GearType.BAG)
            {
                iDisableCount--;
            }
            else
            {
                AddItem(tempGear, iDisableCount);
            }
        }

        // 보따리는 디즈에블 영역 초기화
        if (type == XmlLoader.GearType.BAG)
        {
            // After the owned bags come open empty slots up to GetBagMax, then locked ones up to a
            // fixed total of 50; with bag max 30 and 12 listed bags, keys 13 to 30 become cells
            // named 50000 and keys 31 to 50 cells named 50001.
            int nConMax = XmlLoader.GetInstance().GetBagMax() - list.Count;
            int nAddMax = 50 - XmlLoader.GetInstance().GetBagMax();
            for (int i = 0; i < nConMax; ++i)
            {
                ++iDisableCount;
                AddItemEmpty(50000, iDisableCount);
                
            }

            for (int i = 0; i < nAddMax; ++i)
            {
                ++iDisableCount;
                AddItemEmpty(50001, iDisableCount);
            }
        }

        // Removes cells left over from a longer previous list: with 50 stored cells and 8 used,
        // keys 9 through 50 are destroyed. The pre-increment turns the last used key into the
        // first key removed.
        int nMonValue = m_gridList.Count;
        if(nMonValue > iDisableCount)
        {
            int nRemainIdx = nMonValue - iDisableCount;
            ++iDisableCount;
            for (int i = 0; i < nRemainIdx; ++i)
            {
                Destroy(m_gridList[iDisableCount + i]);
                m_gridList.Remove(iDisableCount + i);
            }
                
        }
    }

    /// <summary>
    /// Toggles only the gear-specific children of a cell; callers handle Label_Empty, Sprite_Lock
    /// and Sprite_Back themselves.
    /// </summary>
    public void ShowItem(GameObject prefab, bool bShow)
    {
        prefab.transform.FindChild("Label_CurLevel").gameObject.SetActive(bShow);
        prefab.transform.FindChild("Label_Gold").gameObject.SetActive(bShow);
        prefab.transform.FindChild("Label_Gold_s").gameObject.SetActive(bShow);
        prefab.transform.FindChild("Label_Name").gameObject.SetActive(bShow);
        prefab.transform.FindChild("Label_Level").gameObject.SetActive(bShow);
        prefab.transform.FindChild("Label_Level_s").gameObject.SetActive(bShow);
        prefab.transform.FindChild("Sprite_Gear").gameObject.SetActive(bShow);

    }

    /// <summary>
    /// Turns slot countKey into a placeholder, reusing any cell already at that key. Its name
    /// becomes type so that OnSelectItem can recognise it; 50000 hides the lock sprite, every other
    /// type shows it.
    /// </summary>
    public void AddItemEmpty(int type, int countKey)
    {
        GameObject newItem = null;
        if (m_gridList.ContainsKey(countKey))
        {
            newItem = m_gridList[countKey];
        }
        else
        {
            newItem = NGUITools.AddChild(gameObject, Item);
            m_gridList.Add(countKey, newItem);
        }

        newItem.name = type.ToString();
        ShowItem(newItem, false);
        // The caption carries the slot key, so placeholder numbers follow their position in the
        // grid.
        newItem.transform.FindChild("Label_Empty").GetComponent<UILabel>().text = StringMng.GetInstance().SumString("SLOT ", countKey);
        newItem.transform.FindChild("Label_Empty").gameObject.SetActive(true);

        if (type == 50000)
        {
            newItem.transform.FindChild("Sprite_Lock").gameObject.SetActive(false);
        }
        else
        {
            newItem.transform.FindChild("Sprite_Lock").gameObject.SetActive(true);
        }

        // Placeholders never show the enchant tag and always get the unselected background,
        // clearing any highlight left on a reused cell.
        newItem.transform.GetComponent<StoreItem>().m_Label_Enchant.SetActive(false);
        newItem.transform.FindChild("Sprite_Back").GetComponent<UISprite>().spriteName = UiString.ItemBackNomal;

    }

    /// <summary>
    /// Fills slot countKey with one gear and creates a cell only when the key is new. A reused cell
    /// may have been hidden by AddItemEmpty, so its gear children are shown again. Its name becomes
    /// gear.index, which ChangeItemSprite and OnSelectItem later use to find it.
    /// </summary>
    public void AddItem(XmlLoader.Gears gear, int countKey)
    {
        GameObject newItem = null;
        if (m_gridList.ContainsKey(countKey))
        {
            newItem = m_gridList[countKey];
            ShowItem(newItem, true);
        }
        else
        {
            newItem = NGUITools.AddChild(gameObject, Item);
            m_gridList.Add(countKey, newItem);
        }

        newItem.name = gear.index.ToString();

        // Summon-type gear, and bags flagged bCallType, show no current level.
        if (gear.nType == XmlLoader.GearType.CALL || (gear.nType == XmlLoader.GearType.BAG && gear.bCallType))
        {
            newItem.transform.FindChild("Label_CurLevel").GetComponentInChildren<UILabel>().text = string.Empty;
        }
        else
        {
            newItem.transform.FindChild("Label_CurLevel").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().Get(1042, new string[1] { gear.iLevel.ToString() });
        }

        newItem.transform.FindChild("Label_Level").GetComponentInChildren<UILabel>().text = gear.GetTypeString();

        // Gear not for sale can reach here only through a BAG list, and shows a dash instead of a
        // price.
        if (false == gear.bSellType)
        {
            newItem.transform.FindChild("Label_Gold").GetComponentInChildren<UILabel>().text = "-";
        }
        else
        {
            newItem.transform.FindChild("Label_Gold").GetComponentInChildren<UILabel>().text = Util.GetInstance().GetNumberFormat(gear.nPrice);
        }

        newItem.transform.FindChild("Label_Gold_s").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().Get(1329);
        newItem.transform.FindChild("Label_Name").GetComponentInChildren<UILabel>().text = gear.strName;
        newItem.transform.FindChild("Label_Level_s").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().Get(1328);
        newItem.transform.FindChild("Sprite_Gear").GetComponentInChildren<UISprite>().spriteName = gear.strImage;

        // Bags are never locked; other gear is locked when its restriction is above the player's
        // level.
        if (gear.nType == XmlLoader.GearType.BAG)
        {
            newItem.transform.FindChild("Sprite_Lock").gameObject.SetActive(false);
        }
        else if (gear.iRestrictLevel > CollectionMng.GetInstance().GetPlayerLevel())
        {
            newItem.transform.FindChild("Sprite_Lock").gameObject.SetActive(true);
        }
        else
        {
            newItem.transform.FindChild("Sprite_Lock").gameObject.SetActive(false);
        }
        
        
        // Resizes the sprite to fit its new image, then hides the empty-slot caption and resets
        // the background, undoing any placeholder state or highlight the reused cell had.
        newItem.transform.FindChild("Sprite_Gear").GetComponentInChildren<UISprite>().MakePixelPerfect();
        newItem.transform.FindChild("Label_Empty").gameObject.SetActive(false);
        newItem.transform.FindChild("Sprite_Back").GetComponent<UISprite>().spriteName = UiString.ItemBackNomal;

        // Only gear flagged bStrongType shows the enchant tag.
        if (gear.bStrongType)
        {
            newItem.GetComponent<StoreItem>().m_Label_Enchant.SetActive(true);
            newItem.GetComponent<StoreItem>().m_Label_Enchant.GetComponent<UILabel>().text = StringMng.GetInstance().Get(1383);
        }
        else
        {
            newItem.GetComponent<StoreItem>().m_Label_Enchant.SetActive(false);
        }
    }

    /// <summary>
    /// Finds the grid child named nIndex, so the index must match a name set by AddItem. Switches
    /// that child's background between the selected and normal sprite and returns the gear data for
    /// the index.
    /// </summary>
    XmlLoader.Gears ChangeItemSprite(int nIndex, bool bSelect)
    {
        XmlLoader.Gears gear = XmlLoader.GetInstance().GetGear(nIndex);
        Transform pTrans = grid.transform.FindChild(nIndex.ToString());
        if (bSelect)
        {
            pTrans.transform.FindChild("Sprite_Back").GetComponentInChildren<UISprite>().spriteName = UiString.ItemBackSelect;
        }
        else
        {
            pTrans.transform.FindChild("Sprite_Back").GetComponentInChildren<UISprite>().spriteName = UiString.ItemBackNomal;
        }
    
        return gear;
    }

    /// <summary>
    /// Shows both graphs for the gear id: the green line is built from iStartLevel and the red one
    /// from iEndLevel with their own numeric arguments; the label shows the gear's maximum level.
    /// </summary>
    void SetGraph(XmlLoader.Gears gear)
    {
        m_Graph.SetActive(true);
        m_Graph.GetComponent<GraphLineDraw>().InitDataForGear(170,
            gear.id, gear.iStartLevel, 0.005f, Color.green, false);

        m_Graph2.SetActive(true);
        m_Graph2.GetComponent<GraphLineDraw>().InitDataForGear(170,
            gear.id, gear.iEndLevel, 0.008f, Color.red, true);

        m_MaxLevel.text = StringMng.GetInstance().SumString("Lv", 
            XmlLoader.GetInstance().GetMaxLevel(gear.id));
    }

    /// <summary>
    /// Name in yellow brackets, default and advanced text on their own lines, skill text in orange,
    /// using NGUI's inline [rrggbb]...[-] colour tags.
    /// </summary>
    void ChangeExplaneLabel(XmlLoader.Gears gear)
    {        
        label.text = StringMng.GetInstance().SumString(
            "[ffff00][ ",gear.strName," ][-]", "\n",
            gear.strDefault, "\n",
            gear.strAdvance, "\n[ffaf00]",
            gear.strSkilll);  // Color: http://www.w3schools.com/tags/ref_colorpicker.asp
    }

    /// <summary>
    /// strName is the clicked cell's name. Placeholder names stop early: 50000 shows a message box
    /// and 50001 opens the expansion dialog. Otherwise, reselecting the current cell does nothing
    /// unless bIsNew is set, and -1 is ignored.
    /// </summary>
    public void OnSelectItem(string strName, bool bIsNew)
    {
        int nIndex = int.Parse(strName);
        if (nIndex == 50000)
        {
            MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1232));
            return;
        }
        else if (nIndex == 50001)
        {
            m_UpPanel.Open();
            return;
        }

        if ((nIndex == SelectedIndex && false == bIsNew) || nIndex == -1)
            return;

        // The new cell is highlighted first, and ChangeBeforeSelectedItem then unhighlights the
        // old one and records the new index; with bIsNew that step is skipped, so SelectedIndex
        // and the old highlight stay as they were.
        XmlLoader.Gears gear = ChangeItemSprite(nIndex, true);
        ChangeExplaneLabel(gear);
        SetGraph(gear);
        if (!bIsNew)
        {
            ChangeBeforeSelectedItem(nIndex);
        }

        // The buy button follows the affordability and level check for this gear.
        GearShopUI.ChangeBuyBtn(GetState(gear));
    }

    private void GoResource()
    {
        UIMng.GetInstance().HideStorePanel();
        UIMng.GetInstance().ShowResourceUp();
    }

    /// <summary>
    /// Gold is checked before level, so a gear costing 800 with 500 gold on hand reports DIS_MONEY
    /// even if the level is also too low; bags ignore the level restriction.
    /// </summary>
    GearShopUI.BUYSTATE GetState(XmlLoader.Gears gear)
    {
        if (CollectionMng.GetInstance().GetGold() < gear.nPrice)
            return GearShopUI.BUYSTATE.DIS_MONEY;
        else if (CollectionMng.GetInstance().GetPlayerLevel() < gear.iRestrictLevel)
        {
            if(gear.nType == XmlLoader.GearType.BAG)
                return GearShopUI.BUYSTATE.ENABLE;
            
            return GearShopUI.BUYSTATE.DIS_LEVEL;
        }
        
        return GearShopUI.BUYSTATE.ENABLE;
    }

    void ChangeBeforeSelectedItem(int nowIndex)
    {
        if (SelectedIndex != -1)
        {
            ChangeItemSprite(SelectedIndex, false);
        }

        SelectedIndex = nowIndex;
    }

    /// <summary>
    /// Drops the selection and graphs, then scrolls the drag panel back to its start.
    /// </summary>
    public void ClearItem()
    {
        ResetIndex();
        dragPanel.ResetPosition();
    }

    public void Reposition()
    {
        // UIGrid lays the children out again on its next update, which picks up cells that were
        // added or removed.
        grid.repositionNow = true;
    }

    /// <summary>
    /// These read SelectedIndex as it stands; with no selection they pass -1.
    /// </summary>
    public int GetGearID()
    {
        return XmlLoader.GetInstance().GetGearID(SelectedIndex);
    }

    public int GetGearLevel()
    {
        return XmlLoader.GetInstance().GetGearLevel(SelectedIndex);
    }

    public string GetSelectedGearLevel()
    {
        return XmlLoader.GetInstance().GetGear(SelectedIndex).iRestrictLevel.ToString();
    }

    /// <summary>
    /// Receivers for the expansion dialog's buttons, which SetInit points at this GameObject; each
    /// one forwards to ExtendBagPanel.
    /// </summary>
    void GearBagChange()
    {
        m_UpPanel.Change();
    }

    void GearBagOK()
    {
        m_UpPanel.Extend(); // 확장
    }

    void GearBagCancle()
    {
        m_UpPanel.Cancle(); // 취소
    }

    // 아이템 창고 확장 관련 UI
    private class ExtendBagPanel
    {
        /// <summary>
        /// obj is the dialog root; parent is the GameObject that receives the button messages.
        /// </summary>
        private GameObject obj;
        private GameObject parent;
        
        private GameObject gold;
        private GameObject cp;
        private GameObject count;

        /// <summary>
        /// Chosen currency, where false means gold and true means crystal; Open does not reset it,
        /// so the last choice persists.
        /// </summary>
        private bool        bCristal = false;
        XmlLoader.GearBagCost cost = new XmlLoader.GearBagCost();

        /// <summary>
        /// Must run once before Open: it wires the OK, Cancel and Change buttons to parent, sets
        /// their texts, caches the cost widgets and leaves the dialog hidden.
        /// </summary>
        public void SetInit(GameObject _obj, GameObject _parent)
        {
            obj = _obj;
            parent = _parent;

            Transform trans = obj.transform.FindChild("Panel");
            trans.FindChild("Button-OK").GetComponent<UIButtonMessage>().target = parent;
            trans.FindChild("Button-OK").FindChild("Label_OK").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1000); // OK

            trans.FindChild("Button-CANCEL").GetComponent<UIButtonMessage>().target = parent;
            trans.FindChild("Button-CANCEL").FindChild("Label_NO").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1001);

            trans.FindChild("Button-Change").FindChild("Background").GetComponent<UIButtonMessage>().target = parent;
            trans.FindChild("Button-Change").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1669); // 변경하기

            trans.FindChild("MessageLabel").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1233);  // 창고를 확장하시겠습니까?           

            cp = trans.FindChild("Description").FindChild("CrystalBg").gameObject;
            gold = trans.FindChild("Description").FindChild("GoldBg").gameObject;
            count = trans.FindChild("Description").FindChild("Label").gameObject;

            obj.SetActive(false);
        }

        public void Open()
        {
            obj.SetActive(true);
            // The cost is fetched on every open, so the dialog shows whatever XmlLoader holds at
            // that moment.
            cost = XmlLoader.GetInstance().GetOpenCost();
            SetCost();
        }

        public void Change()
        {
            bCristal = !bCristal;
            SetCost();
        }

        public void Cancle()
        {
            obj.SetActive(false);
        }

        /// <summary>
        /// Shows only the chosen currency's icon and formats its price from the cached cost.
        /// </summary>
        void SetCost()
        {
            if(true == bCristal)
            {
                gold.SetActive(false);
                cp.SetActive(true);
                count.GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(cost.cristal);
            }
            else
            {
                gold.SetActive(true);
                cp.SetActive(false);
                count.GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(cost.gold);
            }
        }

        /// <summary>
        /// Checks only the chosen currency's balance; on a shortfall it shows a message and leaves
        /// the dialog open. Otherwise it sends the request with bCristal and closes. Nothing is
        /// deducted here, and the SC_OPEM_GSLOT reply is awaited.
        /// </summary>
        public void Extend()
        {
            if(true == bCristal)
            {
                if (cost.cristal > CollectionMng.GetInstance().GetCP())
                {
                    MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1174));
                    return;
                }
            }
            else
            {
                if (cost.gold > CollectionMng.GetInstance().GetGold())
                {
                    MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1029));
                    return;
                }
            }

            CS_OPEM_GSLOT packet = new CS_OPEM_GSLOT(bCristal, string.Empty);
            ConnectMng.GetInstance().SendPacket(packet, new string[] { "SC_OPEM_GSLOT" });
            obj.SetActive(false);
        }
    }
}
