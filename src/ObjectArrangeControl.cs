/*
 * Drives the placement and editing of one selected gear on a floor grid, and the panel of buttons
 * that follows it. SetControlObject starts an edit by caching the gear's grid size and type and
 * the Floor. GetBatchPos then snaps each drag position to the grid, rejects positions that leave
 * the grid, and enables OK only when the Floor accepts the cells. Cells are encoded as
 * row*100+column. OnOK, OnCancel, OnSave and OnLevelUp send packets or open confirm boxes. Init
 * ends the edit by clearing m_controlObject, which also stops the LateUpdate button tracking.
 */
using UnityEngine;
using System.Collections.Generic;
using TABLE_ANCIENT;

public class ObjectArrangeControl : MonoBehaviour
{
	private static ObjectArrangeControl instance;
	private GameObject m_controlObject;

	/// <summary>
	/// Holds an occupancy flag and a start position.
	/// </summary>
	public struct stOccupy
	{
		public bool bOccupy;
		public Vector2 vStart;
	}
	
	/// <summary>
	/// A grid cell is 0.1 world units wide, and HALF_SIZE is half a cell. Cell columns are counted
	/// from x = -0.6.
	/// </summary>
	private const float UNIT_SIZE = 0.1f;
	private const float HALF_SIZE = 0.05f;

	// Variables for Control object
	private int  m_iObjectWith;
	private int  m_iObjectHeight;
	/// <summary>
	/// 1 when the width in cells is odd, 0 when even. Odd widths snap to cell centres, and even
	/// widths snap to cell edges.
	/// </summary>
	private int  m_iObjectIsOdd;
	private bool m_bObjectIsCeilingType;
	private bool m_bObjectisNew;

	private Floor m_floor;

	/// <summary>
	/// The last accepted snapped x. SetControlObject resets it to -100, so the first GetBatchPos of
	/// an edit always runs the full check.
	/// </summary>
	private float beforePivotPosX = -100;
	
#region singleton

	public static ObjectArrangeControl GetInstance()
	{
		if(!instance)
		{
			instance = FindObjectOfType(typeof (ObjectArrangeControl)) as ObjectArrangeControl;
			if (!instance)
			{
				Debug.LogError ("There needs to be one active ObjectMng script on a GameObject in your scene.");
			}
			
		}
		
		return instance;
	}

#endregion

	public bool IsObjectsisNew()
	{
		return m_bObjectisNew;
	}

	/// <summary>
	/// Snaps x for the dragged gear. An odd width goes to a cell centre: x=0.23 gives 0.2 and then
	/// 0.25, and x=-0.23 gives -0.25. An even width is truncated toward zero to a multiple of 0.1,
	/// unless bFirst is set.
	/// </summary>
	public float GetBatchPos(float x, bool bFirst)
	{
		float fRetPos = 0f;

		// An unchanged position returns at once, so the Floor is not queried again.
		if(x == beforePivotPosX)
			return x;

		if(m_iObjectIsOdd == 1)
		{
			fRetPos = (int)(x / UNIT_SIZE)*UNIT_SIZE;
			fRetPos += x >= 0 ? HALF_SIZE: -(HALF_SIZE);
		}
		else
		{
			if(bFirst)
			{
				fRetPos = x;
			}
			else
			{
				fRetPos = (int)(x / UNIT_SIZE)*UNIT_SIZE;
			}
		}

		// Compares in hundredths, so float noise in the same cell does not re-query the Floor.
		if((int)(fRetPos*100) != (int)(beforePivotPosX*100))
		{
			// Check Fobid Area
			if(IsFobidArea(fRetPos))
			{
				// A position whose cells leave the grid is rejected, and the last accepted
				// position is returned in its place.
				fRetPos = beforePivotPosX;
			}
			else
			{
				// Check Out OF Stage
				if(fRetPos < -0.55f)
				{
					fRetPos = -0.55f;
				}
				
				beforePivotPosX = fRetPos;

				int gridpos = findPivotGrid(fRetPos);

				// The Floor answers whether the gear's cells are free, and that answer enables or
				// disables OK.
				bool bAssign = m_floor.SetMoveGear(GetOccpuyList(gridpos));
				SetAssignBtn(bAssign);
			}
		}

		return fRetPos;
	}

