/*
 * Runs the hero evolution screen. SetData loads the evolvable heroes from HeroMng, sorts them and
 * fills a scrolling grid of cards keyed by hero handle. Clicking a card once selects it and shows
 * its skill. Clicking the same card again, or a preselected handle on the next LateUpdate, moves
 * it into the left slot, then the right slot, and each move rebuilds the grid with only heroes of
 * the slotted hero's grade. The left slot holds the evolution cost, which OnEvolution checks along
 * with both slots before sending the evolution packet and hiding the screen.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class HeroEvolutionUI : MonoBehaviour
{
    public GameObject HeroPrefab;
    public GameObject GraphPrefab;

    /// <summary>
    /// One grid entry: the hero record and the card instance created for it, so ClearGridList can
    /// destroy the card and selection can find it by handle.
    /// </summary>
    class GridData
    {
        public HeroMng.HeroTable data;
        public GameObject obj;
    }

    /// <summary>
    /// One of the two evolution slots. Only the instance with m_bLeft set tracks and shows the
    /// evolution cost; the right slot only shows a card and label.
    /// </summary>
    class SelectedCard
    {
        public GameObject m_obj;

        public GameObject m_Back;
        public Vector3 m_pos;
        public Transform m_Label;
        public GameObject m_Cost;
        public GameObject m_CostCp;
        public GameObject m_CostRes;
        /// <summary>
        /// Static, so the crystal-or-resources choice is shared by both slot instances and kept
        /// across openings of the screen until ChangeRes flips it again.
        /// </summary>
        private static bool m_bUseCp = false;
        public bool m_bLeft;
        private HeroMng.EvolutionCost m_CostData;

        /// <summary>
        /// -1 means the slot is empty; Occupy and the evolution packet both rely on this value.
        /// </summary>
        public int m_handle = -1;
        public string m_strHeroName;
        public bool UseCristal()
        {
            return m_bUseCp;
        }
        public int GetCp()
        {
            return m_CostData.Cristal;
        }
        public int GetFood()
        {
            return m_CostData.Food;
        }
        public int GetGold()
        {
            return m_CostData.Gold;
        }
        /// <summary>
        /// Returns the slot to empty: shows the background sprite again, clears the label, destroys
        /// the card and sets the handle back to -1. Only the left slot hides its cost panels.
        /// </summary>
        public void ReSet()
        {
            m_Back.GetComponent<UISprite>().alpha = 1.0f;
            m_Label.GetComponent<UILabel>().text = string.Empty;

            NGUITools.Destroy(m_obj);
            m_obj = null;
            m_handle = -1;
            if (m_bLeft == true)
            {
                m_CostCp.SetActive(false);
                m_CostRes.SetActive(false);
            }
        }
        public bool Occupy()
        {
            return m_handle != -1;
        }
        /// <summary>
        /// Fills the slot with a newly created card. Alpha 0 hides the empty-slot background behind
        /// the card, and the label reads "Lv", the skill level, a line break, then the skill name.
        /// For the left slot the cost is looked up by the hero's grade and shown at once.
        /// </summary>
        public void SetData(GameObject _obj, int _handle, HeroMng.HeroTable hero)
        {
            m_obj = _obj;
            m_handle = _handle;
            m_obj.GetComponent<HeroCard>().Init(CARD_TYPE.NORMAL);
            HeroMng.GetInstance().SetHeroSlot(m_obj.transform, hero);
            m_obj.transform.localPosition = m_pos;
            m_Back.GetComponent<UISprite>().alpha = 0;
            m_strHeroName = hero.m_HeroXML.strHeroName;
            m_Label.GetComponent<UILabel>().text = StringMng.GetInstance().SumString("Lv", hero.m_HeroXML.iSklv, "\n", SkillTable.GetInstance().GetSkillNameForCard(hero.iSkillID));
            if (m_bLeft)
            {
                m_CostData = HeroMng.GetInstance().GetEvolutionCost(hero.m_HeroXML.Hero_Grade.ToString());
                SetCostData();
            }
        }
        /// <summary>
        /// Does nothing while the slot is empty; otherwise flips the shared static flag and redraws
        /// the cost panel for the new currency.
        /// </summary>
        public void ChangeRes()
        {
            if (Occupy())
            {
                m_bUseCp = !m_bUseCp;
                SetCostData();
            }
        }
        /// <summary>
        /// Shows exactly one of the two cost panels: the crystal panel with its crystal amount, or
        /// the gold-and-food panel with both amounts, each formatted by Util.
        /// </summary>
        private void SetCostData()
        {
            if (m_bUseCp)
            {
                m_CostCp.SetActive(true);
                m_CostRes.SetActive(false);
                m_CostCp.transform.FindChild("Label_CP").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_CostData.Cristal);
            }
            else
            {
                m_CostRes.SetActive(true);
                m_CostCp.SetActive(false);
                m_CostRes.transform.FindChild("Label_Gold").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_CostData.Gold);
                m_CostRes.transform.FindChild("Label_Food").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_CostData.Food);
            }
        }
        /// <summary>
        /// In crystal mode only the crystal cost is compared with the held CP. Otherwise both gold
        /// and food must be covered, so a gold cost of 1000 with 800 held fails even if food is
        /// plentiful.
        /// </summary>
        public bool ResEnough()
        {
            if (m_bUseCp)
            {
                return m_CostData.Cristal <= CollectionMng.GetInstance().GetCP();
            }
            else
            {
                return !(m_CostData.Gold > CollectionMng.GetInstance().GetGold()) && !(m_CostData.Food > CollectionMng.GetInstance().GetFood());
            }
        }
    };

    GameObject m_Grid, m_Scroll;
    Transform m_Label, m_LabelDesc;

    SelectedCard m_LeftData = new SelectedCard();
    SelectedCard m_RightData = new SelectedCard();

    /// <summary>
    /// Full evolvable list from the last SetData call; filtering for the right slot always starts
    /// from this list, never from the trimmed grid.
    /// </summary>
    List<HeroMng.HeroTable> m_Datalist = new List<HeroMng.HeroTable>();
    int m_SelectedHandle = -1;
    /// <summary>
    /// NONE means no hero slotted, LEFT means only the left slot is filled, and DUAL means both
    /// slots are filled.
    /// </summary>
    enum STATE { NONE, LEFT, DUAL };
    STATE m_state;

    /// <summary>
    /// Cards currently in the grid, keyed by hero handle; each rebuild replaces its contents, and a
    /// handle not in it cannot be slotted.
    /// </summary>
    Dictionary<int, GridData> m_GridList = new Dictionary<int, GridData>();

    GameObject m_SpriteSelect, m_ItemName, m_ItemPurchase, m_ItemUse;
    const int USE_ITEM_ID = 50025;
    bool m_bUseItem;

    GameObject m_ResultPanel, m_LabelQuestion, m_ResultHero, m_LabelSkill;

    Vector3 m_vResult;

    void Awake()
    {
    }

    /// <summary>
    /// Static, like m_floor, so OnClose still knows which screen to return to after a later SetData
    /// call passes KEEP.
    /// </summary>
    static HeroMng.CALLTYPE m_callType;
    /// <summary>
    /// Looks up every child widget by its hierarchy path, points the slot and button messages at
    /// this object, fills the static texts from StringMng and starts with both cost panels, the
    /// result skill label, the description label and the selection sprite hidden. The item row
    /// shows a purchase button when none of the item are held, otherwise the item name with its
    /// count and an off-state toggle.
    /// </summary>
    public void InitControl()
    {
        m_ResultPanel = transform.FindChild("Panel_Hero").FindChild("BackResult").gameObject;
        m_LabelQuestion = transform.FindChild("Panel_Hero").FindChild("Label_Question").gameObject;
        m_vResult = transform.FindChild("Panel_Hero").FindChild("HeroResult").localPosition;
        m_LabelSkill = transform.FindChild("Panel_Hero").FindChild("Label_Result").gameObject;
        m_LabelSkill.SetActive(false);

        m_LeftData.m_Back = transform.FindChild("Panel_Hero").FindChild("BackLeft").gameObject;
        m_LeftData.m_Back.GetComponent<UIButtonMessage>().target = gameObject;
        m_LeftData.m_pos = transform.FindChild("Panel_Hero").FindChild("HeroLeft").transform.localPosition;
        m_LeftData.m_Label = transform.FindChild("Panel_Hero").FindChild("Label_Left");
        m_LeftData.m_Label.GetComponent<UILabel>().text = string.Empty;
        m_LeftData.m_Cost = transform.FindChild("Panel_Hero").FindChild("Panel_Cost").gameObject;
        m_LeftData.m_CostCp = m_LeftData.m_Cost.transform.FindChild("Cristal").gameObject;
        m_LeftData.m_CostRes = m_LeftData.m_Cost.transform.FindChild("GoldFood").gameObject;
        m_LeftData.m_CostCp.SetActive(false);
        m_LeftData.m_CostRes.SetActive(false);
        m_LeftData.m_bLeft = true;

        m_RightData.m_Back = transform.FindChild("Panel_Hero").FindChild("BackRight").gameObject;
        m_RightData.m_Back.GetComponent<UIButtonMessage>().target = gameObject;
        m_RightData.m_pos = transform.FindChild("Panel_Hero").FindChild("HeroRight").transform.localPosition;
        m_RightData.m_Label = transform.FindChild("Panel_Hero").FindChild("Label_Right");
        m_RightData.m_Label.GetComponent<UILabel>().text = string.Empty;

        transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;
        transform.FindChild("Button_Evolution").GetComponent<UIButtonMessage>().target = gameObject;
        transform.FindChild("Button_Change").GetComponent<UIButtonMessage>().target = gameObject;
        transform.FindChild("Button_Help").GetComponent<UIButtonMessage>().target = gameObject;

        transform.FindChild("Button_Evolution").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1370);
        transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1368);
        transform.FindChild("Panel_Hero").FindChild("Label_LeftTitle").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1118);
        transform.FindChild("Panel_Hero").FindChild("Label_RightTitle").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1119);
        transform.FindChild("Button_Change").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1669);

        m_LabelDesc = transform.FindChild("Label_Descript");
        m_LabelDesc.GetComponent<UILabel>().text = StringMng.GetInstance().Get(1832, 5.ToString());
        m_LabelDesc.gameObject.SetActive(false);

        m_Grid = transform.FindChild("PanelItems").FindChild("Grid").gameObject;
        m_Scroll = transform.FindChild("Scroll Bar").gameObject;
        m_SpriteSelect = transform.FindChild("SpriteSelect").gameObject;
        m_SpriteSelect.SetActive(false);
        m_Label = transform.FindChild("Panel_Skill").FindChild("Label_Skill");

        m_ItemName = transform.FindChild("Label_ItemName").gameObject;
        m_ItemPurchase = transform.FindChild("Button_PurchaseItem").gameObject;
        m_ItemUse = transform.FindChild("Button_ItemUse").gameObject;
        m_bUseItem = false;

        m_ItemPurchase.GetComponent<UIButtonMessage>().target = gameObject;
        m_ItemUse.GetComponent<UIButtonMessage>().target = gameObject;
        if (ShopTable.GetInstance().GetItemCount(USE_ITEM_ID) <= 0)
        {
            m_ItemPurchase.SetActive(true);
            m_ItemUse.SetActive(false);
            m_ItemName.SetActive(false);
            m_ItemPurchase.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1717);
        }
        else
        {
            m_ItemPurchase.SetActive(false);
            m_ItemUse.SetActive(true);
            m_ItemName.SetActive(true);
            m_ItemName.GetComponent<UILabel>().text = ShopTable.GetInstance().GetItemName(USE_ITEM_ID) + " (" + ShopTable.GetInstance().GetItemCount(USE_ITEM_ID) + ")";
            m_ItemUse.transform.FindChild("Background").GetComponent<UISlicedSprite>().spriteName = UiString.OnOff_0;
        }
    }

    /// <summary>
    /// Reopens the screen matching the stored call type (INFO or FLOOR, the latter with the stored
    /// floor) before hiding this one; any other type just hides it.
    /// </summary>
    public void OnClose()
    {
        if (m_callType == HeroMng.CALLTYPE.INFO)
        {
            UIMng.GetInstance().ShowHerosInfo();
        }
        else if (m_callType == HeroMng.CALLTYPE.FLOOR)
        {
            UIMng.GetInstance().ShowHeroFloorBatch(m_floor);
        }
        UIMng.GetInstance().HideEvolutionHero();

    }

    /// <summary>
    /// Requires both slots filled and enough of the chosen currency, showing a message and stopping
    /// otherwise.
    /// </summary>
    public void OnEvolution()
    {
        if (m_LeftData.Occupy() == false || m_RightData.Occupy() == false)
        {
            MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1830));
            return;
        }

        if (m_LeftData.ResEnough() == false)
        {
            MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1373));
            return;
        }

        // The item ID is sent only when the toggle is on; 0 otherwise.
        int UseItem = 0;
        if (m_bUseItem == true)
        {
            UseItem = USE_ITEM_ID;
        }

        // Crystal mode sends the crystal cost with zero gold and food; resource mode sends gold
        // and food with zero crystals. The packet waits for either SC_EVOLUTION or
        // SC_EVOLUTION_FAIL, but the screen is hidden right away without waiting for either.
        if (m_LeftData.UseCristal() == true)
        {
            CS_EVOLUTION csPacket = new CS_EVOLUTION(m_LeftData.m_handle, m_RightData.m_handle, UseItem, 0, 0, m_LeftData.GetCp(), string.Empty);
            ConnectMng.GetInstance().SendPacket(csPacket, new string[2] { "SC_EVOLUTION", "SC_EVOLUTION_FAIL" });
        }
        else
        {
            CS_EVOLUTION csPacket = new CS_EVOLUTION(m_LeftData.m_handle, m_RightData.m_handle, UseItem, m_LeftData.GetGold(), m_LeftData.GetFood(), 0, string.Empty);
            ConnectMng.GetInstance().SendPacket(csPacket, new string[2] { "SC_EVOLUTION", "SC_EVOLUTION_FAIL" });
        }


        UIMng.GetInstance().HideEvolutionHero();
        
    }

    void SetResChange()
    {
        m_LeftData.ChangeRes();
    }

    void GoResource()
    {
        UIMng.GetInstance().ShowResourceUp(ResourceUp.CallType.HERO_EVO);
        UIMng.GetInstance().HideEvolutionHero();
    }
    static Floor m_floor = null;
    /// <summary>
    /// Stores the floor in a static field before the normal setup, so OnClose can return to that
    /// floor batch.
    /// </summary>
    public void SetData(HeroMng.CALLTYPE type, int heroHandle, Floor floor)
    {
        m_floor = floor;
        SetData(type, heroHandle);
    }
    /// <summary>
    /// Builds the list first, then marks the handle for preselection; the slotting itself happens
    /// in the next LateUpdate, not inside this call.
    /// </summary>
    public void SetData(HeroMng.CALLTYPE type, int heroHandle)
    {
        SetData(type);

        m_SelectedHandle = heroHandle;
        bSelect = true;
    }

    bool bSelect = false;
    /// <summary>
    /// Consumes the one-shot flag set by SetData, treating the stored handle as if it had been
    /// double-clicked.
    /// </summary>
    public void LateUpdate()
    {
        if (bSelect == true)
        {
            DoubleClickSelect(m_SelectedHandle);
            bSelect = false;
        }
    }
    /// <summary>
    /// KEEP leaves the stored call type unchanged; any other type replaces it.
    /// </summary>
    public void SetData(HeroMng.CALLTYPE type)
    {
        if (type != HeroMng.CALLTYPE.KEEP)
            m_callType = type;

        m_Datalist = HeroMng.GetInstance().GetEvolutionAbleList();

        SortEvolution();

        SetList(m_Datalist);
    }

    /// <summary>
    /// Sorts by sortGrade first, then by evolution ID, by weighting the grade by 100000. For
    /// example, grade 1 with ID 300 gives 100300 and grade 2 with ID 5 gives 200005, so the grade-1
    /// hero comes first; this ordering holds while evolution IDs stay below 100000.
    /// </summary>
    void SortEvolution()
    {
        m_Datalist.Sort((n1, n2) => (n1.m_HeroXML.iEvolutionID + 100000.0 * n1.sortGrade).CompareTo(n2.m_HeroXML.iEvolutionID + 100000.0 * n2.sortGrade));
    }

    /// <summary>
    /// Rebuilds the grid from scratch. A handle that appears twice in the list would make the
    /// dictionary Add throw. The description label shows only when the left slot is filled, the
    /// right slot is empty and no matching partner remains. Selection is cleared after every
    /// rebuild.
    /// </summary>
    void SetList(List<HeroMng.HeroTable> list)
    {
        ClearGridList();

        foreach (HeroMng.HeroTable data in list)
        {
            GridData temp = new GridData();
            temp.obj = NGUITools.AddChild(m_Grid.gameObject, HeroPrefab);
            temp.obj.name = data.iHandle.ToString();
            temp.obj.GetComponent<HeroCard>().Init(CARD_TYPE.EVOLUTION);
            HeroMng.GetInstance().SetHeroSlot(temp.obj.transform, data);
            temp.data = data;

            m_GridList.Add(data.iHandle, temp);
        }
        if (m_RightData.m_obj != null)
        {
            m_LabelDesc.gameObject.SetActive(false);
        }
        else if (list.Count == 0 && m_LeftData.m_obj != null && m_RightData.m_obj == null)
        {
            m_LabelDesc.gameObject.SetActive(true);
        }
        else
        {
            m_LabelDesc.gameObject.SetActive(false);
        }
        // Asks the UIGrid to lay out the new cards and scrolls back to the start.
        m_Grid.GetComponent<UIGrid>().repositionNow = true;
        m_Scroll.GetComponent<UIScrollBar>().scrollValue = 0;

        SetSelectData(-1);


    }

    /// <summary>
    /// The selection sprite is moved back under this object before the cards are destroyed, because
    /// it may be parented to one of them and would otherwise be destroyed with it.
    /// </summary>
    void ClearGridList()
    {
        m_SpriteSelect.SetActive(false);
        m_SpriteSelect.transform.parent = transform;
        foreach (KeyValuePair<int, GridData> data in m_GridList)
        {
            NGUITools.Destroy(data.Value.obj);
        }
        m_GridList.Clear();


        Util.GetInstance().Optimization();
    }

    /// <summary>
    /// A click on a card other than the current selection only selects it; slotting needs a second
    /// click on the same card.
    /// </summary>
    public void OnSelectSlot(int iHandle)
    {
        // 같은 아이템 선택
        if (m_SelectedHandle == iHandle)
        {
            DoubleClickSelect(iHandle);
        }
        else
        {
            SetSelectData(iHandle);
        }
    }

    /// <summary>
    /// With no hero slotted the hero goes left; afterwards it always goes right, replacing any hero
    /// already in the right slot.
    /// </summary>
    void DoubleClickSelect(int iHandle)
    {
        if (m_state == STATE.NONE)
        {
            AddLeft(iHandle);
        }
        else if (m_state == STATE.LEFT)
        {
            AddRight(iHandle);
        }
        else if (m_state == STATE.DUAL)
        {
            AddRight(iHandle);
        }
        SetSelectData(-1);
    }

    public void TutorialSelect()
    {
        AddRight(17179996);
        SetSelectData(-1);
    }


    /// <summary>
    /// -1 clears the selection and shows the default hint text. Any other handle shows the hero's
    /// skill level, name and description in colour-tagged text and attaches the selection sprite to
    /// that hero's card at local z -50. The handle must be present in m_GridList.
    /// </summary>
    void SetSelectData(int iHandle)
    {
        m_SelectedHandle = iHandle;
        if (iHandle == -1)
        {
            m_SpriteSelect.SetActive(false);
            m_SpriteSelect.transform.parent = transform;

            m_Label.GetComponent<UILabel>().text = StringMng.GetInstance().Get(1831);
        }
        else
        {
            HeroMng.HeroTable data = HeroMng.GetInstance().GetHeroInfoHandle(iHandle);
            m_Label.GetComponent<UILabel>().text = StringMng.GetInstance().SumString("[00ff00]Lv", data.m_HeroXML.iSklv, "[-]   ", "[ffffff]", SkillTable.GetInstance().GetSkillName(data.iSkillID) , "\n[ffff00]", SkillTable.GetInstance().GetSkillDesc(data.iSkillID));
            m_SpriteSelect.SetActive(false);
            m_SpriteSelect.transform.parent = m_GridList[iHandle].obj.transform;
            Vector3 pos = Vector3.zero;
            pos.z = -50;
            m_SpriteSelect.transform.localPosition = pos;
            m_SpriteSelect.SetActive(true);
        }
    }

    List<HeroMng.HeroTable> m_Templist = new List<HeroMng.HeroTable>();
    /// <summary>
    /// Keeps only grid heroes of the same grade as the left hero, excluding the left hero itself.
    /// The filter reads m_GridList before SetList clears it, so this order must be kept.
    /// </summary>
    void SetRightAbleList(int iHandle)
    {
        if (m_GridList.ContainsKey(iHandle) == false)
            return;

        HeroMng.HeroTable heroleft = HeroMng.GetInstance().GetHeroInfoHandle(iHandle);
        if (heroleft == null)
        {
            Debug.LogError("HeroEvoutionUI.SetRightAbleList hero NULL iHandle = "+iHandle);
            return;
        }
        m_Templist.Clear();

        foreach (KeyValuePair<int, GridData> data in m_GridList)
        {
            if (data.Value.data.m_HeroXML.Hero_Grade == heroleft.m_HeroXML.Hero_Grade && data.Value.data.iHandle != iHandle)
                m_Templist.Add(data.Value.data);
        }

        SetList(m_Templist);
    }
    /// <summary>
    /// Ignored when the left slot is already filled. Otherwise it slots the hero, narrows the grid
    /// to possible partners and refreshes the result preview.
    /// </summary>
    void AddLeft(int iHandle)
    {
        if (m_LeftData.Occupy() == true)
            return;

        m_LeftData.SetData(NGUITools.AddChild(gameObject, HeroPrefab), iHandle, m_GridList[iHandle].data);
        SetRightAbleList(iHandle);
        m_state = STATE.LEFT;
        SetResultHero();


    }

    /// <summary>
    /// Replaces any current right hero, then lists the same-grade heroes from the full list,
    /// excluding both slotted handles. The handle must still be in the grid for the lookup to
    /// succeed.
    /// </summary>
    void AddRight(int iHandle)
    {
        HeroMng.HeroTable heroAdd = HeroMng.GetInstance().GetHeroInfoHandle(iHandle);

        if (heroAdd == null)
            return;

        m_RightData.ReSet();
        m_RightData.SetData(NGUITools.AddChild(gameObject, HeroPrefab), iHandle, m_GridList[iHandle].data);

        m_Templist.Clear();
        foreach (HeroMng.HeroTable data in m_Datalist)
        {
            if (data.m_HeroXML.Hero_Grade == heroAdd.m_HeroXML.Hero_Grade && data.iHandle != m_LeftData.m_handle && data.iHandle != m_RightData.m_handle)
                m_Templist.Add(data);
        }

        SetList(m_Templist);
        m_state = STATE.DUAL;
    }

    /// <summary>
    /// Linear search of the full list; returns -1 when the handle is not present.
    /// </summary>
    int GetEvolutionID(int iHandle)
    {
        foreach (HeroMng.HeroTable data in m_Datalist)
        {
            if (data.iHandle == iHandle)
                return data.m_HeroXML.iEvolutionID;
        }

        return -1;
    }

    /// <summary>
    /// Empties both slots and returns to the full, unfiltered list. Does nothing when the left slot
    /// is already empty.
    /// </summary>
    void RemoveDual()
    {
        if (m_LeftData.Occupy() == false)
            return;

        m_LeftData.ReSet();
        m_RightData.ReSet();

        SetList(m_Datalist);
        m_state = STATE.NONE;
        SetResultHero();

    }

    /// <summary>
    /// Empties only the right slot and lists the left hero's same-grade partners again, returning
    /// the state to LEFT.
    /// </summary>
    void RemoveRight()
    {
        if (m_RightData.Occupy() == false)
            return;

        m_RightData.ReSet();

        HeroMng.HeroTable heroleft = HeroMng.GetInstance().GetHeroInfoHandle(m_LeftData.m_handle);
        if (heroleft == null)
            return;

        m_Templist.Clear();
        foreach (HeroMng.HeroTable data in m_Datalist)
        {
            if (data.m_HeroXML.Hero_Grade == heroleft.m_HeroXML.Hero_Grade && data.iHandle != m_LeftData.m_handle)
                m_Templist.Add(data);
        }

        SetList(m_Templist);
        m_state = STATE.LEFT;

    }

    /// <summary>
    /// With the item on and a left hero slotted, hides the placeholder and shows a predicted card
    /// from GetGuessHero, using the left hero's evolution ID and level and labelled with the left
    /// hero's skill name. In every other case it restores the question placeholder and destroys any
    /// preview card.
    /// </summary>
    void SetResultHero()
    {
        if (m_bUseItem == true && m_LeftData.Occupy() == true)
        {
            m_ResultPanel.SetActive(false);
            m_LabelSkill.SetActive(true);

            m_ResultHero = NGUITools.AddChild(gameObject, HeroPrefab);
            m_ResultHero.GetComponent<HeroCard>().Init(CARD_TYPE.NORMAL);
            HeroMng.HeroTable leftHero = HeroMng.GetInstance().GetHeroInfoHandle(m_LeftData.m_handle);
            string strSkill = SkillTable.GetInstance().GetSkillNameForCard(leftHero.iSkillID);

            HeroMng.HeroTable hero = HeroMng.GetInstance().GetGuessHero(leftHero.m_HeroXML.iEvolutionID, leftHero.iLV, 0);
            m_LabelSkill.GetComponent<UILabel>().text = StringMng.GetInstance().SumString("Lv", hero.m_HeroXML.iSklv, "\n", strSkill);
            HeroMng.GetInstance().SetHeroSlot(m_ResultHero.transform, hero);

            m_ResultHero.transform.localPosition = m_vResult;
            m_LabelQuestion.SetActive(false);
        }
        else
        {
            m_ResultPanel.SetActive(true);
            m_LabelSkill.SetActive(false);
            if (m_ResultHero)
            {
                NGUITools.Destroy(m_ResultHero);
                m_ResultHero = null;
            }
            m_LabelQuestion.SetActive(true);
        }
    }
    /// <summary>
    /// Flips the toggle and its on/off sprite, then refreshes the preview so it appears or
    /// disappears at once.
    /// </summary>
    void OnUseItem()
    {
        if (m_bUseItem == false)
        {
            m_bUseItem = true;
            m_ItemUse.transform.FindChild("Background").GetComponent<UISlicedSprite>().spriteName = UiString.OnOff_1;
        }
        else if(m_bUseItem == true)
        {
            m_bUseItem = false;
            m_ItemUse.transform.FindChild("Background").GetComponent<UISlicedSprite>().spriteName = UiString.OnOff_0;
        }

        SetResultHero();
    }
    void OnPurchaseItem()
    {
        UIMng.GetInstance().ShowMiniShop(USE_ITEM_ID, MiniItemShopUI.CALL_TYPE.HEROEVOLUTION);
    }

    /// <summary>
    /// Redraws the item row with the same rules as the end of InitControl, using the current item
    /// count.
    /// </summary>
    public void EvolutionItemCount()
    {
        if (ShopTable.GetInstance().GetItemCount(USE_ITEM_ID) <= 0)
        {
            m_ItemPurchase.SetActive(true);
            m_ItemUse.SetActive(false);
            m_ItemName.SetActive(false);
            m_ItemPurchase.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1717);
        }
        else
        {
            m_ItemPurchase.SetActive(false);
            m_ItemUse.SetActive(true);
            m_ItemName.SetActive(true);
            m_ItemName.GetComponent<UILabel>().text = ShopTable.GetInstance().GetItemName(USE_ITEM_ID) + " (" + ShopTable.GetInstance().GetItemCount(USE_ITEM_ID) + ")";
            m_ItemUse.transform.FindChild("Background").GetComponent<UISlicedSprite>().spriteName = UiString.OnOff_0;
        }
    }
    void ShowHelp()
    {
        UIMng.GetInstance().ShowHeroEvolutionHelp();
    }
}
