/*
 * Manages an attack lineup panel of five slots fed by a shared hero list. InitControls must run
 * first, because it builds the slot table keyed 0 to 4 and finds every control the other methods
 * use. Picking a hero in the list (SelectSlot) or tapping a filled slot (Release0 to Release4,
 * through OnPopSlot) fills the info panel, and at most one of m_SelectedIndex and
 * m_BatchSelectSlot is set at a time. The insert and remove actions only send CS_ATK_INSERT or
 * CS_ATK_POP. The slots themselves change when SetRegisterSlot or SetAttackPop is called, and
 * SetAccCost then totals the cost of the filled slots.
 */
using System.Collections.Generic;
using UnityEngine;
using Packet;

public class HeroAttackBatch : MonoBehaviour {

	/// <summary>
	/// Number of lineup slots. GetEmptySlot and SetAccCost loop from 0 to SLOT_MAX - 1 and index
	/// m_RegisterList directly, so the table must hold every key in that range.
	/// </summary>
	private const int	SLOT_MAX	= 5;

#region INNER_CLASS

	/// <summary>
	/// State of one lineup slot: the slot object, the hero card created inside it, and the hero
	/// handle and cost it currently holds.
	/// </summary>
	private class HeroRegisterSlot
	{
		public GameObject	obj;
		public GameObject	prefab;
		// 다른 슬롯에서 이미 등록되어 있는 경우 등록되지 않은 슬롯만 on 된다.
		public GameObject   backSprite;
		/// <summary>
		/// Handle of the hero in this slot, or -1 when the slot is empty. SetAccCost checks this
		/// field, not bIsRegister, to decide whether iCost counts.
		/// </summary>
		public int			iHeroHandle;
		/// <summary>
		/// Whether a hero occupies the slot; GetEmptySlot picks the first slot where this is false.
		/// </summary>
		public bool			bIsRegister;
		/// <summary>
		/// Cost of the held hero. It stays set after SetAttackPop, but SetAccCost ignores it then
		/// because the handle is back to -1.
		/// </summary>
		public int			iCost;
		public bool			bIsSelected;
	}
	
#endregion

#region VARIABLES

	public GameObject	m_HeroRegisterSlotPrefab	= null;
	public GameObject	GraphPrefab = null;

	private GameObject	m_HeroGraph = null;

	private Transform	m_BtnRegister				= null;
	
	/// <summary>
	/// Maps slot number 0 to 4 to its slot state, filled once by InitControls. SetRegisterSlot
	/// ignores other numbers, while the other methods index it directly.
	/// </summary>
	private Dictionary<int, HeroAttackBatch.HeroRegisterSlot>	m_RegisterList	= new Dictionary<int, HeroRegisterSlot>();
	private GameObject	m_HeroList					= null;
	private Transform	m_SelectedHeroInfo			= null;
	/// <summary>
	/// Hero index chosen in the hero list, or -1. Only a list pick sets it, and it is cleared when
	/// a lineup slot is selected.
	/// </summary>
	private int			m_SelectedIndex				= -1;
	/// <summary>
	/// Lineup slot chosen by tapping it, or -1. While it is set, the register button removes that
	/// slot's hero instead of inserting one.
	/// </summary>
	private int			m_BatchSelectSlot			= -1;
	private Transform	m_AccCostLable				= null;
	private Transform	m_BtnInfo					= null;
	private GameObject		m_LabelTime				= null;
	private GameObject	m_SelectedSlot				= null;
	private HeroMng.HeroTable m_SelectedHero = null;

	private HeroMng.CALLTYPE	m_callType;

	/// <summary>
	/// SetHeroList sets this just before it re-selects the remembered hero, so a SelectSlot call
	/// for the same index redraws the panel instead of running the double-click action. Every
	/// SelectSlot call that gets past its null checks clears it again.
	/// </summary>
	private bool	m_bBeforeFlag;
	#endregion

#region MONOBEHAVIOUR_METHOD

	protected void Awake() 
	{
	}
	
	// Use this for initialization
	protected void Start() 
	{
		// Routes the close button's messages to this object.
		transform.FindChild("Button-Close").GetComponentInChildren< UIButtonMessage >().target = gameObject;
	}

	// Update is called once per frame
	void Update() {
	
	}

#endregion

#region DELEGATE_METHOD