	private void SetAssignBtn(bool bAssign)
	{
		if(m_BtnOK != null)
		{
			// A blocked placement disables the OK collider and tints the button red.
			m_BtnOK.gameObject.GetComponent<BoxCollider>().enabled = bAssign;
			m_BtnOK.GetComponentInChildren<UISlicedSprite>().color = bAssign ? Color.white : Color.red;
		}
	}

	/// <summary>
	/// Returns true when any occupied cell's column (code % 100) lies outside 0..11. Example: pivot
	/// 0 and width 3 give start column -1; row 5 yields 499, and 499 % 100 = 99, so the area is
	/// forbidden. Column 12 is caught by the same check.
	/// </summary>
	private bool IsFobidArea(float posX)
	{
		int griadx = findPivotGrid(posX);
		List<int> listOccupy = GetOccpuyList(griadx);
		
		bool bRet = false;
		foreach(int pos in listOccupy)
		{
			if(pos%100 < 0 || pos%100 > 11)
			{
				bRet = true;
				break;
			}
		}
		return bRet;
	}

	private void SetOccupy(bool bOccupy)
	{
		int pivot = findPivotGrid();

		m_floor.SetRestrict(GetOccpuyList(pivot), bOccupy);
	}

	/// <summary>
	/// Lists the cell codes for the control gear centred on pivot column pibot, with the start
	/// column at pibot - width/2. Ceiling gears fill rows 1 and down. Other gears fill rows 5, 4
	/// and so on. Example: pivot 6, width 3, height 2 on the floor gives 505, 506, 507, 405, 406,
	/// 407.
	/// </summary>
	private List<int> GetOccpuyList(int pibot)
	{
		List<int> ret = new List<int>();
		
		int startGridX = pibot - m_iObjectWith/2;
		if(m_bObjectIsCeilingType)
		{
			for(int y = 0; y < m_iObjectHeight; ++y)
			{
				for(int x = 0; x < m_iObjectWith; ++x)
				{
					ret.Add((y+1)*100 + startGridX + x);	
				}
			}

		}
		else
		{
			for(int h = 0; h < m_iObjectHeight; ++h)
			{
				for(int w = 0; w < m_iObjectWith; ++w)
				{
					ret.Add((5-h)*100 + startGridX + w);	
				}
			}		
		}
		
		return ret;
	}

	/// <summary>
	/// Same encoding as the overload above, but the size and type come from the arguments instead
	/// of the control gear's cached fields.
	/// </summary>
	private List<int> GetOccpuyList(int pibot, int Height, int With, bool bCeiling)
	{
		List<int> ret = new List<int>();
		
		int startGridX = pibot - With/2;
		if(bCeiling)
		{
			for(int y = 0; y < Height; ++y)
			{
				for(int x = 0; x < With; ++x)
				{
					ret.Add((y+1)*100 + startGridX + x);	
				}
			}
			
		}
		else
		{
			for(int h = 0; h < Height; ++h)
			{
				for(int w = 0; w < With; ++w)
				{
					ret.Add((5-h)*100 + startGridX + w);	
				}
			}		
		}
		
		return ret;	
	}

	/// <summary>
	/// Computes cells from the given gear's own position and IGear size. The control object is not
	/// used.
	/// </summary>
	public List<int> GetOccupyList(GameObject gear)
	{

		int pibot = findPivotGrid(gear.transform.position.x);
		int height = gear.transform.GetComponent<IGear>().GetGridHeight();
		int with = gear.transform.GetComponent<IGear>().GetGridWidth();
		bool ceiling = gear.transform.GetComponent<IGear>().GetGridCeilingType();
			
		return GetOccpuyList(pibot, height, with, ceiling);
	}

