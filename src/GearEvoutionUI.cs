using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Gear evolution screen with three steps: a gear is picked as the left (base) slot, a same-group
/// gear as the right (material) slot, then a mix request is sent. m_state tracks progress; each
/// step rebuilds the grid from a filtered list.
/// </summary>
public class GearEvoutionUI : MonoBehaviour
{
	/// <summary>
	/// Passed into the description text in InitControl; nothing else in this class uses it.
	/// </summary>
	private const int EVOLUTION_MIX = 5;

	public GameObject GearPrefab;

	GameObject m_Grid;
	GameObject m_Scroll;
	GameObject m_Label;
	private class GridData
	{
		public XmlLoader.Gears data;
		public GameObject obj;
	}
	/// <summary>
	/// Grid cells currently shown, keyed by each gear's time value; SetList rebuilds it, and
	/// Dictionary.Add throws if a list holds two gears with the same time.
	/// </summary>
	Dictionary<long, GridData> m_GridList = new Dictionary<long, GridData>();
	/// <summary>
	/// Every gear that can evolve, sorted by iEvolutionID; the right-slot filters in AddRight and
	/// RemoveRight start from this full list.
	/// </summary>
	List<XmlLoader.Gears> m_Datalist = new List<XmlLoader.Gears>();
	/// <summary>
	/// Reused buffer for filtered lists. SetList receives it by reference and reads it before
	/// anything clears it again.
	/// </summary>
	List<XmlLoader.Gears> m_Templist = new List<XmlLoader.Gears>();

	/// <summary>
	/// Time of the highlighted cell, or -1 for none; a second selection of the same time counts as
	/// a double click.
	/// </summary>
	long m_SelectedHandle = -1;
	SelectedCard m_LeftData = new SelectedCard();
	SelectedCard m_RightData = new SelectedCard();

	private enum STATE
	{
		NONE,
		LEFT,
		DUAL,
	};
	/// <summary>
	/// NONE means both slots are empty, LEFT means only the base slot is filled, DUAL means both
	/// are filled.
	/// </summary>
	private STATE m_state = STATE.NONE;

    GameObject m_SpriteSelect = null;

	void Awake()
	{
	}

