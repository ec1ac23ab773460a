/*
 * Builds and keeps up to date a scrolling list of stage rows and reward rows for one chapter,
 * keyed by stage index in m_gridList. Refresh pulls the chapter's entries from VentureLoader and
 * reuses or creates a row for each through AddItem or AddReward. It then asks the grid to
 * re-layout, destroys rows whose index left the list, and clears the selection. Selection lives in
 * the static SelectedIndex and the scroll offset in the static fClosePosY, so both outlast this
 * object. OnReward sends a claim packet, and SetRewardGet later marks the row as claimed and
 * offers to open the inventory.
 */
using UnityEngine;
using System.Collections.Generic;

public class VentureGrid : MonoBehaviour {

	/// <summary>
	/// Subtracted from the drag panel's local y in OnDestroy, so fClosePosY holds an offset from
	/// this start; a local y of 12.5 stores 40.
	/// </summary>
	private const float STARTP0SY = -27.5f;
	private static VentureGrid instance;
	/// <summary>
	/// -1 means nothing is selected; Awake resets it, while VentureInfo.OnStart and
	/// VentureLoader.RemoveVenture also write it from outside.
	/// </summary>
	public static int SelectedIndex = -1;
	
	public GameObject Item;
	public GameObject Reward;
	/// <summary>
	/// Stage rows are keyed by stage index and reward rows by stage index plus REWARDID, so the two
	/// kinds never share a key.
	/// </summary>
	private Dictionary< int, VentureItems > m_gridList = new Dictionary< int, VentureItems >();
	/// <summary>
	/// Cached child objects of one row; N, H and E are filled only for stage rows, the reward
	/// fields only for reward rows.
	/// </summary>
	private class VentureItems
	{
		public GameObject obj;
		public GameObject N;
		public GameObject H;
		public GameObject E;
		public GameObject unlockSprite;
		public GameObject rewardLabel;
		public GameObject rewardBtn;
		public GameObject rewardSprite;
	}
	
	public UIGrid grid;
	private UIDraggablePanel dragPanel;
	private VentureLoader.VentureType m_type = VentureLoader.VentureType.I;
	/// <summary>
	/// Static so the scroll offset written in OnDestroy is still there for the next grid; it starts
	/// at 0.
	/// </summary>
	private static float fClosePosY;
	
	/// <summary>
	/// Searches the scene only when nothing is cached; if none is found it logs an error and
	/// returns null.
	/// </summary>
	public static VentureGrid GetInstance()
	{
		if (!instance)
		{
			instance = FindObjectOfType(typeof(VentureGrid)) as VentureGrid;
			if (!instance)
				Debug.LogError("There needs to be one active VentureGrid script on a GameObject in your scene.");
		}
		
		return instance;
	}
	
	/// <summary>
	/// Returns the cached instance without searching, so callers can test for a grid without
	/// triggering the lookup or its error log; it stays null until GetInstance has found one.
	/// </summary>
	public static VentureGrid IsMakeInstance()
	{
		return instance;
	}
	
	private void Awake ()
	{
		SelectedIndex = -1;
		grid = GetComponent<UIGrid>();
		// The drag panel must be a descendant of this grid's grandparent, otherwise this line
		// throws.
		GameObject tempobj = grid.transform.parent.parent.transform.GetComponentInChildren<UIDraggablePanel>().gameObject;
		dragPanel = tempobj.GetComponent< UIDraggablePanel >();
	}
	// Use this for initialization
	void Start () {
	}

	void ArrangeBeforeData()
	{
		// Restores the scroll position by moving the panel by the offset saved when the previous
		// grid was destroyed.
		Vector3 tempPos = new Vector3( 0.0f, fClosePosY, 0.0f );
		grid.transform.parent.parent.transform.GetComponentInChildren<
			UIDraggablePanel>().MoveRelative( tempPos );
		OnSelectItem( SelectedIndex.ToString(), true );
	}
	// Update is called once per frame
	void Update () {
	}

	void OnDestroy()
	{
		fClosePosY = dragPanel.transform.localPosition.y - STARTP0SY;
	}
	
	void ResetIndex()
	{
		ChangeBeforeSelectedItem( -1 );
	}
	