	/// <summary>
	/// Creates the slot records and finds the controls the rest of the class uses. The label and
	/// graph setup come first because SetSelectedInfoRelease, called at the end, hides m_LabelTime
	/// and m_HeroGraph and would fail if they were still null.
	/// </summary>
	public void InitControls()
	{	
		InitStaticLabel();
		InitHeroGraph();

		for (int i = 0; i < SLOT_MAX; ++ i)
		{
			HeroRegisterSlot registerSlot	= new HeroAttackBatch.HeroRegisterSlot();
			
			registerSlot.obj			= transform.FindChild( StringMng.GetInstance().SumString( new object[2] { "Slot", i } ) ).gameObject;
			registerSlot.obj.GetComponentInChildren< UIButtonMessage >().target		= gameObject;
			
			// Each slot gets its own hero card, placed slightly in front (z -10) and hidden until
			// SetRegisterSlot shows it.
			GameObject	newObj	= NGUITools.AddChild(registerSlot.obj.gameObject, m_HeroRegisterSlotPrefab);

			Vector3		vecPos	= Vector3.zero;
			vecPos.z = -10f;
			newObj.transform.localPosition	= vecPos;
			
			newObj.GetComponent<HeroCard>().Init(CARD_TYPE.NORMAL);
			newObj.SetActive(false);
			registerSlot.prefab			= newObj;
			
			registerSlot.backSprite		= registerSlot.obj.transform.FindChild( "Background" ).gameObject;
			registerSlot.bIsRegister	= false;
			registerSlot.iHeroHandle	= -1;
			registerSlot.bIsSelected	= false;

			m_RegisterList.Add( i, registerSlot );
		}

		m_SelectedHeroInfo					= transform.FindChild("SelectedHeroInfo");
		m_BtnRegister						= transform.FindChild("Button-Register");
		m_BtnRegister.GetComponent< UIButtonMessage >().target	= gameObject;
		m_AccCostLable						= transform.FindChild("Label-AccCost");

		// This is the highlight that SelectAtkBatchSlot moves over a tapped slot. It must be found
		// before SetReleaseBatchSelect hides it.
		m_SelectedSlot						= transform.FindChild("Select").FindChild("Background").gameObject;

		m_BtnInfo							= transform.FindChild("Button-Info");
		m_BtnInfo.FindChild("Label").GetComponent< UILabel >().text				= StringMng.GetInstance().Get( 1670 );
		m_BtnInfo.GetComponent< UIButtonMessage >().target						= gameObject;

		SetReleaseBatchSelect();
		SetSelectedInfoRelease();
	}

	/// <summary>
	/// Creates the stat graph under the panel. SetSelectedInfoRelease leaves it inactive, and only
	/// GoDescription shows it.
	/// </summary>
	private void InitHeroGraph()
	{
		m_HeroGraph = NGUITools.AddChild(gameObject, GraphPrefab);
		Vector3 tempPos = Vector3.zero;
		tempPos.y = -303f;
		tempPos.z = -300f;
		m_HeroGraph.transform.localPosition = tempPos;
		m_HeroGraph.GetComponent< HeroGraph >().InitControl();
	}

	/// <summary>
	/// Records how the panel was opened; OnClose reopens the hero info screen when this is INFO.
	/// </summary>
	public void	SetData(HeroMng.CALLTYPE type)		{ m_callType = type; }

#endregion

#region PRIVATE_METHOD

	/// <summary>
	/// Sets the fixed texts and hides the rental time label until a hero with remaining time is
	/// shown.
	/// </summary>
	private void InitStaticLabel()
	{
		transform.FindChild( "Label-Title" ).GetComponent< UILabel >().text 				= StringMng.GetInstance().Get( 1668 );
		
		
		transform.FindChild("Button-Register").FindChild("Label").GetComponent< UILabel >().text = StringMng.GetInstance().Get(1113);
		m_LabelTime = transform.FindChild( "Label-Time" ).gameObject;
		m_LabelTime.SetActive( false );
	}

	private void SetSelectiedIndex( int index )
	{
		m_SelectedIndex = index;
	}

