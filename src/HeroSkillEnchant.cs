/*
 * Runs a skill-enchant panel in which one hero's skill is evolved by consuming another hero that
 * shares the same evolution target, optionally with an item that raises the success rate.
 * InitControl must run first to cache the child widgets; SetHeroInfo then sets the base hero and
 * fills a draggable grid of eligible source heroes, and a grid pick goes through OnSelectSlot and
 * SelectSlot to become the source. The item toggle, the chosen source and the cost type (resources
 * or crystal) feed SetSuccesRate and SetCostLabel, and OnCombine checks them and the player's
 * holdings before sending a CS_STRONG_SKILL request. UpdateHeroSkill rebuilds the panel, and
 * OnClose or GoBeforeUI clear and hide it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HeroSkillEnchant : MonoBehaviour
{
    /// <summary>
    /// One item id serves three places: the mini-shop purchase, the owned-count check in
    /// SkillItemCount, and the item field of the skill-up packet when the toggle is on.
    /// </summary>
    const int USE_ITEM_ID = 50030;
    /// <summary>
    /// Added to the source's rate when the item toggle is on, and also the upper bound of the
    /// lowest rate band in SetSuccesRate.
    /// </summary>
    const int ITEM_UP_RATE = 10;
    public enum COST_TYPE
    {
        NONE,
        RES,
        CRISTAL
    }

    /// <summary>
    /// The hero whose skill evolves; most methods dereference it, so it must be set by SetHeroInfo
    /// before they run, and ClearSlot resets it to null.
    /// </summary>
    HeroMng.HeroTable m_BaseHeroTable = null;
    /// <summary>
    /// Handle of the hero consumed by the enchant; -1 means none is chosen, which makes
    /// SetSuccesRate show "-" and OnCombine refuse.
    /// </summary>
    int m_SourceHandle = -1;
    HeroMng.HeroTable m_SourceHeroTable = null;
    /// <summary>
    /// Holds a grid pick between OnSelectSlot and SelectSlot, so a confirmation box can finish the
    /// selection later.
    /// </summary>
    int m_TempHandle = -1;

    /// <summary>
    /// Static, so the floor and call type are shared by every instance and outlive a close;
    /// GoBeforeUI reads both to decide where to return.
    /// </summary>
    public static Floor m_Floor = null;
    public static HeroMng.CALLTYPE m_callType = HeroMng.CALLTYPE.INFO;

    bool m_bUseItem = false;
    COST_TYPE m_CostType = COST_TYPE.RES;
    /// <summary>
    /// Refilled by each SetCostLabel call, and SendSkillUp checks and sends these figures, so the
    /// sent cost is the one from the last label refresh.
    /// </summary>
    HeroMng.SkillEvolutionCost m_cost = new HeroMng.SkillEvolutionCost( );

    private GameObject  m_MessageLabel = null;
    private GameObject m_BaseCard = null;
    private GameObject m_SourceCard = null;

    /// <summary>
    /// Eligible source heroes in the same order as the grid items, since SetGridData indexes this
    /// list with the grid index.
    /// </summary>
    List < HeroMng.HeroTable > m_SlotList = new List < HeroMng.HeroTable >( );

    private GameObject m_ItemPurchase = null;
    private GameObject m_ItemUse = null;
    private GameObject m_ItemLabel = null;
    private GameObject m_SuccseRate = null;

    private GameObject m_ChangeResource = null;
    private GameObject m_FoodGold = null;
    private GameObject m_Crystal = null;

    private GameObject m_OK = null;
    private GameObject m_Cancle = null;

    private GameObject m_PanelSkill = null;
    private UIDraggablePanel2 m_DragScript = null;

    void Awake( )
    {
    }

    public void InitControl( )
    {
        // Every widget below is found by a fixed child path; a renamed child makes FindChild
        // return null and the following access fails.
        m_MessageLabel = transform.FindChild("GridPanel").FindChild("Label_Message").gameObject;
        m_BaseCard = transform.FindChild("BaseHeroPanel").FindChild("HeroCard").gameObject;
        m_BaseCard.SetActive( false );
        m_SourceCard = transform.FindChild("SourceHeroPanel").FindChild("HeroCard").gameObject;
        m_SourceCard.SetActive(false);
        m_SuccseRate = transform.FindChild("RatePanel").FindChild("Label_Rate").gameObject;

        m_FoodGold = transform.FindChild("ResourcePanel").FindChild("GoldFood").gameObject;
        m_Crystal = transform.FindChild("ResourcePanel").FindChild("Crystal").gameObject;
        m_Crystal.SetActive( false );

        m_OK = transform.FindChild("BackPanel").FindChild("Button_OK").gameObject;
        m_Cancle = transform.FindChild("BackPanel").FindChild("Button_Cancle").gameObject;

        m_PanelSkill = transform.FindChild("SkillNamePanel").gameObject;
		
		m_DragScript = transform.FindChild( "GridPanel" ).FindChild( "PanelItems" ).GetComponent < UIDraggablePanel2 >( );
        m_ItemPurchase = transform.FindChild( "ItemPanel" ).FindChild( "PurchasePanel" ).FindChild( "Button_Purchase" ).gameObject;
        m_ItemLabel = transform.FindChild( "ItemPanel" ).FindChild( "UsePanel" ).FindChild( "Label" ).gameObject;
        m_ItemUse = transform.FindChild( "ItemPanel" ).FindChild( "UsePanel" ).FindChild( "Button_Use" ).gameObject;
        // Must follow the three item widget lookups above, because it toggles and writes to them.
        SkillItemCount( );

        transform.FindChild("BackPanel").FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1673);
        transform.FindChild("GridPanel").FindChild("Label_Message").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1776);
        transform.FindChild("SourceHeroPanel").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1119);
        transform.FindChild("BaseHeroPanel").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1118);
        m_OK.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1121);
        m_Cancle.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1122);
        transform.FindChild("RatePanel").FindChild("Label_Name").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1824);

        // Routing each button's message target to this object lets clicks reach the handler
        // methods here, such as OnPurchaseItem, OnUseItem, OnChangeResource and OnCombine.
        m_ItemPurchase.GetComponent<UIButtonMessage>().target = gameObject;
        m_ItemUse.GetComponent<UIButtonMessage>().target = gameObject;
        m_OK.GetComponent<UIButtonMessage>().target = gameObject;
        m_Cancle.GetComponent<UIButtonMessage>().target = gameObject;
        transform.FindChild("BackPanel").FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;

        m_ChangeResource = transform.FindChild("ResourcePanel").FindChild("Button_Change").gameObject;
        m_ChangeResource.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1669);
        m_ChangeResource.GetComponent<UIButtonMessage>().target = gameObject;

        // Each panel setup starts in resource mode; the crystal widget was hidden above to match.
        m_CostType = COST_TYPE.RES;
        SetSuccesRate( );
    }

    void SetSkillLabel()
    {
        m_PanelSkill.SetActive(true);
        m_PanelSkill.transform.FindChild("Label_Before").GetComponent<UILabel>().text = SkillTable.GetInstance ().GetSkillName(m_BaseHeroTable.iSkillID);
        m_PanelSkill.transform.FindChild("Label_After").GetComponent<UILabel>().text = SkillTable.GetInstance().GetSkillName(m_BaseHeroTable.GetSkillEolutionID());
        SetCostLabel();
    }

    public void UpdateHeroSkill()
    {
        // An evolution id of 0 means the base skill has no further evolution, so the panel closes
        // instead of rebuilding.
        if (SkillTable.GetInstance().GetEvolutionID(m_BaseHeroTable.iSkillID) == 0)
        {
            OnClose();
            return;
        }

        // AddSlotList only appends, so the list and grid are cleared first to avoid duplicate
        // entries.
        m_SlotList.Clear();
        m_DragScript.RemoveAll();
        AddSlotList();
        SkillItemCount();
        SetCostLabel();
        // The item toggle and its sprite are both reset here so the on/off picture matches the
        // flag after a rebuild.
        m_bUseItem = false;
        m_ItemUse.transform.FindChild("Background").GetComponent<UISlicedSprite>().spriteName = UiString.OnOff_0;
        SetSuccesRate();
    }

    public void SetHeroInfo(int index, HeroMng.CALLTYPE cType)
    {
        // KEEP leaves the stored static call type as it was, so returning from a nested screen
        // still goes back to the first caller.
        if (cType != HeroMng.CALLTYPE.KEEP)
            m_callType = cType;
        HeroMng.HeroTable tmpheroinfo = HeroMng.GetInstance().GetHeroInfo(index);
        if (tmpheroinfo != null)
        {
            m_BaseHeroTable = tmpheroinfo;
            m_BaseCard.SetActive(true);
			m_BaseCard.GetComponent<HeroCard>().SetCardData(m_BaseHeroTable, CARD_TYPE.NORMAL, StringMng.GetInstance().SumString(new object[] { "[00ff70]Lv", m_BaseHeroTable.m_HeroXML.iSklv, "\n",
                                                                                                                                   SkillTable.GetInstance().GetSkillNameForCard(m_BaseHeroTable.iSkillID) }));
            m_BaseCard.transform.FindChild("Using").gameObject.SetActive(true);
        }
        else
        {
            Debug.LogError(" Hero Handle Not Found : " + index);
        }
        // SkillLevel
        SetSkillLabel();
        AddSlotList();
    }

    /// <summary>
    /// The overload that also records the floor, which GoBeforeUI needs for the FLOOR and DETAIL
    /// return paths.
    /// </summary>
    public void SetHeroInfo(int index, HeroMng.CALLTYPE cType, Floor floor)
    {
        m_Floor = floor;
        SetHeroInfo(index, cType);
    }

    void AddSlotList()
    {
        List < HeroMng.HeroTable > tmp_Herolist = new List < HeroMng.HeroTable >( );
        tmp_Herolist = HeroMng.GetInstance().GetHeroList();

        foreach (HeroMng.HeroTable heroinfo in tmp_Herolist)
        {
            // A hero qualifies only if it evolves into the same skill as the base, is placed on no
            // floor and in no attack slot (both -1), is not the base itself, and is neither rented
            // nor the main hero.
            if (heroinfo.GetSkillEolutionID( ) == m_BaseHeroTable.GetSkillEolutionID( ) &&
                    ( heroinfo.iFloorNum == -1 && heroinfo.iAtkslot == -1 ) &&
                    heroinfo.iHandle != m_BaseHeroTable.iHandle && heroinfo.bRent == false && heroinfo.bMainHero == false)
            {
                m_SlotList.Add(heroinfo);
            }
        }
        SetMessageLabel();
        // The grid is given the count plus SetGridData as a per-item callback, so the cards are
        // filled on demand from m_SlotList by index.
        m_DragScript.Init(m_SlotList.Count, SetGridData );
    }

    void SetMessageLabel()
    {
        // The message label is shown only when no source hero qualifies.
        if (m_SlotList.Count == 0)
        {
            m_MessageLabel.SetActive(true);
            return;
        }
        m_MessageLabel.SetActive(false);
    }

    void SetGridData(UIListItem item, int index)
    {
		item.Target.GetComponent<HeroCard>().SetSkillFunc("OnSelectAtSkillPanel", StringMng.GetInstance().SumString(new object[] { "[00ff70]Lv", m_SlotList[index].m_HeroXML.iSklv, "\n",
                                                                                                                                   SkillTable.GetInstance().GetSkillNameForCard(m_SlotList[index].iSkillID) }), m_SlotList[index], CARD_TYPE.BUTTON);
        // The highlight follows m_SourceHandle, so after a new pick RefreshItem has to rerun this
        // callback to move it.
        if (m_SlotList[index].iHandle == m_SourceHandle)
            item.Target.transform.FindChild("Sprite_Selected").gameObject.SetActive(true);
        else
            item.Target.transform.FindChild("Sprite_Selected").gameObject.SetActive(false);
    }

    public void GoBeforeUI()
    {
        // Any call type other than these three just closes without opening another screen.
        if (m_callType == HeroMng.CALLTYPE.INFO)
            UIMng.GetInstance().ShowHerosInfo();
        else if (m_callType == HeroMng.CALLTYPE.FLOOR)
            UIMng.GetInstance().ShowHeroFloorBatch(m_Floor);
        else if (m_callType == HeroMng.CALLTYPE.DETAIL)
            UIMng.GetInstance().ShowHeroDescription(HeroMng.GetInstance().GetIndex(m_BaseHeroTable.iHandle), m_Floor);
        OnClose();
    }

    void OnClose()
    {
        ClearSlot();
        UIMng.GetInstance().HideHeroSkillUp();
    }

    /// <summary>
    /// Resets the base and source state and destroys both card objects; it does not reset
    /// m_SourceHeroTable or m_TempHandle.
    /// </summary>
    void ClearSlot()
    {
        m_SourceHandle = -1;
        m_BaseHeroTable = null;
        if (m_BaseCard != null)
            Destroy(m_BaseCard);

        if (m_SourceCard != null)
            Destroy(m_SourceCard);

        m_SlotList.Clear();
        m_DragScript.RemoveAll();
    }

    void OnPurchaseItem()
    {
        UIMng.GetInstance().ShowMiniShop(USE_ITEM_ID, MiniItemShopUI.CALL_TYPE.SKILLENCHANT);
    }

    void OnChangeResource()
    {
        // NONE and CRISTAL both lead to RES, so repeated presses alternate between resources and
        // crystal.
        switch (m_CostType)
        {
            case COST_TYPE.NONE:
                m_CostType = COST_TYPE.RES;
                break;
            case COST_TYPE.RES:
                m_CostType = COST_TYPE.CRISTAL;
                break;
            case COST_TYPE.CRISTAL:
                m_CostType = COST_TYPE.RES;
                break;
        }
        SetCostLabel();
    }

    void SetCostLabel()
    {
        // The cost depends only on the base hero's grade, read fresh on each call.
        m_cost = HeroMng.GetInstance().GetSkillUpCost(m_BaseHeroTable.m_HeroXML.Hero_Grade);
        if (m_CostType == COST_TYPE.RES)
        {
            m_Crystal.SetActive(false);
            m_FoodGold.SetActive(true);
            m_FoodGold.transform.FindChild("Label_Gold").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_cost.goldCost);
            m_FoodGold.transform.FindChild("Label_Food").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_cost.foodCost);
        }
        else if (m_CostType == COST_TYPE.CRISTAL)
        {
            m_Crystal.SetActive(true);
            m_FoodGold.SetActive(false);
            m_Crystal.transform.FindChild("Label_Crystal").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_cost.cristalCost);
        }
        else
        {
            Debug.LogError("HeroSkillUp.SetLabel_Skill m_costType Error");
        }
    }

    void OnUseItem()
    {
        // Flips the item flag and swaps the button sprite between OnOff_1 (on) and OnOff_0 (off),
        // then recomputes the shown rate.
        bool cOn = true, cOff = false;
        bool bUseCheck = m_bUseItem;
        if (bUseCheck == cOff)
        {
            m_bUseItem = cOn;
            m_ItemUse.transform.FindChild("Background").GetComponent<UISlicedSprite>().spriteName = UiString.OnOff_1;
        }
        else if ( bUseCheck == cOn)
        {
            m_bUseItem = cOff;
            m_ItemUse.transform.FindChild("Background").GetComponent<UISlicedSprite>().spriteName = UiString.OnOff_0;
        }
        SetSuccesRate();   
    }

    void SetSuccesRate()
    {
        if (m_SourceHandle == -1)
        {
            m_SuccseRate.GetComponent<UILabel>().text =
				StringMng.GetInstance().SumString(new object[]{HeroMng.GetInstance().GetGradeColor(HeroMng.HERO_GRADE.N), "-"});
        }
        else
        {
            // Only a band label is shown, not the number; e.g. a source rate of 15 with the item
            // gives 25, which falls in the 21–30 band and shows the SR color with string 1827.
            int cRate = m_SourceHeroTable.GetSkillUpRate(m_BaseHeroTable.iSkillID);
            if (m_bUseItem == true) cRate += ITEM_UP_RATE;
            string strRate;
            // Bands: up to 10, 11–20, 21–30, 31–40 and above 40, each paired with a grade color
            // from N up to UR.
            if (cRate <= ITEM_UP_RATE) strRate = StringMng.GetInstance().SumString(new object[] { HeroMng.GetInstance().GetGradeColor(HeroMng.HERO_GRADE.N), StringMng.GetInstance().Get(1825) });
            else if (cRate <= 20) strRate = StringMng.GetInstance().SumString(new object[] { HeroMng.GetInstance().GetGradeColor(HeroMng.HERO_GRADE.R), StringMng.GetInstance().Get(1826) });
            else if (cRate <= 30) strRate = StringMng.GetInstance().SumString(new object[] { HeroMng.GetInstance().GetGradeColor(HeroMng.HERO_GRADE.SR), StringMng.GetInstance().Get(1827) });
            else if (cRate <= 40) strRate = StringMng.GetInstance().SumString(new object[] { HeroMng.GetInstance().GetGradeColor(HeroMng.HERO_GRADE.HSR), StringMng.GetInstance().Get(1828) });
            else strRate = StringMng.GetInstance().SumString(new object[] { HeroMng.GetInstance().GetGradeColor(HeroMng.HERO_GRADE.UR), StringMng.GetInstance().Get(1829) });

            m_SuccseRate.GetComponent<UILabel>().text = strRate;
        }
    }

	public void OnSelectSlot( int handle )
	{
		// The pick becomes the source only in SelectSlot, so a rejected or declined pick leaves the
		// earlier source in place.
		HeroMng.HeroTable heroTable = HeroMng.GetInstance().GetHeroInfoHandle( handle );
		
		if( heroTable == null )
			return;
		
		bool bfind = false;
		// Only handles that are currently listed in the grid are accepted; any other handle is
		// ignored silently.
		for( int i = 0; i < m_SlotList.Count; i++ )
		{
			if( m_SlotList[ i ].iHandle == handle )
			{
				bfind = true;
			}
		}
		
		if( bfind == false )
		{
			return;
		}
		
		if( heroTable.bMainHero )
		{
			SceneMng.GetInstance( ).ShowMessageBox( StringMng.GetInstance( ).Get( 1283 ) );
			
			return;
		}
		
		// A hero with a positive limit value is not taken at once; the yes/no box calls SelectSlot
		// on this object only if the player confirms, and SelectSlot reads m_TempHandle.
		m_TempHandle = handle;
		if( heroTable.iLimit > 0 )
		{
			SceneMng.GetInstance( ).ShowMessageBoxYesNo( gameObject, "SelectSlot", string.Empty, StringMng.GetInstance( ).Get( 1731 ) );
			return;
		}
		
		SelectSlot( );
	}
	
    void SelectSlot()
    {
        // Commits the pending pick from m_TempHandle and reloads its table so the rate uses the
        // new source.
        m_SourceHandle = m_TempHandle;
        m_SourceHeroTable = HeroMng.GetInstance().GetHeroInfoHandle(m_SourceHandle);
        m_SourceCard.SetActive(true);
        m_SourceCard.GetComponent<HeroCard>().SetCardData(m_SourceHeroTable, CARD_TYPE.NORMAL, StringMng.GetInstance().SumString(new object[] { "[00ff70]Lv", m_SourceHeroTable.m_HeroXML.iSklv, "\n",
                                                                                                                                   SkillTable.GetInstance().GetSkillNameForCard(m_SourceHeroTable.iSkillID) }));
        m_SourceCard.transform.FindChild("Using").gameObject.SetActive(true);
        SetSuccesRate();
        // Redraws the grid so the selected sprite moves to the new source.
        m_DragScript.RefreshItem();
    }

    public void OnCombine()
    {
        if (m_SourceHandle == -1 || m_BaseHeroTable == null)
        {
			SceneMng.GetInstance( ).ShowMessageBox( StringMng.GetInstance( ).Get( 1127 ) );
            return;
        }

        SendSkillUp();
    }
    void SendSkillUp()
    {
        // Item id 0 means no item is used in the request.
        int itemId = 0;
        if (m_bUseItem == true)
            itemId = USE_ITEM_ID;

        if (m_BaseHeroTable.IsMaxSkill())
        {
			SceneMng.GetInstance( ).ShowMessageBox( StringMng.GetInstance( ).Get( 1129 ) );
            return;
        }

        if (m_CostType == COST_TYPE.CRISTAL)
        {
            // Crystal mode compares only the crystal cost against the player's CP and sends zero
            // gold and food.
            if (m_cost.cristalCost > CollectionMng.GetInstance().GetCP())
            {
                MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1174));
                return;
            }

            CS_STRONG_SKILL csPacket = new CS_STRONG_SKILL(m_BaseHeroTable.iHandle, m_SourceHandle, 0, 0, m_cost.cristalCost, itemId, string.Empty);
            // The request is sent with SC_STRONG_SKILL as the expected reply; nothing in this
            // method changes local state afterward.
            ConnectMng.GetInstance().SendPacket(csPacket, new string[] { "SC_STRONG_SKILL" });
        }
        else if (m_CostType == COST_TYPE.RES)
        {
            // Resource mode needs both food and gold to be covered; either shortage stops the
            // request, and zero crystal is sent.
            if (m_cost.foodCost > CollectionMng.GetInstance().GetFood() || m_cost.goldCost > CollectionMng.GetInstance().GetGold())
            {
				MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1677));
                return;
            }
            CS_STRONG_SKILL csPacket = new CS_STRONG_SKILL(m_BaseHeroTable.iHandle, m_SourceHandle, m_cost.goldCost, m_cost.foodCost, 0, itemId , string.Empty);
            ConnectMng.GetInstance().SendPacket(csPacket, new string[] { "SC_STRONG_SKILL" });
        }
    }

    public void SkillItemCount()
    {
        // With none owned, the purchase button replaces the use button and label.
        if (ShopTable.GetInstance().GetItemCount(USE_ITEM_ID) <= 0)
        {
            m_ItemPurchase.SetActive(true);
            m_ItemUse.SetActive(false);
            m_ItemLabel.SetActive(false);
            m_ItemPurchase.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1716);
        }
        else
        {
            m_ItemPurchase.SetActive(false);
            m_ItemUse.SetActive(true);
            m_ItemLabel.SetActive(true);
            m_ItemLabel.GetComponent<UILabel>().text = ShopTable.GetInstance().GetItemName(USE_ITEM_ID) + " (" + ShopTable.GetInstance().GetItemCount(USE_ITEM_ID) + ")";
            // Clears the use flag only in the owned branch and leaves the button sprite alone, so
            // callers such as UpdateHeroSkill reset the sprite themselves.
            m_bUseItem = false;
        }
    }
}
