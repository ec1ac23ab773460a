/*
 * Drives a hero level-up panel that can be paid for in one of two ways: a food slider or a crystal
 * slider. Each slider maps its position to a target level between the hero's current level and the
 * highest level that resource can reach. SetHeroInfo loads the hero from HeroMng and prepares both
 * sides. Moving either slider zeroes the other side's cost, so only one payment is ever pending.
 * OnGetExp sends the chosen request, and HidePanel returns to whichever screen opened the panel.
 * InitControls must run first, because every other method uses the child transforms it caches.
 */
using UnityEngine;

public class HeroGrow : MonoBehaviour {

	Transform m_Slider;
	Transform m_LabelInput;
	Transform m_PanelFood;
	/// <summary>
	/// Food to spend for the current food target. Clear, SetMaxCP and OnSliderChangeCP set it back
	/// to zero whenever the crystal side takes over.
	/// </summary>
	int m_input;
	int m_maxValue;
	
	Transform m_PanelCp;
	Transform m_CpSlider;
	Transform m_LabelLvCur;
	Transform m_LabelLvNext;
	Transform m_LabelCpCount;
	
	/// <summary>
	/// Highest levels reachable with crystals and with food, both from HeroMng; each slider scales
	/// its 0..1 value onto the range from the current level up to these.
	/// </summary>
	int m_maxLevelCp;
	int m_maxLevelFood;
	/// <summary>
	/// Target level shared by both panels: whichever slider or Max button ran last decides it, and
	/// OnGetExp sends it.
	/// </summary>
	int m_nextLevel;
	
	
	/// <summary>
	/// Crystals to spend for the current crystal target; SetCpData, and so every InitCpControl,
	/// zeroes it.
	/// </summary>
	int m_cpCount;
	int m_haveCristal;

	HeroMng.HeroTable m_heroTable;

	int m_nIndex;
	
	Transform m_BtnProcess;
	
	/// <summary>
	/// Screen that opened this panel, reopened by HidePanel; passing KEEP to SetHeroInfo leaves the
	/// previous value in place.
	/// </summary>
	HeroMng.CALLTYPE m_callUI;
	
	/// <summary>
	/// Only the three-argument SetHeroInfo sets this, so a two-argument call keeps the floor from
	/// the last one.
	/// </summary>
	Floor	m_floor;