    public void InitControl()
    {
        m_LeftData.m_Back = transform.FindChild("Panel_Gear").FindChild("BackLeft").gameObject;
        m_LeftData.m_Back.GetComponent<UIButtonMessage>().target = gameObject;
        m_LeftData.m_pos = transform.FindChild("Panel_Gear").FindChild("GearLeft").localPosition;
        m_LeftData.m_Cost = transform.FindChild("Panel_Gear").FindChild("Panel_Cost").gameObject;
        m_LeftData.m_bLeft = true;
        m_LeftData.SetObj();

        m_RightData.m_Back = transform.FindChild("Panel_Gear").FindChild("BackRight").gameObject;
        m_RightData.m_Back.GetComponent<UIButtonMessage>().target = gameObject;
        m_RightData.m_pos = transform.FindChild("Panel_Gear").FindChild("GearRight").localPosition;

        transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1374);
        transform.FindChild("Panel_Gear").FindChild("Label_LeftTitle").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1375);
        transform.FindChild("Panel_Gear").FindChild("Label_RightTitle").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1376);
        transform.FindChild("Panel_Desc").FindChild("Label_Desc").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1378, EVOLUTION_MIX.ToString());

        m_Label = transform.FindChild("Panel_Back").FindChild("Label").gameObject;
        // m_iMaxLevel still holds its default of 70 here, because no gear has been placed in the
        // left slot yet.
        m_Label.GetComponent<UILabel>().text = StringMng.GetInstance().Get(1379, m_LeftData.m_iMaxLevel.ToString());

        transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;
        transform.FindChild("Button_Evolution").GetComponent<UIButtonMessage>().target = gameObject;
        transform.FindChild("Button_Evolution").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1370);
        transform.FindChild("Button_Change").GetComponent<UIButtonMessage>().target = gameObject;
        transform.FindChild("Button_Change").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1669);
        transform.FindChild("Button_Help").GetComponent<UIButtonMessage>().target = gameObject;
        m_Grid = transform.FindChild("PanelItems").FindChild("Grid").gameObject;
        m_Scroll = transform.FindChild("Scroll Bar").gameObject;
        m_SpriteSelect = transform.FindChild("SpriteSelect").gameObject;
        m_SpriteSelect.SetActive(false);
    }

	public void OnClose()
	{
		UIMng.GetInstance().HideEvolutionGear();
	}

	/// <summary>
	/// Setting the handle before OnSelectSlot makes the times match, so the call always goes
	/// straight to DoubleClickSelect and places the gear in a slot without a highlight step.
	/// </summary>
	public void SelectGear(long time)
	{
		m_SelectedHandle = time;
		OnSelectSlot(time);
	}

	public void OnEvolution()
	{
		// A time of -1 marks an empty slot; it also guarantees that m_CostData has been loaded
		// before IsEnoughRes reads it.
		if (m_LeftData.m_time == -1 || m_RightData.m_time == -1)
		{
			MessageMng.GetInstance().AddMessageBox_None( StringMng.GetInstance().Get(1830) );			// 진화할 대상을 선택하세요
			return;
		}

		if (!m_LeftData.IsEnoughRes())
		{
			MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1677));			// 재화가 부족합니다
			return;
		}

		CS_GEARMIX packet = new CS_GEARMIX(m_LeftData.m_time, m_RightData.m_time, m_LeftData.IsUseCristal(), String.Empty);
		ConnectMng.GetInstance().SendPacket(packet, "SC_GEARMIX");

		// The screen closes right after the send, without waiting for the SC_GEARMIX reply.
		UIMng.GetInstance().HideEvolutionGear();
	}

	void GoResource()
	{
		UIMng.GetInstance().ShowResourceUp(ResourceUp.CallType.GEAR_EVO);
		UIMng.GetInstance().HideEvolutionGear();
	}

	public void SetData()
	{
		m_Datalist = XmlLoader.GetInstance().GetEvolutionAbleList();
		SortEvolution();
		SetList(m_Datalist);
	}

	void SortEvolution()
	{
		// Sorts ascending by iEvolutionID in place, so cells of the same evolution line sit next
		// to each other.
		m_Datalist.Sort((n1, n2) =>
		{
			return (n1.iEvolutionID.CompareTo(n2.iEvolutionID));
		});
	}

	void SetList(List<XmlLoader.Gears> list)
	{
		ClearGridList();

		// Taken together, the branches show the label only when the right slot is empty and the
		// list has no gears.
		if (m_RightData.m_obj != null)
		{
			m_Label.gameObject.SetActive(false);
		}
		else if (list.Count == 0 && m_LeftData.m_obj != null && m_RightData.m_obj == null)
		{
			m_Label.gameObject.SetActive(true);
		}
		else if (list.Count == 0 && m_LeftData.m_obj == null && m_RightData.m_obj == null)
		{
			m_Label.gameObject.SetActive(true);
		}
		else
		{
			m_Label.gameObject.SetActive(false);
		}

		foreach (XmlLoader.Gears col in list)
		{
			GridData data = new GridData();
			data.obj = NGUITools.AddChild(m_Grid.gameObject, GearPrefab);
			data.obj.name = col.time.ToString();
			XmlLoader.GetInstance().SetEvolutionGear(data.obj, col, StoreItem.CALLTYPE.EVOLUTION);
			data.data = col;

			m_GridList.Add(col.time, data);
		}

		m_Grid.GetComponent<UIGrid>().repositionNow = true;
		m_Scroll.GetComponent<UIScrollBar>().scrollValue = 0f;

		// The old cells are gone, so the highlight is cleared so that it does not point at a
		// missing key.
		SetSelectData(-1);
	}

	void ClearGridList()
	{
        m_SpriteSelect.SetActive(false);
        // The highlight sprite is moved back under this object before the cells are destroyed;
        // otherwise it would be destroyed with whichever cell was its parent.
        m_SpriteSelect.transform.parent = this.transform;

        using (Dictionary<long, GridData>.Enumerator enumerator = m_GridList.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<long, GridData> pair = enumerator.Current;
                NGUITools.Destroy(pair.Value.obj);
            }
        }

		m_GridList.Clear();
		Util.GetInstance().Optimization();
	}

	/// <summary>
	/// First selection of a cell only highlights it; selecting the same time again places the gear
	/// into a slot.
	/// </summary>
	public void OnSelectSlot(long time)
	{
        if( m_SelectedHandle == time )
        {
            DoubleClickSelect(time);
        }
        else
        {
            SetSelectData(time);
        }
	}

    void DoubleClickSelect(long time)
	{
		// A fourth case cannot occur, and every path ends by clearing the highlight.
		if (m_state == STATE.NONE)			// 왼쪽 슬롯이 비어있다.
		{
			AddLeft(time);
		}
		else if (m_state == STATE.LEFT)		// 오른쪽 슬롯 1개가 비어있다.
		{
			AddRight(time);
		}
		else if (m_state == STATE.DUAL)		// 다 차있다. 재료(오)를 없앤다.
		{
			AddRight(time);		// 선택한 기어를 오른쪽 슬롯에 추가
		}

		SetSelectData(-1);
	}

    /// <summary>
    /// Places the gear straight into the right slot without checking the left slot or m_state.
    /// </summary>
    public void TutorialSelect( long time )
    {
        AddRight(time);    // 선택한 기어를 오른쪽 슬롯에 추가
        SetSelectData(-1);
    }

    public void SetSelectData(long time)
    {
        m_SelectedHandle = time;

        // Setting Select Effect
        if (time == -1)
        {
            m_SpriteSelect.SetActive(false);
            m_SpriteSelect.transform.parent = this.transform;
        }
        else
        {
            m_SpriteSelect.SetActive(false);
            // Precondition: time must be a key of m_GridList, or the indexer throws
            // KeyNotFoundException.
            m_SpriteSelect.transform.parent = m_GridList[time].obj.transform;
            m_SpriteSelect.transform.localPosition = Vector3.zero;
            m_SpriteSelect.SetActive(true);
        }
    }

	/// <summary>
	/// Builds the candidates for the right slot from the cells now shown: gears of the same
	/// evolution group, minus the gear just chosen.
	/// </summary>
	void SetRightAbleList(long time)
	{
		if (!m_GridList.ContainsKey(time))
			return;

		int iGroup = GetEvolutionGroup(time);

		if (iGroup == -1)
			return;

		m_Templist.Clear();

		// Filters m_GridList rather than m_Datalist; right after a full SetList the two hold the
		// same gears.
		foreach (KeyValuePair<long, GridData> item in m_GridList)
		{
			if (item.Value.data.iEvolutionGroup == iGroup && item.Value.data.time != time)		// 동일그룹이고, 선택한 기어가 아닐 때에
			{
				m_Templist.Add(item.Value.data);
			}
		}

		SetList(m_Templist);
	}

	void AddLeft(long time)
	{
		// Returns early if the base slot is filled, so a second base gear cannot replace the
		// first.
		if (m_LeftData.Occupy())	// 비어있지 않다.
			return;

		// The slot gets its own new prefab instance, so it survives SetList destroying the grid
		// cells.
		m_LeftData.SetData(NGUITools.AddChild(gameObject, GearPrefab), time, m_GridList[time].data);

		SetRightAbleList(time);
		m_state = STATE.LEFT;
	}

	void AddRight(long time)
	{
		int iGroup = GetEvolutionGroup(time);

		if (iGroup == -1)
			return;

		m_state = STATE.DUAL;
		// In DUAL this destroys the previous material gear, so the new pick replaces it rather
		// than stacking.
		m_RightData.ReSet();

		m_RightData.SetData(NGUITools.AddChild(gameObject, GearPrefab), time, m_GridList[time].data);

		m_Templist.Clear();

		// Example: left gear has time 10 and right gear time 20, both in group 3. The list keeps
		// the other group-3 gears, so a different material can still be chosen.
		foreach (XmlLoader.Gears item in m_Datalist)
		{
			if (item.iEvolutionGroup == iGroup && item.time != m_LeftData.m_time && item.time != m_RightData.m_time)		// 동일그룹이고, 왼쪽기어와 선택한 기어가 아닐 때에
			{
				m_Templist.Add(item);
			}
		}

		SetList(m_Templist);
	}


	// 기어 보유 리스트에서 해당 time 에 해당되는 기어의 GROUP 번호 얻어옴
	int GetEvolutionGroup(long time)
	{
		foreach (XmlLoader.Gears gear in m_Datalist)
		{
			if (gear.time == time)
				return gear.iEvolutionGroup;
		}

		return -1;
	}

	/// <summary>
	/// Clears both slots and shows the full list again; it does nothing if the base slot is empty.
	/// </summary>
	void RemoveDual()
	{
		if (!m_LeftData.Occupy())	// 비어있다.
			return;

		m_LeftData.ReSet();
		m_RightData.ReSet();

		SetList(m_Datalist);
		m_state = STATE.NONE;
	}

	void RemoveRight()
	{
		if (!m_RightData.Occupy())	// 비어있다.
			return;

		m_RightData.ReSet();
		// If the base gear's group is not found, the method returns here with the right slot
		// cleared but the list and m_state unchanged.
		int iGroup = GetEvolutionGroup(m_LeftData.m_time);

		if (iGroup == -1)
			return;

		m_Templist.Clear();

		foreach (XmlLoader.Gears item in m_Datalist)
		{
			if (item.iEvolutionGroup == iGroup && item.time != m_LeftData.m_time)		// 동일그룹이고, 왼쪽기어가 아닐 때에
			{
				m_Templist.Add(item);
			}
		}

		SetList(m_Templist);
		m_state = STATE.LEFT;
	}

	void ChangeRes()
	{
		if (!m_LeftData.Occupy())
			return;

		m_LeftData.ChangeRes();
	}

    public void OnHelp()
    {
        UIMng.GetInstance().ShowGearEvolutionHelp();
    }

	/// <summary>
	/// Holds the state of one slot. Only the left card has m_bLeft set and cost objects bound
	/// through SetObj; the right card never touches them.
	/// </summary>
	private class SelectedCard
	{
		public GameObject m_obj;
		public GameObject m_Back;
		public Vector3 m_pos;
		public long m_time = -1;
		/// <summary>
		/// Replaced with the base gear's iEndLevel when a left gear is placed.
		/// </summary>
		public int m_iMaxLevel = 70;

		public GameObject m_Cost;
		public bool m_bLeft = false;
		/// <summary>
		/// Static, so the choice between crystal and gold/food is shared by both cards and kept
		/// between uses of the screen.
		/// </summary>
		static bool m_bCristal = false;	// 스타 크리스탈 사용할 지의 여부
		public XmlLoader.GearEvolutionCost m_CostData;
		GameObject m_ObjGold = null;
		GameObject m_ObjFood = null;
		GameObject m_ObjCristal = null;

		public string m_strGearItemName;		// 기어명

		public void ReSet()
		{
			// Brings back the empty-slot background that SetData hid by setting its alpha to 0.
			m_Back.GetComponent<UISprite>().alpha = 1f;
			NGUITools.Destroy(m_obj);
			m_obj = null;
			m_time = -1;

			// Only the left card has cost objects; calling this on the right card must skip them.
			if (m_bLeft)
			{
				m_ObjGold.SetActive(false);
				m_ObjFood.SetActive(false);
			}
		}

		public bool Occupy()
		{
			return !(m_time == -1);
		}

		/// <summary>
		/// Looks up the cost children once and then hides all three, so nothing shows until a base
		/// gear is placed.
		/// </summary>
		public void SetObj()
		{
			if (m_ObjGold == null)
				m_ObjGold = m_Cost.transform.FindChild("Gold").gameObject;

			if (m_ObjFood == null)
				m_ObjFood = m_Cost.transform.FindChild("Food").gameObject;

			if (m_ObjCristal == null)
				m_ObjCristal = m_Cost.transform.FindChild("Cristal").gameObject;

			m_ObjGold.SetActive(false);
			m_ObjFood.SetActive(false);
			m_ObjCristal.SetActive(false);
		}

		public void SetData(GameObject _obj, long _time, XmlLoader.Gears gear)
		{
			m_obj = _obj;
			m_time = _time;
			m_obj.GetComponent<StoreItem>().SetType(StoreItem.CALLTYPE.NONE_CLICK);
			XmlLoader.GetInstance().SetEvolutionGear(m_obj, gear, StoreItem.CALLTYPE.NONE_CLICK);
			m_obj.transform.localPosition = m_pos;
			m_Back.GetComponent<UISprite>().alpha = 0f;

			m_strGearItemName = gear.strName;

			if (m_bLeft)
			{
				// The cost depends on the base gear's grade alone; the material gear does not
				// change it.
				m_CostData = XmlLoader.GetInstance().GetEvolutionCost(gear.GearGrade);	// 재화정보 얻어옴
				m_iMaxLevel = gear.iEndLevel;

				SetRes();
			}
		}

		void SetRes()
		{
			// Crystal mode shows one crystal cost. Otherwise gold and food are shown together,
			// since both are paid.
			if (m_bCristal)
			{
				m_ObjGold.SetActive(false);
				m_ObjFood.SetActive(false);
				m_ObjCristal.SetActive(true);
				m_ObjCristal.transform.FindChild("Label_CP").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_CostData.cristal);
			}
			else
			{
				m_ObjGold.SetActive(true);
				m_ObjCristal.SetActive(false);
				m_ObjGold.transform.FindChild("Label_Gold").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_CostData.gold);
				m_ObjFood.SetActive(true);
				m_ObjFood.transform.FindChild("Label_Food").GetComponent<UILabel>().text = Util.GetInstance().GetNumberFormat(m_CostData.food);
			}
		}

		public void ChangeRes()
		{
			// Flips the shared flag and redraws the cost. m_CostData must already be set, which
			// ChangeRes in the outer class ensures by checking Occupy first.
			m_bCristal = !m_bCristal;
			SetRes();
		}

		public bool IsUseCristal()
		{
			return m_bCristal;
		}

		public bool IsEnoughRes()
		{
			if (m_bCristal)
			{
				return (m_CostData.cristal <= CollectionMng.GetInstance().GetCP());
			}
			else
			{
				// Both costs must be covered. Example: with gold cost 100 against 100 held, and
				// food cost 50 against 40 held, gold passes but food fails, so the result is
				// false.
				return (!(m_CostData.gold > CollectionMng.GetInstance().GetGold()) && !(m_CostData.food > CollectionMng.GetInstance().GetFood()));
			}
		}
	};
}