	/// <summary>
	/// Returns the panel to the nothing-selected state. It clears both selections, hides the info
	/// widgets, time label and graph, refreshes the register button and disables the info button.
	/// </summary>
	private void SetSelectedInfoRelease()
	{
		SetSelectiedIndex(-1);
		m_SelectedHero = null;

		m_SelectedHeroInfo.transform.FindChild( "Sprite" ).gameObject.SetActive( false );
		m_SelectedHeroInfo.transform.FindChild( "Sprite_Skill" ).gameObject.SetActive( false );
		m_SelectedHeroInfo.transform.FindChild( "Label-Name" ).gameObject.SetActive( false );
		m_SelectedHeroInfo.transform.FindChild( "Sprite_Grade" ).gameObject.SetActive( false );
		m_SelectedHeroInfo.transform.FindChild( "Sprite_Class" ).gameObject.SetActive( false );
		
		m_SelectedHeroInfo.transform.FindChild( "Label-Selected" ).GetComponent< UILabel >().text				= StringMng.GetInstance().Get( 1114 );
		m_SelectedHeroInfo.transform.FindChild( "Label-Level" ).GetComponent< UILabel >().text					= "";


		SetRegisterBtn();
		m_LabelTime.SetActive( false );
		SetReleaseBatchSelect();

		m_HeroGraph.SetActive(false);
		m_BtnInfo.transform.GetComponent<UIButton>().isEnabled = false;
	}
	/// <summary>
	/// Shows a hero's details for a list index. An index of -1 clears everything, and an index with
	/// no hero does nothing. bFromBatch is true when SelectAtkBatchSlot calls this; that caller has
	/// already set m_SelectedIndex to -1, so the batch selection survives.
	/// </summary>
	public void SelectSlot( int index, bool bFromBatch )
	{
		if (index == -1)
		{
			SetSelectedInfoRelease();
			return;
		}


		HeroMng.HeroTable hero = HeroMng.GetInstance().GetHeroInfo( index );

		if ( hero == null )
		{
			return;
		}
		// A false m_bBeforeFlag means a real repeat tap. For example, tapping index 3 twice in the
		// list runs RunDoubleClick on the second tap.
		if (index == m_SelectedIndex && !m_bBeforeFlag == true)
		{
			RunDoubleClick( bFromBatch );
		}
		else
		{
			m_SelectedHeroInfo.FindChild( "Sprite" ).gameObject.SetActive( true );
			m_SelectedHeroInfo.transform.FindChild( "Sprite_Skill" ).gameObject.SetActive( true );
			m_SelectedHeroInfo.transform.FindChild( "Sprite_Grade" ).gameObject.SetActive( true );
			m_SelectedHeroInfo.transform.FindChild( "Label-Name" ).gameObject.SetActive( true );
			m_SelectedHeroInfo.transform.FindChild( "Sprite_Class" ).gameObject.SetActive( true );
			
			m_SelectedHeroInfo.FindChild( "Sprite" ).GetComponent< UISprite >().spriteName 						= hero.m_HeroXML.strImageName;
			m_SelectedHeroInfo.FindChild( "Label-Name" ).GetComponent< UILabel >().text							= StringMng.GetInstance().SumString( new object[4] { hero.GetHeroGradeColorTag(),
																																			hero.m_HeroXML.strHeroName, " ",
																																			hero.m_HeroXML.Hero_Grade.ToString() } );
			m_SelectedHeroInfo.FindChild( "Label-Selected" ).GetComponent< UILabel >().text						= StringMng.GetInstance().SumString( new object[5] { "                ",
																																			   "[00ff00]Lv", hero.m_HeroXML.iSklv, "[-] ",
																											                                   StringMng.GetInstance().Get( 1115, SkillTable.GetInstance().GetSkillName(hero.iSkillID),
																									 			                                                                      SkillTable.GetInstance().GetSkillDesc(hero.iSkillID) ) } );
			m_SelectedHeroInfo.FindChild( "Label-Level" ).GetComponent< UILabel >().text						= StringMng.GetInstance().Get(1042, hero.iLV.ToString() );
			m_SelectedHeroInfo.FindChild("Sprite_Skill").GetComponent<UISprite>().spriteName					= SkillTable.GetInstance().GetSkillIcon(hero.iSkillID);
			m_SelectedHeroInfo.transform.FindChild("Sprite_Grade").GetComponent<UISprite>().spriteName			= UiString.Enchant[hero.iLimit];
			m_SelectedHeroInfo.transform.FindChild("Sprite_Class").GetComponent<UISprite>().spriteName			= HeroMng.GetInstance().GetRoleSpriteName(hero.m_HeroXML.Hero_Role);

			// Only a list pick becomes the current selection and cancels a lineup slot selection.
			// A slot tap keeps m_BatchSelectSlot, so SetRegisterBtn below shows the release text.
			if ( !bFromBatch )
			{
				SetSelectiedIndex( index );
				m_SelectedHero = hero;
				SetReleaseBatchSelect();
			}

			SetRegisterBtn();
			
			SetAbleLabel( index );

			// This redraws the graph only if it is already open; see SetHeroGraph.
			SetHeroGraph(hero);
		}

		m_bBeforeFlag = false;
	}

