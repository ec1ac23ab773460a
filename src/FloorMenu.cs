/*
 * Drives one pop-up button menu that attaches itself to a chosen Floor. SetFloorMenu reparents and
 * shows it, each button handler goes through ButtonProcess into a mode, and SetModeInit or Reset
 * returns it to idle. The mode and the current floor are shared state. In CONTROL and HOLD the
 * floor's grid restriction stays on and Reset is ignored until OnComplete, OnHoldComplete or
 * TutorialHoldComplete clears them. Start must run before any other call, since every button
 * reference is looked up there.
 */
using UnityEngine;

public class FloorMenu : MonoBehaviour 
{
	public enum MenuMode : int
	{ 
		NONE	 = 0,
		BUY		 = 1,
		CONTROL  = 2,
		SUMMON_HERO = 3,
		HERO_CONTROL = 4,
		HOLD = 5,
	} 

	/// <summary>
	/// Set only by GetInstance, so IsInstance stays false until GetInstance has found the menu
	/// once.
	/// </summary>
	static FloorMenu instance;
	
	// buy btn
	Transform m_BtnBuy;
	Transform m_BtnHold;
	
	// control btn
	Transform m_BtnControl;
	
	// hero
	Transform m_BtnHero;
	Transform m_BtnHeroControl;

	// cancel btn
	Transform m_Cancel;
	Transform m_BtnHoldOK;
	Transform m_LBMessage;
	
	/// <summary>
	/// ButtonProcess assigns this after its switch. Cases that call SetModeInit still end with
	/// m_mode set to the clicked mode while m_floor is null.
	/// </summary>
	MenuMode				m_mode;
	Floor					m_floor;

	/// <summary>
	/// Applied to the sprite and label of a disabled control or hero-control button; colorEnable is
	/// used for both when enabled.
	/// </summary>
	public Color colorDisableButton = new Color(0.29f,0.29f,0.29f,1.0f);
	public Color colorDisableLable = new Color(0.46f,0.36f,0.36f,1.0f);

	public Color colorEnable = Color.white;


	
	public static FloorMenu GetInstance()
	{
		// Looked up lazily on the first call; if no FloorMenu is in the scene an error is logged
		// and null is returned.
		if (!instance)
		{
			instance = FindObjectOfType(typeof(FloorMenu)) as FloorMenu;
			if (!instance)
				Debug.LogError ("There needs to be one active FloorMenu script on a GameObject in your scene.");
		}
		
		return instance;
	}

	public static bool IsInstance()
	{
		if(instance != null)
			return true;
		
		return false;
	}

	void Start () 
	{
		// Each named child must exist, otherwise reading .transform on the missing result throws
		// and the menu is never set up.
		m_BtnBuy		= transform.FindChild("Button_Buy").transform;
		m_BtnHold 		= transform.FindChild("Button_Hold").transform;
		m_BtnControl 	= transform.FindChild("Button_Control").transform;
		m_BtnHero		= transform.FindChild("Button_Hero").transform;
		m_BtnHeroControl = transform.FindChild("Button_HeroControl").transform;
		m_Cancel		= transform.FindChild("Button_Cancel").transform;

		m_LBMessage	    = transform.FindChild("LabelMessage").transform;
		m_BtnHoldOK		= transform.FindChild("Button_HoldOK").transform;


		// Points every button's UIButtonMessage at this object so the clicks reach the handlers
		// below.
		m_BtnBuy.GetComponentInChildren<UIButtonMessage>().target = gameObject;
		m_BtnHold.GetComponentInChildren<UIButtonMessage>().target = gameObject;
		m_BtnControl.GetComponentInChildren<UIButtonMessage>().target = gameObject;
		m_BtnHero.GetComponentInChildren<UIButtonMessage>().target = gameObject;
		m_BtnHeroControl.GetComponentInChildren<UIButtonMessage>().target = gameObject;
		m_Cancel.GetComponentInChildren<UIButtonMessage>().target = gameObject;
		m_BtnHoldOK.GetComponentInChildren<UIButtonMessage>().target = gameObject;

		
		// The menu starts hidden; SetPosition shows it once a floor is chosen.
		ButtonShow( false);


		HideControlMessage();

		SetStaticLabel();
	}

