/*
 * Runs a gear store panel with four tabs (call, line, bag and special), a buy button driven by a
 * state value, and sell, grow and evolution actions for bag items. A tab click goes through
 * RefreshItem. That refills the shared ItemGrid, swaps the tab sprites, resets the buy state and
 * flags a grid reposition for Update. The last tab, buy state, buy button and target Floor are
 * static, so they are shared across instances and kept between openings. ChangeBuyBtn is static so
 * other code can set the buy state, and SetExplain turns that state into the explanation label.
 */
using UnityEngine;

public class GearShopUI : MonoBehaviour {

	public enum BUYSTATE{
		INIT,
		NOTSELECT,
		ENABLE,
		DIS_MONEY,
		DIS_LEVEL
	};

	/// <summary>
	/// Static, so the tab chosen last is reopened by Awake the next time a panel is created. It
	/// starts on CALL.
	/// </summary>
	static XmlLoader.GearType m_PushedBtn = XmlLoader.GearType.CALL;

	public static void SetFloor(Floor obj){ floor = obj;}
	public static void SetNeedFefresh() { bNeedRefresh = true;}

	static Floor floor;
	GameObject m_CallBtn;
	GameObject m_LineBtn;
	GameObject m_BagBtn;
	GameObject m_SpecBtn;
	GameObject m_Label;
	GameObject m_CloseBtn;
	/// <summary>
	/// Static because the static ChangeBuyBtn writes to it; it holds the button of the most
	/// recently initialised panel.
	/// </summary>
	static GameObject m_BuyBtn;
	/// <summary>
	/// Set by RefreshItem and read by Update, so the grid is repositioned after it has been
	/// refilled.
	/// </summary>
	bool bUpdateRepos = false;
	static BUYSTATE m_BuyState = BUYSTATE.INIT;
	/// <summary>
	/// Raised by SetNeedFefresh and consumed by IfNewRefresh, which rebuilds the current tab once
	/// per request.
	/// </summary>
	static bool bNeedRefresh = false;
	GameObject m_SellBtn;
	GameObject m_GrowBtn;
	GameObject m_EvolutionBtn;
	Color cDisable = new Color(0.66f, 0.6f, 0.47f, 1f);
	Color cEnable = Color.yellow;
	Color cBagEnable = new Color(0.4f,0.55f,0.75f,1f);

	// Use this for initialization
	void Awake () {
		// Cleared on each creation, so OnBuyClick can only add gear after SetFloor has been called
		// for this opening.
		floor = null;
		UIMng.AddTweenScale (gameObject, 0.2f);
		this.transform.position = new Vector3 (0, 0, this.transform.position.z);
		
		InitButtons();
		// Passing true skips clearing the grid and skips SetExplain, since InitButtons has already
		// written the default label.
		RefreshItem (m_PushedBtn, true);
	}	

	void Start(){
		// Drops any refresh request raised before Start, because Awake has just filled the grid.
		bNeedRefresh = false;
	}

	// Update is called once per frame
	void Update () {
		if( bUpdateRepos == true ){
			// The call repeats every 0.02 s, but StopReposStore cancels itself on its first run,
			// so Reposition happens once.
			InvokeRepeating( "StopReposStore", 0.02f, 0.02f );
			bUpdateRepos = false;
		}

	}

	/// <summary>
	/// Checks three things: a pending refresh request, new gear appearing while the bag tab is
	/// open, and a grid selection left on a non-bag tab.
	/// </summary>
	public void IfNewRefresh(){
		if (bNeedRefresh == true) {
			RefreshItem();
			bNeedRefresh = false;
		}

		if (m_PushedBtn == XmlLoader.GearType.BAG
			&& XmlLoader.GetInstance ().IsNewBagGear ()) {
			//判断当前Panle 是否为背包
			//判断是否有新的gear 没有取完			
			RefreshItem();
			XmlLoader.GetInstance().SetNewBagGearFlag(false);
		}
		// The index is copied before SelectedIndex is reset to -1, so OnSelectItem still receives
		// the old index, with false.
		if( ItemGrid.SelectedIndex != -1 && m_PushedBtn != XmlLoader.GearType.BAG ){
			int selectedIdx = ItemGrid.SelectedIndex;
			ItemGrid.SelectedIndex = -1;
			ItemGrid.GetInstance().OnSelectItem( selectedIdx.ToString(), false );
		}
	}