	private int findPivotGrid()
	{
		// Converts the control gear's current x to a column by truncation. Example: x=0.05 gives
		// 6.5 and then column 6.
		float pivotPos = (m_controlObject.transform.position.x + 0.6f) / UNIT_SIZE;
		int griadx = (int)pivotPos;
		
		return griadx;
	}
	
	private int findPivotGrid(float x)
	{
		float pivotPos = x + 0.6f;
		float pos = pivotPos / UNIT_SIZE;
		int griadx = (int)pos;
		
		return griadx;
	}

	void Start() 
	{
	}

	/// <summary>
	/// Starts an edit session. The IGear size fields must be cached before GetBatchPos or any
	/// GetOccpuyList call.
	/// </summary>
	public void SetControlObject(GameObject controlObject, Floor floor, bool bNew)
	{
		FloorMenu.GetInstance ().HideControlMessage ();

		m_controlObject = controlObject;
		
		m_controlObject.GetComponent<IGear>().SetGearEdit();
		
		m_iObjectHeight = m_controlObject.GetComponent<IGear>().GetGridHeight();
		m_iObjectWith   = m_controlObject.GetComponent<IGear>().GetGridWidth();
		m_bObjectIsCeilingType = m_controlObject.GetComponent<IGear>().GetGridCeilingType();
		
		m_iObjectIsOdd  = m_iObjectWith%2;
		beforePivotPosX = -100f;

		m_floor = floor;
		if(m_floor == null)
		{
			Debug.Log("ObjectArrangeControl.SetControlObject:: Floor is NULL");
		}
			
	
		// m_floor is used here even when it is null after the log above.
		m_floor.ShowGrid(true);
		
		ShowButtons(true, !bNew);

		m_bObjectisNew = bNew;

		// Recorded so SetLevelUpButton can tell whether the gear has moved since the edit began.
		originalPosX = m_controlObject.transform.position.x;

		if(bNew == false)
		{
			// An existing gear's own cells are released first, so its current spot does not block
			// its own move.
			List<int> occupyList = GetOccpuyList(findPivotGrid(m_controlObject.transform.position.x));
			m_floor.SetRestrict(occupyList, false);			
		}
		else
		{
			// A new gear starts just left of the origin: half a cell for odd widths, -0.02 for
			// even widths.
			float posDivide = m_iObjectIsOdd==1 ? -HALF_SIZE : -0.02f;
			m_controlObject.GetComponent<IGear>().SetPosition(posDivide);
		}
		
		if(bNew == false)
		{
			m_controlObject.GetComponent<IGear>().SetPositionAtFirst(m_controlObject.transform.position.x);
		}

		// Turns off the colliders of the floor's gears, then turns the edited gear's collider back
		// on.
		m_floor.GearColliderEnable(false);
		m_controlObject.GetComponent<IGear>().ColliderEnable(true);
		// SetPanelPos calls ShowButtons again, after m_bObjectisNew is set, so the new-object
		// rules apply.
		SetPanelPos();
	}

	public void SetObjectPos(float pos)
	{
		if(m_controlObject)
		{
			m_controlObject.GetComponent<IGear>().SetPosition(pos);
		}
	}

