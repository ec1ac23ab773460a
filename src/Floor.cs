/*
 * Runs one floor object: typed floors register in a shared static list that the static helpers
 * search and walk by floor number. Guardian floors hold a summoned hero and gears placed on a 12
 * by 6 placement grid; gold and food floors show a collect button that sends an earn request.
 * ShowGrid(true) clears the static occupancy grid, marks existing gears and blocked side columns,
 * then builds the restriction panel. SetMoveGear previews a drop and SetRestrict commits it.
 * Update hides distant floors each frame and turns a press and release into a floor menu. SetFloor
 * must run before the direction-based geometry methods are used.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Floor : MonoBehaviour
{
    public enum FloorType
    {
        NONE = 0,
        BASE,
        GOLD,
        FOOD,
        METAL,
        QUEST,
        GUARDIAN,
    }

    private enum Direction { RIGHT, LEFT }

    /// <summary>
    /// Floor number given by SetFloor; its parity sets m_Direction, and guardian labels show it
    /// minus BASE_FLOOR_COUNT.
    /// </summary>
    private int m_nFloor;

    /// <summary>
    /// Number of floors in instances that GetTotalFloor(false) subtracts from the count, and the
    /// offset removed from the guardian floor label.
    /// </summary>
    public static int BASE_FLOOR_COUNT = 3;
    public static int MAX_FLOOR = 30;
    /// <summary>
    /// Every live floor whose type is not NONE, added in Awake and removed in OnDestroy. The index
    /// lookups treat list order as floor order: position n-1 is taken to be floor n, and the last
    /// entry is the top floor.
    /// </summary>
    public static List<Floor> instances = new List<Floor>();

    public Color m_Diffuse;
    public FloorType m_FloorType = FloorType.NONE;

    public GameObject RestrictPrefab;

    public GameObject m_Wharf;

    /// <summary>
    /// bPress is cleared while objects are being arranged; bPressMenu is cleared once the pointer
    /// drags vertically. A release opens the menu only if both are still set.
    /// </summary>
    private bool bPress = false;
    private bool bPressMenu = false;

    private Direction m_Direction;

    protected List<GameObject> m_EnemyList;
    protected GearInfo.CGearInfo m_GearList;

    private GameObject m_FloorLabel;
    private GameObject m_FloorLabelBack;
    private GameObject m_FloorNameLabel;
    private GameObject m_FloorTimeLabel;

    private bool m_bNameFlag = true;
    private GameObject m_SummonHero;
    private GameObject m_HeroRole;
    /// <summary>
    /// -1 means no hero is assigned; RespawnHero does nothing while the handle is -1.
    /// </summary>
    private int m_nSummonHeroHandle = -1;
    private GameObject m_RestricPanel;

    private Vector3 m_pressMousePos;
    protected Transform myTransform;
    /// <summary>
    /// Copied from the hero table when a hero spawns; the time label is shown only while it is
    /// true.
    /// </summary>
    private bool m_bRent;
    /// <summary>
    /// Assigned only in the guardian branch of Awake, like the label objects, so code that uses
    /// these fields expects a guardian floor.
    /// </summary>
    private UISprite floorSprite;

    /////색상 변경/////
    private static Color cOccupy    = new Color(255f, 0f, 0f, 127f);
    private static Color cNotOccupy = new Color(0f, 255f, 0f, 127f);
    /////색상 변경/////

    /////그리드 적용/////
    public static int     iGridX           = 12;              //그리드 가로길이
    public static int     iGridY           = 6;               //그리드 세로길이
    /// <summary>
    /// Static, so all floors share one grid and only one floor's grid can be edited at a time. The
    /// first index is the row (0..5) and the second is the column (0..11).
    /// </summary>
    public static bool[,] m_bOccupyGrid    = new bool[iGridY,iGridX];    //그리드 총 개수만큼 설정
    /////그리드 적용/////

    void Awake()
    {
        // Caches the transform because it is read every frame in Update and by the position
        // helpers.
        myTransform = transform;

        // NONE floors never register, so they are not counted or found by the static helpers.
        if (m_FloorType != FloorType.NONE)
            instances.Add(this);

        m_EnemyList = new List<GameObject>();
        m_GearList = new GearInfo.CGearInfo();

        if (m_FloorType == FloorType.GUARDIAN)
        {
            // The entrance tweens stay off until StartEffect resets the alphas and enables them.
            GetComponent<TweenScale>().enabled = false;
            myTransform.FindChild("FloorSprite").GetComponent<TweenAlpha>().enabled = false;

            m_FloorLabel = myTransform.FindChild("FloorLabel").gameObject;
            m_FloorLabel.SetActive(false);
            m_FloorLabelBack = myTransform.FindChild("LabelBack").gameObject;
            m_FloorLabelBack.SetActive(false);

            m_FloorNameLabel = myTransform.FindChild ("FloorName").gameObject;
            m_FloorNameLabel.SetActive (false);
            m_HeroRole = myTransform.FindChild ("SpriteRole").gameObject;
            m_HeroRole.SetActive (false);
            m_FloorTimeLabel = myTransform.FindChild ("FloorTime").gameObject;
            m_FloorTimeLabel.SetActive (false);
            floorSprite = myTransform.FindChild("FloorSprite").GetComponent<UISprite>();
        }

        // Outside attack mode, gold and food floors become clickable and send ShowResourceUp to
        // the scene manager's object.
        if (GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK && 
            (m_FloorType == FloorType.FOOD || m_FloorType == FloorType.GOLD))
        {
            gameObject.AddComponent<UIButtonMessage>();
            gameObject.GetComponent<UIButtonMessage>().target = SceneMng.GetInstance ().gameObject;
            gameObject.GetComponent<UIButtonMessage>().functionName = "ShowResourceUp";
        }
    }

	/// <summary>
	/// Walks from the end because OnDestroy is called directly and removes the entry from instances
	/// during the loop, which shifts later indices. Only guardian floors are removed; enemy lists
	/// on every floor are cleared first.
	/// </summary>
	public static void Reset(){
		AllClearEnemyList();
		for(int i=instances.Count-1;i>=0;i--){
			if(instances[i].IsFloorType(FloorType.GUARDIAN)){
				NGUITools.Destroy(instances[i].gameObject);
				instances[i].OnDestroy();
			}
		}
	}

    /// <summary>
    /// Example: with 8 registered floors, true returns 8 and false returns 8 - 3 = 5.
    /// </summary>
    public static int GetTotalFloor(bool bIncludeResourceFloor)
    {
        if (bIncludeResourceFloor)
            return instances.Count;

        return instances.Count - BASE_FLOOR_COUNT;
    }

    public static void AllClearEnemyList()
    {
        for (int i = 0; i < instances.Count; i++)
        {
            instances[i].ClearEnemyList();
        }
    }

    public static void AllGearLateUpdate()
    {
        for (int i = 0; i < instances.Count; i++)
        {
            instances[i].GearLateUpdate();
        }
    }

    public static Floor GetTopFloor()
    {
        if (instances.Count == 0) return null;

        return instances[instances.Count - 1];
    }

    /// <summary>
    /// Forward moves to the next lower floor number and backward to the next higher one, using the
    /// rule that floor n sits at index n-1. Example: floor 4 forward gives index 3, which returns
    /// instances[2] (floor 3). Floor 1 forward returns null, and so does the highest floor going
    /// backward.
    /// </summary>
    public static Floor GetNextFloor(Floor floor, bool isForward)
    {
        int floorIndex = floor.GetFloorIndex();

        if (isForward)
        {
            floorIndex--;
            if (floorIndex <= 0)
                return null;

            return instances[floorIndex - 1];
        }
        else
        {
            floorIndex++;
            if (floorIndex > instances.Count)
                return null;

            return instances[floorIndex - 1];
        }
    }

    /// <summary>
    /// Linear search by floor number; returns null when no registered floor has that number.
    /// </summary>
    public static Floor GetFloorByStair(int st)
    {
        for (int i = 0; i < instances.Count; i++)
        {
            if (instances[i].GetFloorIndex() == st)
            {
                return instances[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Rebuilds the hero object on guardian floors that have a handle but no live hero object.
    /// </summary>
    public static void AllRespawnHero()
    {
        for(int i=0; i<instances.Count;i++){
            if(instances[i].IsFloorType(FloorType.GUARDIAN)){
            instances[i].RespawnHero ();
            }
        }
    }

    public void SetResourceInfoText(int nValue, string type)
    {
        // Fills the info label with a localized format that takes the value and the type text.
        transform.FindChild ("LabelInfo").GetComponent<UILabel> ().text = StringMng.GetInstance ().Get (1619, new string[]{nValue.ToString(),type});
    }

    /// <summary>
    /// The collect button starts hidden. It is shown only in normal game mode, with no pack UI
    /// running, when the stock is below its maximum and the manager reports the resource ready to
    /// pop.
    /// </summary>
    public void SetButton(){
        transform.FindChild ("Button_Get").GetComponent<UIButtonMessage> ().target = this.gameObject;
        transform.FindChild ("Button_Get").gameObject.SetActive (false);
        if (!UIMng.RunningPack() && GameMng.GAME_TYPE == GAMETYPE.GameType.GAME) {
            if (m_FloorType == FloorType.GOLD && CollectionMng.GetInstance().GetGold() < CollectionMng.GetInstance().GetMaxGold()) {
                if (CollectionMng.GetInstance().isPopGold()) {
                    transform.FindChild ("Button_Get").GetComponent<UIButtonMessage> ().target = this.gameObject;
                    transform.FindChild ("Button_Get").gameObject.SetActive (true);
                }
                
            }else if (m_FloorType == FloorType.FOOD && CollectionMng.GetInstance().GetFood() < CollectionMng.GetInstance().GetMaxFood()) {
				if (CollectionMng.GetInstance().isPopFood()) {
					transform.FindChild ("Button_Get").GetComponent<UIButtonMessage> ().target = this.gameObject;
					transform.FindChild ("Button_Get").gameObject.SetActive (true);
				}
			}
        }
    }

    /// <summary>
    /// Hides the button before updating the collection timer, so it cannot be pressed twice while
    /// the request waiting for SC_EARNINFO is in flight.
    /// </summary>
    public void GetFood(){
        transform.FindChild ("Button_Get").gameObject.SetActive (false);

		CollectionMng.GetInstance ().AddFoodTime ();

		CS_REQ_EARNINFOFOOD packet = new CS_REQ_EARNINFOFOOD ();
		ConnectMng.GetInstance ().SendPacket (packet, new string[]{"SC_EARNINFO"});
    }

    public void GetGold(){
        transform.FindChild ("Button_Get").gameObject.SetActive (false);
        CollectionMng.GetInstance ().AddGoldTime ();

		CS_REQ_EARNINFOGOLD packet = new CS_REQ_EARNINFOGOLD ();
		ConnectMng.GetInstance ().SendPacket (packet,  new string[]{"SC_EARNINFO"});
    }

    public void SetTutorialBtn(){
        transform.FindChild ("Button_Get").gameObject.SetActive (true);
    }

    public void GetTutorialResource(){
        transform.FindChild ("Button_Get").gameObject.SetActive (false);
    }

	/// <summary>
	/// Clearing first destroys any previous hero and restores the empty floor look; RespawnHero
	/// then builds the hero object from the new handle.
	/// </summary>
	public void SetSummonHero(int nHeroHandle)
	{
        ClearSummonHero();

        m_nSummonHeroHandle = nHeroHandle;

        RespawnHero ();
	}

    public int GetSummonHeroHandle()
    {
        return m_nSummonHeroHandle;
    }

    public bool IsRentHero()
    {
        return m_bRent;
    }

    /// <summary>
    /// Returns early when there is no handle or the hero object already exists, so repeated calls
    /// (for example from AllRespawnHero) do not spawn duplicates.
    /// </summary>
    public void RespawnHero()
    {
        if (m_nSummonHeroHandle == -1 || IsValidSummonHero())
            return;

        HeroMng.HeroTable heroTable = HeroMng.GetInstance().GetHeroInfoHandle(m_nSummonHeroHandle);

        m_SummonHero = ObjectMng.GetInstance().AddHeroObj(this, heroTable, true);
        HeroMng.HERO_TYPE type = m_SummonHero.GetComponent<CHero>().GetHeroTable().m_HeroXML.Hero_Type;
        string typeS = type.ToString();

        string strBase = m_SummonHero.GetComponent<CHero>().GetHeroTable().m_HeroXML.strFloorHeroBackground;
        // The background sprite name is built from the hero's floor background field, loaded from
        // the base_floor atlas.
        string str = "summon_floor_" + strBase;
        string floorBackgrondLabel = "base_floor";

        m_bRent = heroTable.bRent;

        floorSprite.atlas = Resources.Load(floorBackgrondLabel, typeof(UIAtlas)) as UIAtlas;
        floorSprite.spriteName = str;

        SetFloorName (heroTable.m_HeroXML.strFloorName, heroTable.GetHeroGradeColor());
        SetHeroRole (heroTable.m_HeroXML.Hero_Role);
        // Only rented heroes show the remaining-time label.
        m_FloorTimeLabel.SetActive (m_bRent);
    }

	void SetFloorName(string str, Color color){
        m_FloorNameLabel.SetActive (true);
		m_FloorNameLabel.GetComponent<UILabel> ().text = str;
		m_FloorNameLabel.GetComponent<UILabel>().color = color;
	}

	void SetHeroRole(HeroMng.HERO_ROLE role){
        m_HeroRole.SetActive (true);
        // The role enum value is used as an index into the sprite-name table, so the table must
        // have an entry for each role value.
        m_HeroRole.GetComponent<UISprite>().spriteName = UiString.Hero_Floor_Role[(int)role];
        m_HeroRole.GetComponent<UISprite> ().MakePixelPerfect ();
	}

    /// <summary>
    /// Chooses the largest whole unit and truncates. Example: 7250 seconds formats 2 in the hour
    /// string, 150 formats 2 in the minute string, and 45 formats 45 in the second string. Exactly
    /// 3600 counts as 1 hour.
    /// </summary>
    public void SetTimeLabel(int time)
    {
        if(m_FloorTimeLabel == null)
            return;
        if (time >= 3600) {

            m_FloorTimeLabel.GetComponent<UILabel> ().text = StringMng.GetInstance().Get(1388, new string[]{(time / 3600).ToString()});
        } else if (time >= 60) {

            m_FloorTimeLabel.GetComponent<UILabel> ().text = StringMng.GetInstance().Get(1389, new string[]{(time / 60).ToString()});
        } else {

            m_FloorTimeLabel.GetComponent<UILabel> ().text = StringMng.GetInstance().Get(1390, new string[]{time.ToString()});
        }
    }


    /// <summary>
    /// Clearing resets the handle to -1, so a hero attached this way is not rebuilt by RespawnHero
    /// after it is destroyed.
    /// </summary>
    public void SetSummonHero(GameObject go)
    {
        ClearSummonHero();

        m_SummonHero = go;
    }

    public bool IsValidSummonHero()
    {
        return m_SummonHero != null;
    }

    public GameObject GetSummonHero()
    {
        return m_SummonHero;
    }

    /// <summary>
    /// Resets the floor to its empty state: the hero object is destroyed, the handle becomes -1,
    /// the default summon_floor sprite is reloaded and the hero name, role and time labels are
    /// hidden.
    /// </summary>
    public void ClearSummonHero()
    {
        Destroy(m_SummonHero);
        m_SummonHero = null;
        m_nSummonHeroHandle = -1;

        floorSprite.atlas = Resources.Load("SummonFloor", typeof(UIAtlas)) as UIAtlas;
        floorSprite.spriteName = "summon_floor";
        m_FloorNameLabel.SetActive (false);
        m_HeroRole.SetActive (false);
        m_FloorTimeLabel.SetActive (false);
    }

    public bool IsFloorType(FloorType type)
    {
        if (m_FloorType == type)
            return true;

        return false;
    }

    /// <summary>
    /// Instantiates the restriction panel under this floor and pushes it to z -35 before painting
    /// the occupied cells.
    /// </summary>
    public void SetAddRestric()
    {
        m_RestricPanel = NGUITools.AddChild (this.gameObject, RestrictPrefab);

        Vector3 pos = m_RestricPanel.transform.localPosition;
        pos.z=-35f;
        m_RestricPanel.transform.localPosition=pos;
        InitRestricGrid();
    }

    public void SetDestoyGearFinish(int handle)
    {
        m_GearList.RemoveGear(handle);
    }

    public void SetRepositionGear(int handle, int xPos)
    {
        m_GearList.RepositionGear(handle, xPos);
    }

    public int GetGearCount()
    {
        return m_GearList.GetCount();
    }

	/// <summary>
	/// Capacity is 10 grid units, and a new gear needs at least 3 free. Example: gears of 3 and 4
	/// units leave 3, which returns true; gears of 3 and 5 leave 2, which returns false.
	/// </summary>
	public bool GearAddAble()
	{
		int nSide = 10;
		
		foreach(GearInfo.CGearInfo.Info info in m_GearList.gearList)
		{
			nSide -= info.GetGridCount();
		}

		if (nSide >= 3)
			return true;

		return false;
	}

    /// <summary>
    /// Starts from a fully hidden panel, then shows only the cells marked in the shared grid. Panel
    /// children are named row*100+column, so row 2, column 7 is child "207".
    /// </summary>
    private void InitRestricGrid()
    {
        m_RestricPanel.SetActive(true);
        // Must run before painting, or cells from an earlier state would stay visible.
        ClearRestric();
        // 기어들의 그리드를 적용한다

        for(int i = 0;i < iGridY;i++)
        {
            for(int j = 0;j < iGridX;j++)
            {
                if(m_bOccupyGrid[i,j] == true)
                {
                    int iIndex = (i * 100) + j;
                    Transform trans = m_RestricPanel.transform.FindChild(iIndex.ToString());
                    trans.GetComponent<UISprite>().color = cOccupy;
                    trans.gameObject.SetActive(true);
                }
            }
        }
    }

    private void ClearRestric()
    {
        if (m_RestricPanel)
        {
			UISprite[] sprites = m_RestricPanel.transform.GetComponentsInChildren<UISprite>();
            // Hides the first 72 sprites (12 x 6) found under the panel, so the prefab needs at
            // least that many sprite children.
            int iGridCnt = iGridX * iGridY;
            for (int i = 0; i < iGridCnt; i++)
            {
                sprites[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Decodes each cell code as row = code / 100 and column = code % 100; 305 is row 3, column 5.
    /// iX holds the row and iY the column.
    /// </summary>
    private void SetGridOccupy(List<int> list, bool bShow)
    {
        foreach(int grid in list)
        {
            int iX = grid / 100;
            int iY = grid % 100;
            m_bOccupyGrid[iX, iY] = bShow;
        }
    }

    /// <summary>
    /// Entering grid mode stops gear attacks, hides the hero name through m_bNameFlag, moves the
    /// shared grid object 30 units below this floor at z -1 and wipes the shared occupancy grid.
    /// Leaving grid mode restarts the attacks and hides the grid object.
    /// </summary>
    public void SetRestricGridBone(bool bShow)
    {
        m_bNameFlag = !bShow;
        SetEnableGear(!bShow);

        if(bShow)
        {
            FloorGrid.g_FloorGrid.SetActive(true);
            Vector3 pos = transform.localPosition;
            pos.y += -30f;
            pos.z = -1f;
			FloorGrid.g_FloorGrid.transform.localPosition = pos;

            for(int i = 0;i < iGridY;i++)
            {
                for(int j = 0;j < iGridX;j++)
                {
                    m_bOccupyGrid[i,j] = false;
                }
            }
        }
        else
        {
            FloorGrid.g_FloorGrid.SetActive(false);
        }
    }

    /// <summary>
    /// Only guardian floors have a grid. The order matters: SetRestricGridBone wipes the shared
    /// array, InitGridArray then marks the gears and side columns, and SetAddRestric paints from
    /// that array. Painting before marking would show an empty grid.
    /// </summary>
    public void ShowGrid(bool bShow)
    {
        if (m_FloorType != FloorType.GUARDIAN)
            return;

        // 그리드가 보이는 부분 ↓↓↓↓↓↓
        SetRestricGridBone(bShow);
        Vector3 pos = myTransform.localPosition;
        if (bShow)
        {
            InitGridArray();
            SetAddRestric();

            // Shows the arrow on the side that matches the floor's direction and aligns it to this
            // floor's height.
            if(m_Direction == Direction.RIGHT)
            {
                FloorGrid.g_AllowRight.SetActive(true);

				Vector3 pos2 = FloorGrid.g_AllowRight.transform.localPosition;
				pos2.y = pos.y;
				FloorGrid.g_AllowRight.transform.localPosition=pos2;
            }
            else
            {
                FloorGrid.g_AllowLeft.SetActive(true);

				Vector3 pos2 = FloorGrid.g_AllowLeft.transform.localPosition;
				pos2.y = pos.y;
				FloorGrid.g_AllowLeft.transform.localPosition = pos2;
            }
        }
        else
        {
            // Hiding destroys the panel rather than deactivating it, so each ShowGrid(true)
            // creates a fresh one.
            NGUITools.Destroy(m_RestricPanel);
            if(m_Direction == Direction.RIGHT)
                FloorGrid.g_AllowRight.SetActive(false);
            else
                FloorGrid.g_AllowLeft.SetActive(false);
        }
    }

    /// <summary>
    /// Marks every cell covered by each existing gear, using the same row*100+column codes, then
    /// blocks the side columns.
    /// </summary>
    private void InitGridArray()
    {
        foreach (GearInfo.CGearInfo.Info info in m_GearList.gearList)
        {
            List<int> list = ObjectArrangeControl.GetInstance().GetOccupyList(info.m_Gear);
            foreach (int grid in list)
            {
                int iX = grid / 100;
                int iY = grid % 100;
                m_bOccupyGrid[iX, iY] = true;
            }
        }

        SetRestricSide();
    }

    /// <summary>
    /// Rows 1 to 5 are blocked on two edge columns and row 0 stays free. Odd floors (right-facing)
    /// block columns 0 and 1; even floors (left-facing) block columns 10 and 11. Example: floor 5
    /// blocks columns 0 and 1.
    /// </summary>
    private void SetRestricSide()
    {
        // 좌우사이드 그리드 체크. 다른층 과 혼돈이 오면 안됨...
        if((m_nFloor % 2) == 1)
        {
            for(int i = 1; i < iGridY; i++)
            {
                for(int j = 0;j < iGridX;j++)
                {
                    if(j == 0 || j == 1)
                    {
                        m_bOccupyGrid[i, j] = true;
                    }
                }
            }
        }
        else
        {
            for(int i = 1; i < iGridY; i++)
            {
                for (int j = 0; j < iGridX; j++)
                {
                    if (j == 10 || j == 11)
                    {
                        m_bOccupyGrid[i, j] = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Commits a placement or removal. It paints or hides the cells, writes bShow into the shared
    /// grid and forgets the preview, so the next SetMoveGear does not erase committed cells.
    /// </summary>
    public void SetRestrict(List<int> list, bool bShow)
    {
        SetGrid(list, bShow);
        SetGridOccupy(list,bShow);
        eraseGrid.Clear();
    }

    /// <summary>
    /// When hiding, the last preview cells are hidden first, because they can differ from the list
    /// being removed.
    /// </summary>
    private void SetGrid(List<int> list, bool bShow)
    {
        // false 셋팅일 경우 이전 기어그리드를 감춘다...
        if(bShow == false)
            SetBeforeGearGrid();

        SetGridnColorChange(list, bShow, true);
    }

    /// <summary>
    /// Cells are located by name (row*100+column) under the panel; a code with no child of that
    /// name has no transform to color.
    /// </summary>
    private void SetGridnColorChange(List<int> list, bool bShow, bool bOccpupy)
    {
        int iCnt = list.Count;
        for( int i = 0; i < iCnt; i++ )
        {
            Transform trans = m_RestricPanel.transform.FindChild(list[i].ToString());
            Color color = (bOccpupy == true) ? cOccupy : cNotOccupy;
            trans.GetComponent<UISprite>().color = color;
            trans.gameObject.SetActive(bShow);
        }
    }

    /// <summary>
    /// Returns false if any cell in the list is already occupied, and true for an empty list. In
    /// both cases the preview is redrawn.
    /// </summary>
    public bool SetMoveGear(List<int> list)
    {
        bool bAssignAble = true;

        foreach (int grid in list)
        {
            int iX = grid / 100;
            int iY = grid % 100;

            if (m_bOccupyGrid[iX, iY])
            {
                bAssignAble = false;
                break;
            }
        }

        SetCurrentGrid(list, bAssignAble);

        return bAssignAble;
    }

    /// <summary>
    /// Cells painted by the last preview. Assigning it keeps a reference to the caller's list, not
    /// a copy, so clearing it also empties that list.
    /// </summary>
    List<int> eraseGrid = new List<int>();

    private void SetBeforeGearGrid()
    {
        SetGridnColorChange(eraseGrid, false, true);

        eraseGrid.Clear();
    }

    /// <summary>
    /// For a valid drop, the whole list is painted in the free color. For a blocked drop, only its
    /// free cells are painted in the occupied color and remembered, so already committed cells keep
    /// their look.
    /// </summary>
    private void SetCurrentGrid(List<int> list, bool bAssign)
    {
        if (bAssign)
        {
            SetBeforeGearGrid();

            eraseGrid = list;

            SetGridnColorChange(list, bAssign, false); // 이동할 그리드 셋팅
        }
        else
        {
            SetBeforeGearGrid();

            List<int> gridList = new List<int>();
            foreach (int grid in list)
            {
                int iX = grid / 100;
                int iY = grid % 100;

                if (!m_bOccupyGrid[iX, iY])
                    gridList.Add(grid);
            }

            SetGrid(gridList, true);
            eraseGrid = gridList;
        }
    }

    public bool IsInEnemy()
    {
        return m_EnemyList.Count > 0;
    }

    public List<GameObject> GetEnemyList()
    {
        return m_EnemyList;
    }

    public void SetBuildStart()
    {
        if (m_FloorType != FloorType.GUARDIAN)
            return;
    }

    public void SetBuildLoad(long _sTime, long _dTime, bool _bCon)
    {
    }

    /// <summary>
    /// Records the press position so Update can detect a vertical drag that should cancel the menu.
    /// </summary>
    public void OnPressUI()
    {
        bPress = true;
        bPressMenu = true;
        m_pressMousePos = Input.mousePosition;
    }

    /// <summary>
    /// The menu opens only if the press was neither cancelled by arranging nor turned into a drag,
    /// and never in attack mode. Both flags reset on every release.
    /// </summary>
    public void OnReleaseUI()
    {
        if (bPress && bPressMenu && GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK)
            OnFloorMenu();

        bPress = false;
        bPressMenu = false;
    }

    /// <summary>
    /// A first tap opens the menu for this floor. A later tap, while the menu is on this floor in
    /// control mode, picks up the gear under the pointer.
    /// </summary>
    private void OnFloorMenu()
    {
        if(UIMng.RunningPack())
            return;

        if (FloorMenu.GetInstance().IsFloorMenuOn(this))
        {
            if (FloorMenu.GetInstance().IsControlMode())
                ControlGear();
        }
        else
        {
            FloorMenu.GetInstance().SetFloorMenu(this);
        }
    }

    private void ControlGear()
    {
        GameObject go = GetClickedObject("Gear");

        if (go != null)
        {
            // Gears that are not in their ready state cannot be picked up for rearranging.
            if (go.GetComponent<IGear>().IsGearStateReady() == false)
            {
                return;
            }

            ObjectArrangeControl.GetInstance().SetControlObject(go, this, false);
        }
    }

    /// <summary>
    /// Starts or stops the attack invoke on each gear; entries whose object is gone are skipped.
    /// </summary>
    public void SetEnableGear(bool bFlag)
    {
        foreach (GearInfo.CGearInfo.Info info in m_GearList.gearList)
        {
            GameObject obj = info.GetGearObj();
            if (obj != null)
            {
                if (bFlag)
                {
                    obj.GetComponent<IGear>().StartAttackInvoke();
                }
                else
                {
                    obj.GetComponent<IGear>().StopAttackInvoke();
                }
            }
        }
    }

    private void GearLateUpdate()
    {
        foreach (GearInfo.CGearInfo.Info info in m_GearList.gearList)
        {
            GameObject obj = info.GetGearObj();
            if (obj != null)
            {
                obj.GetComponent<IGear>().OnceLateUpdate();
            }
        }
    }

    public void SetFloorMenuInit()
    {
        FloorMenu.GetInstance().SetModeInit();
    }

    void OnDrag(Vector2 delta)
    {

    }

    /// <summary>
    /// Hides the floor label and sprite so the tweens that Awake disabled can fade them in from
    /// zero. Commit applies the changed color to the text mesh.
    /// </summary>
    public void StartEffect()
    {
        // 층 라벨 초기화
        Color color1 = m_FloorLabel.GetComponent<tk2dTextMesh>().color;
        color1.a = 0.0f;
        m_FloorLabel.GetComponent<tk2dTextMesh>().color = color1;
        m_FloorLabel.GetComponent<tk2dTextMesh>().Commit();
        // 층 스프라이트 초기화
        myTransform.FindChild("FloorSprite").GetComponent<UISprite>().alpha = 0.0f;

        GetComponent<TweenScale>().enabled = true;
        myTransform.FindChild("FloorSprite").GetComponent<TweenAlpha>().enabled = true;
    }

    /// <summary>
    /// Ends the build effect: it plays a sound, shakes the scroll camera and makes the floor label
    /// fully opaque again.
    /// </summary>
    public void CreateFinish()
    {
        SoundMng.GetInstance().PlaySound ("floor_done");

        Util.GetInstance().ShakePosition(SceneMng.m_ScrollCamera.gameObject, 0, 0.02f, 0.3f);
        // 층 라벨 켜주기
        Color color1 = m_FloorLabel.GetComponent<tk2dTextMesh>().color;
        color1.a = 1.0f;
        m_FloorLabel.GetComponent<tk2dTextMesh>().color = color1;
        m_FloorLabel.GetComponent<tk2dTextMesh>().Commit();
        ObjectMng.GetInstance().CreateSfx(80017, gameObject, false, false);
    }

    /// <summary>
    /// Clears the list references after unregistering, which is why RemoveFloorEnemyList checks for
    /// null.
    /// </summary>
    void OnDestroy()
    {
        if (m_FloorType != FloorType.NONE)
            instances.Remove(this);

        if (m_SummonHero)
        {
            Destroy(m_SummonHero.gameObject);
        }

        m_EnemyList = null;
        m_GearList = null;
    }

    public Vector3 GetWharfPos()
    {
        return m_Wharf.transform.position;
    }

    void Start()
    {
        // Lets dragging on the wharf scroll the scene camera.
        if (m_Wharf != null)
            m_Wharf.GetComponent<UIDragCamera>().draggableCamera = SceneMng.m_ScrollCamera.GetComponent<UIDraggableCamera>();

        if (m_FloorType == FloorType.GUARDIAN)
        {
        }
    }


    /// <summary>
    /// Last visibility applied to floorSprite, so it is switched only when the state changes rather
    /// than every frame.
    /// </summary>
    bool bShow = true;
    void SetVisible(bool bVisible)
    {
        if (m_FloorType == FloorType.GUARDIAN)
        {
            // The implicit Unity bool test is false when the hero object is null or destroyed.
            // Without a hero, only the floor number labels follow visibility.
            if (GetSummonHero() == false)
            {
                if (m_FloorLabel)
                {
                    m_FloorLabel.SetActive(bVisible);
                    m_FloorLabelBack.SetActive(bVisible);
                }
                if (m_FloorNameLabel)
                {
                    m_FloorNameLabel.SetActive(false);
                }
                if(m_HeroRole){
                    m_HeroRole.GetComponent<UISprite>().enabled = false;
                }
                if(m_FloorTimeLabel){
                    m_FloorTimeLabel.SetActive (false);
                }
            }
            else
            {
                if (m_FloorNameLabel)
                {
                    m_FloorNameLabel.SetActive(bVisible);
                    // While the grid is shown, m_bNameFlag is false, so the hero name stays hidden
                    // even when the floor is visible.
                    if(!m_bNameFlag)
                        m_FloorNameLabel.SetActive(false);
                }
                if(m_HeroRole){
                    m_HeroRole.GetComponent<UISprite>().enabled = bVisible;
                }
                if(m_FloorTimeLabel){
                    m_FloorTimeLabel.SetActive (bVisible && m_bRent);
                }
            }
            if(m_FloorLabel){
                m_FloorLabel.SetActive (bVisible);
                m_FloorLabelBack.SetActive(bVisible);
            }
        }

        if (bShow == bVisible)
            return;

        // floorSprite is assigned only on guardian floors, and this check passes only when the
        // name label exists, which is also only on guardian floors.
        if (m_FloorNameLabel)
        {
            floorSprite.enabled = bVisible;
        }

        bShow = bVisible;
    }

    void Update()
    {
        // Floors farther than 1.5 units from the scroll camera are hidden every frame, including
        // NONE floors.
        float fDistance = Vector3.Distance(SceneMng.m_ScrollCamera.transform.position, myTransform.position);

        if (fDistance > 1.5f)
            SetVisible(false);
        else
            SetVisible(true);

        if (m_FloorType == FloorType.NONE)
            return;

        if (GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK)
            return;

        // While any object is being arranged, a pending press is cancelled so its release does not
        // open the menu.
        if (ObjectArrangeControl.GetInstance().IsObjectArrangeing())
        {
            bPress = false;
            return;
        }

        if (bPressMenu && GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK)
        {
            Vector3 moveMousePos = Input.mousePosition;

            float yAxis = Mathf.Abs(m_pressMousePos.y - moveMousePos.y);

            // More than 10 pixels of vertical movement counts as scrolling: the menu is cancelled
            // and, on guardian floors, the floor menu is reset.
            if (yAxis > 10.0f)
            {
                if (m_FloorType == FloorType.GUARDIAN)
                    FloorMenu.GetInstance().Reset();
                
                bPressMenu = false;
            }
        }
    }

    public void SetFloor(int nFloor)
    {
        m_nFloor = nFloor;
 
        // Odd floors face right and even floors face left. Example: floor 5 faces right and its
        // guardian label shows 5 - 3 = 2.
        if ((m_nFloor % 2) == 0)
            m_Direction = Direction.LEFT;
        else
            m_Direction = Direction.RIGHT;

        if (m_FloorType == FloorType.GUARDIAN)
        {
            m_FloorLabel.GetComponent<tk2dTextMesh>().text= (m_nFloor - BASE_FLOOR_COUNT).ToString();
            m_FloorLabel.GetComponent<tk2dTextMesh>().Commit();
        }
    }

    /// <summary>
    /// Casts from the scroll camera through the mouse position and returns the first hit with the
    /// tag, in the order RaycastAll returns the hits; null when nothing matches.
    /// </summary>
    private GameObject GetClickedObject(string tagName)
    {
        GameObject result = null;
        
        Ray ray = SceneMng.m_ScrollCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit[] hit;
        hit = Physics.RaycastAll(ray);
        foreach (RaycastHit hitInfo in hit)
        {
            result = hitInfo.collider.gameObject;
            if (result != null && result.tag == tagName)
            {
                return result;
            }
        }

        return null;
    }

    public bool IsDirectionLeft()
    {
        return m_Direction == Direction.LEFT ? true : false;
    }

    public int GetFloorIndex()
    {
        return m_nFloor;
    }

    public float GetFloorX()
    {
        return myTransform.position.x;
    }

    public float GetFloorWidth()
    {
        return GetComponent<BoxCollider>().bounds.size.x;
    }

    public float GetFloorHeight()
    {
        return GetComponent<BoxCollider>().bounds.size.y;
    }

    /// <summary>
    /// Clamps an x position so an object of width fBoundX stays inside the floor's far edge: the
    /// right edge on left-facing floors and the left edge on right-facing floors. Example: a floor
    /// at x 0 with width 4 and left direction, fPosX 1.5 and fBoundX 2 give a right edge of 2.5
    /// &gt; 2, so it returns 2 - 1 = 1.
    /// </summary>
    public float Calc(float fPosX, float fBoundX)
    {
        float fSideWide = 0.5f;
        float fFloorWide = GetComponent<BoxCollider>().bounds.size.x * fSideWide;

        if (IsDirectionLeft())
        {
            float fRight = fPosX + (fBoundX * 0.5f);

            if (myTransform.position.x + fFloorWide < fRight)
            {
                return myTransform.position.x + fFloorWide - (fBoundX * 0.5f);
            }
        }
        else
        {
            float fLeft = fPosX - (fBoundX * 0.5f);

            if (myTransform.position.x - fFloorWide > fLeft)
            {
                return myTransform.position.x - fFloorWide + (fBoundX * 0.5f);
            }
        }

        return fPosX;
    }

    /// <summary>
    /// The limit shrinks to 0.35 of the floor width on left-facing floors. Example: a floor at x 0
    /// with width 4 has a limit of 1.4 instead of 2.
    /// </summary>
    public bool IsOverFloorRight(float fPosX, float fBoundX)
    {
        float fRight = fPosX + (fBoundX * 0.5f);
        float fSideWide = 0.5f;
        if (IsDirectionLeft())
            fSideWide = 0.35f;

        if (myTransform.position.x + GetComponent<BoxCollider>().bounds.size.x * fSideWide < fRight)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Mirrors IsOverFloorRight: the limit shrinks to 0.35 of the width on right-facing floors.
    /// </summary>
    public bool IsOverFloorLeft(float fPosX, float fBoundX)
    {
        float fLeft = fPosX - (fBoundX * 0.5f);
        float fSideWide = 0.5f;
        if (!IsDirectionLeft())
            fSideWide = 0.35f;
        if (myTransform.position.x - GetComponent<BoxCollider>().bounds.size.x * fSideWide > fLeft)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True only when both edges of the object lie within the collider's horizontal extent;
    /// touching an edge still counts as inside.
    /// </summary>
    public bool IsInFloor(float fPosX, float fBoundX)
    {
        float fLeft = fPosX - (fBoundX * 0.5f);
        float fRight = fPosX + (fBoundX * 0.5f);
        float side = GetComponent<BoxCollider>().bounds.size.x * 0.5f;
        float floorRight = myTransform.position.x + side;
        float floorLeft = myTransform.position.x - side;

        if (floorRight < fRight)
        {
            return false;
        }

        if (floorLeft > fLeft)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Checks only the trailing side: a right-facing floor fails once the object's left edge passes
    /// the floor's right edge, and a left-facing floor fails once its right edge passes the floor's
    /// left edge.
    /// </summary>
    public bool IsInFloor(float fPosX, float fBoundX, bool isForward)
    {
        if (m_Direction == Direction.RIGHT)
        {
            float fLeft = fPosX - (fBoundX * .5f);
            if (myTransform.position.x + (GetComponent<BoxCollider>().bounds.size.x * .5f) < fLeft)
            {
                return false;
            }
        }
        else if (m_Direction == Direction.LEFT)
        {
            float fRight = fPosX + (fBoundX * 0.5f);
            if (myTransform.position.x - (GetComponent<BoxCollider>().bounds.size.x * .5f) > fRight)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Right-facing floors return true when the floor's left edge is left of fPosX + half the
    /// width. Left-facing floors return true when the floor's right edge is right of fPosX - half
    /// the width.
    /// </summary>
    public bool IsInFloorMilitiaMan(float fPosX, float fBoundX)
    {
        if (m_Direction == Direction.RIGHT)
        {
            float fLeft = fPosX + (fBoundX * .5f);
            if (myTransform.position.x - (GetComponent<BoxCollider>().bounds.size.x * .5f) < fLeft)
            {
                return true;
            }
        }
        else if (m_Direction == Direction.LEFT)
        {
            float fRight = fPosX - (fBoundX * 0.5f);
            if (myTransform.position.x + (GetComponent<BoxCollider>().bounds.size.x * .5f) > fRight)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Bottom of the collider in world space, which is also the y used by the start position
    /// helpers.
    /// </summary>
    public float GetFloorY()
    {
        return myTransform.position.y - (GetComponent<BoxCollider>().bounds.size.y * 0.5f);
    }

    /// <summary>
    /// Bottom corner at the entry side: the left edge for right-facing floors and the right edge
    /// for left-facing ones.
    /// </summary>
    public Vector3 GetStartPos()
    {
        Vector3 size = GetComponent<BoxCollider>().bounds.size;
        float fWide = size.x * 0.5f;
        float fHeight = size.y * 0.5f;
        float gearY = myTransform.position.y - fHeight;
        float gearX = 0.0f;
        if (m_Direction == Direction.RIGHT)
            gearX = myTransform.position.x - fWide;
        else
            gearX = myTransform.position.x + fWide;

        Vector3 vPos;
        vPos.x = gearX;
        vPos.y = gearY;
        vPos.z = myTransform.position.z;

        return vPos;
    }

    /// <summary>
    /// Mirror of GetStartPos: it starts at the side opposite the one GetStartPos uses.
    /// </summary>
    public Vector3 GetMilitiaManStartPos()
    {
        Vector3 size = GetComponent<BoxCollider>().bounds.size;
        float fWide = size.x * 0.5f;
        float fHeight = size.y * 0.5f;
        float gearY = myTransform.position.y - fHeight;
        float gearX = 0.0f;
        if (m_Direction == Direction.LEFT)
            gearX = myTransform.position.x - fWide;
        else
            gearX = myTransform.position.x + fWide;

        Vector3 vPos;
        vPos.x = gearX;
        vPos.y = gearY;
        vPos.z = myTransform.position.z;

        return vPos;
    }

    public Vector3 GetPos()
    {
        Vector3 size = GetComponent<BoxCollider>().bounds.size;
        float fHeight = size.y * 0.5f;
        float gearY = myTransform.position.y - fHeight;
        float gearX = myTransform.position.x;

        Vector3 vPos;
        vPos.x = gearX;
        vPos.y = gearY;
        vPos.z = myTransform.position.z;

        return vPos;
    }

    public void HideMenu()
    {
    }

    public int GetNewGearHandle()
    {
        return m_GearList.CreateHandle();
    }

    public int GetGearHandle(GameObject obj)
    {
        return m_GearList.GetGearHandle(obj);
    }

    public GameObject GetGear(int nHandle)
    {
        return m_GearList.GetGearObj(nHandle);
    }

	/// <summary>
	/// Does nothing if no gear is registered under the handle.
	/// </summary>
	public void GearMakeStart(int handle, int level, int exp)
    {
		GameObject go = m_GearList.GetGearObj(handle);
		
		if (go == null)
			return;
		
		go.GetComponent<IGear>().ShowCompleteGuage();
        go.GetComponent<IGear>().SetHandle(handle);
		go.GetComponent<IGear>().SetLevel(level);
        go.GetComponent<IGear>().SetGearExp(exp);
    }

	/// <summary>
	/// The stored position is in hundredths: 250 places the gear at 2.5. Buttons are created only
	/// outside attack mode; the level-up button only when the gear can level up, and the evolution
	/// button always.
	/// </summary>
	public void InitGearList(int id, int handle, int pos, int level, int nGearExp)
    {
        GameObject go = ObjectMng.GetInstance().AddGear(this, id, level, nGearExp);
        go.GetComponent<IGear>().InitPostion(pos * 0.01f);
        go.GetComponent<IGear>().SetCompleted();
        go.GetComponent<IGear>().SetHandle(handle);

        if (GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK)
        {
            if (go.GetComponent<IGear>().IsLevelUpAble())
                go.GetComponent<IGear>().CreateGearLevelUpButton(go.GetComponent<IGear>().GetLevelupCost());
            go.GetComponent<IGear>().CreateGearEvolutionButton();
        }

        // The handle doubles as the list id, and the grade stays at the default -1.
        AddGearList(go, handle, pos * 0.01f, -1);
    }

    public void AddGearList(GameObject obj, int id, float posX, int grade = -1)
    {
        m_GearList.Add(obj, id, posX, grade);
    }

    public void RemoveGearList(GameObject gameObject)
    {
        m_GearList.RemoveGear(gameObject);
    }

    public void GearColliderEnable(bool bEnable)
    {
        foreach (GearInfo.CGearInfo.Info info in m_GearList.gearList)
        {
            GameObject obj = info.GetGearObj();
            if (obj != null)
            {
                obj.GetComponent<IGear>().ColliderEnable(bEnable);
            }
        }
    }

    public void ClearEnemyList()
    {
        m_EnemyList.Clear();
    }

    /// <summary>
    /// Only movers that attack heroes and are still alive are tracked; IsInEnemy reports whether
    /// any remain.
    /// </summary>
    void OnTriggerEnter(Collider collider)
    {
        if (IMover.IsAttackType(collider.tag, OType.MoverType.HERO))
        {
            if (collider.gameObject.GetComponent<IMover>().IsDeath())
                return;

            m_EnemyList.Add(collider.gameObject);
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (IMover.IsAttackType(collider.tag, OType.MoverType.HERO))
        {
            RemoveFloorEnemyList(collider.gameObject);
        }
    }

    public void RemoveFloorEnemyList(GameObject go)
    {
        if (m_EnemyList != null)
        {
            m_EnemyList.Remove(go.gameObject);
        }
    }

    /// <summary>
    /// Creates the gear and hands it to the arrange control as a new object instead of adding it to
    /// m_GearList here.
    /// </summary>
    public void AddGear(int iID, int iLevel, int nGearExp)
    {
        GameObject go = ObjectMng.GetInstance().AddGear(this, iID, iLevel, nGearExp);
        ObjectArrangeControl.GetInstance().SetControlObject(go, this, true);

        HideMenu();
    }

    /// <summary>
    /// Opens the store panel and tells the gear shop which floor to buy for.
    /// </summary>
    public void OnStore()
    {
		UIMng.GetInstance ().ShowStorePanel ();
        GearShopUI.SetFloor(this);
    }
}