	void StopReposStore(){
		ItemGrid.GetInstance().Reposition();
		CancelInvoke( "StopReposStore" );
	}

	void OnHelp()
	{
		UIMng.GetInstance ().ShowGearShopHelp ();
	}

	public void InitButtons()
	{
		UIMng.TweenScaleReset (this.gameObject);
	
		m_CallBtn = this.transform.FindChild("Button-CALL").gameObject;
		m_LineBtn = this.transform.FindChild("Button-LINE").gameObject;
		m_BagBtn = this.transform.FindChild("Button-BAG").gameObject;
		m_SpecBtn = this.transform.FindChild("Button-SPECIAL").gameObject;
		m_BuyBtn = this.transform.FindChild("Button-BUY").gameObject;
		m_CloseBtn = this.transform.FindChild("Button-CLOSE").gameObject;
		m_SellBtn = this.transform.FindChild("Button-SELL").gameObject;
		m_GrowBtn = this.transform.FindChild ("Button-Grow").gameObject;
		m_EvolutionBtn = this.transform.FindChild ("Button-Evolution").gameObject;
		
		this.transform.FindChild("Button_Help").
			GetComponent<UIButtonMessage>().target = this.gameObject;

		m_Label = this.transform.FindChild("Label-Explane").gameObject;

		// If a button is missing, the method returns before setting the buy button state and the
		// static labels.
		if (m_CloseBtn == null || m_LineBtn == null || m_BagBtn == null ||
			m_SpecBtn == null || m_BuyBtn == null || m_CloseBtn == null ) {
			Debug.Log("Shop Button Initialize Error");
			return;
		}

		ChangeBuyBtn (BUYSTATE.NOTSELECT);
		SetStaticLabel ();
	}

	void SetStaticLabel(){
		this.transform.FindChild ("Label").GetComponentInChildren<UILabel> ().text = StringMng.GetInstance ().Get (1030);
		
		m_Label.GetComponentInChildren<UILabel> ().text = StringMng.GetInstance().Get(1027);
		m_CallBtn.gameObject.GetComponentInChildren<UILabel>().text = StringMng.GetInstance().Get(1020);
		m_LineBtn.gameObject.GetComponentInChildren<UILabel>().text = StringMng.GetInstance().Get(1021);
		m_BagBtn.gameObject.GetComponentInChildren<UILabel>().text = StringMng.GetInstance().Get(1023);
		m_SpecBtn.gameObject.GetComponentInChildren<UILabel>().text = StringMng.GetInstance().Get(1024);
		m_SellBtn.GetComponentInChildren<UILabel> ().text = StringMng.GetInstance ().Get (1380);
		// Sell, grow and evolution start disabled; RefreshItem enables them only when the bag tab
		// is shown.
		m_SellBtn.GetComponent<UIButton> ().isEnabled = false;

		m_GrowBtn.GetComponentInChildren<UILabel> ().text = StringMng.GetInstance ().Get (1718);
		m_GrowBtn.GetComponent<UIButton>().isEnabled = false;
		m_EvolutionBtn.GetComponentInChildren<UILabel> ().text = StringMng.GetInstance ().Get (1369);
		m_EvolutionBtn.GetComponent<UIButton>().isEnabled = false;
	}


	/// <summary>
	/// When bIsNewOpen is false, the grid is cleared first and the explanation is rewritten after
	/// the buy state returns to INIT. When it is true, new items are added onto whatever the grid
	/// already holds.
	/// </summary>
	public void RefreshItem( XmlLoader.GearType type, bool bIsNewOpen )
	{
		if (!bIsNewOpen) {
			//Item 초기화
			ItemGrid.GetInstance ().ClearItem ();
		}
		ItemGrid.GetInstance ().AddItemList (type);

		RefreshButton (type);
		bUpdateRepos = true;
		ChangeBuyBtn( BUYSTATE.INIT );
		if (!bIsNewOpen) {
			SetExplain ();
		}

		m_SellBtn.GetComponent<UIButton> ().isEnabled = (type == XmlLoader.GearType.BAG);
		m_GrowBtn.GetComponent<UIButton> ().isEnabled = (type == XmlLoader.GearType.BAG);
		m_EvolutionBtn.GetComponent<UIButton> ().isEnabled = (type == XmlLoader.GearType.BAG);
	}