	void Awake()
	{
		// Adds the scale tween that SetHeroInfo restarts each time the panel is filled.
		UIMng.AddTweenScale(gameObject, 0.2f);	
	}
	// Use this for initialization
	void Start () {

	}
	/// <summary>
	/// Caches the child transforms both panels use and points the cancel, process and both Max
	/// buttons at this object so their messages reach its methods; the +exp label stays hidden
	/// until ShowExpGrow plays it.
	/// </summary>
	public void InitControls()
	{
		m_PanelFood = transform.FindChild("Panel_Food");
		m_Slider = m_PanelFood.transform.FindChild("Slider");
		m_LabelInput = m_PanelFood.transform.FindChild("Label_Input");

		m_PanelCp = transform.FindChild("Panel_Cristal");
		m_CpSlider = m_PanelCp.FindChild("Slider");
		m_LabelLvCur = m_PanelCp.FindChild("Label_CurLevel");
		m_LabelLvNext = m_PanelCp.FindChild("Label_NextLevel");
		m_LabelCpCount = m_PanelCp.FindChild("Label_CpCount");
		
		m_PanelCp.FindChild("Button-Max").GetComponent<UIButtonMessage>().target = gameObject;
		
		m_BtnProcess = transform.FindChild("Button-GetExp");
		
		transform.FindChild("Button-Cancel").GetComponentInChildren<UIButtonMessage>().target = gameObject;
		m_BtnProcess.GetComponentInChildren<UIButtonMessage>().target = gameObject;
		m_PanelFood.transform.FindChild("Label_PlusExp").gameObject.SetActive(false);
		m_PanelFood.transform.FindChild("Button-Max").GetComponentInChildren<UIButtonMessage>().target = gameObject;
		
		SetStaticLabel();
	}
	void SetStaticLabel()
	{
		transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1137);
		m_BtnProcess.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1121);
	}

	
	
	/// <summary>
	/// Stores the floor first so HidePanel can hand it back to a floor or detail screen.
	/// </summary>
	public void SetHeroInfo(int index, Floor floor, HeroMng.CALLTYPE type)
	{	
		m_floor = floor;
		SetHeroInfo(index, type);
	}

	/// <summary>
	/// Refreshes the hero already loaded without looking it up again, so SetHeroInfo must have set
	/// m_heroTable beforehand.
	/// </summary>
	public void UpdateHeroInfo()
	{

		Clear();
		// A hero at its level cap cannot grow, so the player is told and the panel closes.
		if(m_heroTable.IsMaxLevel() ==true )
		{
			MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1124));
			HidePanel();
			return;
		}
		
		SetFoodData();
		SetMaxValue();
		InitFoodControl();
		InitCpControl();
	}

	public void SetHeroInfo(int index, HeroMng.CALLTYPE type)
	{
		m_nIndex = index;
		
		if(type != HeroMng.CALLTYPE.KEEP)	{ m_callUI = type; }
		// OnSliderChange returns early while this is null, so nothing reads the previous hero
		// during the reset below.
		m_heroTable = null;
		Clear();
		
		m_heroTable = HeroMng.GetInstance().GetHeroInfo(index);
		// An unknown index logs an error and leaves the panel cleared with no hero loaded.
		if(m_heroTable == null)
		{
			Debug.LogError("HeroGrow.SetHeroInfo Error!!"+index);
			return;
		}
		if(m_heroTable.IsMaxLevel() ==true )
		{
			MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1124));
			HidePanel();
			return;
		}
		
		// SetFoodData fills the food maximum before SetMaxValue uses it; the two Init calls then reset both
		// sliders to zero.
		SetFoodData();
		SetMaxValue();
	
		
		InitCpControl();
		InitFoodControl();
		UIMng.TweenScaleReset(gameObject);
	}
	
	/// <summary>
	/// Reads the crystals owned and this hero's crystal level cap, and starts with no crystals to
	/// spend.
	/// </summary>
	void SetCpData()
	{
		m_haveCristal = CollectionMng.GetInstance().GetCP();
		m_cpCount = 0;
		m_maxLevelCp = HeroMng.GetInstance().GetGrowMaxLevel(m_heroTable);
	}
	/// <summary>
	/// Both level labels show the current level and the cost shows zero, so the crystal side asks
	/// for nothing until its slider or Max button is used.
	/// </summary>
	void InitCpControl()
	{
		SetCpData();
		
		m_LabelLvCur.GetComponent<UILabel>().text = m_heroTable.iLV.ToString();
		m_LabelLvNext.GetComponent<UILabel>().text = m_heroTable.iLV.ToString();
		m_LabelCpCount.GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_cpCount);
		
		m_CpSlider.GetComponent<UISlider>().sliderValue = 0f;
		m_CpSlider.GetComponent<UISlider>().numberOfSteps = 1 + (-m_heroTable.iLV);
	}
	
	/// <summary>
	/// The food cap depends on the hero's grade and current level.
	/// </summary>
	void SetFoodData()
	{
		m_maxLevelFood = HeroMng.GetInstance().GetGrowMaxLevelFood(m_heroTable.m_HeroXML.Hero_Grade , m_heroTable.iLV);
	}
	void InitFoodControl()
	{
		SetFoodData();
		
		m_PanelFood.FindChild("Label_CurLevel").GetComponent<UILabel>().text = m_heroTable.iLV.ToString();
		m_PanelFood.FindChild("Label_NextLevel").GetComponent<UILabel>().text = m_heroTable.iLV.ToString();
		m_LabelInput.GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_input);
		
		m_Slider.GetComponent<UISlider>().sliderValue = 0f;
		m_Slider.GetComponent<UISlider>().numberOfSteps = 1 + (-m_heroTable.iLV);
	}
	
	/// <summary>
	/// Called by name from the yes/no box in SetMaxCP: opens the crystal shop and closes this
	/// panel.
	/// </summary>
	void GoCristal()
	{
		UIMng.GetInstance().ShowShopCristal();
		UIMng.GetInstance().HideHeroGrow();
	}
	
	/// <summary>
	/// Warns only when the player owns no food at all; SetMax goes on to fill in the cap either
	/// way.
	/// </summary>
	void ShowFoodEmpty()
	{
		if ( CollectionMng.GetInstance().GetFood() <= 0 )
		{
			MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1277));
		}
	}
	
	void GoResourcePanel()
	{
		UIMng.GetInstance().ShowResourceUp(ResourceUp.CallType.NONE);
		UIMng.GetInstance().HideHeroGrow();
	}
	
	/// <summary>
	/// Puts the food side at its cap. The crystal side is zeroed first, then the target becomes
	/// m_maxLevelFood and the food for that jump is priced. If the cap equals the current level,
	/// food can buy no level and the player is told.
	/// </summary>
	void SetMaxValue()
	{	
		InitCpControl();
		
		m_nextLevel = m_maxLevelFood;
		m_PanelFood.FindChild("Label_NextLevel").GetComponent<UILabel>().text = m_nextLevel.ToString();
		m_input = HeroMng.GetInstance().GetNeedFood(m_heroTable.iLV , m_nextLevel , m_heroTable.m_HeroXML.Hero_Grade);

		m_LabelInput.GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_input);
		
		m_Slider.GetComponent<UISlider>().sliderValue = 1f;
		if(m_heroTable.iLV == m_nextLevel)
		{
			MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1277));
		}	
	}
	/// <summary>
	/// Crystal counterpart of SetMaxValue: clears the food cost, targets m_maxLevelCp and prices
	/// the jump in crystals. When no level is reachable, a yes/no box offers the crystal shop
	/// through GoCristal.
	/// </summary>
	void SetMaxCP()
	{
		m_input = 0;
		
		InitFoodControl();

		m_nextLevel = m_maxLevelCp;
		m_LabelLvNext.GetComponent<UILabel>().text = m_nextLevel.ToString();
		m_cpCount = HeroMng.GetInstance().GetNeedCristal(m_heroTable.iLV , m_nextLevel);
		
		m_LabelCpCount.GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_cpCount);
		
		m_CpSlider.GetComponent<UISlider>().sliderValue = 1f;
		
		if(m_heroTable.iLV == m_nextLevel)
		{
			SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject, "GoCristal", string.Empty , StringMng.GetInstance().Get(1191));
		}
	}
	
	/// <summary>
	/// Maps the food slider to a level, truncating down. At level 5 with a food cap of 15, a value
	/// of 0.47 gives 4.7, cut to 4, so the target is 9 and the cost is GetNeedFood(5, 9, grade).
	/// The crystal side is then reset so only food is pending.
	/// </summary>
	public void OnSliderChange()
	{
		if( m_heroTable == null)
		{
			return;
		}
		float rate =  m_Slider.GetComponentInChildren<UISlider>().sliderValue;
		int nMax = m_maxLevelFood - m_heroTable.iLV;
		float tmp = rate * nMax;
		
		m_nextLevel = (int)tmp + m_heroTable.iLV;
		
		m_PanelFood.FindChild("Label_NextLevel").GetComponent<UILabel>().text = m_nextLevel.ToString();
		
		m_input = HeroMng.GetInstance().GetNeedFood(m_heroTable.iLV , m_nextLevel , m_heroTable.m_HeroXML.Hero_Grade);
		m_LabelInput.GetComponentInChildren<UILabel>().text = Util.GetInstance().GetNumberFormat(m_input);
		
		InitCpControl();
	}
	
	/// <summary>
	/// Same mapping for the crystal slider, priced with GetNeedCristal; it zeroes the food cost
	/// before resetting the food side.
	/// </summary>
	void OnSliderChangeCP()
	{
		float rate =  m_CpSlider.GetComponent<UISlider>().sliderValue;
		int nMax = m_maxLevelCp - m_heroTable.iLV;
		float tmp = rate * nMax;
		
		m_nextLevel = (int)tmp + m_heroTable.iLV;
		m_LabelLvNext.GetComponent<UILabel>().text = m_nextLevel.ToString();
		
		m_cpCount = HeroMng.GetInstance().GetNeedCristal(m_heroTable.iLV , m_nextLevel);
		
		m_LabelCpCount.GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_cpCount);
		
		m_input = 0;
		InitFoodControl();
		
	}
	
	/// <summary>
	/// Sends at most one request: food when m_input is positive, otherwise a crystal level-up when
	/// the target is above the current level. Both buttons stay disabled until ShowExpGrow,
	/// ButtonReset or Clear enables them, which blocks a repeat press.
	/// </summary>
	public void OnGetExp()
	{
		if(m_input <= 0 && m_cpCount <= 0)
		{
			MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1276));
			return;
		}
		m_BtnProcess.GetComponent<UIButton>().isEnabled = false;
		m_PanelFood.FindChild("Button-Max").GetComponent<UIButton>().isEnabled = false;
		
		if(m_input > 0)
		{
			CS_FOOD_EXP sendData = new CS_FOOD_EXP(m_heroTable.iHandle , m_input, m_nextLevel);
			ConnectMng.GetInstance().SendPacket(sendData , new string[] {"SC_HERO_EXP"});
		}
		else if(m_nextLevel > m_heroTable.iLV && m_cpCount > 0)
		{
			CS_CR_LVUP sendData = new CS_CR_LVUP(m_heroTable.iHandle , m_heroTable.iLV , m_nextLevel , m_cpCount, string.Empty );
			ConnectMng.GetInstance().SendPacket(sendData , new string[] {"SC_CR_LVUP"});
		}
		else
		{
			Debug.LogError("HeroGrow.OnGetExp Error!!!!!!");
		}
	}
	/// <summary>
	/// Tutorial path: applies the level change through HeroMng.SetHeroExp with a fixed hero value
	/// instead of sending a packet. On success it closes the panel, shows the level-up message and
	/// deducts the food that going from level 1 to 2 costs at grade N.
	/// </summary>
	public void TutorialGetExp()
	{
		if(m_input <= 0 && m_cpCount <= 0)
		{
			MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1276));
			return;
		}
		m_BtnProcess.GetComponent<UIButton>().isEnabled = false;
		m_PanelFood.FindChild("Button-Max").GetComponent<UIButton>().isEnabled = false;

		
		if(HeroMng.GetInstance().SetHeroExp(17179998 , 2) == true)
		{
			UIMng.GetInstance().HideHeroGrow();
			UIMng.GetInstance().ShowHeroCombineMessage(17179998 , HeroCombineMessage.COMBINE_TYPE.LEVEL , true , "1" , "2");
			CollectionMng.GetInstance().UseFood(HeroMng.GetInstance().GetNeedFood(1 , 2 , HeroMng.HERO_GRADE.N));
		}
	}
	/// <summary>
	/// Plays the floating "+food" label, re-enables the buttons and reloads the hero with KEEP so
	/// the return screen is kept. The label text is built before SetHeroInfo, whose Clear zeroes
	/// m_input.
	/// </summary>
	public void ShowExpGrow()
	{	
		m_PanelFood.FindChild("Label_PlusExp").gameObject.SetActive(true);
		m_PanelFood.FindChild("Label_PlusExp").GetComponent<TweenPosition>().Reset();
		m_PanelFood.FindChild("Label_PlusExp").GetComponent<TweenAlpha>().Reset();
		
		m_BtnProcess.GetComponent<UIButton>().isEnabled = true;
		m_PanelFood.FindChild("Button-Max").GetComponent<UIButton>().isEnabled = true;
		
		m_PanelFood.FindChild("Label_PlusExp").GetComponent<TweenAlpha>().Play(true);
		m_PanelFood.FindChild("Label_PlusExp").GetComponent<TweenPosition>().Play(true);
		
		m_PanelFood.FindChild("Label_PlusExp").GetComponent<UILabel>().text = "+" + Util.GetInstance().GetNumberFormat(m_input) ;
		
		
		SetHeroInfo(m_nIndex, HeroMng.CALLTYPE.KEEP);
	}
	public void ButtonReset()
	{
		m_BtnProcess.GetComponent<UIButton>().isEnabled = true;
		m_PanelFood.FindChild("Button-Max").GetComponent<UIButton>().isEnabled = true;			
	}
	
	/// <summary>
	/// Zeroes the food amount and slider and re-enables both buttons; it uses cached transforms, so
	/// InitControls must have run.
	/// </summary>
	void Clear() {
		m_input = 0;
		m_maxValue = 0;
		
		m_Slider.GetComponent<UISlider>().sliderValue = 0.0f;
		
		m_BtnProcess.GetComponent<UIButton>().isEnabled = true;
		m_PanelFood.FindChild("Button-Max").GetComponent<UIButton>().isEnabled = true;
		
		m_LabelInput.GetComponentInChildren<UILabel>().text = Util.GetInstance().GetNumberFormat(m_input);
	}
	
	/// <summary>
	/// Food-side Max button: warns when no food is owned, then fills in the cap.
	/// </summary>
	public void SetMax()
	{
		InitCpControl();
		ShowFoodEmpty();
	
		SetMaxValue();
	}
	
	/// <summary>
	/// Reopens the screen recorded in m_callUI, passing m_floor where that screen takes one, then
	/// closes this panel; any other call type only closes it.
	/// </summary>
	public void HidePanel()
	{	
		if(m_callUI == HeroMng.CALLTYPE.INFO)
		{
			UIMng.GetInstance().ShowHerosInfo();
		}
		else if(m_callUI == HeroMng.CALLTYPE.FLOOR)
		{
			UIMng.GetInstance().ShowHeroFloorBatch(m_floor);
		}
		else if(m_callUI == HeroMng.CALLTYPE.DETAIL)
		{
			UIMng.GetInstance().ShowHeroDescription(HeroMng.GetInstance().GetIndex(m_heroTable.iHandle), m_floor);
		}

		UIMng.GetInstance().HideHeroGrow();		
	}	
	
}