	private void SetReleaseBatchSelect()
	{
		m_BatchSelectSlot = -1;
		m_SelectedSlot.SetActive(false);
	}
	/// <summary>
	/// Shows the remaining rental time and enables the info button when the hero exists. The time
	/// is rounded down to whole hours or minutes: 7300 s shows 2 with text 1391, and 150 s shows 2
	/// with text 1392. Under 60 s it uses text 1393 with no number, and -1 hides the label.
	/// </summary>
	private void SetAbleLabel(int index)
	{
		HeroMng.HeroTable m_Hero = HeroMng.GetInstance().GetHeroInfo( index );
		if ( m_Hero == null )
		{
			m_LabelTime.SetActive(false);
			m_BtnInfo.transform.GetComponent<UIButton>().isEnabled = false;
		}
		else
		{
			int nRemain = HeroRentMng.GetInstance().GetRemainSec( m_Hero.iHandle );
			
			if ( nRemain == -1 )
			{
				m_LabelTime.SetActive(false);
			}
			else
			{
				m_LabelTime.SetActive(true);
				
				if ( nRemain >= 60 * 60 )
				{
					m_LabelTime.GetComponent< UILabel >().text		= StringMng.GetInstance().Get(1391, (nRemain / 60 / 60).ToString() );
				}
				else if ( nRemain >= 60 )
				{
					m_LabelTime.GetComponent< UILabel >().text		= StringMng.GetInstance().Get(1392, (nRemain / 60).ToString() );
				}
				else
				{
					m_LabelTime.GetComponent< UILabel >().text		= StringMng.GetInstance().Get(1393);
				}
			}
			m_BtnInfo.transform.GetComponent<UIButton>().isEnabled = true;
		}
	}

	/// <summary>
	/// Runs the double-click action on the selected list hero. A hero not yet in the lineup
	/// (iAtkslot -1) is inserted into the first empty slot, using the register button's collider
	/// state from SetRegisterBtn as the permission check. A hero already placed is removed only
	/// when the call comes from a slot tap.
	/// </summary>
	private void RunDoubleClick(bool bFromBatch)
	{
		HeroMng.HeroTable hero = HeroMng.GetInstance().GetHeroInfo( m_SelectedIndex );
		if (hero.iAtkslot == -1)
		{
			int     iEmptySlot = GetEmptySlot();
			if (iEmptySlot == -1)
			{	// 슬롯이 다 차있습니다.
				return;
			}

			if (m_BtnRegister.GetComponentInChildren< BoxCollider >().enabled == true)
			{
				CS_ATK_INSERT   atk_insert_packet = new CS_ATK_INSERT(hero.iHandle, iEmptySlot);
				ConnectMng.GetInstance().SendPacket(atk_insert_packet, "SC_ATK_INSERT");
			}
		}
		else
		{
			if (true == bFromBatch)
			{
				SendPopSlot(hero.iHandle, hero.iAtkslot);
			}	
		}
	}

	/// <summary>
	/// Sends the lineup request for the current selection. With a lineup slot selected, it asks to
	/// remove that slot's hero even when every slot is full; otherwise it asks to insert the
	/// list-selected hero into the first empty slot. The slot display changes later, through
	/// SetRegisterSlot or SetAttackPop.
	/// </summary>
	public void SendSelectSlot()
	{
		int		iEmptySlot = GetEmptySlot();
		if (iEmptySlot == -1 && m_BatchSelectSlot == -1)
		{	// 슬롯이 다 차있습니다.
			return;
		}

		// BatchSlot이 선택된 상황입니다.
		if (m_BatchSelectSlot != -1)
		{
			CS_ATK_POP	atk_pop_packet = new CS_ATK_POP(m_RegisterList[m_BatchSelectSlot].iHeroHandle, m_BatchSelectSlot);
			ConnectMng.GetInstance().SendPacket(atk_pop_packet, "SC_ATK_POP");
			
			return;
		}

		// 선택된 영웅 (일반 리스트에서 선택됨)
		HeroMng.HeroTable hero = HeroMng.GetInstance().GetHeroInfo(m_SelectedIndex);
		CS_ATK_INSERT   atk_insert_packet = new CS_ATK_INSERT(hero.iHandle, iEmptySlot);
		ConnectMng.GetInstance().SendPacket(atk_insert_packet, "SC_ATK_INSERT");
	}