	public void RefreshItem()
	{
		RefreshItem (m_PushedBtn, true);
	}
	

	public void RefreshButton( XmlLoader.GearType type )
	{
		// NONE means no tab is highlighted yet, so there is no old tab sprite to switch off.
		if (m_PushedBtn != XmlLoader.GearType.NONE)
		{
			this.ChangeBtnImg(m_PushedBtn, false);
		}
		
		this.ChangeBtnImg(type, true);
		m_PushedBtn = type;
	}
	
	public void ChangeBtnImg( XmlLoader.GearType type, bool flag)
	{
		string up;
		if (flag) {
			up = UiString.TabEnable_s;	
		} else {
			up = UiString.TabsDisable_s;
		}
		// A type with no case here, such as NONE, leaves every tab sprite unchanged.
		switch (type) 
		{
		case XmlLoader.GearType.CALL: 
			m_CallBtn.transform.GetComponentInChildren<UISprite>().spriteName = up;
			break;
		case XmlLoader.GearType.LINE: 
			m_LineBtn.transform.GetComponentInChildren<UISprite>().spriteName = up;
			break;
		case XmlLoader.GearType.BAG: 
			m_BagBtn.transform.GetComponentInChildren<UISprite>().spriteName = up;
			break;
		case XmlLoader.GearType.SPEC: 
			m_SpecBtn.transform.GetComponentInChildren<UISprite>().spriteName = up;
			break;
		} 
	}
	
	public void OnCallClick()
	{
		RefreshItem (XmlLoader.GearType.CALL, false);
	}

	public void OnLineClick()
	{
		RefreshItem (XmlLoader.GearType.LINE, false);
	}
	
	public void OnDistClick()
	{
		RefreshItem(XmlLoader.GearType.BAG, false);
	}
	public void OnSpecialClick()
	{
		RefreshItem(XmlLoader.GearType.SPEC, false);
	}

	public void OnBuyClick()
	{
		// Only the ENABLE state buys. A gearID of -1 from the grid means nothing usable is
		// selected, so the state drops to NOTSELECT and SetExplain then shows that text.
		if (m_BuyState == BUYSTATE.ENABLE) {
			int gearID = ItemGrid.GetInstance().GetGearID();
			int iLevel = ItemGrid.GetInstance().GetGearLevel();
			if( gearID != -1 ){
				floor.AddGear(gearID, iLevel, 0);
				UIMng.GetInstance().HideStorePanel();
			}
			else{
				m_BuyState = BUYSTATE.NOTSELECT;
			}
		}
		SetExplain();
	}

	public void SetExplain()
	{
		// ENABLE has no case, so the label keeps its previous text while a purchase is possible.
		switch( m_BuyState ){
		
		case BUYSTATE.INIT:
			m_Label.transform.GetComponentInChildren<UILabel>().text = 
				StringMng.GetInstance().Get(1027);
			break;
		case BUYSTATE.DIS_LEVEL:
			m_Label.transform.GetComponentInChildren<UILabel>().text = 
				StringMng.GetInstance().Get(1039, ItemGrid.GetInstance().GetSelectedGearLevel());
			break;
			
		case BUYSTATE.DIS_MONEY:
			m_Label.transform.GetComponentInChildren<UILabel>().text = 
				StringMng.GetInstance().Get(1029);
			break;		
			
		case BUYSTATE.NOTSELECT:
			m_Label.transform.GetComponentInChildren<UILabel>().text = 
				StringMng.GetInstance().Get(1028);;
			break;

		default:
			break;
		}


	}
	
	public static void ChangeBuyBtn( BUYSTATE state )
	{
		// Only ENABLE makes the button clickable; every other state shows the other caption and
		// disables it.
		if (state == BUYSTATE.ENABLE) {
			m_BuyBtn.transform.GetComponentInChildren<UILabel> ().text = StringMng.GetInstance().Get(1018);
			m_BuyBtn.GetComponent<UIButton>().isEnabled = true;
		} else {
			m_BuyBtn.transform.GetComponentInChildren<UILabel> ().text = StringMng.GetInstance().Get(1019);
			m_BuyBtn.GetComponent<UIButton>().isEnabled = false;				
		}

		// Stored after the button is updated, so a following SetExplain reads the new state.
		m_BuyState = state;
	}