	/// <summary>
	/// Reuses existing rows when the chapter is unchanged and drops the rows whose stage left the
	/// list.
	/// </summary>
	public void Refresh( VentureLoader.VentureType type ) {
		
		// Switching chapter destroys every row first, so no row from the old chapter is reused
		// under a matching key.
		if( m_type != type ) {
			ClearList();
		}
		
		List< VentureLoader.Ventures > list = VentureLoader.GetInstance().GetVentureList( type );
		// Starts at -1 so each entry gets its position in the list, from 0.
		int count = -1;
		foreach( VentureLoader.Ventures venture in list ) {
			count ++;
			// Entries above REWARDID are reward entries the loader inserted, e.g. 10005 for the
			// reward after stage 5.
			if( venture.index > VentureLoader.REWARDID ) {
				AddReward( count, venture );
			} else {
				AddItem( count, venture );
			}
		}
		Reposition();
		
		// Trims every row whose stage index no longer appears in the new list.
		List< int > stale = new List< int >();
		foreach( int key in m_gridList.Keys ) {
			if( false == list.Exists( v => v.index == key ) ) {
				stale.Add( key );
			}
		}
		foreach( int key in stale ) {
			Destroy( m_gridList[ key ].obj );
			m_gridList.Remove( key );
		}
		// Restores the old selection's background before SelectedIndex drops to -1.
		ResetIndex();
		m_type = type;
	}
	
	public void ClearList() {
		foreach( KeyValuePair< int, VentureItems > itor in m_gridList ) {
			NGUITools.Destroy( itor.Value.obj );
		}
		m_gridList.Clear();
		Util.GetInstance().Optimization();
	}
	
	/// <summary>
	/// The row key is the reward id plus REWARDID, e.g. id 5 gives 10005; the message box is shown
	/// even when no such row exists, with CallInventory named as the callback on this object.
	/// </summary>
	public void SetRewardGet( int id, int itemID ) {
		int key = id + VentureLoader.REWARDID;
		if( m_gridList.ContainsKey( key ) ) {
			VentureItems item = m_gridList[ key ];
			item.rewardBtn.SetActive( false );
			item.rewardLabel.GetComponent<UILabel>().text = StringMng.GetInstance().Get( 1272 );
			item.rewardSprite.SetActive( false );
		}
		
		SceneMng.GetInstance().ShowMessageBoxYesNo( gameObject,  "CallInventory", string.Empty,
			StringMng.GetInstance().Get( 1270, new string[ 1 ]{ ShopTable.GetInstance().GetItemName( itemID ) } ) ); 
	}
	
	void CallInventory() {
		UIMng.GetInstance().HideVenture();
		UIMng.GetInstance().ShowInventory();
	}
	
	/// <summary>
	/// Reuses the row for this index when present, otherwise instantiates the reward prefab and
	/// caches its children; index % 10000 turns 10005 into reward id 5, the same id SetRewardPrefab
	/// gets by subtracting REWARDID while that stays 10000.
	/// </summary>
	public void AddReward( int countKey, VentureLoader.Ventures venture ) {
		
		string strName = venture.index.ToString();
		VentureItems tempItems = null;
		if( m_gridList.ContainsKey( venture.index ) ) {
			tempItems = m_gridList[venture.index];
			tempItems.obj.GetComponent< VentureItem >().SetActiveChild( true );
		} else {
			tempItems = new VentureItems();
			tempItems.obj = NGUITools.AddChild(gameObject, Reward );
			tempItems.obj.transform.FindChild( "BoxSprite" ).GetComponent< UISprite >().spriteName = VentureLoader.GetInstance().GetRewardSprite( venture.index % 10000 );
			tempItems.obj.transform.FindChild( "Label_Reward" ).GetComponent< UILabel >().text = VentureLoader.GetInstance().GetRewardName( venture.index % 10000 );
			tempItems.rewardBtn = tempItems.obj.transform.FindChild( "Button" ).gameObject;
			tempItems.rewardSprite = tempItems.obj.transform.FindChild( "BoxSprite" ).gameObject;
			tempItems.rewardLabel = tempItems.obj.transform.FindChild( "Label_Reward" ).gameObject;
			tempItems.unlockSprite = tempItems.obj.transform.FindChild( "Sprite_Lock" ).gameObject;
			
			tempItems.obj.transform.FindChild( "Button" ).FindChild( "Label" ).GetComponent< UILabel >().text = StringMng.GetInstance().Get( 1271 );
			m_gridList.Add( venture.index, tempItems );
		}
		
		// The row's name is its index; VentureItem parses it back and ChangeItemSprite finds rows
		// by it.
		tempItems.obj.gameObject.name = strName;
		SetRewardPrefab( tempItems, venture );
	}
	
