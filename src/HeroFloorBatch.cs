/*
 * Drives the panel for putting a hero onto a floor: it borrows a shared hero list, shows the
 * chosen hero's details, and sends the placement or opens another hero screen. InitControl must
 * run first, because it caches the child widgets that every later method uses without checks.
 * SetHeroList then docks the list under this panel. SelectSlot fills the detail view and button
 * states, and OnClose returns the list to the game root. m_SelectedHero is kept across openings
 * unless the panel is closed with a reset.
 */
using UnityEngine;
using AccountData;

public class HeroFloorBatch : MonoBehaviour {
	public const int RETURNCALL = -100;
	/// <summary>
	/// -1 means no slot is selected; SelectSlot(-1) restores this state.
	/// </summary>
	private int m_SelectedSlot = -1;
	private GameObject m_HeroList;
	
	private Transform m_HeroImage;
	Transform m_LbExplain;
	Transform m_LbEnchant;
	Transform m_SkillImage;
	Transform m_LbHeroName;
	Transform m_GradeSprite;
	Transform m_ClassSprite;
	
	private Floor m_Floor;
	/// <summary>
	/// Kept between openings so SetHeroList can select the same hero again by its handle;
	/// OnClose(true) clears it.
	/// </summary>
	private HeroMng.HeroTable m_SelectedHero = null;
	private GameObject m_LabelTime = null;
	
	private GameObject m_BtnBatch;
	
	private GameObject m_BtnGrow;
	private GameObject m_BtnEnchant;
	private GameObject m_BtnSkill;
	private GameObject m_BtnEvolution;
	private GameObject m_BtnInfo;
	
	public GameObject GraphPrefab;
	private GameObject m_HeroGraph;
    // Use this for initialization
    void Awake() {
		UIMng.AddTweenScale(gameObject, 0.2f);
	}

