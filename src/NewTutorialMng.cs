/*
 * Runs a scripted first-play tutorial made of 24 steps, keyed by TUTORIAL_CONSTRUCT. Each step
 * first shows a run of character dialogue lines, and most steps then show an interactive overlay.
 * InitControl builds the dialogue table and shows the first line. NextStep pages through the
 * current step's lines; when they run out, ButtonEventStart sets gold and food, moves the scroll
 * camera and swaps the previous overlay for this step's one. Show advances the shared static step
 * counter and reopens the dialogue. The FINISH step pushes the counter to the table size so that
 * NextStep ends the run through TutorialDone, which SkipTutorial also offers through a yes/no box.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Singleton-style MonoBehaviour whose step counter and running flag are static, so they are shared
/// by every instance and reset whenever an instance runs Awake.
/// </summary>
public class NewTutorialMng : MonoBehaviour {
	/// <summary>
	/// Step order. Each value is both a key into m_Tutorial and a value of m_nTutorialStep, and
	/// ButtonEventStart branches on it. Reordering or inserting a member therefore changes which
	/// dialogue pairs with which overlay. FINISH is 23, so a full table holds 24 entries, and the
	/// count 24 serves as the "tutorial over" marker.
	/// </summary>
	public enum TUTORIAL_CONSTRUCT
	{
		INTRO = 0,
		PURPOSE,
		ADD_FLOOR1,
		ADD_GEAR1,
		ADD_FLOOR2,
		ADD_GEAR2,
		GET_HERO,
		SUMMON_HERO,
		REPOS_HERO,
		GET_HERO_CP,
		SUMMON_HERO_CP,
		REPOS_HERO_CP,
		START_VENTURE,		
		BUSE_SKILL,
		AUSE_SKILL,
		GROW_HERO,
		ENCHANT_HERO,
		EVOLUTION_HERO,
		EVOLUTION_GEAR,
		GET_GOLD,
		GET_FOOD,
		RESOURCE_UP,
		MAIN_HERO,
		FINISH,
	};
	
	public GameObject m_TutorialButtonPrefab;
	
	/// <summary>
	/// Cached by GetInstance on first lookup.
	/// </summary>
	static NewTutorialMng	instance;
	/// <summary>
	/// Dialogue object carrying the Tutorial component and a "SkipButton" child. It is hidden while
	/// an overlay is active, shown again by ShowFreya, and destroyed when the tutorial ends.
	/// </summary>
	public GameObject m_GoTutorial;
	/// <summary>
	/// One step's dialogue. It keeps two parallel lists, face and message, that stay the same
	/// length because AddMessage appends to both. A cursor selects the current line.
	/// </summary>
	class TutorialList
	{
		List<int> m_freyaFace;
		List<string> m_message;
		/// <summary>
		/// Cursor into both lists. It starts at 0 and goes back to 0 when NextIndex runs past the
		/// end, so a list can be replayed from its first line.
		/// </summary>
		int m_nIndex;
		
		public TutorialList()
		{
			m_freyaFace = new List<int>();
			m_message = new List<string>();
			
			m_freyaFace.Clear();
			m_message.Clear();
		}
		
		
		/// <summary>
		/// Moves to the next line and reports whether one exists. For a 3-line list the cursor goes
		/// 0→1 (true), 1→2 (true), then 2→3, which is not below the count of 3, so it resets to 0
		/// and returns false.
		/// </summary>
		public bool NextIndex()
		{
			m_nIndex++;
			if(m_nIndex >= m_freyaFace.Count)
			{
				m_nIndex = 0;
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Appends a face id and its text as one line; the two lists must only be filled through
		/// here to stay aligned.
		/// </summary>
		public void AddMessage(int nfreyaFace, string message)
		{
			m_freyaFace.Add(nfreyaFace);
			m_message.Add(message);
		}
		
		/// <summary>
		/// Reads at the cursor, so an empty list would throw; every list built in InitControl has
		/// at least one line.
		/// </summary>
		public int GetFreyaFace()
		{
			return m_freyaFace[m_nIndex];
		}
		
		public string GetFreyaMessage()
		{
			return m_message[m_nIndex];
		}
	}
	
	/// <summary>
	/// GameMng found next to this object in InitControl and handed to the floor overlay's Init.
	/// </summary>
	GameMng							m_gMng;
	/// <summary>
	/// Dialogue table keyed by (int)TUTORIAL_CONSTRUCT and filled once by InitControl; its Count
	/// (24) doubles as the finished step value.
	/// </summary>
	Dictionary<int, TutorialList>	m_Tutorial = new Dictionary<int, TutorialList>();
	/// <summary>
	/// List for the step ShowFreya last displayed. It is null until the first ShowFreya, so
	/// NextStep must not run before InitControl.
	/// </summary>
	TutorialList					m_CurrentTutorial = null;
	public static int				m_nEndStep = 19;
	
	
	/// <summary>
	/// Set by InitControl so a repeated call does nothing, which also keeps m_Tutorial.Add from
	/// throwing on duplicate keys.
	/// </summary>
	public static bool				bRunning = false;
    /// <summary>
    /// Current step, 0..23 while running. ButtonEventStart sets it to m_Tutorial.Count at FINISH,
    /// and TutorialDone sets it to the same value.
    /// </summary>
    public static int               m_nTutorialStep = 0;
    /// <summary>
    /// Raised once when the GET_HERO_CP step's overlay starts; Awake does not reset it.
    /// </summary>
    public static int               m_nSummonedHeroCount = 0;
	
	
	/// <summary>
	/// Each overlay below has a prefab field and a private instance field. The instance is non-null
	/// only between its Show…Tuto and Hide…Tuto calls.
	/// </summary>
	public GameObject				m_AddFloorPrefab;
	private GameObject              m_AddFloor;
	
	
	public GameObject				m_AddGearPrefab;
	private GameObject				m_AddGear;
	
	
	public GameObject				m_GachaPrefab;
	private GameObject				m_Gacha;
	
	
	public GameObject				m_HeroSummonPrefab;
	private GameObject				m_HeroSummon;
	
	
	public GameObject				m_HeroRepositionPrefab;
	private GameObject				m_HeroReposition;
	
	public GameObject				m_VenturePrefab;			
	private GameObject				m_Venture;
	
	public GameObject				m_HeroSkillUsePrefab;
	private GameObject				m_HeroSkillUse;
	
	public GameObject				m_HeroGrowPrefab;
	private GameObject				m_HeroGrow;
	
	public GameObject				m_HeroEnchantPrefab;
	private GameObject				m_HeroEnchant;
	
	public GameObject				m_HeroEvolutionPrefab;
	private GameObject				m_HeroEvolution;
	
	public GameObject				m_GearEvolutionPrefab;
	private GameObject				m_GearEvolution;
	
	public GameObject				m_ResourcePrefab;
	private GameObject				m_Resource;
	
	public GameObject				m_GoldPrefab;
	private GameObject				m_Gold;
	
	public GameObject				m_FoodPrefab;
	private GameObject				m_Food;
	
	public GameObject				m_MainHeroPrefab;
	private GameObject				m_MainHero;
	
	/// <summary>
	/// Returns the cached instance or the first active NewTutorialMng found in the scene. If none
	/// exists it logs an error and returns null. The Unity bool test also treats a destroyed
	/// instance as missing, which causes a new search.
	/// </summary>
	public static NewTutorialMng GetInstance()
    {
        if( !instance )
        {
            instance = FindObjectOfType( typeof(NewTutorialMng) ) as NewTutorialMng;
            if( !instance )
            {
                Debug.LogError( "There needs to be one active NewTutorialMng script on a GameObject in your scene." );
            }
        }
 
        return instance;
    }

	/// <summary>
	/// Resets the static flags each time an instance wakes, because static values otherwise carry
	/// over from an earlier run in the same session.
	/// </summary>
	void Awake()
    {
		m_nEndStep = 19;
		m_nTutorialStep = 0;
		bRunning = false;
	}
	
	
	/// <summary>
	/// Entry point for the tutorial. It zeroes gold and food, builds the 24-entry dialogue table
	/// from StringMng ids and face ids from UIMng, then shows the first INTRO line.
	/// </summary>
	public void InitControl()
	{
		if(bRunning == true)
			return;
		
		CollectionMng.GetInstance ().SetGold (0);
		CollectionMng.GetInstance ().SetFood (0);
		
		bRunning = true;
		// Needs a parent with a child named "GameMng" holding a GameMng; otherwise FindChild
		// yields null and GetComponent throws.
		m_gMng = transform.parent.FindChild("GameMng").GetComponent<GameMng>();
		
		TutorialList tuto;
		tuto = new TutorialList();
		// Every step below follows the same pattern: a new list, one AddMessage per line in
		// display order, then Add under the step's enum key. The number of AddMessage calls sets
		// how many times NextStep pages before the overlay appears.
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(100100));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_SMILE, StringMng.GetInstance ().Get(100101));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_SURPRISE, StringMng.GetInstance ().Get(100102));
		m_Tutorial.Add((int)TUTORIAL_CONSTRUCT.INTRO, tuto);
		
		tuto = new TutorialList();
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(100200));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(100201));
		m_Tutorial.Add((int)TUTORIAL_CONSTRUCT.PURPOSE, tuto);
		
		tuto = new TutorialList();
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(100300));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(100301));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(100302));
		m_Tutorial.Add((int)TUTORIAL_CONSTRUCT.ADD_FLOOR1, tuto);
		
		tuto = new TutorialList();
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_SMILE, StringMng.GetInstance ().Get(100400));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_SURPRISE, StringMng.GetInstance ().Get(100401));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(100402));
		m_Tutorial.Add((int)TUTORIAL_CONSTRUCT.ADD_GEAR1, tuto);
		
		tuto = new TutorialList();
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(100500));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(100501));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(100502));
		m_Tutorial.Add((int)TUTORIAL_CONSTRUCT.ADD_FLOOR2, tuto);
		
		tuto = new TutorialList();
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(100600));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(100601));
		m_Tutorial.Add((int)TUTORIAL_CONSTRUCT.ADD_GEAR2, tuto);
		
		tuto = new TutorialList();
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_SMILE, StringMng.GetInstance ().Get(100700));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(100701));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(100702));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(100703));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(100704));
		m_Tutorial.Add((int)TUTORIAL_CONSTRUCT.GET_HERO, tuto);
		
		tuto = new TutorialList();
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(100800));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(100801));
		m_Tutorial.Add((int)TUTORIAL_CONSTRUCT.SUMMON_HERO, tuto);
		
		tuto = new TutorialList();
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(100900));
		m_Tutorial.Add((int)TUTORIAL_CONSTRUCT.REPOS_HERO, tuto);
		
		tuto = new TutorialList();
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(101000));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(101001));
		m_Tutorial.Add((int)TUTORIAL_CONSTRUCT.GET_HERO_CP, tuto);
		
		tuto = new TutorialList();
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(101100));
		m_Tutorial.Add((int)TUTORIAL_CONSTRUCT.SUMMON_HERO_CP, tuto);
		
		tuto = new TutorialList();
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(101200));
		m_Tutorial.Add((int)TUTORIAL_CONSTRUCT.REPOS_HERO_CP, tuto);
		
		tuto = new TutorialList();
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(101201));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(101300));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(101301));
		m_Tutorial.Add((int)TUTORIAL_CONSTRUCT.START_VENTURE, tuto);
		
		tuto = new TutorialList();
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(101400));
		m_Tutorial.Add((int)TUTORIAL_CONSTRUCT.BUSE_SKILL, tuto);
		
		tuto = new TutorialList();
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(101500));
		m_Tutorial.Add((int)TUTORIAL_CONSTRUCT.AUSE_SKILL, tuto);
		
		tuto = new TutorialList();
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_SMILE, StringMng.GetInstance ().Get(101600));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(101601));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(101602));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(101603));
		m_Tutorial.Add((int)TUTORIAL_CONSTRUCT.GROW_HERO, tuto);
		
		tuto = new TutorialList();
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_SMILE, StringMng.GetInstance ().Get(101700));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(101701));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(101702));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(101703));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(101704));
		m_Tutorial.Add((int)TUTORIAL_CONSTRUCT.ENCHANT_HERO, tuto);
		
		tuto = new TutorialList();
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_SMILE, StringMng.GetInstance ().Get(101800));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(101801));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(101802));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(101803));
		m_Tutorial.Add((int)TUTORIAL_CONSTRUCT.EVOLUTION_HERO, tuto);
		
		tuto = new TutorialList();
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_SMILE, StringMng.GetInstance ().Get(101900));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(101901));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(101902));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(101903));
		m_Tutorial.Add((int)TUTORIAL_CONSTRUCT.EVOLUTION_GEAR, tuto);
		
		tuto = new TutorialList();
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_SMILE, StringMng.GetInstance ().Get(102000));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(102001));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(102002));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(102003));
		m_Tutorial.Add((int)TUTORIAL_CONSTRUCT.GET_GOLD, tuto);
		
		tuto = new TutorialList();
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(102101));
		m_Tutorial.Add((int)TUTORIAL_CONSTRUCT.GET_FOOD, tuto);
		
		tuto = new TutorialList();
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_SMILE, StringMng.GetInstance ().Get(102200));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(102201));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(102202));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(102203));
		m_Tutorial.Add((int)TUTORIAL_CONSTRUCT.RESOURCE_UP, tuto);
		
		tuto = new TutorialList();
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_SMILE, StringMng.GetInstance ().Get(102300));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(102301));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(102302));
		m_Tutorial.Add((int)TUTORIAL_CONSTRUCT.MAIN_HERO, tuto);
		
		tuto = new TutorialList();
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(102400));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(102401));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(102402));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(102403));
		tuto.AddMessage((int)UIMng.TUTORIAL_FACE.FREYA_DEFAULT, StringMng.GetInstance ().Get(102404));
		m_Tutorial.Add((int)TUTORIAL_CONSTRUCT.FINISH, tuto);
		
		// The dialogue object is activated before ShowFreya so its Tutorial component can display
		// the first INTRO line, since m_nTutorialStep is 0 here.
		m_GoTutorial.SetActive(true);
		ShowFreya ();
	}
	
	
    /// <summary>
    /// Advances dialogue by one line. When the step's lines are exhausted, it hides the dialogue
    /// and starts the step's action through ButtonEventStart. Otherwise it either finishes the
    /// tutorial, if the step is already at or past the table size, or shows the next line.
    /// </summary>
    public void NextStep ()
    {
		// NextIndex has already reset the cursor to 0 when it returns false, so the same step can
		// be shown again from its first line.
		if(m_CurrentTutorial.NextIndex() == false)
        {
			m_GoTutorial.SetActive(false);
			ButtonEventStart ();
		}
		else
        {
			// Reached from FINISH: ButtonEventStart sets the step to 24 and calls NextStep. The
			// FINISH list's cursor then goes from 0 to 1, which is below its 5 lines, so control
			// arrives here instead of the false branch.
			if(m_nTutorialStep >= m_Tutorial.Count)
            {
				m_GoTutorial.SetActive(false);
				
				TutorialDone ();
				
				Destroy(m_GoTutorial.gameObject);
				
				// After the ending, sends a gift-box request built from string 1939, the value
				// 10000 and an empty string, listing SC_GIFT_BOX as the reply name.
				CS_GIFT_BOX PacketGift = new CS_GIFT_BOX(StringMng.GetInstance().Get(1939), 10000, "");
                ConnectMng.GetInstance().SendPacket(PacketGift, new string[] { "SC_GIFT_BOX" });
			}
			else
            {
				ShowFreya ();
			}
			
		}
    }

    /// <summary>
    /// Ends the tutorial from either the FINISH path or the skip box. It restores normal time in
    /// case a skill step left it at 0, and marks the step as past the table. It then reports the
    /// step to the server, removes venture 0, destroys the dialogue object and requests the day
    /// data.
    /// </summary>
    private void TutorialDone()
    {
        Time.timeScale = 1.0f;
        m_nTutorialStep = m_Tutorial.Count;

        // The server is told the final step value, which here is the table size, 24.
        CS_TUTORIAL tutoproto = new CS_TUTORIAL(m_nTutorialStep);
        ConnectMng.GetInstance().SendPacket(tutoproto, new string[] { "SC_TUTORIAL_END" });

        VentureLoader.GetInstance ().RemoveVenture (0);
        Destroy(m_GoTutorial.gameObject);
        Util.GetInstance().Optimization();

		// The day request goes through SendJSon on the TOOSocket socket, unlike the earlier
		// packets, which go through ConnectMng.
		CS_GETDAY packet = new CS_GETDAY();
		SendJSon.Instance.SendData( TOOSocket.GetInstance().Sock, packet._ht );
    }

	/// <summary>
	/// Asks for confirmation with string 1606. It hands the yes/no box this GameObject and the
	/// method name "TutorialDone".
	/// </summary>
	public void SkipTutorial()
	{
		SceneMng.GetInstance ().ShowMessageBoxYesNo(gameObject, "TutorialDone", string.Empty, StringMng.GetInstance().Get(1606));
	}
	
    /// <summary>
    /// Moves the scroll camera to a local y. With isTween it glides linearly over 1 second and
    /// enables UIMng's m_panelDisable. Callers turn that panel off again, as DisablePanelSet does
    /// after the same 1 second. Without isTween it jumps there at once and leaves the panel alone.
    /// </summary>
    private void SetCameraPos(float yPos, bool isTween)
    {
		if(isTween == true)
        {
			iTween.MoveTo(SceneMng.m_ScrollCamera.gameObject, iTween.Hash("y", yPos, "easeType", "linear", "loopType", iTween.LoopType.none, "time", 1f, "isLocal", true));
			
			UIMng.GetInstance().m_panelDisable.SetActive(true);
		}
		else
        {
			Vector3 camPos = SceneMng.m_ScrollCamera.transform.localPosition;
			camPos.y = yPos;
			SceneMng.m_ScrollCamera.transform.localPosition = camPos;
		}
	}
	
    /// <summary>
    /// Runs the action part of the current step after its dialogue ends. It sets gold and food to
    /// the amounts that step needs, destroys the previous step's overlay, places the camera, and
    /// creates this step's overlay. Steps not listed do nothing.
    /// </summary>
    private void ButtonEventStart()
    {
        // INTRO and PURPOSE have no overlay. They pan the camera, and after the 1 second tween
        // DisablePanelSet lifts the panel and advances through Show. Invoke uses scaled time, so
        // it needs a time scale above 0.
        if (m_nTutorialStep == (int)TUTORIAL_CONSTRUCT.INTRO)
        {
            SetCameraPos(-1036.655f, true);
            Invoke("DisablePanelSet", 1.0f);
        }
        else if (m_nTutorialStep == (int)TUTORIAL_CONSTRUCT.PURPOSE)
        {
            SetCameraPos(-640.0f, true);
            Invoke("DisablePanelSet", 1.0f);
        }
        else if (m_nTutorialStep == (int)TUTORIAL_CONSTRUCT.ADD_FLOOR1)
        {
			// Resources are set outright, not added, so each step starts from a known balance
			// whatever the player did in the step before.
			CollectionMng.GetInstance().SetGold(1000);
			CollectionMng.GetInstance().SetFood(0);
			
			ShowFloorTuto();
        }
        else if (m_nTutorialStep == (int)TUTORIAL_CONSTRUCT.ADD_GEAR1)
        {
			CollectionMng.GetInstance().SetGold(1000);
			CollectionMng.GetInstance().SetFood(0);
			
			// The floor overlay from ADD_FLOOR1 is removed before the gear overlay is made; the
			// camera jumps without a tween, so no panel is raised.
			HideFloorTuto();
			
            SetCameraPos(-1036.655f, false);
            
			ShowGearTuto();
        }
        else if (m_nTutorialStep == (int)TUTORIAL_CONSTRUCT.ADD_FLOOR2)
        {
			// The second floor step reuses the floor overlay. Because HideFloorTuto nulled the
			// field, ShowFloorTuto builds a fresh instance instead of skipping.
			CollectionMng.GetInstance().SetGold(2100);
			CollectionMng.GetInstance().SetFood(0);
			
			HideGearTuto();
			
            SetCameraPos(-638.057f, false);
			
			ShowFloorTuto();
        }
        else if (m_nTutorialStep == (int)TUTORIAL_CONSTRUCT.ADD_GEAR2)
        {
			CollectionMng.GetInstance().SetGold(1000);
			CollectionMng.GetInstance().SetFood(0);
			
			HideFloorTuto();
			
            SetCameraPos(-1036.655f, false);
            
			ShowGearTuto();
        }
        else if (m_nTutorialStep == (int)TUTORIAL_CONSTRUCT.GET_HERO)
        {
			// GET_HERO and GET_HERO_CP both use the gacha overlay, and SUMMON_HERO_CP and
			// REPOS_HERO_CP reuse the summon and reposition overlays with another camera height.
			HideGearTuto();
			
			ShowGachaTuto();
		}
		else if (m_nTutorialStep == (int)TUTORIAL_CONSTRUCT.SUMMON_HERO)
		{
			HideGachaTuto();
			
            SetCameraPos(-1036.09f, false);
			
			ShowSummonTuto();
		}
		else if (m_nTutorialStep == (int)TUTORIAL_CONSTRUCT.REPOS_HERO)
		{
			HideSummonTuto();
			
			ShowPositionTuto();
		}
		else if (m_nTutorialStep == (int)TUTORIAL_CONSTRUCT.GET_HERO_CP)
		{
			// Counts the hero just placed in the REPOS_HERO step before the second round of
			// summoning starts.
			m_nSummonedHeroCount++;
			
			HidePositionTuto();
			
			ShowGachaTuto();
		}
		else if (m_nTutorialStep == (int)TUTORIAL_CONSTRUCT.SUMMON_HERO_CP)
		{
			HideGachaTuto();
			
            SetCameraPos(-1420.28f, false);
			
			ShowSummonTuto();
		}
		else if (m_nTutorialStep == (int)TUTORIAL_CONSTRUCT.REPOS_HERO_CP)
		{
			HideSummonTuto();
			
			ShowPositionTuto();
		}
		else if (m_nTutorialStep == (int)TUTORIAL_CONSTRUCT.START_VENTURE)
		{
			HidePositionTuto();
			
			ShowVentureTuto();
		}
		else if (m_nTutorialStep == (int)TUTORIAL_CONSTRUCT.BUSE_SKILL)
		{
			// Game time is frozen while the skill overlay is up; ShowSkillUseTuto also sets 0 when
			// it builds the overlay.
			HideVentureTuto();
			ShowSkillUseTuto();
			Time.timeScale = 0;
		}
		else if (m_nTutorialStep == (int)TUTORIAL_CONSTRUCT.AUSE_SKILL)
		{
			// AUSE_SKILL only removes the skill overlay and unfreezes time; it creates no overlay
			// of its own.
			HideSkillUseTuto();
			Time.timeScale = 1;
		}
		else if (m_nTutorialStep == (int)TUTORIAL_CONSTRUCT.GROW_HERO)
		{
			CollectionMng.GetInstance().SetGold(0);
			// Gold is zeroed and food is set to exactly what HeroMng.GetNeedFood returns for these
			// arguments, so the grow action can be paid for and nothing more.
			CollectionMng.GetInstance().SetFood( HeroMng.GetInstance().GetNeedFood(1, 2, HeroMng.HERO_GRADE.N) );
			
			ShowGrowTuto();
		}
		else if (m_nTutorialStep == (int)TUTORIAL_CONSTRUCT.ENCHANT_HERO)
		{
			CollectionMng.GetInstance().SetGold(100);
			CollectionMng.GetInstance().SetFood(100);
			
			HideGrowTuto();
			
			SetCameraPos(-1417.587f, false);
			
			ShowEnchantTuto();
		}
		else if (m_nTutorialStep == (int)TUTORIAL_CONSTRUCT.EVOLUTION_HERO)
		{
			CollectionMng.GetInstance().SetGold(10000);
			CollectionMng.GetInstance().SetFood(10000);
			
			HideEnchantTuto();
			
			ShowEvolutionTuto();
		}
		else if (m_nTutorialStep == (int)TUTORIAL_CONSTRUCT.EVOLUTION_GEAR)
		{
			CollectionMng.GetInstance().SetGold(10000);
			CollectionMng.GetInstance().SetFood(10000);
			
			HideEvolutionTuto();
			
			ShowGearEvolutionTuto();
		}
		else if (m_nTutorialStep == (int)TUTORIAL_CONSTRUCT.GET_GOLD)
		{
			// Both resources are emptied before the gold step.
			CollectionMng.GetInstance().SetGold(0);
			CollectionMng.GetInstance().SetFood(0);
			
			SetCameraPos(-2432.28f, false);
			
			HideGearEvolutionTuto();
			
			ShowGoldTuto();
		}
		else if (m_nTutorialStep == (int)TUTORIAL_CONSTRUCT.GET_FOOD)
		{
			CollectionMng.GetInstance().SetGold(5000);
			CollectionMng.GetInstance().SetFood(0);
			
			HideGoldTuto();
			
			ShowFoodTuto();
		}
		else if (m_nTutorialStep == (int)TUTORIAL_CONSTRUCT.RESOURCE_UP)
		{
			CollectionMng.GetInstance().SetGold(5000);
			CollectionMng.GetInstance().SetFood(5000);
			
			HideFoodTuto();
			
			ShowResourceTuto();
		}
		else if (m_nTutorialStep == (int)TUTORIAL_CONSTRUCT.MAIN_HERO)
		{
			HideResourceTuto();
			ShowMainHeroTuto();			
		}
		else if (m_nTutorialStep == (int)TUTORIAL_CONSTRUCT.FINISH)
		{
			// Final step: it removes the last overlay, resets the camera without a tween, then
			// makes NextStep take its finishing branch by setting the step to the table size.
			HideMainHeroTuto();
			
			SetCameraPos(-640, false);
			
			m_nTutorialStep = m_Tutorial.Count;
			NextStep ();
		}
    }

    /// <summary>
    /// Moves to the next step and shows its first dialogue line. The step is raised before the
    /// lookup, so calling this at MAIN_HERO makes ShowFreya read FINISH.
    /// </summary>
    public void Show()
    {
        m_nTutorialStep += 1;

        ShowFreya();
    }

	/// <summary>
	/// Called by Invoke one second after the INTRO or PURPOSE camera tween, matching the tween
	/// time; it drops the panel raised by SetCameraPos, then advances.
	/// </summary>
	public void DisablePanelSet()
	{
		UIMng.GetInstance().m_panelDisable.SetActive(false);
		Show();
	}
	
    /// <summary>
    /// Selects the current step's list and shows its line at the cursor through the Tutorial
    /// component. The step must be a key in m_Tutorial (0..23), or the dictionary lookup throws.
    /// </summary>
    void ShowFreya()
    {
        m_CurrentTutorial = m_Tutorial[m_nTutorialStep];

        // The skip button is turned on for every line and then off again for the two skill steps,
        // while time may be frozen.
        m_GoTutorial.transform.FindChild("SkipButton").gameObject.SetActive(true);
        if (m_nTutorialStep == (int)TUTORIAL_CONSTRUCT.BUSE_SKILL
                || m_nTutorialStep == (int)TUTORIAL_CONSTRUCT.AUSE_SKILL)
        {
            m_GoTutorial.transform.FindChild("SkipButton").gameObject.SetActive(false);
        }

        m_GoTutorial.GetComponent<Tutorial>().Show(
            m_CurrentTutorial.GetFreyaFace(),
            m_CurrentTutorial.GetFreyaMessage()
        );

        m_GoTutorial.SetActive(true);
    }
	
	/// <summary>
	/// Returns the live gacha overlay, or null when that overlay is not currently shown.
	/// </summary>
	public GameObject GetGachaTutorial()
	{
		return m_Gacha;
	}
	
	/// <summary>
	/// Returns the live hero evolution overlay, or null outside the EVOLUTION_HERO step.
	/// </summary>
	public GameObject GetHeroEvolutionTutorial()
	{
		return m_HeroEvolution;
	}
	
	/// <summary>
	/// Each Show…Tuto creates its overlay only if none exists, so a repeated call keeps the
	/// existing one. It adds the prefab as an NGUI child of UIMng's m_Game, sets local z to -500
	/// and then calls the overlay's Init.
	/// </summary>
	void ShowGearTuto()
	{
		if(m_AddGear == null)
		{
			m_AddGear = NGUITools.AddChild(UIMng.GetInstance().m_Game, m_AddGearPrefab);
            Vector3 pos = m_AddGear.transform.localPosition;
            pos.z = -500;
            m_AddGear.transform.localPosition = pos;
			m_AddGear.GetComponent<AddGearTutorial>().Init();
		}
	}
	
	/// <summary>
	/// Each Hide…Tuto destroys the overlay if present and nulls the field, which lets the next
	/// Show…Tuto build a new instance; calling it when nothing is shown does nothing.
	/// </summary>
	void HideGearTuto()
	{
		if(m_AddGear != null)
		{
			NGUITools.Destroy(m_AddGear);
			m_AddGear = null;
		}
	}
	
	void ShowFloorTuto()
	{
		if(m_AddFloor == null)
		{
			m_AddFloor = NGUITools.AddChild(UIMng.GetInstance().m_Game, m_AddFloorPrefab);
            Vector3 pos = m_AddFloor.transform.localPosition;
            pos.z = -500;
            m_AddFloor.transform.localPosition = pos;
			// Only the floor overlay gets the GameMng found in InitControl.
			m_AddFloor.GetComponent<AddFloorTutorial>().Init(m_gMng);
		}
	}
	
	void HideFloorTuto()
	{
		if(m_AddFloor != null)
		{
			NGUITools.Destroy(m_AddFloor);
			m_AddFloor = null;
		}
	}
	
	
	void ShowGachaTuto()
	{
		if(m_Gacha == null)
		{
			m_Gacha = NGUITools.AddChild(UIMng.GetInstance().m_Game, m_GachaPrefab);
            Vector3 pos = m_Gacha.transform.localPosition;
            pos.z = -500;
            m_Gacha.transform.localPosition = pos;
			m_Gacha.GetComponent<HeroGachaTutorial>().Init();
		}
	}
	
	void HideGachaTuto()
	{
		if(m_Gacha != null)
		{
			NGUITools.Destroy(m_Gacha);
			m_Gacha = null;
		}
	}
	
	
	void ShowSummonTuto()
	{
		if(m_HeroSummon == null)
		{
			m_HeroSummon = NGUITools.AddChild(UIMng.GetInstance().m_Game, m_HeroSummonPrefab);
            Vector3 pos = m_HeroSummon.transform.localPosition;
            pos.z = -500;
            m_HeroSummon.transform.localPosition = pos;
			m_HeroSummon.GetComponent<HeroSummonTutorial>().Init();
		}
	}
	
	void HideSummonTuto()
	{
		if(m_HeroSummon != null)
		{
			NGUITools.Destroy(m_HeroSummon);
			m_HeroSummon = null;
		}
	}
	
	void ShowPositionTuto()
	{
		if(m_HeroReposition == null)
		{
			m_HeroReposition = NGUITools.AddChild(UIMng.GetInstance().m_Game, m_HeroRepositionPrefab);
            Vector3 pos = m_HeroReposition.transform.localPosition;
            pos.z = -500;
            m_HeroReposition.transform.localPosition = pos;
			m_HeroReposition.GetComponent<HeroRepositionTutorial>().Init();
		}
	}
	
	void HidePositionTuto()
	{
		if(m_HeroReposition != null)
		{
			NGUITools.Destroy(m_HeroReposition);
			m_HeroReposition = null;
		}
	}
	
	
	void ShowVentureTuto()
	{
		if(m_Venture == null)
		{
			m_Venture = NGUITools.AddChild(UIMng.GetInstance().m_Game, m_VenturePrefab);
            Vector3 pos = m_Venture.transform.localPosition;
            pos.z = -500;
            m_Venture.transform.localPosition = pos;
			m_Venture.GetComponent<VentureTutorial>().Init();
		}
	}
	
	void HideVentureTuto()
	{
		if(m_Venture != null)
		{
			NGUITools.Destroy(m_Venture);
			m_Venture = null;
		}
	}
	
	
	void ShowSkillUseTuto()
	{
		if(m_HeroSkillUse == null)
		{
			m_HeroSkillUse = NGUITools.AddChild(UIMng.GetInstance().m_Game, m_HeroSkillUsePrefab);
            Vector3 pos = m_HeroSkillUse.transform.localPosition;
            pos.z = -500;
            m_HeroSkillUse.transform.localPosition = pos;
			m_HeroSkillUse.GetComponent<SkillUseTutorial>().Init();
			Time.timeScale = 0;
		}
	}
	
	void HideSkillUseTuto()
	{
		if(m_HeroSkillUse != null)
		{
			NGUITools.Destroy(m_HeroSkillUse);
			m_HeroSkillUse = null;
		}
	}
	
	
	void ShowGrowTuto()
	{
		if(m_HeroGrow == null)
		{
			m_HeroGrow = NGUITools.AddChild(UIMng.GetInstance().m_Game, m_HeroGrowPrefab);
            Vector3 pos = m_HeroGrow.transform.localPosition;
            pos.z = -500;
            m_HeroGrow.transform.localPosition = pos;
			m_HeroGrow.GetComponent<HeroGrowTutorial>().Init();
		}
	}
	
	void HideGrowTuto()
	{
		if(m_HeroGrow != null)
		{
			NGUITools.Destroy(m_HeroGrow);
			m_HeroGrow = null;
		}
	}
	
	void ShowEnchantTuto()
	{
		if(m_HeroEnchant == null)
		{
			m_HeroEnchant = NGUITools.AddChild(UIMng.GetInstance().m_Game, m_HeroEnchantPrefab);
            Vector3 pos = m_HeroEnchant.transform.localPosition;
            pos.z = -500;
            m_HeroEnchant.transform.localPosition = pos;
			m_HeroEnchant.GetComponent<HeroEnchantTutorial>().Init();
		}
	}
	
	void HideEnchantTuto()
	{
		if(m_HeroEnchant != null)
		{
			NGUITools.Destroy(m_HeroEnchant);
			m_HeroEnchant = null;
		}
	}
	
	void ShowEvolutionTuto()
	{
		if(m_HeroEvolution == null)
		{
			m_HeroEvolution = NGUITools.AddChild(UIMng.GetInstance().m_Game, m_HeroEvolutionPrefab);
            Vector3 pos = m_HeroEvolution.transform.localPosition;
            pos.z = -500;
            m_HeroEvolution.transform.localPosition = pos;
			m_HeroEvolution.GetComponent<HeroEvolutionTutorial>().Init();
		}
	}
	
	void HideEvolutionTuto()
	{
		if(m_HeroEvolution != null)
		{
			NGUITools.Destroy(m_HeroEvolution);
			m_HeroEvolution = null;
		}
	}
	
	void ShowGearEvolutionTuto()
	{
		if(m_GearEvolution == null)
		{
			m_GearEvolution = NGUITools.AddChild(UIMng.GetInstance().m_Game, m_GearEvolutionPrefab);
            Vector3 pos = m_GearEvolution.transform.localPosition;
            pos.z = -500;
            m_GearEvolution.transform.localPosition = pos;
			m_GearEvolution.GetComponent<GearEvolutionTutorial>().Init();
		}
	}
	
	void HideGearEvolutionTuto()
	{
		if(m_GearEvolution != null)
		{
			NGUITools.Destroy(m_GearEvolution);
			m_GearEvolution = null;
		}
	}
	
	
	void ShowResourceTuto()
	{
		if(m_Resource == null)
		{
			m_Resource = NGUITools.AddChild(UIMng.GetInstance().m_Game, m_ResourcePrefab);
            Vector3 pos = m_Resource.transform.localPosition;
            pos.z = -500;
            m_Resource.transform.localPosition = pos;
			m_Resource.GetComponent<ResourceTutorial>().Init();
		}
	}
	
	void HideResourceTuto()
	{
		if(m_Resource != null)
		{
			NGUITools.Destroy(m_Resource);
			m_Resource = null;
		}
	}
	
	
	void ShowGoldTuto()
	{
		if(m_Gold == null)
		{
			m_Gold = NGUITools.AddChild(UIMng.GetInstance().m_Game, m_GoldPrefab);
            Vector3 pos = m_Gold.transform.localPosition;
            pos.z = -500;
            m_Gold.transform.localPosition = pos;
			m_Gold.GetComponent<GetGoldTutorial>().Init();
		}
	}
	
	void HideGoldTuto()
	{
		if(m_Gold != null)
		{
			NGUITools.Destroy(m_Gold);
			m_Gold = null;
		}
	}
	
	void ShowFoodTuto()
	{
		if(m_Food == null)
		{
			m_Food = NGUITools.AddChild(UIMng.GetInstance().m_Game, m_FoodPrefab);
            Vector3 pos = m_Food.transform.localPosition;
            pos.z = -500;
            m_Food.transform.localPosition = pos;
			m_Food.GetComponent<GetFoodTutorial>().Init();
		}
	}
	
	void HideFoodTuto()
	{
		if(m_Food != null)
		{
			NGUITools.Destroy(m_Food);
			m_Food = null;
		}
	}
	
	void ShowMainHeroTuto()
	{
		if(m_Food == null)
		{
			m_MainHero = NGUITools.AddChild(UIMng.GetInstance().m_Game, m_MainHeroPrefab);
            Vector3 pos = m_MainHero.transform.localPosition;
            pos.z = -500;
            m_MainHero.transform.localPosition = pos;
			m_MainHero.GetComponent<MainHeroTutorial>().Init();
		}
	}
	
	void HideMainHeroTuto()
	{
		if(m_MainHero != null)
		{
			NGUITools.Destroy(m_MainHero);
			m_MainHero = null;
		}
	}
	
	
	/// <summary>
	/// Adds a new TweenScale that shrinks the object from 1.5x to 1x over 0.6 seconds, played once
	/// with ease-in-out. It then chains into an alpha tween through OnFinishScale. Each call adds
	/// another component, so calling it twice on one object stacks tweens.
	/// </summary>
	public void TweenStart(GameObject go)
	{
		TweenScale tweenScale = (TweenScale)go.AddComponent("TweenScale");
		tweenScale.method = UITweener.Method.EaseInOut;
		tweenScale.style = UITweener.Style.Once;
		tweenScale.steeperCurves = true;
		tweenScale.duration = 0.6f;
		tweenScale.from.x = 1.5f;
		tweenScale.from.y = 1.5f;
		tweenScale.from.z = 1.5f;
		tweenScale.to.x = 1.0f;
		tweenScale.to.y = 1.0f;
		tweenScale.to.z = 1.0f;
		// Once the scale tween completes, OnFinishScale receives the tweener and uses its
		// GameObject for the next stage.
		tweenScale.onFinished = OnFinishScale;
	}
	
	/// <summary>
	/// Adds a TweenAlpha on the same object that fades between 0.3 and 1.0 over 0.5 seconds in
	/// ping-pong style.
	/// </summary>
	void OnFinishScale(UITweener tween)
	{
		TweenAlpha tweenAlpha = (TweenAlpha)tween.gameObject.AddComponent("TweenAlpha");
		tweenAlpha.from = 0.3f;
		tweenAlpha.to = 1.0f;
		tweenAlpha.style = UITweener.Style.PingPong;
		tweenAlpha.duration = 0.5f;
		tweenAlpha.steeperCurves = true;
		tweenAlpha.onFinished = OnFinishAlpha;
	}
	
	/// <summary>
	/// Resets the object's TweenAlpha and plays it forward again from the start.
	/// </summary>
	void OnFinishAlpha(UITweener tween)
	{
		tween.gameObject.GetComponent<TweenAlpha>().Reset();
		tween.gameObject.GetComponent<TweenAlpha>().Play(true);
	}
}
