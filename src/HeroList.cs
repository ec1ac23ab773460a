/*
 * Keeps a scrollable list of the player's heroes in step with HeroMng and reports the selected
 * card to whichever parent screen hosts the list. m_SlotList holds the heroes in HeroMng's current
 * order, UIDraggablePanel2 draws them through SetGridData, and m_SelectedSlot marks the chosen
 * card, with -1 meaning none. SetParentType runs when a screen takes the list over: it compares
 * the cached count with HeroMng's to decide between removing, reloading or only redrawing. The
 * sort choice persists in PlayerPrefs. InitControl must run before anything else, since the rest
 * uses the drag panel and sort menu it finds.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroList : MonoBehaviour {
	#region Public Type Definitions

	/// <summary>
	/// Host screen; SetSelect forwards selections according to this value, and NONE and MIX forward
	/// nothing.
	/// </summary>
	public enum PARENTTYPE
	{
		NONE = 0,
		FLOOR,
		ATTACK,
		MIX,
		INPO,
	}
	#endregion
	#region UIHeroList private members

	/// <summary>
	/// Number of sort options; strSortName and the saved sort index both use this range.
	/// </summary>
	const int SORTMAX = 10;
	Transform m_SortMenu;
	PARENTTYPE m_Type;
	List<HeroMng.HeroTable> m_SlotList = new List<HeroMng.HeroTable>();
	Dictionary<int, int> m_MixSelectList = new Dictionary<int, int>();

	UIDraggablePanel2 m_DragScript;
	/// <summary>
	/// Hero count at the last load or removal, -1 before the first load; SetParentType compares it
	/// with HeroMng's count.
	/// </summary>
	int m_iHeroCount = -1;
	string[]  strSortName = new string[SORTMAX];
	/// <summary>
	/// Set from outside so the next SetParentType with an unchanged count reloads the list; it is
	/// cleared once used.
	/// </summary>
	public static bool m_bForceUpdate = false;

	#endregion

	#region Singleton
	private static HeroList instance = null;
	/// <summary>
	/// Finds the scene's HeroList on first use and caches it; with none present it logs an error
	/// and returns null.
	/// </summary>
	public static HeroList GetInstance()
	{
		if(!instance)
		{
			instance = FindObjectOfType(typeof(HeroList)) as HeroList;
			if(!instance)
			{
				Debug.LogError("There needs to be one active HeroList script on a GameObject in your scene.");
			}
		}
		return instance;
	}
	/// <summary>
	/// Reports only whether the cache is filled, without searching the scene.
	/// </summary>
	public static bool IsHeroListCreated()
	{
		if(instance) { return true; }
		return false;
	}
	#endregion

	#region Event handling

	/// <summary>
	/// A lower HeroMng count removes the missing heroes, and a higher one reloads everything and
	/// clears the selection. An equal count only redraws, reloading first if m_bForceUpdate is set,
	/// and sends the current selection to the new parent again.
	/// </summary>
	public void SetParentType(PARENTTYPE type , bool bInit)
	{
		m_Type = type;

		//적게 있을 때
		if(m_iHeroCount > HeroMng.GetInstance().GetHeroCount())
		{
			FindRemovedHero();
			OnSelectionChange();
			m_DragScript.RefreshItem();
		}
		//늘었을 때
		else if (m_iHeroCount < HeroMng.GetInstance().GetHeroCount())
		{
			ReLoadHero();	
			OnSelectionChange();
			ChangeSlot(-1);
		}
		else
		{
			if(m_bForceUpdate == true)
			{
				ReLoadHero();
				OnSelectSlot(-1);
				m_bForceUpdate = false;
			}
			m_DragScript.RefreshItem();
			
			SetSelect(m_SelectedSlot);
		}
		
		Vector3 pos = Vector3.zero;
		
		pos.z -= 30.99f;
		
		transform.FindChild("Label-HeroCount").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1144, m_iHeroCount.ToString() , HeroMng.GetInstance().GetMaxHeroCount().ToString());
	}
	/// <summary>
	/// Rebuilds m_SlotList from HeroMng, which also re-initialises the drag panel with the new
	/// count.
	/// </summary>
	private void ReLoadHero()
	{
		ClearSlot();
		AddHeroSlotList();
		HeroMng.GetInstance().AllHeroLoaded();
		
		transform.FindChild("Label-HeroCount").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1144, m_SlotList.Count.ToString() , HeroMng.GetInstance().GetMaxHeroCount().ToString());
	}
	/// <summary>
	/// On the info screen, the selected hero is dropped from the list directly and the parent is
	/// told nothing is selected. Other screens show a message whose callback, ReLoadForRent,
	/// rebuilds the whole list.
	/// </summary>
	public void SetListRefresh()
	{
		if(m_Type == PARENTTYPE.NONE) {  return; }
		
		if(m_Type== PARENTTYPE.INPO)
		{
			RemoveHero();
			//슬롯 초기화
			ChangeSlot(-1);
			SetSelect(-1);
		}
		//다른 경로로 넘겼을 때 리스트 새로고침
		else
		{	
			SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1397) , this.gameObject, "ReLoadForRent");
		}
	}
	
	/// <summary>
	/// Removes the entry at m_SelectedSlot, which must be a valid index, shrinks the drag panel's
	/// bounds and clears the selection.
	/// </summary>
	void RemoveHero()
	{
		m_SlotList.RemoveAt(m_SelectedSlot);
		m_iHeroCount = m_SlotList.Count;
		m_DragScript.ReCalculteBound(m_SlotList.Count);
		m_DragScript.RefreshData(m_SelectedSlot);
		m_SelectedSlot = -1;
		m_DragScript.RefreshItem();
		
		transform.FindChild("Label-HeroCount").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1144, m_SlotList.Count.ToString() , HeroMng.GetInstance().GetMaxHeroCount().ToString());
	}
	
	/// <summary>
	/// Message-box callback from SetListRefresh; on the attack screen the batch also rebuilds its
	/// own hero list.
	/// </summary>
	void ReLoadForRent()
	{
		ReLoadHero();
		
		if(m_Type ==  PARENTTYPE.ATTACK)
		{
			transform.parent.GetComponentInChildren<HeroAttackBatch>().SetAttackHeroList();
		}
		
		ChangeSlot(-1);
		SetSelect(-1);
	}
	
	/// <summary>
	/// Detaches the list from its parent and saves the current sort choice.
	/// </summary>
	public void ClearParentType()  
	{ 
		m_Type = PARENTTYPE.NONE;  
		//정렬 저장
		SaveSortState();

	}
	
	private void SetSelect(int slot)
	{
		switch(m_Type)
		{
		case PARENTTYPE.NONE:
			break;
		case PARENTTYPE.ATTACK:
			transform.parent.GetComponentInChildren<HeroAttackBatch>().SelectSlot(slot, false);
			break;
		case PARENTTYPE.FLOOR:
			transform.parent.GetComponentInChildren<HeroFloorBatch>().SelectSlot(slot);
			break;
		case PARENTTYPE.INPO:
			//select 하는 함수 호출
			transform.parent.GetComponent<HerosInfo>().SelectSlot(slot);
			break;
			
		default:
			break;
		}
	}
	
	#endregion
	#region Initializetion
	/// <summary>
	/// Finds the drag panel, fills the sort menu with the saved choice and loads the heroes.
	/// </summary>
	public void InitControl( )
	{
		
		m_DragScript = transform.FindChild("PanelItems").GetComponent<UIDraggablePanel2>();
		InitSortMenu();
		ReLoadHero();
		
	}
	
	#endregion


	#region Slot Add & Clear
	public void ClearSlot()
	{
		m_SlotList.Clear();
	}
	/// <summary>
	/// Copies HeroMng's list in its current order, so an index into m_SlotList matches HeroMng's
	/// index until the list is sorted again; SetGridData is registered as the fill callback.
	/// </summary>
	void AddHeroSlotList()
	{
		List<HeroMng.HeroTable> table = HeroMng.GetInstance().GetHeroList();
		
		for(int i = 0 ; i < table.Count; ++i)
		{
			AddHeroList(i , table[i]);
		}
		
		m_iHeroCount = m_SlotList.Count;
		m_DragScript.Init(m_SlotList.Count , SetGridData , 2);


	}
	
	/// <summary>
	/// For each slot, searches HeroMng's list for the same iHandle; a slot whose hero is gone is
	/// selected and removed through RemoveHero, and the selection is cleared at the end.
	/// </summary>
	void FindRemovedHero()
	{
		List<HeroMng.HeroTable> table = HeroMng.GetInstance().GetHeroList();

		for(int i = 0; i < m_SlotList.Count; ++i)
		{
			bool bFind = false;
						
			for(int j = 0; j < table.Count; ++j)
			{
				if(m_SlotList[i].iHandle == table[j].iHandle)
				{
					bFind = true;
				}
				//미리 포문을 빠져나가게 하기 위한 코드 
				if(bFind == true ) { break;}
			}
			
			if(bFind == false)
			{
				m_SelectedSlot = i;
				RemoveHero();
			}		
		}
		m_SelectedSlot = -1;
	}
	
	
	/// <summary>
	/// Fill callback for one visible card; indices beyond the list are ignored.
	/// </summary>
	void SetGridData(UIListItem item, int index)
	{		
		string strMsg = string.Empty;
		
		if(index >= m_SlotList.Count )
		{
			return;
		}
		
		
		// Status text: none for an idle hero, the attack text when it holds an attack slot
		// (checked first), otherwise its floor counted past Floor.BASE_FLOOR_COUNT, so iFloorNum
		// of BASE_FLOOR_COUNT + 3 shows 3.
		if ( m_SlotList[index].iAtkslot == -1 && m_SlotList[index].iFloorNum == -1 )
		{
			strMsg = string.Empty;
		} 
		else {
			if( m_SlotList[index].iAtkslot != -1 ) {
				strMsg = StringMng.GetInstance().Get(1146);
			} 
			else {
				int nFloor = m_SlotList[index].iFloorNum - Floor.BASE_FLOOR_COUNT;
				strMsg = StringMng.GetInstance().Get(1145, nFloor.ToString());
			}
		}
		if(index == m_SelectedSlot)
		{
			item.Target.transform.FindChild("Sprite_Selected").gameObject.SetActive(true);
		}
		else
		{
			item.Target.transform.FindChild("Sprite_Selected").gameObject.SetActive(false);
		}
		//정보 창 세팅
		item.Target.GetComponent<HeroCard>().SetSkillFunc("OnSelect", strMsg, m_SlotList[index], CARD_TYPE.BUTTON);			
		
		item.Target.name = index.ToString( );
	}
	
	void AddHeroList(int index , HeroMng.HeroTable table)
	{
		m_SlotList.Add(table);
	}
	#endregion
	#region Control Setting
	public void SetMixLabel(int handle ,bool bUsing)
	{
		int index = HeroMng.GetInstance().GetHeroIndexHandle(handle);
	}	
	#endregion
	public void ClearSelectData()
	{
		m_MixSelectList.Clear();
	}
	
	private int m_SelectedSlot		= -1;
	/// <summary>
	/// Records the slot, tells the parent screen, then redraws so only that card shows its selected
	/// sprite.
	/// </summary>
	public void OnSelectSlot(int index)
	{	
		ChangeSlot(index);
		
		SetSelect(index);
	
		m_DragScript.RefreshItem();		
	}
	void ChangeSlot(int index)
	{
		if(m_SelectedSlot == index)		{ return; }
		m_SelectedSlot = index;
	}
	
	public void ReleaseSelected()
	{
		m_SelectedSlot = -1;
	}
	
	/// <summary>
	/// Copies the attack slot from HeroMng into the list entry, using HeroMng's index on
	/// m_SlotList, which relies on both lists being in the same order.
	/// </summary>
	public void ChangeUsingSlot(bool bUsing , int handle)
	{	
		if(handle == -1 && bUsing == false) { return; }		
		
		int index = HeroMng.GetInstance().GetHeroIndexHandle(handle);
		
		m_SlotList[index].iAtkslot = HeroMng.GetInstance().GetHeroInfo(index).iAtkslot;
		
		m_DragScript.RefreshItem();
	}

	/// <summary>
	/// Marks or unmarks the hero as main through the same shared index; on the attack screen the
	/// batch also refreshes that hero.
	/// </summary>
	public void SetMainSlot(bool bMain , int handle)
	{	
		if(handle == -1) { return; }		
		
		int index = HeroMng.GetInstance().GetHeroIndexHandle(handle);
		
		m_SlotList[index].bMainHero = bMain;
		
		if(m_Type == PARENTTYPE.ATTACK)
		{
			transform.parent.GetComponentInChildren<HeroAttackBatch>().RefreshBatch(handle);
		}
		
		m_DragScript.RefreshItem();
	}
	#region Control Data
	/// <summary>
	/// Loads the ten sort names from the string table into the popup, then restores the saved
	/// choice.
	/// </summary>
	void InitSortMenu()
	{
		m_SortMenu = transform.FindChild("PopupMenu");
		
		strSortName[0] = StringMng.GetInstance().Get(1148);
		strSortName[1] = StringMng.GetInstance().Get(1149);
		strSortName[2] = StringMng.GetInstance().Get(1150);
		strSortName[3] = StringMng.GetInstance().Get(1151);
		strSortName[4] = StringMng.GetInstance().Get(1152);
		strSortName[5] = StringMng.GetInstance().Get(1153);
		strSortName[6] = StringMng.GetInstance().Get(1154);
		strSortName[7] = StringMng.GetInstance().Get(1155);
		strSortName[8] = StringMng.GetInstance().Get(1674);
		strSortName[9] = StringMng.GetInstance().Get(1675);
		
		m_SortMenu.GetComponentInChildren<UIPopupList>().items.Clear();
		
		for(int i = 0;i <  strSortName.GetLength(0); ++i)
		{
			m_SortMenu.GetComponentInChildren<UIPopupList>().items.Add(strSortName[i]);
		}
		
		LoadSortState();
	}
	
	/// <summary>
	/// The saved index picks the popup entry; without a saved key, entry 0 (time order) is used.
	/// </summary>
	void LoadSortState()
	{
		int sortkind = 0;
		if (PlayerPrefs.HasKey("HERO_SORT")) {
			sortkind = PlayerPrefs.GetInt("HERO_SORT");
		}
		
		m_SortMenu.GetComponentInChildren<UIPopupList>().selection = strSortName[sortkind];
	}
	
	
	/// <summary>
	/// Saves the position of the popup's current text among the sort names, or 0 if it matches
	/// none.
	/// </summary>
	void SaveSortState()
	{
		string textkind = m_SortMenu.GetComponentInChildren<UIPopupList>().textLabel.text;
		int sortkind = 0;
		for(int i = 0; i < SORTMAX; ++i)
		{
			if(strSortName[i].CompareTo(textkind) == 0)
			{
				sortkind = i; break;
			}
		}
		PlayerPrefs.SetInt("HERO_SORT", sortkind);
	}
	
	/// <summary>
	/// Maps the popup's text to a HeroMng sort by its position in strSortName, and any unmatched
	/// text falls back to TIME. While the tutorial runs, the popup and sort are forced back to
	/// TIME. Sorting happens before the rebuild, so m_SlotList comes out in the new order.
	/// </summary>
	public void OnSelectionChange()
	{
		string textkind = m_SortMenu.GetComponentInChildren<UIPopupList>().textLabel.text;
		
		
		if( strSortName[0].CompareTo(textkind) == 0)
		{
			
			HeroMng.GetInstance().RunSort(HeroMng.HERO_SORT.TIME);
		}
		else if( strSortName[1].CompareTo(textkind) == 0)
		{
			HeroMng.GetInstance().RunSort(HeroMng.HERO_SORT.GRADE);
		}
		else if( strSortName[2].CompareTo(textkind) == 0)
		{
			HeroMng.GetInstance().RunSort(HeroMng.HERO_SORT.LEVEL_A);
		}
		else if( strSortName[3].CompareTo(textkind) == 0)
		{
			HeroMng.GetInstance().RunSort(HeroMng.HERO_SORT.LEVEL_D);
		}
		else if( strSortName[4].CompareTo(textkind) == 0)
		{
			HeroMng.GetInstance().RunSort(HeroMng.HERO_SORT.COST);
		}
		else if( strSortName[5].CompareTo(textkind) == 0)
		{
			HeroMng.GetInstance().RunSort(HeroMng.HERO_SORT.RACE);
		}
		else if( strSortName[6].CompareTo(textkind) == 0)
		{
			HeroMng.GetInstance().RunSort(HeroMng.HERO_SORT.BATCH);
		}
		else if( strSortName[7].CompareTo(textkind) == 0)
		{
			HeroMng.GetInstance().RunSort(HeroMng.HERO_SORT.ROLL);
		}
		else if( strSortName[8].CompareTo(textkind) == 0)
		{
			HeroMng.GetInstance().RunSort(HeroMng.HERO_SORT.ENCHANT_A);

		}
		else if( strSortName[9].CompareTo(textkind) == 0)
		{
			HeroMng.GetInstance().RunSort(HeroMng.HERO_SORT.ENCHANT_D);
		}
		else
		{
			HeroMng.GetInstance().RunSort(HeroMng.HERO_SORT.TIME);
		}
		
		//Tutorial : 포입 리스트에서 시간순 정렬 
		if(NewTutorialMng.bRunning == true )
		{
			m_SortMenu.GetComponentInChildren<UIPopupList>().selection = strSortName[0];
			textkind = strSortName[0];
			HeroMng.GetInstance().RunSort(HeroMng.HERO_SORT.TIME);
		}
		//Tutorial : 포입 리스트에서 시간순 정렬 
		
		
		
		OnSelectSlot(-1);
		ClearSlot();
		AddHeroSlotList();
	}
	#endregion
}