	void SetStaticLabel()
	{
		m_BtnBuy.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1237);
		m_BtnControl.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1238);
		m_BtnHeroControl.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1239);
		m_BtnHold.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1667);
		m_LBMessage.GetComponent<UILabel>().text = StringMng.GetInstance().Get(1782);
	}

	public bool IsFloorHoldMode( Floor floor )
	{
		// True when floor is the current one, or when the menu is in HOLD on any floor. Example:
		// the menu is on floor A in NONE and is asked about floor B, giving false; in HOLD it
		// gives true.
		if( m_floor != floor && m_mode != MenuMode.HOLD )
			return false;
		
		return true;
	}

	public bool IsFloorMenuOn( Floor floor )
	{
		// Same test as IsFloorHoldMode, but CONTROL also counts as on for every floor.
		if( m_floor != floor && m_mode != MenuMode.HOLD&& m_mode != MenuMode.CONTROL )
			return false;
		
		return true;
	}

	public void SetFloorMenu( Floor floor )
	{
		// Clears the grid restriction on the floor being left before switching to the new one.
		if( m_floor != null )
			BeforeFloorInit();

		m_floor = floor;
		SetPosition();

		// Resets the mode and refreshes both button states from the new floor's gears and summoned
		// hero.
		m_mode = MenuMode.NONE;
		SetGearControlButton();
		SetHeroControlButton();

		m_Cancel.gameObject.SetActive(false);
		m_BtnHoldOK.gameObject.SetActive(false);

		SetNewImage();
	}

	void SetNewImage()
	{
		// A nonzero TOO_NEW_GEAR shows the New badge on the buy button. A missing key is created
		// as 0, and the BUY case also writes it back to 0.
		if( PlayerPrefs.HasKey("TOO_NEW_GEAR") )
		{
			int nA = PlayerPrefs.GetInt("TOO_NEW_GEAR");
			if( nA == 0 )
			{
				m_BtnBuy.FindChild("NewImage").gameObject.SetActive(false);
			}
			else
			{
				m_BtnBuy.FindChild("NewImage").gameObject.SetActive(true);
			}
		}
		else
		{
			PlayerPrefs.SetInt("TOO_NEW_GEAR",0);
			m_BtnBuy.FindChild("NewImage").gameObject.SetActive(false);
		}
	}

	void SetGearControlButton()
	{
		// A floor with no gears greys out the control button; ButtonProcess also refuses CONTROL
		// in that case.
		if( m_floor.GetComponentInChildren<Floor>().GetGearCount() == 0 )
		{
			m_BtnControl.GetComponentInChildren<UISprite>().spriteName = UiString.BtnDisable;
			m_BtnControl.GetComponentInChildren<UISprite>().color = colorDisableButton;
			m_BtnControl.GetComponentInChildren<UILabel>().color = colorDisableLable;
		}
		else
		{
			m_BtnControl.GetComponentInChildren<UISprite>().spriteName = UiString.BtnEnable;
			m_BtnControl.GetComponentInChildren<UISprite>().color = colorEnable;
			m_BtnControl.GetComponentInChildren<UILabel>().color = colorEnable;
		}
	}

	void SetHeroControlButton()
	{
		// Without a summoned hero the control button is greyed out and the hero button gets string
		// 1234; with a hero it gets 1235.
		if( m_floor.GetComponentInChildren<Floor>().GetSummonHero() == null )
		{
			m_BtnHeroControl.GetComponentInChildren<UISprite>().spriteName = UiString.BtnDisable;
			m_BtnHeroControl.GetComponentInChildren<UISprite>().color = colorDisableButton;
			m_BtnHeroControl.GetComponentInChildren<UILabel>().color = colorDisableLable;

			m_BtnHero.GetComponentInChildren<UILabel>().text = StringMng.GetInstance().Get(1234);
		}
		else
		{
			m_BtnHeroControl.GetComponentInChildren<UISprite>().spriteName = UiString.BtnEnable;
			m_BtnHeroControl.GetComponentInChildren<UISprite>().color = colorEnable;
			m_BtnHeroControl.GetComponentInChildren<UILabel>().color = colorEnable;

			m_BtnHero.GetComponentInChildren<UILabel>().text = StringMng.GetInstance().Get(1235);
		}

	}

	void BeforeFloorInit()
	{
		m_floor.GetComponentInChildren<Floor>().SetRestricGridBone(false);
	}

	public bool IsEditMode()
	{
		return m_mode == MenuMode.CONTROL || m_mode == MenuMode.HOLD;
	}

	public bool IsControlMode()
	{
		return m_mode == MenuMode.CONTROL;
	}

	// processing complete
	public void SetModeInit()
	{
		// Clears the floor as well, so any handler that reads m_floor needs a new SetFloorMenu
		// first.
		m_mode = MenuMode.NONE;
		HideControlMessage();
		m_floor = null;
	}


	// click event
	public void Reset()
	{
		// Clicks are ignored while editing. Only the completion handlers leave CONTROL or HOLD.
		if(m_mode == MenuMode.CONTROL || m_mode == MenuMode.HOLD )
		{
			return;
		}
	
		// Moves the menu off the floor and back under the game root.
		transform.parent = GameMng.GameRoot.transform;
		SetModeInit();
		ButtonShow(false);
	}


	void SetPosition()
	{
		// Parents the menu to the floor and places it at local (0, 158), keeping its current z.
		transform.parent = m_floor.transform; 
	
		Vector3 v = transform.localPosition;
		transform.localPosition = new Vector3( 0, 158, v.z );

		ButtonShow(true);
	}
	
	void ButtonShow( bool bShow)
	{
		m_BtnHold.gameObject.SetActive(bShow);
		m_BtnBuy.gameObject.SetActive(bShow);
		m_BtnControl.gameObject.SetActive(bShow);
		m_BtnHero.gameObject.SetActive(bShow);
		m_BtnHeroControl.gameObject.SetActive(bShow);
	}


	// event
	public void OnHold()
	{
		ButtonProcess(MenuMode.HOLD);
	}

	public void OnBuyBtn()
	{
		ButtonProcess(MenuMode.BUY);
	}

	public void OnControl()
	{
		ButtonProcess(MenuMode.CONTROL);
	}

	public void OnSummonHero()
	{
		ButtonProcess(MenuMode.SUMMON_HERO);
	}

	public void OnHoldComplete()
	{
		// The floor must have a child named Wharf. Its position is sent before edit mode is turned
		// off, then the restriction and mode are cleared.
		m_floor.transform.FindChild("Wharf").GetComponent<Wharf>().SendWharfPos();
		m_floor.transform.FindChild("Wharf").GetComponent<Wharf>().EditMode(false);

		BeforeFloorInit();
		SetModeInit();
	}

	public void TutorialHoldMove()
	{
		// Slides the wharf to a fixed x depending on whether zero or one hero has been summoned;
		// any other count does nothing.
		if( NewTutorialMng.m_nSummonedHeroCount == 0 )
		{
			iTween.MoveTo(m_floor.transform.FindChild("Wharf").gameObject, iTween.Hash("x",0.445f, "easeType", "linear", "loopType", iTween.LoopType.none, "time", 1.0f));
		}
		else if ( NewTutorialMng.m_nSummonedHeroCount == 1 )
		{
			iTween.MoveTo(m_floor.transform.FindChild("Wharf").gameObject, iTween.Hash("x",-0.4f, "easeType", "linear", "loopType", iTween.LoopType.none, "time", 1.0f));
		}
	}

	public void TutorialHoldComplete()
	{
		// Unlike OnHoldComplete, this does not send the wharf position.
		m_floor.transform.FindChild("Wharf").GetComponent<Wharf>().EditMode(false);
		BeforeFloorInit();
		SetModeInit();
	}

	public void OnComplete()
	{
		BeforeFloorInit();
		SetModeInit();
	}

	void ButtonProcess( MenuMode mode)
	{
		switch( mode )
		{
		case MenuMode.HOLD:
			m_floor.GetComponentInChildren<Floor>().SetRestricGridBone(true);
			m_floor.transform.FindChild("Wharf").GetComponent<Wharf>().EditMode(true);

			ShowHoldOK();

			break;
		case MenuMode.BUY:
			m_floor.GetComponentInChildren<Floor>().OnStore();
			    
			SetModeInit();
			PlayerPrefs.SetInt("TOO_NEW_GEAR",0);
			break;

		case MenuMode.CONTROL:
			// This early return leaves the mode and the visible buttons unchanged.
			if( m_floor.GetComponentInChildren<Floor>().GetGearCount() == 0 )
			{
				return;
			}
			m_floor.GetComponentInChildren<Floor>().SetRestricGridBone(true);
			ShowControl();
			break;

		
		case MenuMode.SUMMON_HERO:

			// If the floor cannot take a hero, the hero placement UI opens. Otherwise a yes/no box
			// calls SendHeroPop or SetModeInit on this object by name.
			if( false == m_floor.IsValidSummonHero() )
			{
				UIMng.GetInstance().ShowHeroFloorBatch(m_floor);
				SetModeInit();
			}
			else
			{
				SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject,"SendHeroPop","SetModeInit", StringMng.GetInstance().Get(1236) );
			}
			break;

		case MenuMode.HERO_CONTROL:

			// floor에 hero가 없을 경우
			if( m_floor.GetSummonHero() == null )
				return;
			// A rented hero only shows a message; the return skips the mode change and the hiding
			// of buttons.
			if( m_floor.IsRentHero() == true )
			{
				// 클릭 불가 팝업
				SceneMng.GetInstance().ShowMessageBox( StringMng.GetInstance().Get(1387));
				return;
			}
			
			UIMng.GetInstance().ShowHeroDescription( 
						HeroMng.GetInstance().GetHeroIndexHandle(m_floor.GetSummonHeroHandle()), m_floor );
			SetModeInit();
			break;

		}
		// Reached by every case that does not return early. The buttons hide and the clicked mode
		// is recorded.
		ButtonShow(false);
		m_mode = mode;
	}

	void SendHeroPop()
	{
		// Sends the floor index and the hero's handle, expecting SC_HERO_FLOOR_POP back. The mode
		// is cleared whether or not a hero was found.
		GameObject obj = m_floor.GetSummonHero();
		if( obj )
		{
			Debug.Log("Pop = " + m_floor.GetFloorIndex() );
			CS_HERO_FLOOR_POP pop = new CS_HERO_FLOOR_POP( m_floor.GetFloorIndex(), 
			                                              obj.GetComponent<IMover>().GetHandle());
			ConnectMng.GetInstance().SendPacket(pop, new string[]{"SC_HERO_FLOOR_POP"});
		}
		SetModeInit();
	}

	void ShowHoldOK()
	{
		m_BtnHoldOK.gameObject.SetActive(true);
	}

	void ShowControl()
	{
		m_LBMessage.gameObject.SetActive(true);
		m_Cancel.gameObject.SetActive(true);
	}

	public void HideControlMessage()
	{
		// Also hides the hold OK button, which ShowControl never shows.
		m_LBMessage.gameObject.SetActive(false);
		m_Cancel.gameObject.SetActive(false);
		m_BtnHoldOK.gameObject.SetActive(false);
	}


	public void OnHeroControl()
	{
		ButtonProcess(MenuMode.HERO_CONTROL);
	}



}