    void Start() {
		// Sends the messages from the close and batch buttons to this object so its public
		// handlers receive them.
		transform.FindChild("Button-Close").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button-Batch").GetComponent<UIButtonMessage>().target = gameObject;
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Must run after InitControl has cached the hero image, name, skill, explain and level
	/// widgets, because the final SetSelectedHeroInpo call uses them. The grade and class sprites
	/// are found here just before that call for the same reason.
	/// </summary>
	void SetStaticLabel() {
		m_GradeSprite = transform.FindChild("Sprite_Grade");
		m_ClassSprite = transform.FindChild("Sprite_Class");
		
		m_BtnEnchant = transform.FindChild("Button_Enchant").gameObject;
		m_BtnSkill = transform.FindChild("Button_Skill").gameObject;
		// The child's name is spelled "Button_Evoution" in the scene, so this lookup must keep
		// that spelling.
		m_BtnEvolution = transform.FindChild("Button_Evoution").gameObject;
		m_BtnGrow = transform.FindChild("Button_Grow").gameObject;
		
		m_BtnInfo = transform.FindChild("Button-Info").gameObject;
		
		m_BtnEnchant.GetComponent<UIButtonMessage>().target = gameObject;
		m_BtnSkill.GetComponent<UIButtonMessage>().target = gameObject;
		m_BtnEvolution.GetComponent<UIButtonMessage>().target = gameObject;
		m_BtnGrow.GetComponent<UIButtonMessage>().target = gameObject;
		
		m_BtnInfo.GetComponent<UIButtonMessage>().target = gameObject;
		
		m_BtnEnchant.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(StringMng.eLID.LW_ENCHANT);
		m_BtnEvolution.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(StringMng.eLID.LW_EVOLUTION);
		m_BtnGrow.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(StringMng.eLID.HEROGROW_GROWTH);
		m_BtnSkill.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(StringMng.eLID.LW_SKILL);
		
		m_BtnInfo.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(StringMng.eLID.HEROINFO_TITLE);

		transform.FindChild("Label-Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(StringMng.eLID.LW_BATCH);
		transform.FindChild("Button-Batch").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(StringMng.eLID.BM_FLOOR);
		
		m_LabelTime = transform.FindChild("Label-Time").gameObject;
		m_LabelTime.GetComponent<UILabel>().text = string.Empty;
		
		SetSelectedHeroInpo(false);
	}
	
	/// <summary>
	/// Index -1 clears the selection and hides the details. Any other index is looked up in
	/// HeroMng, and the image, skill text, enchant level, grade, class and name are filled from
	/// that entry before the buttons and the rental timer are refreshed.
	/// </summary>
	public void SelectSlot(int index){
		if(index == -1){
			SetSelectedHeroInpo(false);
			m_SelectedSlot = -1;
			m_SelectedHero = null;
			return;
		}
		m_SelectedSlot = index;
		m_SelectedHero = HeroMng.GetInstance().GetHeroInfo(index);
		SetSelectedHeroInpo(true);
		
		m_HeroImage.GetComponent<UISlicedSprite>().spriteName = m_SelectedHero.m_HeroXML.strImageName;
		
		m_LbExplain.GetComponent<UILabel>().text = 
			StringMng.GetInstance().SumString("            ", "[00ff00]Lv", m_SelectedHero.m_HeroXML.iSklv, "[-] " , StringMng.GetInstance().Get(StringMng.eLID.LW_SKILLNAME, SkillTable.GetInstance().GetSkillName(m_SelectedHero.iSkillID), SkillTable.GetInstance().GetSkillDesc(m_SelectedHero.iSkillID)));
		
		m_LbEnchant.GetComponent<UILabel>().text = StringMng.GetInstance().Get(StringMng.eLID.HEROINFO_ENCHANT, m_SelectedHero.iLV.ToString());
		// The grade sprite is chosen by indexing UiString.Enchant with the hero's iLimit, so
		// iLimit must be a valid index into that array.
		m_GradeSprite.GetComponent<UISprite>().spriteName = UiString.Enchant[m_SelectedHero.iLimit];
		m_ClassSprite.GetComponent<UISprite>().spriteName = HeroMng.GetInstance().GetRoleSpriteName(m_SelectedHero.m_HeroXML.Hero_Role);
		
		m_LbHeroName.GetComponent<UILabel>().text = StringMng.GetInstance().SumString( m_SelectedHero.GetHeroGradeColorTag(),m_SelectedHero.m_HeroXML.strHeroName  , " " , m_SelectedHero.m_HeroXML.Hero_Grade.ToString() );
		
		m_SkillImage.GetComponent<UISlicedSprite>().spriteName = SkillTable.GetInstance().GetSkillIcon(m_SelectedHero.iSkillID);
		
		SetButtonState(index);
		SetAbleLabel(index);
	}
	
	/// <summary>
	/// Shows or hides the hero's visual widgets. The explain and level labels stay visible: when
	/// hiding, the explain label gets the "select a hero" prompt, the level label is emptied, and
	/// the time label is hidden.
	/// </summary>
	void SetSelectedHeroInpo(bool bActivate){
		m_HeroImage.gameObject.SetActive(bActivate);
		m_LbHeroName.gameObject.SetActive(bActivate);
		m_SkillImage.gameObject.SetActive(bActivate);
		m_GradeSprite.gameObject.SetActive(bActivate);
		m_ClassSprite.gameObject.SetActive(bActivate);
		
		if(!bActivate){
			m_LabelTime.SetActive(false);
			m_LbExplain.GetComponent<UILabel>().text = StringMng.GetInstance().Get(StringMng.eLID.HEROINFO_SLCT);
			m_LbEnchant.GetComponent<UILabel>().text = string.Empty;
		}
	}
	
	/// <summary>
	/// Shows how long until a rented hero can be used; a remaining time of -1 hides the label.
	/// Integer division rounds down: 7300 s gives 7300/3600 = 2 hours, 150 s gives 2 minutes, and
	/// anything under 60 s uses a seconds message with no number.
	/// </summary>
	void SetAbleLabel(int index) {
		HeroMng.HeroTable cRental = HeroMng.GetInstance().GetHeroInfo(index);
		
		if(cRental == null) {
			m_LabelTime.SetActive(false);
			return;
		}
		
		int nRemainSec = HeroRentMng.GetInstance().GetRemainSec(cRental.iHandle);
		if(nRemainSec == -1) {
			m_LabelTime.SetActive(false);
		} else {
			m_LabelTime.SetActive(true);
			if(nRemainSec >= 60 * 60) {
				m_LabelTime.GetComponent<UILabel>().text = StringMng.GetInstance().Get(StringMng.eLID.LW_CANUSEINHOUR, (nRemainSec / (60 * 60)).ToString());
			}else if(nRemainSec >= 60) {
				m_LabelTime.GetComponent<UILabel>().text = StringMng.GetInstance().Get(StringMng.eLID.LW_CANUSEINMIN, (nRemainSec / 60).ToString());
			} else {
				m_LabelTime.GetComponent<UILabel>().text = StringMng.GetInstance().Get(StringMng.eLID.LW_CANUSEINSEC);			
			}
		}
	}
	
	/// <summary>
	/// Placing a hero is allowed only if HeroMng reports it as not in use. Grow needs the hero
	/// below max level, and enchant, skill and evolution ask HeroMng or the hero. Info is always
	/// enabled once a hero is valid. The graph is also redrawn so an open graph follows the new
	/// selection.
	/// </summary>
	void SetButtonState(int index) {
		HeroMng.HeroTable hero = HeroMng.GetInstance().GetHeroInfo(index);

		if(hero == null) {
			Debug.LogError("HeroFloorBatch.SetButtonState hero is NULL");
			return;
		}
		
		m_BtnBatch.GetComponent<UIButton>().isEnabled = !HeroMng.GetInstance().IsUsingHero(index);
		m_BtnGrow.GetComponent<UIButton>().isEnabled = !hero.IsMaxLevel();
		m_BtnEnchant.GetComponent<UIButton>().isEnabled = HeroMng.GetInstance().IsLimitUpable(index);
		m_BtnSkill.GetComponent<UIButton>().isEnabled = HeroMng.GetInstance().IsSkillUpable(index);
		m_BtnEvolution.GetComponent<UIButton>().isEnabled = hero.IsEvolutionAble();
		m_BtnInfo.GetComponent<UIButton>().isEnabled = true;
		
		SetHeroGraph(hero);
	}
	
    /// <summary>
    /// Entry point for setup; must be called before SetHeroList or SelectSlot, which dereference
    /// these cached transforms. It ends with every button disabled until a hero is selected.
    /// </summary>
    public void InitControl() {
		m_BtnBatch = transform.FindChild("Button-Batch").gameObject;
        m_HeroImage = transform.FindChild("HeroImgae");
		m_LbExplain = transform.FindChild("Label-Explain");
		m_SkillImage = transform.FindChild("SkillImgae");
		m_LbHeroName = transform.FindChild("Label-Name");
		m_LbEnchant = transform.FindChild("Label-Level");
	
        m_HeroImage.gameObject.SetActive(false);
		
		SetStaticLabel();
		InitHeroGraph();
		m_HeroGraph.SetActive(false);
		
		ButtonDisable();
	}

	void ButtonDisable() {
		m_BtnBatch.GetComponent<UIButton>().isEnabled = false;
		
		m_BtnGrow.GetComponent<UIButton>().isEnabled = false;
		m_BtnEnchant.GetComponent<UIButton>().isEnabled = false;
		m_BtnSkill.GetComponent<UIButton>().isEnabled = false;
		m_BtnEvolution.GetComponent<UIButton>().isEnabled = false;
		
		m_BtnInfo.GetComponent<UIButton>().isEnabled = false;
	}
	
    /// <summary>
    /// A null floor keeps the previously stored floor. The shared list is reparented here at local
    /// y 87 and told it serves a floor.
    /// </summary>
    public void SetHeroList(Floor floor, GameObject obj) {
		if(floor != null)
		{
			m_Floor = floor;
		}
		m_HeroList = obj;
		m_HeroList.transform.parent = transform;
		
		Vector3 vPos = m_HeroList.transform.localPosition;
		vPos.y = 87f;
		m_HeroList.transform.localPosition = vPos;
		m_HeroList.SetActive(true);
		m_HeroList.GetComponentInChildren<HeroList>().SetParentType(HeroList.PARENTTYPE.FLOOR, false);
		
		// The slot is found again from the hero's handle, because the list order may have changed
		// since the last opening.
		if(m_SelectedHero != null){
			m_SelectedSlot = HeroMng.GetInstance().GetIndex(m_SelectedHero.iHandle);
			m_HeroList.GetComponentInChildren<HeroList>().OnSelectSlot(m_SelectedSlot);
		} else {
			SetSelectedHeroInpo(false);
			ButtonDisable();
		}
		
        UIMng.TweenScaleReset(gameObject);
	}

	public void OnClose()
	{
		OnClose(true);
	}
	
	/// <summary>
	/// The list goes back under the game root and is hidden, so it must have been given through
	/// SetHeroList first.
	/// </summary>
	void OnClose(bool bReset)
	{
		if(bReset)
		{
			m_SelectedSlot = -1;
			m_SelectedHero = null;
		}
		
		m_HeroList.GetComponentInChildren<HeroList>().ClearParentType();
		m_HeroList.transform.parent = UIMng.GetInstance().m_Game.transform;
		m_HeroList.SetActive(false);
		m_BtnBatch.GetComponentInChildren<UISlicedSprite>().color = Color.gray;
        UIMng.GetInstance().HideHeroFloorBatch();
	}

	/// <summary>
	/// Only a hero on no floor (iFloorNum -1) and in no attack slot (iAtkslot -1) can be placed.
	/// The request is sent only when a floor is set and expects SC_HERO_FLOOR in reply, but the
	/// panel closes either way.
	/// </summary>
	public void Batch() {
		if(m_SelectedHero == null)
			return;
		
		if(m_SelectedHero.iFloorNum != -1 || m_SelectedHero.iAtkslot != -1)
			return;
		
		// Unity's bool conversion also treats a destroyed Floor as false.
		if(m_Floor)
		{
			CS_HERO_FLOOR packet = new CS_HERO_FLOOR(m_Floor.GetFloorIndex(), m_SelectedHero.iHandle);
			ConnectMng.GetInstance().SendPacket(packet, new string[]{"SC_HERO_FLOOR"});
		}
		
		OnClose();
	}
	
	/// <summary>
	/// Tutorial placement done locally with no packet. The target floor is counted down from the
	/// top floor by the number of heroes already summoned: with top index 10 and a count of 2, it
	/// asks for stair 8. The hero handle is offset by the same count.
	/// </summary>
	public void TutorialBatch()
	{
		if(m_SelectedHero == null)
			return;
		if(m_SelectedHero.iFloorNum != -1 || m_SelectedHero.iAtkslot != -1)
			return;
		if(m_Floor)
		{
			Floor floor = Floor.GetFloorByStair(Floor.GetTopFloor().GetFloorIndex() - NewTutorialMng.m_nSummonedHeroCount);
			if(floor == null)
				return;
			
			int nHandle = 17179998;
			HeroMng.HeroTable heroInfo = HeroMng.GetInstance().GetHeroInfoHandle(nHandle+NewTutorialMng.m_nSummonedHeroCount);
			if(heroInfo != null)
			{
				HeroMng.GetInstance().FloorInsert(nHandle+NewTutorialMng.m_nSummonedHeroCount, floor.GetFloorIndex());
				floor.SetSummonHero(nHandle+NewTutorialMng.m_nSummonedHeroCount);
			}
		}
		
		OnClose();
	}
	
	/// <summary>
	/// The index is taken before OnClose, because OnClose(true) nulls m_SelectedHero. m_Floor is
	/// not cleared, so it can still be passed afterwards.
	/// </summary>
	public void GoGrow()
	{
		if(IsValidHero() == false)
			return;
		int nIndex = HeroMng.GetInstance().GetHeroIndexHandle(m_SelectedHero.iHandle);
		OnClose();
		UIMng.GetInstance().ShowHeroGrow(nIndex, m_Floor, HeroMng.CALLTYPE.FLOOR);
	}
	public void GoEnchant()
	{
		if(IsValidHero() == false)
			return;
		int nIndex = HeroMng.GetInstance().GetHeroIndexHandle(m_SelectedHero.iHandle);
		OnClose();
        UIMng.GetInstance().ShowHeroEnchant(nIndex, HeroMng.CALLTYPE.FLOOR, m_Floor);
	}
	public void GoSkill()
	{
		if(IsValidHero() == false)
			return;
		int nIndex = HeroMng.GetInstance().GetHeroIndexHandle(m_SelectedHero.iHandle);
		OnClose();
        UIMng.GetInstance().ShowHeroSkillUp(nIndex, HeroMng.CALLTYPE.FLOOR, m_Floor);
	}
	public void GoEvolution()
	{
		if(IsValidHero() == false)
			return;
		// Evolution is refused with a message box while the hero is on a floor or in an attack
		// slot.
		if(m_SelectedHero.iFloorNum != -1 || m_SelectedHero.iAtkslot != -1)
		{
			SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(StringMng.eLID.FLOOR_FINISH));
			return;
		}
		
		// The handle is copied before OnClose clears the selection.
		int nHandle = m_SelectedHero.iHandle;
		OnClose();
    	UIMng.GetInstance().ShowEvolutionHero(HeroMng.CALLTYPE.FLOOR, nHandle, m_Floor);
	}
	
	/// <summary>
	/// Rented heroes (bRent) are rejected along with an empty selection, so the grow, enchant,
	/// skill and evolution screens never open for them.
	/// </summary>
	public bool IsValidHero()
	{
		if(m_SelectedHero == null || m_SelectedHero.bRent == true)
			return false;
		
		return true;
	}
	
	public void GoDescription() {
		if(m_SelectedHero == null)
		{
			return;
		}

		// Activated first, because SetHeroGraph draws only while the graph object is active.
		m_HeroGraph.SetActive(true);
		SetHeroGraph(m_SelectedHero);
	}
	
	/// <summary>
	/// Creates the graph as a child from GraphPrefab, positions it, initialises it, and leaves it
	/// hidden until GoDescription.
	/// </summary>
	void InitHeroGraph() {
		m_HeroGraph = NGUITools.AddChild(gameObject, GraphPrefab);
		Vector3 vPos = Vector3.zero;
		vPos.y = -303f;
		vPos.z = -300f;
		m_HeroGraph.transform.localPosition = vPos;
		
		m_HeroGraph.GetComponent<HeroGraph>().InitControl();
		m_HeroGraph.SetActive(false);
	}
	
	/// <summary>
	/// Draws the hero against the result of HeroMng.GetGuessHero for the same mover at its grade's
	/// maximum level. The green and red colours tell the two apart, and nothing is drawn while the
	/// graph is hidden.
	/// </summary>
	void SetHeroGraph(HeroMng.HeroTable hero) {
		if(m_HeroGraph.gameObject.activeSelf) {
			HeroMng.HeroTable guessHero = HeroMng.GetInstance().GetGuessHero(hero.iMoverId, HeroMng.GetInstance().GetHeroMaxLevel(hero.m_HeroXML.Hero_Grade), 5);
			m_HeroGraph.GetComponent<HeroGraph>().SetHeroDouble(hero, guessHero, 230f, 0.008f, Color.green, Color.red);
		}
	}
}
