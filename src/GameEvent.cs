/*
 * Plays short scripted dialogue lines for game events, each line pairing a face sprite with
 * localized text. Awake builds one line sequence per event state from StringMng. ShowEventMessage
 * shows an event only if no PlayerPrefs key for it exists yet: it records that key, creates the UI
 * prefab once, slides it into view and displays the first line. NextIndex then steps through the
 * current state's lines and moves the panel back off-screen after the last one. ShowEventMessage
 * must run before NextIndex, because it creates m_GameEvent and sets m_currentEventState, which
 * NextIndex reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameEvent : MonoBehaviour {

	/// <summary>
	/// Prefix for the PlayerPrefs "already shown" flags; GetEventString appends the enum name, so
	/// FIRST_OPTION becomes "FB_EVENT_FIRST_OPTION".
	/// </summary>
	private const string REG_KEY = "FB_EVENT_";	

	/// <summary>
	/// Cached by GetInstance after the first successful scene lookup.
	/// </summary>
	private static GameEvent instance;

	//freya slicedSprite
	private UISlicedSprite m_slicedSprite;
	//freya talking string
	private UILabel m_freyaMessageLabel;

	/// <summary>
	/// Stored as plain ints inside GameMessage and cast back to this enum in EventMessage to pick a
	/// sprite.
	/// </summary>
	private enum FACE_STATE : int { NORMAL_FACE = 0, SMILE_FACE, ANGRY_FACE };

	/// <summary>
	/// One event's dialogue: two parallel lists that AddMessage always grows together, so one index
	/// reads a matching face and text, plus a cursor into them.
	/// </summary>
	private class GameMessage
	{
		private List<int> m_freyaFace;
		private List<string> m_message;

		/// <summary>
		/// Defaults to 0, so a new sequence starts at its first line.
		/// </summary>
		private int m_nIndex;
		public GameMessage()
		{
			m_freyaFace = new List<int> ();
			m_message = new List<string> ();
		}

		/// <summary>
		/// Advances the cursor and reports whether a line remains; with three lines, 0→1 and 1→2
		/// return true, while 2→3 reaches Count, resets to 0 and returns false, leaving the
		/// sequence rewound.
		/// </summary>
		public bool NextIndex() {
			m_nIndex++;

			if (m_nIndex >= m_freyaFace.Count) {
				m_nIndex	= 0;
				return false;
			}

			return true;
		}

		public void AddMessage(int nfreyaFace, string message) {
			m_freyaFace.Add (nfreyaFace);
			m_message.Add (message);
		}

		/// <summary>
		/// Reads at the cursor with no bounds check; an empty sequence would throw, but every
		/// sequence built in Initialization has at least one line.
		/// </summary>
		public int GetFreyaFace() {
			return m_freyaFace [m_nIndex];
		}

		public string GetFreyaMessage() {
			return m_message [m_nIndex];
		}

	};

	//event state
	private EventState.EVENT_STATE m_currentEventState;

	//freya message
	private Dictionary<EventState.EVENT_STATE, GameMessage> m_freyaMessage;


	//object's creation position
	private Vector3 m_vCreatePos;
	//Screen's position
	private Vector3 m_vViewPos;

	/// <summary>
	/// Assigned in the inspector; instantiated once by GetEventPrefab and then reused.
	/// </summary>
	public GameObject m_GameEventPrefab;
	private GameObject m_GameEvent;

	/// <summary>
	/// Lazy scene lookup; if no GameEvent component is active it logs an error and returns null, so
	/// callers must handle a null result.
	/// </summary>
	public static GameEvent GetInstance(){
		if( !instance ){
			instance = FindObjectOfType(typeof (GameEvent)) as GameEvent;
			if( !instance ){
				Debug.LogError ("There needs to be one active ObjectMng script on a GameObject in your scene.");
			}
		}
		
		return instance;
	}

	private string GetEventString(EventState.EVENT_STATE state){
		return REG_KEY + state.ToString ();
	}

	/// <summary>
	/// Initialization calls StringMng.GetInstance here, so the string manager must already be
	/// usable when this Awake runs.
	/// </summary>
	void Awake(){
		Initialization ();

		//object's creation position
		m_vCreatePos	= new Vector3(2000.0f, 0.0f, -1300.0f);
		// The panel is hidden by moving it to x 2000 rather than deactivating it; the view
		// position keeps the same z (-1300) and only changes x to 0.
		m_vViewPos	= new Vector3(0.0f, 0.0f, m_vCreatePos.z);

	}

	/// <summary>
	/// Each event state gets exactly one entry; Dictionary.Add throws on a repeated key, and a
	/// state with no entry here makes EventMessage and NextIndex throw KeyNotFoundException.
	/// </summary>
	private void Initialization() {
		m_freyaMessage	= new Dictionary<EventState.EVENT_STATE, GameMessage> ();

		GameMessage gameMessage	= new GameMessage();
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(200001));
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(200002));
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(200003));

		m_freyaMessage.Add (EventState.EVENT_STATE.FIRST_FRIENDS, gameMessage);
		//--------------------------------------------------------------------------
		gameMessage	= new GameMessage();
		gameMessage.AddMessage ((int)FACE_STATE.SMILE_FACE	, StringMng.GetInstance().Get(200005));
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(200006));
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(200007));

		m_freyaMessage.Add (EventState.EVENT_STATE.FIRST_OPTION, gameMessage);
		//--------------------------------------------------------------------------
		gameMessage	= new GameMessage();
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(200008));
		gameMessage.AddMessage ((int)FACE_STATE.SMILE_FACE	, StringMng.GetInstance().Get(200009));
		
		m_freyaMessage.Add (EventState.EVENT_STATE.FIRST_RESOURCE, gameMessage);
		//--------------------------------------------------------------------------
		gameMessage	= new GameMessage();
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(200013));
		gameMessage.AddMessage ((int)FACE_STATE.SMILE_FACE	, StringMng.GetInstance().Get(200014));
		
		m_freyaMessage.Add (EventState.EVENT_STATE.FIRST_CRISTALSHOP, gameMessage);
		//--------------------------------------------------------------------------
		gameMessage	= new GameMessage();
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(200015));
		gameMessage.AddMessage ((int)FACE_STATE.SMILE_FACE	, StringMng.GetInstance().Get(200016));
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(200017));
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(200018));
		
		m_freyaMessage.Add (EventState.EVENT_STATE.FIRST_HERO_MIX, gameMessage);
		//--------------------------------------------------------------------------
		gameMessage	= new GameMessage();
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(200020));
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(200021));
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(200022));
		gameMessage.AddMessage ((int)FACE_STATE.SMILE_FACE	, StringMng.GetInstance().Get(200023));
		
		m_freyaMessage.Add (EventState.EVENT_STATE.FIRST_HERO_COMBINE, gameMessage);

		//--------------------------------------------------------------------------
		//after venture 1 win battle, first 
		//--------------------------------------------------------------------------
		//300000
		gameMessage	= new GameMessage();
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(300000));
		gameMessage.AddMessage ((int)FACE_STATE.ANGRY_FACE	, StringMng.GetInstance().Get(300001));
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(300002));
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(300003));
		gameMessage.AddMessage ((int)FACE_STATE.SMILE_FACE	, StringMng.GetInstance().Get(300004));
		m_freyaMessage.Add (EventState.EVENT_STATE.VENTURE_1, gameMessage);
		//300005
		gameMessage	= new GameMessage();
		gameMessage.AddMessage ((int)FACE_STATE.ANGRY_FACE	, StringMng.GetInstance().Get(300005));
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(300006));
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(300007));
		m_freyaMessage.Add (EventState.EVENT_STATE.VENTURE_2, gameMessage);
		//300008
		gameMessage	= new GameMessage();
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(300008));
		gameMessage.AddMessage ((int)FACE_STATE.ANGRY_FACE	, StringMng.GetInstance().Get(300009));
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(300010));
		m_freyaMessage.Add (EventState.EVENT_STATE.VENTURE_3, gameMessage);
		//300011
		gameMessage	= new GameMessage();
		gameMessage.AddMessage ((int)FACE_STATE.SMILE_FACE	, StringMng.GetInstance().Get(300011));
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(300012));
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(300015));
		m_freyaMessage.Add (EventState.EVENT_STATE.VENTURE_4, gameMessage);
		//300016
		gameMessage	= new GameMessage();
		gameMessage.AddMessage ((int)FACE_STATE.ANGRY_FACE	, StringMng.GetInstance().Get(300016));
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(300017));
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(300018));
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(300019));
		m_freyaMessage.Add (EventState.EVENT_STATE.VENTURE_5, gameMessage);
		//300020
		gameMessage	= new GameMessage();
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(300020));
		gameMessage.AddMessage ((int)FACE_STATE.ANGRY_FACE	, StringMng.GetInstance().Get(300021));
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(300022));
		gameMessage.AddMessage ((int)FACE_STATE.SMILE_FACE	, StringMng.GetInstance().Get(300023));
		m_freyaMessage.Add (EventState.EVENT_STATE.VENTURE_6, gameMessage);
		//300024
		gameMessage	= new GameMessage();
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(300024));
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(300025));
		gameMessage.AddMessage ((int)FACE_STATE.SMILE_FACE	, StringMng.GetInstance().Get(300026));
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(300027));
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(300028));
		m_freyaMessage.Add (EventState.EVENT_STATE.VENTURE_7, gameMessage);
		//300029
		gameMessage	= new GameMessage();
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(300029));
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(300030));
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(300031));
		m_freyaMessage.Add (EventState.EVENT_STATE.VENTURE_8, gameMessage);
		//300032
		gameMessage	= new GameMessage();
		gameMessage.AddMessage ((int)FACE_STATE.SMILE_FACE	, StringMng.GetInstance().Get(300032));
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(300033));
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(300034));
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(300035));
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(300036));
		m_freyaMessage.Add (EventState.EVENT_STATE.VENTURE_9, gameMessage);

		//-----------------------------------------------------------------------
		//300038
		gameMessage	= new GameMessage();
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(300038));
		m_freyaMessage.Add (EventState.EVENT_STATE.LEVEL_7, gameMessage);
		//300039
		gameMessage	= new GameMessage();
		gameMessage.AddMessage ((int)FACE_STATE.NORMAL_FACE	, StringMng.GetInstance().Get(300039));
		m_freyaMessage.Add (EventState.EVENT_STATE.LEVEL_4, gameMessage);

	}

	/// <summary>
	/// Uses the state last set by EventMessage; it shows the next line while one remains, otherwise
	/// it parks the panel at the creation position.
	/// </summary>
	public void NextIndex() {
		if( m_freyaMessage[m_currentEventState].NextIndex() ) {
			EventMessage( m_currentEventState );
		}
		else {
			//hide GameEvent
			m_GameEvent.transform.localPosition	= m_vCreatePos;
		}
	}

	//get current event message
	private void EventMessage(EventState.EVENT_STATE state) {
		// Remembered so later NextIndex calls keep reading the same sequence.
		m_currentEventState	= state;

		FACE_STATE faceState = (FACE_STATE)m_freyaMessage [m_currentEventState].GetFreyaFace ();
		string m_message	 = m_freyaMessage [m_currentEventState].GetFreyaMessage ();

		// A face value outside the three enum members matches no case and leaves the previous
		// sprite in place.
		switch (faceState) {
		case FACE_STATE.NORMAL_FACE:
			m_slicedSprite.spriteName	= UiString.FreyaNomal;
			break;
		case FACE_STATE.SMILE_FACE:
			m_slicedSprite.spriteName	= UiString.FreyaSmile;
			break;
		case FACE_STATE.ANGRY_FACE:
			m_slicedSprite.spriteName	= UiString.FreyaAngry;
			break;
		};
		
		// Text is set after the sprite, so both change together for the same line.
		m_freyaMessageLabel.text	= m_message;
	}

	//---------------------------------------
	//enable specific event's ui
	//---------------------------------------
	public void ShowEventMessage(EventState.EVENT_STATE state){
		// While the tutorial runs nothing is shown and no key is written, so the event can still
		// appear later; this return also skips hiding the flash label below.
		if (NewTutorialMng.bRunning == true) {
			return;		
		}

		string key	= GetEventString (state);
		// Only the key's existence matters; the stored value 1 is never read.
		bool isRead	= PlayerPrefs.HasKey (key);

		if (false == isRead) {
			// The prefab is built on the first unread event and kept for later ones.
			if( m_GameEvent == null ){
				GetEventPrefab();
			}

			//show the game event
			m_GameEvent.transform.localPosition	= m_vViewPos;
			// The flag is written before the dialogue is displayed, so the event counts as read
			// even if the player never steps through its lines.
			PlayerPrefs.SetInt( key, 1 );
			// Flushes the flag to storage straight away so it survives the app closing.
			PlayerPrefs.Save();
			//get freya message
			EventMessage( state );
		}
		// Runs for both read and unread events, so the flash label is hidden whenever a shown
		// event is requested outside the tutorial.
		UIMng.GetInstance ().m_EventFlashLabel.SetActive (false);
	}

	private void GetEventPrefab(){
		// NGUITools.AddChild instantiates the prefab as a child of UIMng's m_Game object.
		m_GameEvent		= NGUITools.AddChild(UIMng.GetInstance().m_Game, m_GameEventPrefab);
		// Looks up children by exact name; if a name is missing, FindChild returns null and the
		// GetComponent call throws.
		m_slicedSprite			= m_GameEvent.transform.FindChild("FreyaSprite").GetComponent<UISlicedSprite>();
		m_freyaMessageLabel		= m_GameEvent.transform.FindChild("FreyaMessage").GetComponent<UILabel>();
		// Points the button's UIButtonMessage at this object, so button presses are sent here.
		m_GameEvent.transform.FindChild("Button").GetComponentInChildren<UIButtonMessage>().target = this.gameObject;
	}

	/// <summary>
	/// Start, Update and OnDestroy have empty bodies; all setup happens in Awake and
	/// GetEventPrefab.
	/// </summary>
	void Start () {	
	}
	
	void Update () {
	}

	void OnDestroy() {
	}
}