	/// <summary>
	/// Sets the register button's label, collider and colour from the current selection. The
	/// collider state matters beyond looks, because RunDoubleClick reads it to decide whether to
	/// insert.
	/// </summary>
	private void SetRegisterBtn()
	{
		// 배치 슬롯이 선택되어 있는 경우.
		if (m_BatchSelectSlot != -1)
		{
			m_BtnRegister.GetComponentInChildren< BoxCollider >().enabled = true;
			m_BtnRegister.FindChild("Background").GetComponent< UISlicedSprite >().color	= Color.white;
			
			
			m_BtnRegister.FindChild("Label").GetComponent< UILabel >().text = StringMng.GetInstance().Get(1318);
			return;
		}
		
		// [부대편성 로비] 일반 리스트에서 다른 창갔다 와서 보내기 버튼 누르면 편성에 추가되는 버그
		m_BtnRegister.FindChild("Label").GetComponent< UILabel >().text = StringMng.GetInstance().Get(1113);
		
		if ( m_SelectedIndex == -1 )
		{
			m_BtnRegister.GetComponentInChildren< BoxCollider >().enabled = false;
			m_BtnRegister.FindChild("Background").GetComponent< UISlicedSprite >().color	= Color.gray;

			m_LabelTime.SetActive(false);

			return;
		}

		// The button is disabled when the hero is already in use or HeroMng reports no empty
		// lineup slot.
		if ( HeroMng.GetInstance().IsUsingHero( m_SelectedIndex ) || !HeroMng.GetInstance().IsRemainEmptySlot() )
		{
			m_BtnRegister.GetComponentInChildren< BoxCollider >().enabled = false;
			m_BtnRegister.FindChild("Background").GetComponent< UISlicedSprite >().color	= Color.gray;
		}
		else
		{
			m_BtnRegister.GetComponentInChildren< BoxCollider >().enabled = true;
			m_BtnRegister.FindChild("Background").GetComponent< UISlicedSprite >().color	= Color.white;
		}	
	}

	/// <summary>
	/// Puts the hero at the given list index into slotNum and shows its card. It then marks the
	/// hero as used in HeroList and recomputes the total cost. Slot numbers outside 0 to 4 are
	/// ignored.
	/// </summary>
	public void SetRegisterSlot( int index, int slotNum )
	{
		if (!m_RegisterList.ContainsKey(slotNum))
		{
			return;
		}

		HeroMng.HeroTable hero					= HeroMng.GetInstance().GetHeroInfo( index );
		HeroAttackBatch.HeroRegisterSlot registerSlot = m_RegisterList[slotNum];

		registerSlot.iHeroHandle				= hero.iHandle;
		registerSlot.bIsRegister				= true;
		registerSlot.iCost						= hero.m_HeroXML.iCost;
		registerSlot.backSprite.SetActive( false );

		Transform heroPrefab = registerSlot.prefab.transform;
		heroPrefab.gameObject.SetActive(true);

		HeroMng.GetInstance().SetHeroSlot(heroPrefab.transform, hero);
		
		m_RegisterList.Remove( slotNum );
		m_RegisterList.Add( slotNum, registerSlot );

		SetRegisterBtn();
		HeroList.GetInstance().ChangeUsingSlot( true, hero.iHandle );
		
		SetAccCost();
	}

	/// <summary>
	/// Redraws a hero's card after its data changes. Heroes not placed in the lineup need nothing,
	/// and an unknown handle is logged.
	/// </summary>
	public void RefreshBatch( int handle )
	{
		HeroMng.HeroTable m_Hero = HeroMng.GetInstance().GetHeroInfoHandle( handle );
		if ( m_Hero == null )
		{
			Debug.LogError( "HeroAttackBatch.RefreshBatch Invalid hadle : " + handle );
			return;
		}

		if ( m_Hero.iAtkslot == -1 )
		{
			return;
		}
		
		HeroMng.GetInstance().SetHeroSlot( m_RegisterList[m_Hero.iAtkslot].prefab.transform, m_Hero );
	}

