/*
 * Drives the gear level-up screen. InitControl wires the buttons and labels, then SetData gets the
 * level-up-able gears from XmlLoader, sorts them and builds one grid cell per gear, keyed by the
 * gear's time value. Clicking a cell highlights it, and clicking the same cell again puts a copy
 * into the single left slot and rebuilds the grid without that gear. OnLevelUp sends
 * CS_GEARMAXLVUP for the left slot's time and item 50028. m_SelectedHandle, m_state and m_LeftData
 * carry the selection from one of these calls to the next.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GearLevelUpUI : MonoBehaviour {

	class GridData
	{
		public XmlLoader.Gears data;
		public GameObject obj;
	}

	/// <summary>
	/// Holds the one gear placed in the left slot. An m_time of -1 means the slot is empty, and
	/// m_Back is the backdrop sprite, which stays transparent while a gear is in the slot.
	/// </summary>
	class SelectedCard {

		public GameObject m_obj;
		public long		  m_time = -1;
		public GameObject m_Back;
		public Vector3	  m_pos;

		/// <summary>
		/// Empties the slot: shows the backdrop again, destroys the placed copy and puts m_time
		/// back to -1 so that Occupy returns false.
		/// </summary>
		public void ReSet()
		{
			m_Back.GetComponent<UISprite>().alpha = 1.0f;
			NGUITools.Destroy(m_obj);
			m_obj = null;
			m_time = -1;
		}

		public bool Occupy()
		{
			if(m_time == -1)
				return false;

			return true;
		}

		/// <summary>
		/// Relies on InitControl having set m_Back and m_pos. The copy gets CALLTYPE.NONE_CLICK
		/// both directly and through SetEvolutionGear, unlike the grid cells, which use LEVEL_UP.
		/// </summary>
		public void SetData( GameObject _obj , long _time , XmlLoader.Gears gear )
		{
			m_obj = _obj;
			m_time = _time;
			m_obj.GetComponent<StoreItem>().SetType(StoreItem.CALLTYPE.NONE_CLICK);
			XmlLoader.GetInstance().SetEvolutionGear(m_obj , gear , StoreItem.CALLTYPE.NONE_CLICK);
			m_obj.transform.localPosition = m_pos;
			m_Back.GetComponent<UISprite>().alpha = 0;
		}
	}

	/// <summary>
	/// NONE while the left slot is empty and LEFT after AddLeft fills it; DoubleClickSelect places
	/// a gear only in NONE.
	/// </summary>
	enum STATE
	{
		NONE,
		LEFT,
	};

	/// <summary>
	/// Time key of the highlighted grid cell, or -1 when no cell is highlighted.
	/// </summary>
	private long	  m_SelectedHandle = -1;
	
	public GameObject GearPrefab;
	private GameObject m_Grid;
	private GameObject m_Scroll;
	private GameObject m_Label;
	private GameObject m_ItemPurchase;
	private GameObject m_ItemSprite;
	private GameObject m_ItemLabel;

	private SelectedCard m_LeftData = new SelectedCard();
	private STATE	 m_state = STATE.NONE;

	private GameObject m_SpriteSelect;

	private const int EVOLUTION_MIX = 2;
	/// <summary>
	/// m_Datalist is the full sorted list from XmlLoader. m_Templist is that set minus the gear in
	/// the left slot, and the grid shows it while the slot is filled.
	/// </summary>
	private List< XmlLoader.Gears > m_Datalist = new List< XmlLoader.Gears >();
	private List< XmlLoader.Gears > m_Templist = new List< XmlLoader.Gears >();

	/// <summary>
	/// Grid cells keyed by gear time. AddLeft and SetSelectData index it directly, so a time that
	/// is not a key here throws KeyNotFoundException.
	/// </summary>
	private Dictionary< long , GridData > m_GridList = new Dictionary< long , GridData >();

	/// <summary>
	/// Must run before any other member, because it resolves every child object the class uses
	/// later; it ends by filling the grid.
	/// </summary>
	public void InitControl()
	{
		m_LeftData.m_Back = transform.FindChild("Panel_Gear").FindChild("BackLeft").gameObject;
		m_LeftData.m_Back.GetComponent<UIButtonMessage>().target = gameObject;
		m_LeftData.m_pos = transform.FindChild("Panel_Gear").FindChild("GearLeft").localPosition;

		transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1718);
		transform.FindChild("Panel_Gear").FindChild("Label_LeftTitle").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1719);
		transform.FindChild("Panel_Help").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get( 1804 );

		m_ItemPurchase = transform.FindChild("Button_PurchaseItem").gameObject;
		m_ItemPurchase.GetComponent<UIButtonMessage>().target = gameObject;

		m_ItemLabel = transform.FindChild("Panel_Gear").FindChild("Label_RightTitle").gameObject;
		m_ItemSprite = transform.FindChild("Panel_Gear").FindChild("ItemSprite").gameObject;
		
		// With zero or fewer of item 50028, the purchase button replaces the item label and
		// sprite; otherwise the label shows the name and count, e.g. "Name (3)". LevelUpItemCount
		// repeats this same check so the display can be refreshed later.
		if( 0 >= ShopTable.GetInstance().GetItemCount( 50028 ) )
		{
			m_ItemPurchase.SetActive(true);
			m_ItemLabel.SetActive(false);
			m_ItemSprite.SetActive(false);
			m_ItemPurchase.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1723);
		}
		else
		{
			m_ItemPurchase.SetActive(false);
			m_ItemLabel.SetActive(true);
			m_ItemSprite.SetActive(true);
			m_ItemLabel.GetComponent<UILabel>().text = ShopTable.GetInstance().GetItemName( 50028 ) + " (" + ShopTable.GetInstance().GetItemCount( 50028 ) + ")";
		}

		m_Label = transform.FindChild("Panel_Back").FindChild("Label").gameObject;
		m_Label.GetComponent<UILabel>().text = StringMng.GetInstance().Get(1720);
		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;

		transform.FindChild("Button_LevelUp").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_LevelUp").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1721);

		m_Grid = transform.FindChild("PanelItems").FindChild("Grid").gameObject;
		
		m_Scroll = transform.FindChild("Scroll Bar").gameObject;

		m_SpriteSelect = transform.FindChild("SpriteSelect").gameObject;
		m_SpriteSelect.SetActive(false);

		SetData();
	}

	/// <summary>
	/// Sets the handle first so that OnSelectSlot sees a match and treats the call as a second
	/// click, which places the gear straight into an empty left slot.
	/// </summary>
	public void SelectGear( long time )
	{
		m_SelectedHandle = time;
		OnSelectSlot( time );
	}

	public void OnClose()
	{
		UIMng.GetInstance().HideGearLevelUp();
	}

	/// <summary>
	/// The checks run in order. With no gear placed it shows a message; with none of item 50028 it
	/// asks yes/no, and yes calls OnPurchaseItem. Only after both checks pass is the packet sent.
	/// </summary>
	public void OnLevelUp()
	{
		if( m_LeftData.m_time == -1 )
		{
			SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1722));
			return;
		}
		
		if( 0 >= ShopTable.GetInstance().GetItemCount( 50028 ) )
		{
			SceneMng.GetInstance().ShowMessageBoxYesNo( gameObject, "OnPurchaseItem", string.Empty, StringMng.GetInstance().Get(1724));
			return;
		}
		
		CS_GEARMAXLVUP csPacket = new CS_GEARMAXLVUP( m_LeftData.m_time , 50028 );
		// The screen closes right after sending, without waiting for the listed SC_GEARMAXLVUP
		// reply.
		ConnectMng.GetInstance().SendPacket( csPacket , new string[1]{"SC_GEARMAXLVUP"});
		OnClose();
	}

	public void OnPurchaseItem()
	{
		UIMng.GetInstance().ShowMiniShop( 50028 , MiniItemShopUI.CALL_TYPE.GEARLVUP );
	}

	public void SetData()
	{
		m_Datalist = XmlLoader.GetInstance().GetLevelUpAbleList();
		SortLevelUp();
		SetList( m_Datalist );
	}

	private void SortLevelUp()
	{
		// Ascending by iLevel, so lower-level gears come first in the grid.
		m_Datalist.Sort((n1, n2) => n1.iLevel.CompareTo( n2.iLevel ) );
	}

	/// <summary>
	/// Clears the old cells, then adds a cell per gear, resets the scroll bar to 0 and removes the
	/// highlight.
	/// </summary>
	private void SetList( List< XmlLoader.Gears > list )
	{
		ClearGridList();

		if( 0 != list.Count )
		{
			// With items present, the empty-list message is hidden.
			m_Label.gameObject.SetActive( false );
		}

		foreach( XmlLoader.Gears Data in list )
		{
			// Gears with bCallType set get no cell, though they stay in the list that was passed
			// in.
			if( true == Data.bCallType ) continue;

			GridData tempData = new GridData();
			tempData.obj = NGUITools.AddChild( m_Grid.gameObject , GearPrefab );
			// The cell name is the same time value used as its m_GridList key.
			tempData.obj.name = Data.time.ToString() ;

			XmlLoader.GetInstance().SetEvolutionGear( tempData.obj , Data , StoreItem.CALLTYPE.LEVEL_UP);
			tempData.data = Data;
			// Dictionary.Add throws if two gears share a time value.
			m_GridList.Add( Data.time , tempData );
		}	

		m_Grid.GetComponent<UIGrid>().repositionNow = true;
		m_Scroll.GetComponent<UIScrollBar>().scrollValue = 0f; 

		SetSelectData( -1 );
	}
	
	/// <summary>
	/// The selection sprite is moved back under this object before the cells are destroyed. It may
	/// be a child of one of them, and destroying that parent would take the sprite with it.
	/// </summary>
	private void ClearGridList()
	{
		m_SpriteSelect.SetActive(false);
		m_SpriteSelect.transform.parent = transform;
		
		foreach( KeyValuePair< long , GridData > Data in m_GridList )
		{
			NGUITools.Destroy( Data.Value.obj );
		}
		
		m_GridList.Clear();
		
		Util.GetInstance().Optimization();
	}

	/// <summary>
	/// A click on the already highlighted cell counts as a double click; a click on any other cell
	/// only moves the highlight. For example, clicking time 5 twice highlights it, then places it.
	/// </summary>
	public void OnSelectSlot( long time )
	{
		if( m_SelectedHandle == time )
			DoubleClickSelect( time );
		else
			SetSelectData( time );
	}

	/// <summary>
	/// Fills the left slot only while m_state is NONE; the highlight is cleared either way.
	/// </summary>
	void DoubleClickSelect( long time )
	{
		if( m_state == STATE.NONE )
		{
			AddLeft( time );
		}

		SetSelectData( -1 );
	}

	/// <summary>
	/// A time of -1 hides the highlight and parks it under this object. Any other time puts it
	/// under that cell at local zero, so the time must be a key in m_GridList.
	/// </summary>
	public void SetSelectData( long time )
	{
		m_SelectedHandle = time;

		if( time == -1 )
		{
			m_SpriteSelect.SetActive( false );
			m_SpriteSelect.transform.parent = transform;
		}
		else
		{
			// Deactivated before reparenting and reactivated after, so it shows only at the new
			// cell.
			m_SpriteSelect.SetActive( false );
			m_SpriteSelect.transform.parent = m_GridList[time].obj.transform;
			m_SpriteSelect.transform.localPosition = Vector3.zero;
			m_SpriteSelect.SetActive( true );
		}
	}

	/// <summary>
	/// Puts a copy of the chosen gear in the left slot, then rebuilds the grid from m_GridList
	/// without that gear so it cannot be picked twice.
	/// </summary>
	void AddLeft( long time )
	{
		if( m_LeftData.Occupy() )
			return;

		m_LeftData.SetData( NGUITools.AddChild( gameObject , GearPrefab ) , time , m_GridList[ time ].data );
		
		// Built from m_GridList rather than m_Datalist, so gears skipped for bCallType are not in
		// m_Templist.
		m_Templist.Clear();
		foreach( KeyValuePair< long , GridData > Data in m_GridList )
		{
			if( Data.Value.data.time != time )
				m_Templist.Add( Data.Value.data );
		}

		SetList( m_Templist );

		m_state = STATE.LEFT;
	}

	public void LevelUpItemCount()
	{
		if( 0 >= ShopTable.GetInstance().GetItemCount( 50028 ) )
		{
			m_ItemPurchase.SetActive(true);
			m_ItemLabel.SetActive(false);
			m_ItemSprite.SetActive(false);
			m_ItemPurchase.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1723);
		}
		else
		{
			m_ItemPurchase.SetActive(false);
			m_ItemLabel.SetActive(true);
			m_ItemSprite.SetActive(true);
			m_ItemLabel.GetComponent<UILabel>().text = ShopTable.GetInstance().GetItemName( 50028 ) + " (" + ShopTable.GetInstance().GetItemCount( 50028 ) + ")";
		}
	}

	/// <summary>
	/// Undoes AddLeft: empties the slot, shows the full m_Datalist again and returns m_state to
	/// NONE.
	/// </summary>
	void RemoveDual()
	{
		if( !m_LeftData.Occupy() )
			return;

		m_LeftData.ReSet();
		SetList( m_Datalist );
		m_state = STATE.NONE;
	}
}
