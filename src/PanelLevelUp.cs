/*
 * Builds and shows the level-up panel, which lists the gear and ventures unlocked at the player's
 * current level. SetUnlockdata collects unlock entries from XmlLoader and VentureLoader into
 * m_UnLockList, creates one Item prefab per entry under the grid and arms an automatic scroll, but
 * leaves the grid inactive. Init then restarts the panel's tweens, plays the level-up sound and
 * reveals the grid after 1.5 seconds. Update scrolls the draggable panel left until the distance
 * in fEndPos is used up or a click clears bFlagMove. HidePanel destroys the created entries,
 * scrolls the panel back to x = 0 and fires follow-up events for certain levels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PanelLevelUp : MonoBehaviour {
    /// <summary>
    /// Auto-scroll speed in panel units per second, applied per frame in Update.
    /// </summary>
    const float fspeed = 80f;
    /// <summary>
    /// Together with fgridSize, SetGridMove uses this to turn the entry count into a scroll
    /// distance.
    /// </summary>
    const float fstartPos = -246f;
    const float fgridSize = 245f;
    /// <summary>
    /// With exactly MOVECOUNT + 1 entries, the scroll distance gets an extra half cell.
    /// </summary>
    const int MOVECOUNT = 1;

    public GameObject Item;
    public GameObject m_CloseButton;

    private UIGrid grid;
    private UIDraggablePanel dragPanel;

    private bool bFlagMove;
    /// <summary>
    /// Remaining auto-scroll distance; Update subtracts each frame's step and stops once the value
    /// drops below zero.
    /// </summary>
    private float fEndPos;

    /// <summary>
    /// Reused move vector; only x is ever written, so y and z stay zero for every MoveRelative
    /// call.
    /// </summary>
    private Vector3 v = Vector3.zero;

    /// <summary>
    /// Yellow used for venture name labels in SetList.
    /// </summary>
    private Color m_QuestColor = new Color(0.95f, 0.95f, 0.0f, 1.0f);

    private List<UnLockItem> m_UnLockList = new List<UnLockItem>();
    /// <summary>
    /// Every item created by SetList, kept so HidePanel can destroy them.
    /// </summary>
    private List<GameObject> m_EraseList = new List<GameObject>();

    private enum UnLockType {
        GEAR,
        VENTURE,
    }

    private struct UnLockItem {
        public string strName;
        public string strBack;
        public string strImg;
        public UnLockType type;
    }

    /// <summary>
    /// Awake resets this static flag to false.
    /// </summary>
    public static bool bShow = false;

	public void InitControl ()
    {
        // grid and dragPanel stay null until InitControl runs, so it must come before
        // SetUnlockdata, Update scrolling and HidePanel.
        grid = GetComponentInChildren<UIGrid>();
        dragPanel = GetComponentInChildren<UIDraggablePanel>();
        // Only the first UIButtonMessage found among the children gets this object as its target.
        GetComponentInChildren<UIButtonMessage>().target = gameObject;
	
	}

	public void SetUnlockdata ()
    {
        // Cleared first so entries from an earlier level-up don't carry over; m_EraseList is
        // cleared only in HidePanel.
        m_UnLockList.Clear();
        GetGearList();
        GetVentureList();
        SetList();
        // SetGridMove reads the entry count, so it must follow the list fill.
        SetGridMove();
        // The grid stays hidden until the NewItem coroutine started by Init turns it back on.
        grid.gameObject.SetActive(false);
	}

	void Awake () {
        bShow = false;
	}

    void Start()
    {        
    }

    public void Init()
    {        
        // Init zeroes fEndPos without touching bFlagMove; if it runs after SetUnlockdata has armed
        // the scroll, the next Update takes a single step and then stops.
        fEndPos = 0f;
        v = Vector3.zero;


        transform.FindChild("Panel").FindChild("Button-CLOSE").FindChild("Label").GetComponent<UILabel>().text
            = StringMng.GetInstance().Get(1053);

        transform.FindChild("SlicedSprite (Dot)").GetComponent<TweenAlpha>().Reset();
        transform.FindChild("SlicedSprite (Dot)").GetComponent<TweenAlpha>().Play( true );
        
        transform.FindChild("BackPanel").GetComponent<TweenAlpha>().Reset();
        transform.FindChild("BackPanel").GetComponent<TweenAlpha>().Play( true );

        transform.FindChild("LevelUpImage").GetComponent<TweenPosition>().Reset();
        transform.FindChild("LevelUpImage").GetComponent<TweenPosition>().Play( true );

        transform.FindChild("Sprite (bluelight_0)").GetComponent<TweenPosition>().Reset();
        transform.FindChild("Sprite (bluelight_0)").GetComponent<TweenPosition>().Play( true );

        transform.FindChild("bluelight2").GetComponent<TweenPosition>().Reset();
        transform.FindChild("bluelight2").GetComponent<TweenPosition>().Play( true );

        m_CloseButton.transform.FindChild("Background").GetComponent<TweenAlpha>().Reset();
        m_CloseButton.transform.FindChild("Background").GetComponent<TweenAlpha>().Play( true );

        m_CloseButton.transform.FindChild("Label").GetComponent<TweenAlpha>().Reset();
        m_CloseButton.transform.FindChild("Label").GetComponent<TweenAlpha>().Play( true );
        
        transform.FindChild("LabelText").GetComponent<TweenAlpha>().Reset();
        transform.FindChild("LabelText").GetComponent<TweenAlpha>().Play( true );
        transform.FindChild("LabelText").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1605);

        // Reveals the grid 1.5 s later, after the tweens above have started.
        StartCoroutine(NewItem());

        SoundMng.GetInstance().PlaySound("player_levelup");
    }

    void Sfx()
    {
        ObjectMng.GetInstance().CreateSfx( 80040, transform.FindChild( "LevelUpImage" ).position );
    }

    IEnumerator NewItem()
    {
        yield return new WaitForSeconds(1.5f);

        grid.gameObject.SetActive(true);
    }

    void Update () 
	{
        if (bFlagMove)
        {
            // The step is negative and scaled by frame time: at 60 fps it is about -1.33 units per
            // frame.
            v.x = -Time.deltaTime * fspeed;

            fEndPos += v.x;

            dragPanel.MoveRelative(v);

            // Example: with fEndPos at 121.5, the value drops below zero after about 1.52 s of
            // scrolling.
            if (fEndPos < 0f)
            {
                bFlagMove = false;
            }
        }
    }

    

	void SetGridMove()
	{
        // Zero or one entry fits without scrolling, so no movement is armed.
        if (m_UnLockList.Count > 1)
        {
            if (m_UnLockList.Count == MOVECOUNT + 1)
            {
                // With two entries: 1 * 245 - 246 + 122.5 = 121.5.
                fEndPos = (m_UnLockList.Count - 1) * fgridSize + fstartPos + (fgridSize * 0.5f);
            }
             else
            {
                 // With three entries: 2 * 245 - 246 = 244; with four entries the distance is 489.
                 fEndPos = (m_UnLockList.Count - 1) * fgridSize + fstartPos;
             }
            
            bFlagMove = true;
        }
        else
        {
            bFlagMove = false;
        }
	}

	void GetGearList ()
    {
        List<XmlLoader.Gears> newGears = XmlLoader.GetInstance().GetUnLockList(CollectionMng.GetInstance().GetPlayerLevel());

        foreach (XmlLoader.Gears gear in newGears)
        {
            // An entry without a matching gear record is logged and left out of the list.
            if (XmlLoader.GetInstance().GetGear(gear.index) == null)
            {
                Debug.LogError("PanelLevelUp.GetGearList Error index = " + gear.index);
                continue;
            }

            UnLockItem item = new UnLockItem();
            item.strBack = "venture";
            item.strName = gear.strName;
            item.strImg = gear.strImage;
            item.type = UnLockType.GEAR;

            m_UnLockList.Add(item);
        }

        // The flag and the shop refresh depend on the raw count, so they fire even when every
        // entry was skipped above.
        if (newGears.Count > 0)
        {
            PlayerPrefs.SetInt("TOO_NEW_GEAR", 1);
            GearShopUI.SetNeedFefresh();
        }        
	}

    void GetVentureList()
    {
        List<VentureLoader.Ventures> newVentures = VentureLoader.GetInstance().GetUnLockList(CollectionMng.GetInstance().GetPlayerLevel());

        foreach (VentureLoader.Ventures venture in newVentures)
        {
            if (VentureLoader.GetInstance().GetVenture(venture.index) == null)
            {
                Debug.LogError("PanelLevelUp.GetVentureList Error index = " + venture.index);
                continue;
            }

            UnLockItem item = new UnLockItem();
            item.strBack = "quest";
            item.strName = venture.strName;
            item.strImg = venture.strImage;
            item.type = UnLockType.VENTURE;

            m_UnLockList.Add(item);
        }

        // As with gear, this depends on the raw count, not on how many entries were actually
        // added.
        if (newVentures.Count > 0)
        {            
            PlayerPrefs.SetInt("TOO_NEW_VENTURE", 1);
            SceneMng.GetInstance().SetStartNewImage(true);
        }
    }

	void SetList()
	{
        foreach (UnLockItem item in m_UnLockList)
        {
            // The Item prefab must have Sprite_Back, Label_Name and Sprite_Item children plus a
            // UIButtonMessage for the lookups below.
            GameObject newItem = NGUITools.AddChild(grid.gameObject, Item);
            
            newItem.transform.FindChild("Sprite_Back").GetComponentInChildren<UISprite>().spriteName = item.strBack;
            newItem.transform.FindChild("Label_Name").GetComponentInChildren<UILabel>().text = item.strName;
            newItem.transform.FindChild("Sprite_Item").GetComponentInChildren<UISprite>().spriteName = item.strImg;
            newItem.transform.FindChild("Sprite_Item").GetComponentInChildren<UISprite>().MakePixelPerfect();
            // Sends the entry's button message to this panel.
            newItem.transform.GetComponentInChildren<UIButtonMessage>().target = this.gameObject;

            if (item.type == UnLockType.VENTURE)
            {
                // Venture entries hide their image and show their name in m_QuestColor instead.
                newItem.transform.FindChild("Sprite_Item").gameObject.SetActive(false);
                newItem.transform.FindChild("Label_Name").GetComponentInChildren<UILabel>().color = m_QuestColor;
            } 

            m_EraseList.Add(newItem);
        }

		// 이상한 버그때문에 이걸 넣는다.
		foreach( GameObject item in m_EraseList )
		{
            // Compares each created entry's name label with a fixed string. Because of the break,
            // only the first match is destroyed, and that object stays in m_EraseList.
            if (item.transform.FindChild("Label_Name").GetComponent<UILabel>().text.CompareTo( "드워프굴" ) == 0)
			{
                Debug.LogError("PanelLevelUp.SetList Error Find Dummy!!!!!!!");
                // destroy the duplication and break;
                NGUITools.Destroy(item);
				break;
			}
		}

        // Asks UIGrid to lay out its children again on its next update, after the adds and the
        // possible removal.
        grid.repositionNow = true;
	}
	
    public void HidePanel()
    {
        // Restores the "basic" music track by sending a message by name.
        SoundMng.GetInstance().SendMessage("PlayMusic", "basic");
        // The list, the created entries and m_EraseList are all emptied, so the next SetUnlockdata
        // starts fresh.
        m_UnLockList.Clear();

        foreach (GameObject item in m_EraseList)
        {
            NGUITools.Destroy(item);
        }

        m_EraseList.Clear();

        Util.GetInstance().Optimization();

        // Negating the parent's x offset and moving by it returns the panel to x = 0; for example,
        // from -300 the move is +300.
        v.x = -grid.transform.parent.transform.localPosition.x;
        grid.transform.parent.transform.GetComponentInChildren<UIDraggablePanel>().MoveRelative( v );

        UIMng.GetInstance().HideUnLockList();

        MasteryMng.GetInstance().ShowMessage();

        // Both level checks read the current level; level 7 also sets the new-feature flags and
        // the start-screen image.
        if (CollectionMng.GetInstance().GetPlayerLevel() == 7)
        {
            GameEvent.GetInstance().ShowEventMessage(EventState.EVENT_STATE.LEVEL_7);
            PlayerPrefs.SetInt("TOO_NEW_REV", 1);
            PlayerPrefs.SetInt("TOO_NEW_ATK", 1);
            SceneMng.GetInstance().SetStartNewImage(true);
        }

		if( CollectionMng.GetInstance().GetPlayerLevel() == 4 )
        {
            GameEvent.GetInstance().ShowEventMessage(EventState.EVENT_STATE.LEVEL_4);
        }
    }

    public void OnMouseClick()
    {
        // Stops the auto-scroll where it is; fEndPos keeps its remainder until SetGridMove or Init
        // resets it.
        bFlagMove = false;
    }
}
