/*
 * Runs the hero enchant panel: the player has a base hero and picks one material, either another
 * hero of the same grade or an enchant card item, and the panel sends an enchant request with a
 * gold and food or crystal cost. InitControls must run first, because it caches the child objects
 * and creates the card displays that every later method uses. SetHeroInfo then finds the base hero
 * and calls UpdateHeroEnchant, which redraws the base card, the before and after stat graphs, the
 * material grid, the cost and the success band. Clicks on slots reach OnSelectSlot, which stores
 * the pick in m_SourceHandle and highlights it. OnCombine checks that a selection exists, and
 * SendEnchant checks funds and sends one of two packet types.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hero enchant.
/// </summary>
public class HeroEnchant : MonoBehaviour
{
	/// <summary>
	/// Grid slots by key: a hero handle for each hero slot, plus ENCHANT_ITEM for the card slot;
	/// SetSelectedBack finds the highlight's parent here.
	/// </summary>
	private Dictionary<int, Transform> m_SlotList = new Dictionary<int, Transform>();
	/// <summary>
	/// Target x for the scrolling grid; SetGridStartPos moves the panel by the gap between this
	/// value and the panel's current x.
	/// </summary>
	private Vector3 m_vStart = new Vector3(-230, 0, 0);

	public GameObject m_HeroSlotPrefab;
	public GameObject m_HeroSlotBase;
	public GameObject m_HeroGraph;
	public GameObject m_EnchantCard;
	
	public float m_radius;
	public float m_lineWidth;

	/// <summary>
	/// m_BaseHero shows the base hero; m_SourceHero and m_SourceCard share one spot, and
	/// SetSourceHeroShow shows at most one of them.
	/// </summary>
	private Transform m_BaseHero;
	private Transform m_SourceHero;
	private Transform m_SourceCard;
	private Transform m_grid;
	private Transform m_LabelMessage;

	private Transform m_BackSource;
	private Transform m_BackBase;
	/// <summary>
	/// Highlight sprite that is moved under the selected slot and moved back under this panel
	/// before any slot is destroyed.
	/// </summary>
	private Transform m_SelectedSprite;

	private GameObject m_Graph;
	private GameObject m_GraphBone;

	private Transform m_GoldFood;
	private Transform m_Cristal;

	/// <summary>
	/// Set by SetBaseHeroHandle and cleared to null by ClearSlot; most refresh methods read it
	/// without a null check.
	/// </summary>
	private HeroMng.HeroTable m_BaseHeroTable = null;

	public enum CombineType
	{
		NONE,
		LEVEL,
		SKILL,
		GROW,
		ENCHANT,
	}
	/// <summary>
	/// SetSkillName shows the material's skill label only when this is LEVEL.
	/// </summary>
	private CombineType m_CombineType = CombineType.ENCHANT;
	
	/// <summary>
	/// -1 means no material is picked; otherwise a hero handle or ENCHANT_ITEM, and SendEnchant
	/// uses it to choose the packet type.
	/// </summary>
	private int m_SourceHandle = -1;

	/// <summary>
	/// Static, so HidePanel can still return to the opening screen, and a later SetHeroInfo with
	/// KEEP reuses the last call type and floor.
	/// </summary>
	private static HeroMng.CALLTYPE m_callType;
	private static Floor m_floor = null;

	/// <summary>
	/// USE_ITEM_ID is the optional booster sent with the request; ENCHANT_ITEM is the card material
	/// and also serves as its slot key and source handle.
	/// </summary>
	private const int USE_ITEM_ID = 50027;
	private const int ENCHANT_ITEM = 50033;
	public enum COST_TYPE
	{
		NONE,
		RES,
		CRISTAL,
	}
	/// <summary>
	/// Replaced by SetCostLabel on each refresh and may become null there, which SetSuccesRate and
	/// OnCombine test for.
	/// </summary>
	private HeroMng.EnchantCost m_cost = new HeroMng.EnchantCost();

	/// <summary>
	/// Points added to m_cost.rate while the booster is switched on.
	/// </summary>
	private const int ITEM_RATE = 10;
	private bool m_bUseItem = false;


	/// <summary>
	/// Static, so the chosen currency stays the same when the panel is opened again; SetResChange
	/// switches it.
	/// </summary>
	private static COST_TYPE m_costType = COST_TYPE.RES;
	private GameObject m_ItemButton = null;
	private GameObject m_ItemPurchaseButton = null;
	private GameObject m_BuyEnchant = null;
	private GameObject m_ItemName = null;


	/// <summary>
	/// Card count cached by SetEnchantCard on each grid rebuild and shown on the card slot and the
	/// card display.
	/// </summary>
	private int	m_EnchantCardCount = 0;

	/// <summary>
	/// Handle from the last OnSelectSlot, kept so that SelectSlot can read it when it runs later as
	/// the confirm dialog's callback.
	/// </summary>
	private int tempHandle;
	/// <summary>
	/// color1 draws the current stats graph and color2 draws the predicted one.
	/// </summary>
	private Color color1 = new Color(0f, 1f, 0.117f);
	private Color color2 = new Color(1f, 0f, 0f);

	private void Awake()
	{
		// The scale tween is added once here; SetHeroInfo resets it each time the panel is shown.
		UIMng.AddTweenScale(this.gameObject, 0.2f);
	}

	/// <summary>
	/// Sends button messages to this object, caches child objects, and creates three displays under
	/// HeroCardRoot: the base card, the source hero card and a copy of the enchant card.
	/// </summary>
	public void InitControls()
	{
		transform.FindChild("Button_Help").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button-CLOSE").GetComponentInChildren<UIButtonMessage>().target = this.gameObject;
		transform.FindChild("Button-Cancel").GetComponentInChildren<UIButtonMessage>().target = this.gameObject;
		transform.FindChild("Button-Combine").GetComponentInChildren<UIButtonMessage>().target = this.gameObject;
		transform.FindChild("Button-Item").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_ItemPurchase").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button-Info").GetComponent<UIButtonMessage>().target = gameObject;

		transform.FindChild("Button-Info").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1823);

		m_ItemPurchaseButton = transform.FindChild("Button_ItemPurchase").gameObject;
		m_ItemButton = transform.FindChild("Button-Item").gameObject;
		m_ItemName = transform.FindChild("Label_ItemName").gameObject;

		// Must follow the three lookups above, because ItemRecount toggles those objects.
		ItemRecount();

		m_BuyEnchant = transform.FindChild("Button_BuyEnchant").gameObject;
		m_BuyEnchant.GetComponent<UIButtonMessage>().target = this.gameObject;
		m_BuyEnchant.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1781);

		m_BackSource = transform.FindChild("BackSource");
		m_BackBase = transform.FindChild("BackBase");
		// The base background is hidden; it is only used as the position for the base card below.
		m_BackBase.gameObject.SetActive(false);

		m_GraphBone = transform.FindChild("Panel_GraphPrefab").gameObject;
		m_GraphBone.transform.FindChild("Button-CLOSE").GetComponent<UIButtonMessage>().target = this.gameObject;
		m_GraphBone.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1823);

		m_Graph = m_GraphBone.transform.FindChild("Panel_Graph").gameObject;
		m_Graph.transform.FindChild("Label_Before").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1699);
		m_Graph.transform.FindChild("Label_After").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1700);

		GameObject HeroCardRoot = transform.FindChild("HeroCardRoot").gameObject;

		m_BaseHero = NGUITools.AddChild(HeroCardRoot, m_HeroSlotBase).transform;
		m_BaseHero.GetComponent<HeroCard>().Init(CARD_TYPE.NORMAL);
		m_BaseHero.localPosition = m_BackBase.localPosition;

		m_SourceHero = NGUITools.AddChild(HeroCardRoot, m_HeroSlotBase).transform;
		m_SourceHero.GetComponent<HeroCard>().Init(CARD_TYPE.NORMAL);
		m_SourceHero.localPosition = m_BackSource.localPosition;

		m_SourceCard = NGUITools.AddChild(HeroCardRoot, m_EnchantCard).transform;
		// The card copy is only for display, so its collider is turned off to keep it from taking
		// clicks as a grid slot.
		m_SourceCard.FindChild("Back").GetComponent<BoxCollider>().enabled = false;
		m_SourceCard.localPosition = m_BackSource.localPosition;

		m_SelectedSprite = transform.FindChild("SpriteSelect");
		m_SelectedSprite.gameObject.SetActive(false);

		m_GoldFood = transform.FindChild("Resource").FindChild("GoldFood");
		m_Cristal = transform.FindChild("Resource").FindChild("Cristal");

		transform.FindChild("Button-Change").GetComponent<UIButtonMessage>().target = this.gameObject;
		transform.FindChild("Button-Change").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1669);

		m_LabelMessage = transform.FindChild("Label_Message");

		m_grid = transform.FindChild("PanelItems").FindChild("Grid");
		// First scroll of the grid; later refreshes use SetGridStartPos, which takes the panel's
		// current offset into account.
		transform.FindChild("PanelItems").FindChild("Grid").parent.transform.GetComponentInChildren<UIDraggablePanel>().MoveRelative(m_vStart);

		SetStaticLabel();
		// m_SourceHandle is still -1 here, so the rate label shows the dash.
		SetSuccesRate();
	}

	/// <summary>
	/// Switches the booster between the purchase button (count zero or less) and the toggle button,
	/// and turns the booster off in both cases.
	/// </summary>
	private void ItemRecount()
	{
		if(ShopTable.GetInstance().GetItemCount(USE_ITEM_ID) <= 0)
		{
			m_bUseItem = false;

			m_ItemPurchaseButton.SetActive(true);
			m_ItemPurchaseButton.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1716);

			m_ItemButton.SetActive(false);
			m_ItemName.SetActive(false);
		}
		else
		{
			m_bUseItem = false;

			m_ItemPurchaseButton.SetActive(false);
			m_ItemButton.SetActive(true);
			m_ItemName.GetComponent<UILabel>().text = ShopTable.GetInstance().GetItemName(USE_ITEM_ID) + " (" + ShopTable.GetInstance().GetItemCount(USE_ITEM_ID) + ")";
			
			transform.FindChild("Button-Item").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = UiString.OnOff_0;
		}
		
	}

	private void SetStaticLabel()
	{
		transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get( 1672);
		
		transform.FindChild("Label_Base").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1118);
		transform.FindChild("Label_Source").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1119);
		transform.FindChild("RatePanel").FindChild("Label_Name").GetComponent<UILabel>().text = StringMng.GetInstance().Get( 1824);
		transform.FindChild("Label_Message").GetComponent<UILabel>().text = StringMng.GetInstance().Get( 1833);
		
		transform.FindChild("Button-Combine").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get( 1121);
		transform.FindChild("Button-Cancel").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get( 1122);
	}

	public void SetHeroInfo(int index, HeroMng.CALLTYPE type, Floor floor )
	{
		m_floor = floor;
		SetHeroInfo(index, type);
	}

	private void SetEnchantCard()
	{
		// Only the count is read here; AddHeroSlotList adds the card slot only when the count is
		// above zero.
		m_EnchantCardCount	= ShopTable.GetInstance().GetItemCount(ENCHANT_ITEM);

		m_BuyEnchant.SetActive(false);
	}

	private void SetSuccesRate()
	{
		// -1 means no material is selected; then, or with no cost entry, only a dash is shown in place of a chance band.
		if(m_SourceHandle == -1 || m_cost == null)
		{
			transform.FindChild("RatePanel").FindChild("Label_Rate").GetComponent<UILabel>().text = 
				StringMng.GetInstance().SumString( HeroMng.GetInstance().GetGradeColor(HeroMng.HERO_GRADE.N), "-");
		}
		else
		{
			// Worked case: cost rate 20 with the booster on gives 30, which lands in the third
			// band (up to 50) with the SR colour. The bands are up to 10, up to 25, up to 50, up
			// to 75, and above.
			int totalRate = m_cost.rate;
			if(m_bUseItem == true)
				totalRate += ITEM_RATE;

			string sText;
			if(totalRate <= ITEM_RATE)
				sText = StringMng.GetInstance().SumString( HeroMng.GetInstance().GetGradeColor(HeroMng.HERO_GRADE.N), StringMng.GetInstance().Get( 1825));
			else if(totalRate <= 25)
				sText = StringMng.GetInstance().SumString( HeroMng.GetInstance().GetGradeColor(HeroMng.HERO_GRADE.R), StringMng.GetInstance().Get( 1826));
			else if(totalRate <= 50)
				sText = StringMng.GetInstance().SumString( HeroMng.GetInstance().GetGradeColor(HeroMng.HERO_GRADE.SR), StringMng.GetInstance().Get( 1827));
			else if(totalRate <= 75)
				sText = StringMng.GetInstance().SumString( HeroMng.GetInstance().GetGradeColor(HeroMng.HERO_GRADE.HSR), StringMng.GetInstance().Get( 1828));
			else
				sText = StringMng.GetInstance().SumString( HeroMng.GetInstance().GetGradeColor(HeroMng.HERO_GRADE.UR), StringMng.GetInstance().Get( 1829));

			transform.FindChild("RatePanel").FindChild("Label_Rate").GetComponent<UILabel>().text = sText;
		}
	}

	public void UpdateHeroEnchant()
	{
		// A base hero at its limit cannot be enchanted, so the panel shows a message and closes
		// instead of refreshing.
		if(m_BaseHeroTable.IsLimitMax() == true)
		{
			MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1126));
			HidePanel();
			return;
		}

		HeroSet(m_BaseHero, m_BaseHeroTable.iHandle);

		// Each call replaces the two graph children under m_Graph.
		SetHeroGraph();

		// Clears the grid and the selection before rebuilding, because AddHeroSlotList adds to
		// m_SlotList with Add, which throws on a key that is already there.
		ResetList();
		AddHeroSlotList();
		
		// Runs after the rebuild so that SetMessage sees the new slot count.
		SetLabel();
		SetGridStartPos();
		ItemRecount();
		SetSuccesRate();
		// Each refresh closes the stats graph panel; only ShowInfo opens it.
		HideInfo();
	}

	public void SetHeroInfo(int index, HeroMng.CALLTYPE type)
	{
		// declear type;
		if(type != HeroMng.CALLTYPE.KEEP)
			m_callType = type;

		m_CombineType = CombineType.ENCHANT;

		// If no hero is found at this index, the previous base hero stays in place, and
		// UpdateHeroEnchant fails while it is still null.
		SetBaseHeroHandle(index);
		UpdateHeroEnchant();

		UIMng.TweenScaleReset(this.gameObject);
	}

	private void SetHeroGraph()
	{
		// Passing true also finds inactive graphs, so graphs from earlier refreshes are removed
		// before two new ones are added.
		foreach(GraphLineDraw oldGraph in m_Graph.GetComponentsInChildren<GraphLineDraw>(true))
			Destroy(oldGraph.gameObject);
		//set under hero
		GameObject beforeGraph = NGUITools.AddChild(m_Graph, m_HeroGraph);
		Vector3 vPos = Vector3.zero;
		vPos.z = -1f;
		beforeGraph.transform.localPosition = vPos;
		beforeGraph.GetComponent<GraphLineDraw>().InitDataForHero(m_radius, HeroMng.GetInstance().GetHeroInfoHandle(m_BaseHeroTable.iHandle), m_lineWidth, color1, false);
		//set over hero
		GameObject overGraph = NGUITools.AddChild(m_Graph, m_HeroGraph);
		vPos.z = -2;
		overGraph.transform.localPosition = vPos;
		// The predicted graph uses the hero's mover id and level with iLimit + 1, the result of
		// one more enchant.
		overGraph.GetComponent<GraphLineDraw>().InitDataForHero(m_radius, HeroMng.GetInstance().GetGuessHero(m_BaseHeroTable.iMoverId, m_BaseHeroTable.iLV, m_BaseHeroTable.iLimit + 1), m_lineWidth, color2, true);

		string baseStr = "Label_";
		Transform stats_panel = m_GraphBone.transform.FindChild("Panel_Stat");
		// Fills Label_1 to Label_11 with strings 1701 to 1711, so i and the string id move in
		// step.
		for(int i = 1; i < 12 ; i++)
		{
			//Set Key Label
			stats_panel.transform.FindChild(StringMng.GetInstance().SumString(baseStr, i)).GetComponent<UILabel>().text = StringMng.GetInstance().Get(1700 + i);
		}
	}

	private void SetCostLabel()
	{
		// The cost key is the grade text followed by the next limit number, so a hero at iLimit 2
		// is looked up under its grade followed by 3.
		m_cost = HeroMng.GetInstance().GetHeroEnchantCost(StringMng.GetInstance().SumString(m_BaseHeroTable.m_HeroXML.Hero_Grade, m_BaseHeroTable.iLimit + 1));
		if(m_cost == null)
		{
			Debug.LogError("HeroEnchant.SetCostLabel m_cost is NULL ");
			// On a missing cost the old labels stay on screen; OnCombine refuses to send while
			// m_cost is null.
			return;
		}

		if(m_costType == COST_TYPE.RES)
		{
			m_Cristal.gameObject.SetActive(false);
			m_GoldFood.gameObject.SetActive(true);
			
			m_GoldFood.FindChild("Label_Gold").GetComponent<UILabel>().text	= Util.GetInstance().GetNumberFormat(m_cost.gold);
			m_GoldFood.FindChild("Label_Food").GetComponent<UILabel>().text	= Util.GetInstance().GetNumberFormat(m_cost.food);
		}
		else if(m_costType == COST_TYPE.CRISTAL)
		{
			m_Cristal.gameObject.SetActive(true);
			m_GoldFood.gameObject.SetActive(false);
			
			m_Cristal.FindChild("Label_CP").GetComponent<UILabel>().text	= Util.GetInstance().GetNumberFormat(m_cost.cristal);
		}
		else
		{
			Debug.LogError("HeroEnchant.SetCostLabel m_costType Error");
		}
	}

	/// <summary>
	/// Switches between RES and CRISTAL; any other value becomes RES. The labels are then redrawn
	/// in the new currency.
	/// </summary>
	private void SetResChange()
	{
		if(m_costType == COST_TYPE.CRISTAL )
		{
			m_costType = COST_TYPE.RES;
		}
		else if(m_costType == COST_TYPE.RES)
		{
			m_costType = COST_TYPE.CRISTAL;
		}
		else
		{
			m_costType = COST_TYPE.RES;
		}

		SetCostLabel();
	}

	private void SetGridStartPos()
	{
		// Example: a panel at x -100 moves by -130 and lands at the -230 stored in m_vStart.
		float newXPos = m_vStart.x - m_grid.parent.transform.localPosition.x;
		Vector3 vTemp = new Vector3(newXPos ,0f, 0f);
		m_grid.parent.transform.GetComponentInChildren<UIDraggablePanel>().MoveRelative(vTemp);
	}

	private void SetMessage()
	{
		// The empty-grid message appears only when neither a card slot nor any hero slot was
		// added.
		if(m_SlotList.Count == 0)
		{
			m_LabelMessage.gameObject.SetActive(true);
		}
		else
		{
			m_LabelMessage.gameObject.SetActive(false);
		}
	}

	private void SetLabel()
	{
		SetMessage();
		SetCostLabel();
	}

	private void SetBaseHeroHandle(int index)
	{
		// Looks up by list index, unlike the handle lookups elsewhere.
		HeroMng.HeroTable hero = HeroMng.GetInstance().GetHeroInfo(index);
		if(hero != null)
			m_BaseHeroTable = hero;
	}

	void HeroSet(Transform trans, int heroHandle)
	{
		HeroMng.HeroTable hero = HeroMng.GetInstance().GetHeroInfoHandle(heroHandle);
		if(hero == null)
		{
			Debug.LogError("HeroHandle Error at HeroCombine.cs" + heroHandle);
			return;
		}

		HeroMng.GetInstance().SetHeroSlot(trans, hero);
	}

	void SetSourceHeroShow(bool bShow, bool bHero)
	{
		// The empty background shows only while nothing is picked; when a pick is shown, bHero
		// chooses between the hero card and the card copy.
		m_BackSource.gameObject.SetActive(!bShow);
		if(bShow == false)
		{
			m_SourceHero.gameObject.SetActive(bShow);
			m_SourceCard.gameObject.SetActive(bShow);
		}
		else
		{
			m_SourceHero.gameObject.SetActive(bHero);
			m_SourceCard.gameObject.SetActive(!bHero);
		}
	}

	private void ClearSlot()
	{
		ResetList();
		// Runs after ResetList, so the selection and grid are cleared before the base hero is
		// dropped.
		m_BaseHeroTable = null;
	}


	public void ResetList()
	{
		// The highlight is moved back under the panel before the loop, so destroying its slot does
		// not destroy it too.
		m_SourceHandle = -1;
		m_SelectedSprite.parent = transform;
		m_SelectedSprite.gameObject.SetActive(false);

		foreach (Transform t in m_grid)
		{
			Destroy(t.gameObject);
		}

		m_SlotList.Clear();
	}
	
	/// <summary>
	/// Rebuilds the material grid with the card slot first, if any cards are owned, then each
	/// eligible hero, and clears the shown material.
	/// </summary>
	public void AddHeroSlotList()
	{
		SetEnchantCard();
		SetSourceHeroShow(false, false);

		//set Enchant card button
		if(m_EnchantCardCount > 0)
		{
			Transform slot = NGUITools.AddChild(m_grid.gameObject, m_EnchantCard).transform;
			slot.name = ENCHANT_ITEM.ToString();
			slot.FindChild("Count").GetComponent<UILabel>().text = m_EnchantCardCount.ToString();
		
			m_SlotList.Add(ENCHANT_ITEM, slot);
		}

		List<HeroMng.HeroTable> heroList = HeroMng.GetInstance().GetHeroList();
		foreach(HeroMng.HeroTable table in heroList)
		{
			// A hero qualifies only if it has the same grade as the base, is not the base, has
			// iFloorNum and iAtkslot both -1, and is not rented.
			if(table.m_HeroXML.Hero_Grade == m_BaseHeroTable.m_HeroXML.Hero_Grade)
			{
				if(table.iHandle != m_BaseHeroTable.iHandle)
				{
					if(table.iFloorNum == -1)
					{
						if(table.iAtkslot == -1)
						{
							if(table.bRent == false)
							{
								AddHeroList(table);
							}
						}
					}
				}
			}
		}
		// Asks UIGrid to lay out the new children again.
		m_grid.GetComponent<UIGrid>().repositionNow = true;

		SetMessage();
	}

	private void AddHeroList(HeroMng.HeroTable table)
	{
		Transform slot = NGUITools.AddChild(m_grid.gameObject, m_HeroSlotPrefab).transform;
		slot.GetComponent<HeroCard>().Init(CARD_TYPE.BUTTON);
		// The label is green text: "Lv", the skill level, a line break, then the skill name.
		slot.transform.FindChild("Using").GetComponent<UILabel>().text = StringMng.GetInstance().SumString("[00ff70]Lv", table.m_HeroXML.iSklv, "\n",
		                                                                                               SkillTable.GetInstance().GetSkillNameForCard(table.iSkillID));
		SetHeroSlot(slot, table);
		m_SlotList.Add(table.iHandle, slot);
	}

	private void SetHeroSlot( Transform prefab, HeroMng.HeroTable table)
	{
		// Naming the slot by its handle ties the object to its hero; clicks go to the slot itself
		// under the name OnSelectAtHeroEnchant rather than to this panel.
		prefab.name = table.iHandle.ToString();
		
		prefab.FindChild("Back").GetComponent<UIButtonMessage>().target = prefab.gameObject;
		prefab.FindChild("Back").GetComponent<UIButtonMessage>().functionName = "OnSelectAtHeroEnchant";
		
		HeroMng.GetInstance().SetHeroSlot(prefab, table);
	}
	
	public void OnSelectSlot(int handle)
	{
		tempHandle = handle;
		
		// The card path does not check the owned count again; the card slot exists only when the
		// count was above zero at the last rebuild.
		if(handle == ENCHANT_ITEM)
		{
			SelectCard();
			SetSuccesRate();
		}
		else
		{
			HeroMng.HeroTable targetHero = HeroMng.GetInstance().GetHeroInfoHandle(handle);
			
			if(targetHero == null)
				return;
			
			// Ignores handles that have no grid slot, so only listed heroes can become the
			// material.
			if(m_SlotList.ContainsKey(handle) == false)
				return;
			
			if(targetHero.bMainHero == true)
			{
				MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1283));
				return;
			}
			
			// A material hero that has already been enchanted needs a yes or no answer first; the
			// dialog gets this object and the method name SelectSlot, and tempHandle holds the
			// pick until then.
			if(targetHero.iLimit > 0)
			{
				SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject, "SelectSlot", string.Empty, StringMng.GetInstance().Get(1731));
			}
			else
			{
				SelectSlot();
			}
		}
	}
		
	private void SelectSlot()
	{
		HeroMng.HeroTable source = HeroMng.GetInstance().GetHeroInfoHandle(tempHandle);
		
		// Shows the hero display, sets the material, moves the highlight, and redraws the success
		// band for the new material.
		SetSourceHeroShow(true, true);
		HeroSet(m_SourceHero, tempHandle);
		
		m_SourceHandle = tempHandle;
		SetSelectedBack();
		SetSuccesRate();
		SetSkillName(source);
	}
	/// <summary>
	/// Does not redraw the success band itself; OnSelectSlot calls SetSuccesRate right after this.
	/// </summary>
	private void SelectCard()
	{
		SetSourceHeroShow(true, false);
		
		m_SourceHandle = tempHandle;
		m_SourceCard.FindChild("Count").GetComponent<UILabel>().text = m_EnchantCardCount.ToString();
		SetSelectedBack();
	}

	private void SetSkillName(HeroMng.HeroTable hero)
	{
		if(m_CombineType == CombineType.LEVEL)
		{
			m_SourceHero.FindChild("Using").gameObject.SetActive(true);
			m_SourceHero.FindChild("Using").GetComponent<UILabel>().text = StringMng.GetInstance().SumString("[00ff00]",
			                                                                                          SkillTable.GetInstance().GetSkillNameForCard(hero.iSkillID),
			                                                                                          "\nLv", hero.m_HeroXML.iSklv);
		}
		else
		{
			m_SourceHero.FindChild("Using").gameObject.SetActive(false);
		}
	}
		
	/// <summary>
	/// Hides the highlight first, so a handle with no slot leaves nothing highlighted.
	/// </summary>
	private void SetSelectedBack()
	{
		m_SelectedSprite.parent = transform;
		m_SelectedSprite.gameObject.SetActive(false);
		
		if(m_SlotList.ContainsKey(m_SourceHandle) == true)
		{
			m_SelectedSprite.parent = m_SlotList[m_SourceHandle];
			
			Vector3 pos = Vector3.zero;
			// Local z of -50 places the highlight in front of the slot's own widgets.
			pos.z = -50;
			m_SelectedSprite.localPosition = pos;
			
			m_SelectedSprite.gameObject.SetActive(true);
		}
		else
		{
			Debug.LogError("HeroComBine.SetSeletedBack Error");
		}
	}

	public void HidePanel()
	{
		// Goes back to the screen set by m_callType; DETAIL reads m_BaseHeroTable, so ClearSlot
		// must stay last.
		if(m_callType == HeroMng.CALLTYPE.INFO)
		{
			UIMng.GetInstance().ShowHerosInfo();
		}
		else if(m_callType == HeroMng.CALLTYPE.DETAIL)
		{
			UIMng.GetInstance().ShowHeroDescription(HeroMng.GetInstance().GetIndex(m_BaseHeroTable.iHandle), m_floor);
		}
		else if(m_callType == HeroMng.CALLTYPE.FLOOR)
		{
			UIMng.GetInstance().ShowHeroFloorBatch(m_floor);
		}

		UIMng.GetInstance().HideHeroEnchant();
		
		ClearSlot();
	}

	public void OnCombine()
	{
		// Blocks sending without a material, a base hero, or a cost entry.
		if(m_SourceHandle == -1 || m_BaseHeroTable == null || m_cost == null )
		{
			MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1127));
			return;
		}
		
		SendEnchant();
	}
	
	void SendEnchant()
	{
		// itemHandle stays 0 unless the booster is on.
		int itemHandle = 0;
		if(m_bUseItem == true)
		{
			itemHandle = USE_ITEM_ID;
		}
		
		// Each branch checks only its own currency and sends 0 for the amounts of the other one;
		// card material uses CS_ENCHANT_ITEM, hero material uses CS_LIMITBREAK, and both wait for
		// the same two reply names.
		if(m_costType == COST_TYPE.CRISTAL)
		{
			if(m_cost.cristal > CollectionMng.GetInstance().GetCP())
			{
				MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1174));
				return;
			}
			
			if(m_SourceHandle == ENCHANT_ITEM)
			{
				CS_ENCHANT_ITEM msg = new CS_ENCHANT_ITEM(m_BaseHeroTable.iHandle, m_SourceHandle, itemHandle, 0, 0, m_cost.cristal, string.Empty);
				ConnectMng.GetInstance().SendPacket(msg, new string[] {"SC_LIMITBREAK", "SC_LIMITBREAK_FAIL"});
			}
			else 
			{
				CS_LIMITBREAK msg = new CS_LIMITBREAK(m_BaseHeroTable.iHandle, m_SourceHandle, itemHandle, 0, 0, m_cost.cristal, string.Empty);
				ConnectMng.GetInstance().SendPacket(msg, new string[] {"SC_LIMITBREAK", "SC_LIMITBREAK_FAIL"});
			}
		}
		else if(m_costType == COST_TYPE.RES)
		{
			if(m_cost.food > CollectionMng.GetInstance().GetFood() || m_cost.gold > CollectionMng.GetInstance().GetGold() )
			{
				MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1677));
				return;
			}
			
			if(m_SourceHandle == ENCHANT_ITEM)
			{
				CS_ENCHANT_ITEM msg = new CS_ENCHANT_ITEM(m_BaseHeroTable.iHandle, m_SourceHandle, itemHandle, m_cost.gold, m_cost.food, 0, string.Empty);
				ConnectMng.GetInstance().SendPacket(msg, new string[] {"SC_LIMITBREAK", "SC_LIMITBREAK_FAIL"});
			}
			else 
			{
				CS_LIMITBREAK msg = new CS_LIMITBREAK(m_BaseHeroTable.iHandle, m_SourceHandle, itemHandle, m_cost.gold, m_cost.food, 0, string.Empty);
				ConnectMng.GetInstance().SendPacket(msg, new string[] {"SC_LIMITBREAK", "SC_LIMITBREAK_FAIL"});
			}
		}
	}

	/// <summary>
	/// Works on fixed hero handles instead of the panel's selection: it removes one hero, enchants
	/// the other locally, and on success shows the limit before and after, for example "2" and "3"
	/// when iLimit is now 3.
	/// </summary>
	public void TutorialEnchant()
	{
		// hero remove
		HeroMng.GetInstance().RemoveHero(17179996);

		if( HeroMng.GetInstance().SetEnchant(17179998) == true)
		{
			HeroMng.HeroTable hero	= HeroMng.GetInstance().GetHeroInfoHandle(17179998);
			UIMng.GetInstance().ShowHeroCombineMessage(17179998, HeroCombineMessage.COMBINE_TYPE.ENCHANT, true
			                                           , (hero.iLimit-1).ToString(), hero.iLimit.ToString());
		}
	}

	private void GoResourceUI()
	{
		// Closes this panel first so the resource screen opens in its place.
		HidePanel();
		UIMng.GetInstance().ShowResourceUp(ResourceUp.CallType.NONE);
	}
	#region Button Callback

	/// <summary>
	/// Switches the booster and its on/off sprite, then redraws the success band, since the booster
	/// adds ITEM_RATE.
	/// </summary>
	private void OnUseItem()
	{
		bool bOn = true;
		bool bOff = false;
		
		if(m_bUseItem == bOff)
		{
			m_bUseItem = true;
			transform.FindChild("Button-Item").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = UiString.OnOff_1;
		}
		else if (m_bUseItem == bOn)
		{
			m_bUseItem = false;
			transform.FindChild("Button-Item").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = UiString.OnOff_0;
		}
		
		SetSuccesRate();
	}

	private void OnPurchaseItem()
	{
		// Both purchase buttons open the mini shop with the HEROENCHANT call type, one for the
		// booster and one for the enchant card.
		UIMng.GetInstance().ShowMiniShop(USE_ITEM_ID, MiniItemShopUI.CALL_TYPE.HEROENCHANT);
	}

	private void OnBuyEnchantItem()
	{
		UIMng.GetInstance().ShowMiniShop(ENCHANT_ITEM, MiniItemShopUI.CALL_TYPE.HEROENCHANT);
	}
	#endregion



	/// <summary>
	/// Public version of ItemRecount that also shows the item name label again; the booster is
	/// turned off in both cases.
	/// </summary>
	public void EnchantItemCount()
	{
		m_bUseItem = false;
		if(ShopTable.GetInstance().GetItemCount(USE_ITEM_ID) <= 0)
		{
			m_ItemPurchaseButton.SetActive(true);
			m_ItemPurchaseButton.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1716);

			m_ItemButton.SetActive(false);
			m_ItemName.SetActive(false);
		}
		else
		{
			m_bUseItem = false;
			
			m_ItemPurchaseButton.SetActive(false);
			m_ItemButton.SetActive(true);
			m_ItemName.SetActive(true);
			m_ItemName.GetComponent<UILabel>().text = ShopTable.GetInstance().GetItemName(USE_ITEM_ID) + " (" + ShopTable.GetInstance().GetItemCount(USE_ITEM_ID) + ")";
			
			transform.FindChild("Button-Item").FindChild("Background").GetComponent<UISlicedSprite>().spriteName = UiString.OnOff_0;
		}

	}

	private void ShowHelp()
	{
		UIMng.GetInstance().ShowHeroEnchantHelp();
	}
	private void ShowInfo()
	{
		// The stats graph panel stays hidden until this is called, and every UpdateHeroEnchant
		// hides it again.
		m_GraphBone.SetActive(true);
	}
	private void HideInfo()
	{
		m_GraphBone.SetActive(false);
	}
}