	/// <summary>
	/// Three states: not cleared shows the lock and box and hides the button; cleared but unclaimed
	/// shows button and box; claimed hides both and shows string 1272. Missing reward data leaves
	/// the row as it is.
	/// </summary>
	void SetRewardPrefab( VentureItems item, VentureLoader.Ventures venture ) {
		VentureLoader.VentureReward reward = VentureLoader.GetInstance().GetRewardData( venture.index - VentureLoader.REWARDID );
		if( null == reward ) {
			return;
		}
		
		if( reward.bClear ) {
			item.unlockSprite.SetActive( false );
			if( true == reward.bGet ) {
				item.rewardBtn.SetActive( false );
				item.rewardLabel.GetComponent< UILabel >().text = StringMng.GetInstance().Get( 1272 );
				item.rewardSprite.SetActive( false );
			} else {
				item.rewardBtn.SetActive( true );
				item.rewardSprite.SetActive( true );
			}
			
		} else {
			item.unlockSprite.SetActive( true );
			item.rewardBtn.SetActive( false );
			item.rewardSprite.SetActive( true );
		}
	}
	
	/// <summary>
	/// Reuses or creates the stage row, fills its labels, then unlocks it when the player's level
	/// reaches the stage's restrict level, e.g. level 10 against 10 unlocks. All three mode entries
	/// in venture.data must exist, since each is read when unlocked.
	/// </summary>
	public void AddItem( int countKey, VentureLoader.Ventures venture ) {
		
		string strName = venture.index.ToString();
		VentureItems tempItems = null;
		if( m_gridList.ContainsKey( venture.index ) ) {
			tempItems = m_gridList[ venture.index ];
			tempItems.obj.GetComponent< VentureItem >().SetActiveChild( true );
		} else {
			tempItems = new VentureItems();
			tempItems.obj = NGUITools.AddChild( gameObject, Item );
			tempItems.N = tempItems.obj.transform.FindChild( "Sprite_Clear0" ).gameObject;
			tempItems.H = tempItems.obj.transform.FindChild( "Sprite_Clear1" ).gameObject;
			tempItems.E = tempItems.obj.transform.FindChild( "Sprite_Clear2" ).gameObject;
			
			m_gridList.Add( venture.index, tempItems );
		}
		
		tempItems.obj.gameObject.name = strName;
		
		SetItemLabel( venture, tempItems.obj );
		SetStaticLabel( tempItems.obj );
		if( venture.iRestrictLevel <= CollectionMng.GetInstance().GetPlayerLevel() ) {
			
			tempItems.obj.transform.FindChild("Sprite_Lock").gameObject.SetActive( false );
			tempItems.N.gameObject.SetActive( true );
			tempItems.H.gameObject.SetActive( true );
			tempItems.E.gameObject.SetActive( true );
			tempItems.N.GetComponent< UISprite >().spriteName = venture.data[ VenturePack.VentureNormal ].bIsClear ? UiString.VenturClear_1 : UiString.VenturClear_0;
			tempItems.H.GetComponent< UISprite >().spriteName = venture.data[ VenturePack.VentureHard ].bIsClear ? UiString.VenturClear_1 : UiString.VenturClear_0;
			tempItems.E.GetComponent< UISprite >().spriteName = venture.data[ VenturePack.VentureExtreme ].bIsClear ? UiString.VenturClear_1 : UiString.VenturClear_0;
			
		} else {
			
			tempItems.obj.transform.FindChild("Sprite_Lock").gameObject.SetActive( true );
			tempItems.N.gameObject.SetActive( false );
			tempItems.H.gameObject.SetActive( false );
			tempItems.E.gameObject.SetActive( false );
		}
	}
	