	/// <summary>
	/// Returns the lowest slot number with no hero, or -1 when all five are filled. For example,
	/// with slots 0 and 1 filled and slot 2 empty, it returns 2.
	/// </summary>
	private int GetEmptySlot()
	{
		int	index	= -1;

		for (int i = 0; i < SLOT_MAX; ++ i)
		{
			if ( m_RegisterList[i].bIsRegister == false )
			{
				index	= i;
				break;
			}
		}

		return index;
	}

	/// <summary>
	/// Borrows the shared hero list object: parents it under this panel at y 85.8, switches it to
	/// attack mode and syncs the slots with HeroMng. It then re-selects the hero remembered from
	/// before. OnClose hands the list back.
	/// </summary>
	public void SetHeroList( GameObject obj )
	{
		m_HeroList						= obj;
		m_HeroList.transform.parent		= transform;
		
		Vector3 tempPos = m_HeroList.transform.localPosition;
		tempPos.y = 85.8f;
		m_HeroList.transform.localPosition = tempPos;
		
		m_HeroList.SetActive( true );

		m_HeroList.GetComponentInChildren< HeroList >().SetParentType( HeroList.PARENTTYPE.ATTACK, false );
		
		SetAttackHeroList();


		if (m_SelectedHero != null)
		{
			m_bBeforeFlag = true;
			int index = HeroMng.GetInstance().GetIndex(m_SelectedHero.iHandle);
			this.m_HeroList.GetComponentInChildren<HeroList>().OnSelectSlot(index);
		}
	}

	/// <summary>
	/// Syncs the five slots with HeroMng's attack slot list, where each entry is a hero handle or
	/// -1. Each -1 entry clears that slot through SetAttackPop, which also clears the current hero
	/// selection.
	/// </summary>
	public void SetAttackHeroList()
	{
		int[]	aList				= HeroMng.GetInstance().GetAttackSlotList();

		for ( int i = 0; i < aList.GetLength(0); ++ i )
		{
			if ( aList[ i ] == -1 )
			{
				SetAttackPop( i );
				continue;
			}

			SetRegisterSlot( HeroMng.GetInstance().GetIndex( aList[ i ] ), i );
		}

		SetAccCost();
	}

	/// <summary>
	/// Undoes SetHeroList: clears the selection, takes the list out of attack mode, moves it back
	/// under the game root and hides it, then hides this panel.
	/// </summary>
	public void OnClose()
	{
		SetSelectedInfoRelease();

		m_HeroList.GetComponentInChildren< HeroList >().ClearParentType();
		m_HeroList.transform.parent		= UIMng.GetInstance().m_Game.transform;
		
		m_HeroList.SetActive( false );

		
		UIMng.GetInstance().HideHeroAttackBatch();

		if (m_callType == HeroMng.CALLTYPE.INFO)
		{
			UIMng.GetInstance().ShowHerosInfo();
		}

	}

	/// <summary>
	/// Empties a slot after its hero is removed. HeroList is told before iHeroHandle is reset,
	/// because that call needs the old handle. The current selection is also cleared and the total
	/// cost recomputed.
	/// </summary>
	public	void	SetAttackPop( int releaseSlot )
	{
		HeroAttackBatch.HeroRegisterSlot registerSlot = m_RegisterList[releaseSlot];
		HeroList.GetInstance().ChangeUsingSlot( false, registerSlot.iHeroHandle );

		registerSlot.iHeroHandle			= -1;
		registerSlot.bIsRegister			= false;
		registerSlot.bIsSelected			= false;
		registerSlot.prefab.SetActive( false );
		registerSlot.backSprite.SetActive( true );
		
		m_RegisterList.Remove( releaseSlot );
		m_RegisterList.Add( releaseSlot, registerSlot );
		
		SetReleaseBatchSelect();
		SetSelectedInfoRelease();
		
		SetAccCost();
	}