	public void OnSellGear(){

		// Each gear action starts by checking that the grid has a selection and that the gear at
		// that index exists, with a time of -1 treated as invalid.
		if( ItemGrid.SelectedIndex == -1 ){
			SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1730));
			return;
		}

		XmlLoader.Gears gear = XmlLoader.GetInstance().GetGear(ItemGrid.SelectedIndex);
		if( gear == null || gear.time == -1 ){
			Debug.LogError("GearShopUI.OnSellGear gear ID Error ID = " + ItemGrid.SelectedIndex);
			return;
		}

		// A sell price of 0 refuses the sale. Otherwise a yes/no box names SendSellGear on this
		// object as the handler to message.
		if (gear.iSellPrice == 0) {
			SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1382));
			return;
		}

		SceneMng.GetInstance().ShowMessageBoxYesNo( this.gameObject, "SendSellGear", string.Empty, 
		                                           StringMng.GetInstance().Get(1381, Util.GetInstance().GetNumberFormat(gear.iSellPrice) ));

	}
	void OnGrowGear(){
		if( ItemGrid.SelectedIndex == -1 ){
			SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1730));
			return;
		}
		XmlLoader.Gears gear = XmlLoader.GetInstance().GetGear(ItemGrid.SelectedIndex);
		if( gear == null || gear.time == -1 ){
			Debug.LogError("GearShopUI.OnSellGear gear ID Error ID = " + ItemGrid.SelectedIndex);
			return;
		}
		// Growth is allowed only below the end level. For example, iLevel 5 with iEndLevel 5 is
		// refused, as is any gear of call type.
		if (gear.iLevel >= gear.iEndLevel ) {
			SceneMng.GetInstance ().ShowMessageBox (
				StringMng.GetInstance ().Get (1124));
			return;
		}

		if (gear.bCallType == true) {
			SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1775));
			return;
		}

		// The level-up view is opened with gear.time, then the store panel is hidden.
		UIMng.GetInstance ().ShowGearLevelUp (gear.time);
		UIMng.GetInstance ().HideStorePanel ();
	}
	void OnEvolutionGear(){
		if( ItemGrid.SelectedIndex == -1 ){
			SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1730));
			return;
		}
		XmlLoader.Gears gear = XmlLoader.GetInstance().GetGear(ItemGrid.SelectedIndex);
		if( gear == null || gear.time == -1 ){
			Debug.LogError("GearShopUI.OnSellGear gear ID Error ID = " + ItemGrid.SelectedIndex);
			return;
		}
		// Evolution works the opposite way from growth: it needs the end level reached. For
		// example, iLevel 4 with iEndLevel 5 shows a message carrying "5". A zero iEvolutionID
		// also blocks it.
		if (gear.iLevel < gear.iEndLevel ) {
			SceneMng.GetInstance ().ShowMessageBox (
				StringMng.GetInstance().Get(1728, gear.iEndLevel.ToString() ));
			return;
		}

		if (gear.iEvolutionID == 0) {
			SceneMng.GetInstance ().ShowMessageBox (
				StringMng.GetInstance ().Get (1935));
			return;
		}

		UIMng.GetInstance ().ShowEvolutionGear (gear.time);
		UIMng.GetInstance ().HideStorePanel ();
	}

	public void SendSellGear(){

		// The selection is read again at confirm time, so the gear sold is the one selected when
		// yes is pressed.
		XmlLoader.Gears gear = XmlLoader.GetInstance().GetGear(ItemGrid.SelectedIndex);
		if( gear == null || gear.time == -1 ){
			Debug.LogError("GearShopUI.SendSellGear gear ID Error ID = " + ItemGrid.SelectedIndex);
			return;
		}
		CS_SELLGEAR packet = new CS_SELLGEAR( gear.time, gear.id );
		
		// The packet carries gear.time and gear.id, and SC_SELLGEAR is named as the expected
		// reply.
		ConnectMng.GetInstance().SendPacket( packet, "SC_SELLGEAR" );
	}

}