 	/// <summary>
 	/// ACT shows the cost, NAME the stage name and LEVEL the restrict level.
 	/// </summary>
 	void SetItemLabel( VentureLoader.Ventures venture, GameObject prefab ) {
		UILabel temp0 = prefab.transform.FindChild( "Label-ACT" ).GetComponentInChildren<UILabel>();
		UILabel temp1 = prefab.transform.FindChild( "Label-NAME" ).GetComponentInChildren<UILabel>();
		UILabel temp2 = prefab.transform.FindChild( "Label-LEVEL" ).GetComponentInChildren<UILabel>();
		temp0.text = venture.iCost.ToString();
		temp2.text = venture.iRestrictLevel.ToString();
		temp1.text = venture.strName;
	}
	
	void SetStaticLabel( GameObject prefab ) {
		UILabel temp0 = prefab.transform.FindChild( "Label-ACT-S" ).GetComponentInChildren<UILabel>();
		UILabel temp1 = prefab.transform.FindChild( "Label-LEVEL-S" ).GetComponentInChildren<UILabel>();
		
		temp0.text = StringMng.GetInstance().Get( 1015 );
		temp1.text = StringMng.GetInstance().Get( 1041 );
	}

	/// <summary>
	/// Finds the row by its name under the grid; when no row matches, the stage is still returned
	/// and no sprite changes.
	/// </summary>
	VentureLoader.Ventures ChangeItemSprite( int nIndex, bool bSelect )
	{
		VentureLoader.Ventures tempVenture = VentureLoader.GetInstance().GetVenture( nIndex );
		Transform trans = grid.transform.FindChild(nIndex.ToString());
		if (null == trans)
		{
			return tempVenture;
		}

		if (bSelect)
		{
			trans.FindChild("Sprite_Back").GetComponent<UISlicedSprite>().spriteName = UiString.QuestBackSelect;
		}
		else
		{
			trans.FindChild("Sprite_Back").GetComponent<UISlicedSprite>().spriteName = UiString.QuestBackNomal;
		}
		return tempVenture;
	}
	
	/// <summary>
	/// Ignores -1, and a repeat click on the selected row when bIsNew is false; only bIsNew false
	/// changes sprites, un-highlighting the old row before highlighting the new.
	/// </summary>
	public void OnSelectItem( string strName, bool bIsNew )
	{
		int findIndex = int.Parse( strName );
		
		if( findIndex == SelectedIndex && false == bIsNew ||
			findIndex == -1 ) {
		   return;
		}
		
		if( false == bIsNew ) {
			ChangeBeforeSelectedItem( findIndex );
			ChangeItemSprite( findIndex, true );
		}
	}
	
	/// <summary>
	/// Turns the row name back into a reward id, "10005" giving 5, and sends the claim expecting
	/// SC_MREWARD_ITEM in reply.
	/// </summary>
	public void OnReward( string strName ) {
		int reward = int.Parse( strName ) - VentureLoader.REWARDID;
		CS_MIDREWARD packet = new CS_MIDREWARD( reward );
		ConnectMng.GetInstance().SendPacket( packet, new string[ 1 ] { "SC_MREWARD_ITEM" } );
	}
	
	/// <summary>
	/// The previous row is restored before SelectedIndex is overwritten, since afterwards its index
	/// is lost.
	/// </summary>
	void ChangeBeforeSelectedItem( int nowIndex ) {
		if( SelectedIndex != -1 ) {
			ChangeItemSprite( SelectedIndex, false );
		}
		SelectedIndex = nowIndex;
	}
	
	/// <summary>
	/// Returns early while grid is unset; otherwise clears the selection and scrolls back to the
	/// start.
	/// </summary>
	public void ClearItem() {
		if( null == grid ) {
			return;
		}
		ChangeBeforeSelectedItem( - 1 );
		dragPanel.ResetPosition();
	}
	
	/// <summary>
	/// Only sets the flag; the layout itself is done by UIGrid.
	/// </summary>
	public void Reposition() {
		grid.repositionNow = true;
	}
}