	/// <summary>
	/// Handles a slot tap. A first tap on a filled slot selects it, and tapping the slot that is
	/// already selected asks the server to remove its hero. Nothing happens when no hero is found
	/// for the slot's handle.
	/// </summary>
	private void	OnPopSlot( int releaseSlot )
	{
		HeroMng.HeroTable hero = HeroMng.GetInstance().GetHeroInfoHandle( m_RegisterList[releaseSlot].iHeroHandle );
		if ( hero == null )
		{
			return;
		}

		if ( m_BatchSelectSlot == releaseSlot )
		{
			SendPopSlot( hero.iHandle, releaseSlot );
			return;
		}

		SelectAtkBatchSlot( releaseSlot );
	}

    /// <summary>
    /// 부대배치에서 선택되어있는 슬롯을 선택합니다.
    /// </summary>
    /// <param name="slot">slot</param>
	private void	SelectAtkBatchSlot( int slot )
	{
		// A slot selection replaces any list selection, so only one of the two is active.
		if ( m_SelectedIndex != -1 )
		{
			SetSelectiedIndex(-1);
			m_SelectedHero = null; 

			m_HeroList.GetComponent< HeroList >().ReleaseSelected();
		}
		
		m_BatchSelectSlot = slot;

		m_BatchSelectSlot = slot;
		
		m_SelectedSlot.SetActive(true);
		
		// The highlight takes the slot's position, with z -400 so it sits in front of the slot.
		Vector3	vecPos	= m_RegisterList[ slot ].obj.transform.localPosition;
		vecPos.z			= -400f;
		m_SelectedSlot.transform.localPosition	= vecPos;

		// Passing bFromBatch as true keeps m_BatchSelectSlot set, so SelectSlot ends with the
		// register button in release mode.
		SelectSlot( HeroMng.GetInstance().GetIndex( m_RegisterList[ slot ].iHeroHandle ), true );
	}

	private void	SendPopSlot( int handle, int slot )
	{	// HeroHandle, slot
		CS_ATK_POP		atk_pop_packet		= new CS_ATK_POP( handle, slot );
		ConnectMng.GetInstance().SendPacket( atk_pop_packet, "SC_ATK_POP" );
	}

	/// <summary>
	/// Tap handlers, one for each of the five slots, each passing its fixed slot number to
	/// OnPopSlot.
	/// </summary>
	public void	Release0()
	{
		OnPopSlot( 0 );
	}

	public void	Release1()
	{
		OnPopSlot( 1 );
	}

	public void	Release2()
	{
		OnPopSlot( 2 );
	}

	public void	Release3()
	{
		OnPopSlot( 3 );
	}

	public void	Release4()
	{
		OnPopSlot( 4 );
	}

	/// <summary>
	/// Sums iCost over the slots whose handle is not -1 and shows the total with text 1116. For
	/// example, costs 3 and 5 in slots 0 and 2 give 8.
	/// </summary>
	private void	SetAccCost()
	{
		int	iAccCost	= 0;

		for ( int i = 0; i < SLOT_MAX; ++ i)
		{
			if ( m_RegisterList[ i ].iHeroHandle != -1)
			{
				iAccCost	+= m_RegisterList[ i ].iCost;
			}
		}

		m_AccCostLable.GetComponent<UILabel>().text			= StringMng.GetInstance().Get( 1116, iAccCost.ToString() );
	}

	/// <summary>
	/// Opens the stat graph for the hero chosen in the list; with no list selection it does
	/// nothing.
	/// </summary>
	public void GoDescription()
	{
		if (m_SelectedHero == null)
		{
			return;
		}

		m_HeroGraph.SetActive(true);
		SetHeroGraph(m_SelectedHero);
	}

	/// <summary>
	/// Draws the hero next to a projected version of itself at the maximum level for its grade. It
	/// does this only while the graph is open, so list picks do not reopen a closed graph.
	/// </summary>
	private void SetHeroGraph(HeroMng.HeroTable hero)
	{
		if (m_HeroGraph.activeSelf == true)
		{
			HeroMng.HeroTable guessHero = HeroMng.GetInstance().GetGuessHero(hero.iMoverId, HeroMng.GetInstance().GetHeroMaxLevel(hero.m_HeroXML.Hero_Grade), 5);
			m_HeroGraph.GetComponent<HeroGraph>().SetHeroDouble(hero, guessHero, 230f, 0.008f, Color.green, Color.red);
		}
	}
#endregion

}
