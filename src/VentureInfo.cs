/*
 * Detail popup for one stage. SetVentureInfo stores the id, looks up its controls on the first
 * call, picks a start mode from the cleared modes and fills the labels for it. The mode buttons
 * call SetModeBtn to switch the shown rewards. OnStart checks mobility against the stage cost,
 * records the selection in VentureGrid, hands stage and mode to the result panel and VentrueUI,
 * then closes; m_mode is -1 while closed.
 */
using UnityEngine;

public class VentureInfo : MonoBehaviour {
	
	private static VentureInfo instance;
	private UILabel m_LabelName;
	private UILabel m_LabelGold;
	private UILabel m_LabelFood;
	private UILabel m_LabelExp;
	private UILabel m_LabelLevel;
	
	private Transform m_BtnStart;
	
	private int m_id;
	private bool	b_init	= false;
	private int		m_mode	= -1;
	/// <summary>
	/// Both arrays are indexed by mode, 0 normal, 1 hard, 2 extreme, as InitControls fills them, so
	/// VentureModeMax must be at least 3.
	/// </summary>
	private GameObject[] m_SelectedBtn = new GameObject[ VenturePack.VentureModeMax ];
	private GameObject[] m_Clear = new GameObject[ VenturePack.VentureModeMax ];
	
	public static VentureInfo GetInstance()
	{
		if (!instance)
		{
			instance = FindObjectOfType(typeof(VentureInfo)) as VentureInfo;
			if (!instance)
				Debug.LogError("There needs to be one active VentureInfo script on a GameObject in your scene.");
		}
		
		return instance;
	}
	
	void Awake()
	{
		// Registers OnShowDone to run when the 0.2 scale tween on this object finishes.
		UIMng.AddTweenScaleCallback( this.gameObject, 0.2f, this.gameObject, "OnShowDone" );
	}
	
	void OnShowDone()
	{
	}
	