	public void OnCancel()
	{
		if(m_floor == null)
			return;

		m_floor.GearColliderEnable(true);

		// A new, unsent gear is simply cleared. An existing gear instead opens a yes/no box that
		// passes this object and the name SendDestoyGear.
		if(IsObjectsisNew())
		{
			if(m_controlObject)
			{
				m_controlObject.GetComponent<IGear>().SetClear();
			}
			Init();
			Util.GetInstance().Optimization();
		}
		else
		{
			SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject, "SendDestoyGear", string.Empty, StringMng.GetInstance().Get(1254));
		}
	}

	private void SendDestoyGear()
	{		
		CS_DESTROYGEAR gear = new CS_DESTROYGEAR(m_floor.GetFloorIndex(), m_floor.GetGearHandle(m_controlObject));
		ConnectMng.GetInstance().SendPacket(gear, new string[]{"SC_DESTROYGEARFINISH"});
	}

	/// <summary>
	/// Ends the edit. With m_controlObject null, LateUpdate stops moving the buttons and
	/// IsObjectArrangeing returns false.
	/// </summary>
	private void Init()
	{
		m_controlObject = null;
		m_floor.ShowGrid(false);
		
		m_floor.GetComponentInChildren<Floor>().SetFloorMenuInit();
		ShowButtons(false, false);
	}

	public void OnOK()
	{
		if(m_floor == null)
			return;

		// A new gear not taken from the bag must be affordable. If its price exceeds the current
		// gold, a message is shown and nothing is sent.
		if(IsObjectsisNew() && XmlLoader.GetInstance().IsBagGear() == false && XmlLoader.GetInstance().GetGearPrice(m_controlObject.GetComponent<IGear>().GetGearModelIndex()) > CollectionMng.GetInstance().GetGold())
		{
			MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1228));
			return;
		}

		m_floor.GearColliderEnable(true);

		// The cells are marked occupied before the packet is sent, using the gear's current
		// position.
		SetOccupy(true);
		m_floor.GetComponentInChildren<Floor>().SetRestricGridBone(false);

		if(IsObjectsisNew())
		{
			// Positions go to the server in hundredths, truncated to int. Example: x=0.25 is sent
			// as 25.
			float gear_pos = m_controlObject.transform.position.x * 100.0f;

			if(XmlLoader.GetInstance().IsBagGear() == true)
			{					
				XmlLoader.Gears pGear = XmlLoader.GetInstance().GetSelectedBagGear();
				CS_SETGEARFROMBAG gear = new CS_SETGEARFROMBAG(pGear.time, m_floor.GetNewGearHandle(), m_floor.GetFloorIndex(), (int)gear_pos);
				ConnectMng.GetInstance().SendPacket(gear, new string[]{"SC_SETGEARFROMBAG"});
						
				// The handle and position recorded on the Floor are read back from the packet's
				// own hashtable, so they match what was sent.
				m_floor.AddGearList(m_controlObject, int.Parse(gear._ht["GearHandle"].ToString()), int.Parse(gear._ht["GearPos"].ToString()), -1);
			}
			else
			{
				CS_MAKEGEAR gear = new CS_MAKEGEAR(m_floor.GetFloorIndex() , m_controlObject.GetComponent<IGear>().GetGearModelIndex(), m_floor.GetNewGearHandle(), (int)gear_pos);
				ConnectMng.GetInstance().SendPacket(gear, new string[]{"SC_MAKEGEARFINISH"});			
	
				m_floor.AddGearList(m_controlObject, int.Parse(gear._ht["GearHandle"].ToString()), int.Parse(gear._ht["GearPos"].ToString()), -1);
			}
		}
		else
		{
			// An existing gear is only repositioned, and no gear is added to the Floor list.
			CS_REPOSTIONGEAR gear = new CS_REPOSTIONGEAR(m_floor.GetFloorIndex(), m_floor.GetGearHandle(m_controlObject), (int)(m_controlObject.transform.position.x * 100.0f));
			ConnectMng.GetInstance().SendPacket(gear, new string[]{"SC_REPOSTIONGEARFINISH"});
		}	
	}

	public void GearNewSet()
	{
		// Adds the gear to the Floor with its model index and position in hundredths, then ends
		// the edit.
		m_floor.AddGearList(m_controlObject, m_controlObject.GetComponent<IGear>().GetGearModelIndex(), m_controlObject.transform.position.x * 100.0f);
		Init();
	}

	public void GearRepositionSet()
	{
		Init();
	}

	public void GearDestroySet()
	{
		Init();
		Util.GetInstance().Optimization();
	}

	private Transform m_BtnOK;
	private Transform m_BtnCancel;
	private Transform m_BtnMove;
	private Transform m_BtnSave;
	private Transform m_BtnLevelUp;


	/// <summary>
	/// The buttons are looked up once by child name, and the panel starts hidden.
	/// </summary>
	private void Awake() 
	{
		m_BtnOK = base.transform.FindChild ("ButtonOK");
		m_BtnCancel = base.transform.FindChild ("ButtonCancel");
		m_BtnMove = base.transform.FindChild ("ButtonMove");
		m_BtnSave = base.transform.FindChild ("ButtonSave");
		m_BtnLevelUp = base.transform.FindChild ("ButtonLevelUp");
		ShowButtons(false, false);
	}

	/// <summary>
	/// Shows or hides the edit buttons. Level-up and Save are always hidden for a new gear. bSave
	/// also switches the Cancel sprite and scale, between the larger 40x64 and the smaller 60x55.
	/// </summary>
	private void ShowButtons(bool bShow, bool bSave)
	{		
		m_BtnOK.gameObject.SetActive(bShow);
		m_BtnCancel.gameObject.SetActive(bShow);
		m_BtnMove.gameObject.SetActive(bShow);	

		m_BtnLevelUp.gameObject.SetActive(bShow);
		
		if(bShow == true && m_bObjectisNew == true)
		{
			m_BtnLevelUp.gameObject.SetActive(false);
		}

		if(bSave == true && m_bObjectisNew == true)
		{
			bSave = false;
		}

		Vector3 btnScaleBig;
		btnScaleBig.x = 40f;
		btnScaleBig.y = 64f;
		btnScaleBig.z = 1f;

		Vector3 btnScaleSmall;
		btnScaleSmall.x = 60f;
		btnScaleSmall.y = 55f;
		btnScaleSmall.z = 1f;

		m_BtnCancel.transform.FindChild("Background").GetComponent<UISprite>().spriteName = bSave == true ? "gear_delete" : "delete_gear_1";
		m_BtnCancel.transform.FindChild("Background").localScale = bSave == true ? btnScaleBig : btnScaleSmall;
		m_BtnSave.gameObject.SetActive(bSave);
	}

	/// <summary>
	/// Places the panel 0.25 above the floor and hands the gear to the move control.
	/// </summary>
	private void SetPanelPos()
	{
		if(m_floor == null)
			return;

		Vector3 pos = m_floor.transform.position;
		pos.y += 0.25f;
		base.transform.position = pos;
		ShowButtons(true, true);

		m_BtnMove.GetComponentInChildren<GearMoveControl>().SetControlObject(m_controlObject);
	}

	private float originalPosX;

	private void LateUpdate()
	{
		SetMoveButtonPos();
		if(m_controlObject != null && m_BtnLevelUp != null)
		{
			SetLevelUpButton();
		}
	}

	/// <summary>
	/// Level-up is allowed only while the gear sits within half a cell of where the edit began.
	/// Example: start 0.25, now 0.35; the difference 0.1 is at least 0.05, so the button is
	/// disabled and red.
	/// </summary>
	private void SetLevelUpButton()
	{
		if(!m_BtnLevelUp.gameObject.activeInHierarchy) return;

		if(System.Math.Abs (originalPosX - m_controlObject.transform.position.x) < HALF_SIZE)
		{
			m_BtnLevelUp.gameObject.GetComponent<BoxCollider>().enabled = true;
			m_BtnLevelUp.GetComponentInChildren<UISprite>().color = Color.white;
		}
		else
		{
			m_BtnLevelUp.gameObject.GetComponent<BoxCollider>().enabled = false;
			m_BtnLevelUp.GetComponentInChildren<UISprite>().color = Color.red;
		}
	}

	private void SetMoveButtonPos()
	{
		if(m_controlObject == null)
			return;

		// Maps the gear's local x to panel space by scaling it by 640, with y fixed at -384. This
		// runs every LateUpdate during an edit.
		Vector3 pos = m_controlObject.transform.localPosition;
		pos.x *= 640f;
		pos.y = -384;

		base.transform.FindChild("ButtonMove").transform.localPosition = pos;
	}

	public bool IsObjectArrangeing()
	{
		return m_controlObject != null ? true : false;
	}

	/// <summary>
	/// Dead gears cannot be stored, and neither can any gear when the bag is full. Otherwise a
	/// yes/no box is opened with the name SendSaveBag.
	/// </summary>
	public void OnSave()
	{
		IGear gear = m_controlObject.GetComponent<IGear>();
		if(gear.IsDeath())
		{
			SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1255));
			return;
		}

		if(XmlLoader.GetInstance().IsBagFull())
		{
			MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1256));
			return;
		}

		SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject, "SendSaveBag", string.Empty, StringMng.GetInstance().Get(1257));
	}

	public void SendSaveBag()
	{
		IGear gear = m_controlObject.GetComponent<IGear>();
		CS_GEARBAG packet = new CS_GEARBAG(gear.GetHandle(), m_floor.GetFloorIndex());
		ConnectMng.GetInstance().SendPacket(packet, new string[]{"SC_GEARBAG"});
	}

	public void OnLevelUp()
	{
		IGear gear = m_controlObject.GetComponent<IGear>();

		// CALL-type gears and gears already at their end level are refused with a message.
		if(gear.GetGearType() == XmlLoader.GearType.CALL)
		{
			MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1775));
			return;
		}

		if(gear.GetLevel() >= gear.GetEndLevel())
		{
			MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1124));
			return;
		}

		// With no item 50028 in stock, the box offers the mini shop through GoLevelupItem.
		// Otherwise it names the item and offers SendLevelup.
		if(ShopTable.GetInstance().GetItemCount(50028) <= 0)
		{
			SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject, "GoLevelupItem", string.Empty, StringMng.GetInstance().Get(1724));		
		}
		else
		{
			SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject, "SendLevelup", string.Empty, StringMng.GetInstance().Get(1186, ShopTable.GetInstance().GetItemName(50028)));
		}
	}

	private void GoLevelupItem()
	{
		UIMng.GetInstance().ShowMiniShop(50028, MiniItemShopUI.CALL_TYPE.NONE);
	}

	private void SendLevelup()
	{
		m_floor.GearColliderEnable(true);

		// As in OnOK, the cells are marked occupied and colliders restored before the packet is
		// sent.
		SetOccupy(true);
		m_floor.GetComponentInChildren<Floor>().SetRestricGridBone(false);

		IGear gear = m_controlObject.GetComponent<IGear>();
		CS_GEARMAXLVUP_FLOOR packet = new CS_GEARMAXLVUP_FLOOR(50028, m_floor.GetFloorIndex(), gear.GetHandle());
		ConnectMng.GetInstance().SendPacket(packet, new string[]{"SC_GEARMAXLVUP_FLOOR"});
	}

	public void SetGearBag()
	{
		m_floor.GearColliderEnable(true);
		if(m_controlObject)
		{
			m_controlObject.GetComponent<IGear>().SetClear();
		}

		Init();
	
		Util.GetInstance().Optimization();

	}

	/// <summary>
	/// Places the tutorial gear. A count of 1 uses index 0, and any other count uses index 1. The
	/// gear is then made on the stair-4 floor for 3000 gold. If that floor is absent, the method
	/// returns after the gear is already added and its cells occupied.
	/// </summary>
	public void TutorialGearMake(int nGearCount)
	{
		m_floor.GearColliderEnable(true);
		
		SetOccupy(true);
		float gear_pos = m_controlObject.transform.position.x * 100.0f;
		
		if(nGearCount == 1)
		{
			m_floor.AddGearList(m_controlObject, 0, gear_pos);
			Floor floor = Floor.GetFloorByStair(4);
			
			if(floor == null) return;
			
			GearRepositionSet();
			CollectionMng.GetInstance ().UseGold (3000);
			floor.GearMakeStart(0, 1, 0);
		}
		else
		{
			m_floor.AddGearList(m_controlObject, 1, gear_pos);
			Floor floor = Floor.GetFloorByStair(4);
			
			if(floor == null) return;
			
			GearRepositionSet();
			CollectionMng.GetInstance ().UseGold (3000);
			floor.GearMakeStart(1, 1, 0);
		}
	}
}