	// Use this for initialization
	void Start () 
	{
		OnShowDone();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Runs once, guarded by b_init; every control is found by child name, so a renamed child makes
	/// this throw.
	/// </summary>
	void InitControls()
	{
		Transform trans = transform.FindChild("Panel_Get");
		Transform selectedPanel = transform.FindChild("Panel_Mode");
		selectedPanel.FindChild("Button_E").GetComponent< UIButtonMessage > ().target = gameObject;
		selectedPanel.FindChild("Button_H").GetComponent< UIButtonMessage > ().target = gameObject;
		selectedPanel.FindChild("Button_N").GetComponent< UIButtonMessage > ().target = gameObject;
		m_SelectedBtn[ 0 ] = selectedPanel.FindChild("Button_N").FindChild("Selected").gameObject;
		m_SelectedBtn[ 1 ] = selectedPanel.FindChild("Button_H").FindChild("Selected").gameObject;
		m_SelectedBtn[ 2 ] = selectedPanel.FindChild("Button_E").FindChild("Selected").gameObject;
		
		m_Clear[ 0 ] = transform.FindChild("Panel_Clear").FindChild("ClearN").gameObject;
		m_Clear[ 1 ] = transform.FindChild("Panel_Clear").FindChild("ClearH").gameObject;
		m_Clear[ 2 ] = transform.FindChild("Panel_Clear").FindChild("ClearE").gameObject;
		
		m_LabelName		= transform.FindChild("Label_Name").GetComponentInChildren<UILabel>();
		m_LabelGold		= trans.FindChild("Label_Gold").GetComponentInChildren<UILabel>();
		m_LabelFood		= trans.FindChild("Label_Food").GetComponentInChildren<UILabel>();
		m_LabelExp		= trans.FindChild("Label_Exp").GetComponentInChildren<UILabel>();
		m_LabelLevel	= trans.FindChild("Label_Level").GetComponentInChildren<UILabel>();
		m_BtnStart = transform.FindChild("Button-OK");
		transform.FindChild("Button-CANCEL").FindChild("Label_NO").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().Get( 1068 );

		InitLabel(trans);
		b_init	= true;
	}

	void InitSelected() {
		for( int i = 0; i < VenturePack.VentureModeMax; i ++ ) {
			m_SelectedBtn[ i ].SetActive( false );
		}
	}
	
	void InitLabel(Transform trans)
	{
		trans.FindChild("Label_Level_s").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().Get( 1069 );
		trans.FindChild("Label_Exp_s").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().Get( 1004 );
		m_BtnStart.GetComponentInChildren<UILabel>().text = StringMng.GetInstance().Get( 1067 );
	}

	public void SetVentureInfo( int id )
	{
		UIMng.TweenScaleReset( gameObject );
		m_id = id;
		if( false == b_init ) {
			InitControls();
		}
		
		SetStartMode();
		SetModeBtn( m_mode );
	}
	
	/// <summary>
	/// Starts at the mode after the highest cleared one: with normal and hard cleared, i is 1 and
	/// m_mode becomes 2; with all three cleared it becomes 3 and is clamped to extreme. Each mode's
	/// clear badge is shown as it goes.
	/// </summary>
	void SetStartMode()
	{
		m_mode = 0;
		VentureLoader.Ventures tempVenture = VentureLoader.GetInstance().GetVenture(m_id);
		for( int i = 0; i < VenturePack.VentureModeMax; i ++ ) {
			// 클리어 설정을 준다.
			m_Clear[ i ].SetActive( tempVenture.data[ i ].bIsClear );
			
			// 시작모드를 선정한다.
			if( true == tempVenture.data[ i ].bIsClear ) {
				m_mode = i + 1;
			}
		}
		if( m_mode >= VenturePack.VentureModeMax ) {
			m_mode = VenturePack.VentureExtreme;
		}
	}

	/// <summary>
	/// Hides every selection marker, then shows only the one for this mode; the labels show that
	/// mode's gold, food and exp.
	/// </summary>
	void SetModeBtn( int mode )
	{
		m_mode = mode;
		
		InitSelected();
		VentureLoader.Ventures tempVenture = VentureLoader.GetInstance().GetVenture(m_id);
		if (null != tempVenture)
		{
			m_LabelName.text = tempVenture.strName;
			m_LabelGold.text = Util.GetInstance().GetNumberFormat(tempVenture.data[m_mode].iGold);
			m_LabelFood.text = Util.GetInstance().GetNumberFormat(tempVenture.data[m_mode].iFood);
			m_LabelExp.text  = Util.GetInstance().GetNumberFormat(tempVenture.data[m_mode].iExp);
			m_LabelLevel.text = tempVenture.iRestrictLevel.ToString();
			SetStartBtn( tempVenture );
		}
		m_SelectedBtn[ m_mode ].SetActive( true );
	}
	
	/// <summary>
	/// The button and its collider are switched together, enabled when the player's level is at
	/// least the restrict level.
	/// </summary>
	void SetStartBtn( VentureLoader.Ventures venture ) {
		if( CollectionMng.GetInstance().GetPlayerLevel() >= venture.iRestrictLevel ) {
			m_BtnStart.GetComponent< UIButton >().isEnabled = true;
			m_BtnStart.GetComponentInChildren< BoxCollider >().enabled = true;
		} else {
			m_BtnStart.GetComponent< UIButton >().isEnabled = false;
			m_BtnStart.GetComponentInChildren< BoxCollider >().enabled = false;
		}
	}
	
	/// <summary>
	/// With a cost of 5 and mobility 4 this shows the low-power message and starts nothing.
	/// </summary>
	public void OnStart()
	{
		if( VentureLoader.GetInstance().GetVenture( m_id ).iCost > CollectionMng.GetInstance().GetMobilty() ) {

			UIMng.GetInstance().LowActingPowerMessage();
			return ;
		}
		// Lets the grid know which stage was played.
		VentureGrid.SelectedIndex = m_id;
		PanelResult.GetInstance().SetBeforeVenture( m_id, m_mode );
		VentrueUI.OnStart( VenturePack.GetInstance().GetVenturePack( m_id ), m_mode );
		OnClose();
	}
	
	public void OnClose()
	{
		// Reset so the next SetVentureInfo picks the mode again.
		m_mode = -1;
		UIMng.GetInstance().HideVentureInfo();
	}
	
	public void OnSelectNormal() {
		SetModeBtn( VenturePack.VentureNormal );
	}
	
	public void OnSelectHard() {
		SetModeBtn( VenturePack.VentureHard );
	}
	
	public void OnExtreme() {
		SetModeBtn( VenturePack.VentureExtreme );
	}
}
