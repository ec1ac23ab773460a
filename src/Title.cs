/*
 * Runs the title screen. It sets up the create, continue and mode-select panels, shows the version
 * label, and starts login through a Java login call on the Android activity. The private m_Type
 * records which account panel is current, so ShowAccountUI and TryAccountCreate reopen that same
 * panel. A new name must pass OnSubmit's checks and a yes/no box before a make-ID packet goes to
 * the master server. OnStart sends the login packet once per bSendConnect cycle, while
 * bTouchLoginStart blocks repeated login taps until SetTouchOn clears it.
 */
using System;
using TooEncryption;
using UnityEngine;

public class Title : MonoBehaviour
{
	/// <summary>
	/// Cached by GetInstance after its first scene lookup.
	/// </summary>
	private static Title instance;

	public GameObject m_CreateGO;

	public GameObject m_ContinueGO;

	public GameObject m_SelectMode;

	public GameObject m_ClearButton;

	public GameObject m_KakaoButton;

	public GameObject m_AppGrade;

	public GameObject m_SelectServerPrefab;

	private GameObject m_SelectServer;

	/// <summary>
	/// Set by OnStart once the login packet is sent. While it is true, further OnStart calls return
	/// at once, until SetSendConnect(false) clears it.
	/// </summary>
	private bool bSendConnect;

	private string strNick;

	public static string m_Version;

	private Title.TYPE m_Type;

	/// <summary>
	/// False until the first Update, which uses it to run its setup only once.
	/// </summary>
	private bool bWile;

	/// <summary>
	/// Static guard against repeated login taps. OnTouchLogIn sets it, and Start and SetTouchOn
	/// clear it.
	/// </summary>
	public static bool bTouchLoginStart = false;

	public static WebView webView = new WebView();

	/// <summary>
	/// Inclusive bounds on name length in chars, used by OnSubmit and ContinueStart. With 1 and 10,
	/// an empty name or an 11-char name is rejected.
	/// </summary>
	public static int MIN_SIZE = 1;

	public static int MAX_SIZE = 10;

    public static Title GetInstance()
	{
		// Unity's overloaded bool test, so a destroyed Title also counts as missing and triggers a
		// new search. When none is found the error is logged and null is returned.
		if (!instance)
		{
            instance = UnityEngine.Object.FindObjectOfType(typeof(Title)) as Title;
			if (!instance)
			{
				UnityEngine.Debug.LogError("There needs to be one active Title script on a GameObject in your scene.");
			}
		}
		return instance;
	}

	private void Awake()
	{
		// Starts on NEW, so ShowAccountUI(true) before any other panel choice reopens the create
		// panel.
		this.m_Type = Title.TYPE.NEW;
		NotificationMng.GetInstance().Init();
		this.m_AppGrade.gameObject.SetActive(false);
		// Back and BackSeverList later reset these tweens through UIMng.TweenScaleReset.
		UIMng.AddTweenScale(this.m_CreateGO.gameObject, 0.2f);
		UIMng.AddTweenScale(this.m_ContinueGO.gameObject, 0.2f);
		UIMng.AddTweenScale(this.m_SelectMode.gameObject, 0.2f);
		this.m_CreateGO.SetActive(false);
		this.m_ContinueGO.SetActive(false);
		this.m_SelectMode.SetActive(false);
		this.m_KakaoButton.SetActive(false);
		// The make-ID and login packets below read GameMng.m_UID, so it must be set again before
		// any of them is sent.
		GameMng.m_UID = string.Empty;
	}

	private void Start()
	{
		if (GameObject.Find("LogoRoot") != null)
		{
			UnityEngine.Object.Destroy(GameObject.Find("LogoRoot").gameObject);
		}
		Title.bTouchLoginStart = false;
		base.transform.FindChild("Loading").gameObject.SetActive(false);
		// On live servers the label shows only the version, with "(CBT)" appended when bTest is
		// not zero. Other servers prefix the version with the selected server type.
		if (GameMng.IsLiveServer())
		{
			if (GameMng.bTest == 0)
			{
				base.transform.FindChild("Ver").GetComponent<UILabel>().text = "v " + Title.m_Version;
			}
			else
			{
				base.transform.FindChild("Ver").GetComponent<UILabel>().text = "v " + Title.m_Version + "(CBT)";
			}
		}
		else
		{
            base.transform.FindChild("Ver").GetComponent<UILabel>().text = StringMng.GetInstance().SumString(new object[]
			{
				GameMng.m_ServerTypeSelect.ToString(),
				" ",
				Title.m_Version
			});
		}
		base.transform.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1303);
		if (GameMng.IsLiveServer())
		{
			this.m_ClearButton.gameObject.SetActive(false);
		}
		else
		{
			this.m_ClearButton.gameObject.SetActive(true);
		}
		this.m_ClearButton.gameObject.SetActive(false);
		// The tap label stays hidden here, and the first Update turns it on with its alpha tween.
		base.transform.FindChild("Label").GetComponent<TweenAlpha>().enabled = false;
		base.transform.FindChild("Label").gameObject.SetActive(false);
		this.m_CreateGO.transform.FindChild("CreateAccount").FindChild("Button").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1931);
		this.m_CreateGO.transform.FindChild("CreateAccount").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1930);
	}

	private void Back()
	{
		// Returns to mode select from either account panel and resets all three scale tweens.
		this.m_Type = Title.TYPE.SELECT;
		this.m_ContinueGO.SetActive(false);
		this.m_CreateGO.SetActive(false);
		this.m_SelectMode.SetActive(true);
		UIMng.TweenScaleReset(this.m_ContinueGO.gameObject);
		UIMng.TweenScaleReset(this.m_CreateGO.gameObject);
		UIMng.TweenScaleReset(this.m_SelectMode.gameObject);
	}

	private void ShowContinueWindow()
	{
		this.m_Type = Title.TYPE.CONTINUE;
		this.m_SelectMode.SetActive(false);
		this.m_ContinueGO.SetActive(true);
		this.m_ContinueGO.transform.FindChild("NameInput").FindChild("AccountLabel").GetComponent<UILabel>().text = string.Empty;
		this.m_ContinueGO.transform.FindChild("KeyInput").FindChild("AccountLabel").GetComponent<UILabel>().text = string.Empty;
	}

    private void ShowCreateWindow()
	{
		this.m_Type = Title.TYPE.NEW;
		this.m_SelectMode.SetActive(false);
		this.m_CreateGO.SetActive(true);
		this.m_CreateGO.transform.FindChild("CreateAccount").FindChild("NameInput").FindChild("AccountLabel").GetComponent<UILabel>().text = string.Empty;
	}

	/// <summary>
	/// Reuses the create panel without the agreement section. It rewires the back button's function
	/// name to BackSeverList, so backing out returns to the server list rather than mode select.
	/// </summary>
	public void ShowZenvalorCreateWindow()
	{
		this.m_Type = Title.TYPE.NEW;
		this.m_SelectMode.SetActive(false);
		this.m_CreateGO.SetActive(true);
		this.m_CreateGO.transform.FindChild("Agreement").gameObject.SetActive(false);
		this.m_CreateGO.transform.FindChild("CreateAccount").FindChild("NameInput").FindChild("AccountLabel").GetComponent<UILabel>().text = string.Empty;
        this.m_CreateGO.transform.FindChild("CreateAccount").FindChild("BackButton").GetComponent<UIButtonMessage>().functionName = "BackSeverList";
	}

	private void BackSeverList()
	{
		this.m_Type = Title.TYPE.SELECT;
		this.m_ContinueGO.SetActive(false);
		this.m_CreateGO.SetActive(false);
        this.m_SelectMode.SetActive(false);
		UIMng.TweenScaleReset(this.m_ContinueGO.gameObject);
		UIMng.TweenScaleReset(this.m_CreateGO.gameObject);
		UIMng.TweenScaleReset(this.m_SelectMode.gameObject);
		// ShowSelectServer uses m_SelectServer directly, so CreateSelectServer must have run
		// first.
		this.ShowSelectServer(true);
	}

	public void ShowSelectServer(bool bShow)
	{
		this.m_SelectServer.SetActive(bShow);
	}

	public void OnSubmit()
	{
		// Stored in the field because the make-ID senders read strNick after the yes/no box is
		// answered.
		this.strNick = this.m_CreateGO.transform.FindChild("CreateAccount").FindChild("NameInput").FindChild("AccountLabel").GetComponent<UILabel>().text;
		if (this.strNick.Length < Title.MIN_SIZE || this.strNick.Length > Title.MAX_SIZE)
		{
			SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1177));
			return;
		}
		string strNick = this.strNick;
		// Among chars below 128, only ASCII letters and digits are accepted; chars at 128 or above
		// pass. For example "ab_1" is rejected at '_' (95), and a rejected name also clears the
		// input field.
		for (int i = 0; i < strNick.Length; i++)
		{
			char value = strNick[i];
			// The char's code, so these are code range checks.
			int charCode = value;
			if (charCode < 128 && (47 >= charCode || charCode >= 58) && (64 >= charCode || charCode >= 91) && (96 >= charCode || charCode >= 123))
			{
				SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1933));
				this.m_CreateGO.transform.FindChild("CreateAccount").FindChild("NameInput").FindChild("AccountLabel").GetComponent<UILabel>().text = string.Empty;
				return;
			}
		}
		// The Yes button of the confirm box calls SendWelvevioMakeID on this object by name.
		string funcName = "SendWelvevioMakeID";
		SceneMng.GetInstance().ShowMessageBoxYesNo(base.gameObject, funcName, string.Empty, StringMng.GetInstance().Get(1258, new string[]
		{
			this.strNick
		}));
	}

	/// <summary>
	/// Goes to the game server through SendPacket and waits for SC_MAKE_ID. SendMakeID and
	/// SendWelvevioMakeID go to the master server and wait for LC_MAKE_ID.
	/// </summary>
	private void SendZenvalorMakeID()
	{
		Util.CustomLog("SendMakeID");
		this.ShowAccountUI(false);
		CS_MAKE_ID packet = new CS_MAKE_ID(this.strNick, GameMng.m_UID, DeviceInfo.PhoneNumber, (int)Purchase.PS_TYPE, DeviceInfo.PhoneSimOperatorNumber, SystemInfo.operatingSystem, DeviceInfo.RegistrationId);
		ConnectMng.GetInstance().SendPacket(packet, new string[]
		{
			"SC_MAKE_ID"
		});
	}

	private void SendMakeID()
	{
		Util.CustomLog("SendMakeID");
		this.ShowAccountUI(false);
		CL_MAKE_ID packet = new CL_MAKE_ID(this.strNick, DeviceInfo.PhoneNumber, (int)Purchase.PS_TYPE, DeviceInfo.PhoneSimOperatorNumber, SystemInfo.operatingSystem, DeviceInfo.RegistrationId);
		ConnectMng.GetInstance().SendPacketToMaster(packet, new string[]
		{
			"LC_MAKE_ID"
		});
	}

	private void SendWelvevioMakeID()
	{
		Util.CustomLog("SendWelvevioMakeID");
		this.ShowAccountUI(false);
		// long.Parse throws when facebookID is null or not a whole number, and in that case no
		// packet is built or sent. The guest flag and version travel with the name and UID.
		CL_Welvevio_MAKE_ID packet = new CL_Welvevio_MAKE_ID(this.strNick, GameMng.m_UID, DeviceInfo.PhoneNumber, (int)Purchase.PS_TYPE, DeviceInfo.PhoneSimOperatorNumber, SystemInfo.operatingSystem, DeviceInfo.RegistrationId, Title.m_Version, WelvevioCallback.IsGuest, long.Parse(WelvevioCallback.facebookID));
		ConnectMng.GetInstance().SendPacketToMaster(packet, new string[]
		{
			"LC_MAKE_ID"
		});
	}

	private void DeleteKey()
	{
		// Only NICK_NAME is removed. NICK_PW stays, so LoadAccount returns false until SaveAccount
		// writes a name again.
		EncryptedPlayerPrefs.DeleteKey("NICK_NAME");
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Undoes TryAccountCreate's lock. It re-enables the title button's collider, hides the spinner
	/// and lets OnTouchLogIn run again.
	/// </summary>
	public void SetTouchOn()
	{
		base.transform.FindChild("Button").GetComponent<BoxCollider>().enabled = true;
		this.ShowLoadingIndicator(false);
		Title.bTouchLoginStart = false;
	}

	public void TryAccountCreate()
	{
		this.DeleteKey();
		// The title button takes no taps while the account panel is open, until SetTouchOn
		// re-enables its collider.
		base.transform.FindChild("Button").GetComponent<BoxCollider>().enabled = false;
		base.transform.FindChild("Label").gameObject.SetActive(false);
		base.transform.FindChild("Loading").gameObject.SetActive(false);
		// Clears the input fields of the current panel. In the NEW case it also hides the
		// agreement and the back button.
		switch (this.m_Type)
		{
		case Title.TYPE.CONTINUE:
			this.m_ContinueGO.transform.FindChild("NameInput").FindChild("AccountLabel").GetComponent<UILabel>().text = string.Empty;
			this.m_ContinueGO.transform.FindChild("KeyInput").FindChild("AccountLabel").GetComponent<UILabel>().text = string.Empty;
			break;
		case Title.TYPE.NEW:
			this.m_CreateGO.transform.FindChild("CreateAccount").FindChild("NameInput").FindChild("AccountLabel").GetComponent<UILabel>().text = string.Empty;
			this.m_CreateGO.transform.FindChild("Agreement").gameObject.SetActive(false);
            this.m_CreateGO.transform.FindChild("CreateAccount").FindChild("BackButton").gameObject.SetActive(false);
			break;
		}
		this.ShowAccountUI(true);
	}

	public void OnTouchLogIn()
	{
		// When offline, a message box offers ReConnect, which forwards to GameMng. No flags
		// change, so the tap can be tried again.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1609), base.gameObject, "ReConnect");
			return;
		}
		if (Title.bTouchLoginStart)
		{
			return;
		}
		// Set before the login call so a second tap during it returns early. SetTouchOn is what
		// clears it.
		Title.bTouchLoginStart = true;
		this.m_KakaoButton.SetActive(false);
		this.ShowLoadingIndicator(true);
        this.ShowWelvevioLogin();
	}

	public void ShowLoadingIndicator(bool bFlag)
	{
		base.transform.FindChild("LoadingIndicator").gameObject.SetActive(bFlag);
	}

    /// <summary>
    /// Gets the current activity from UnityPlayer through JNI and calls its Java method login with
    /// a single string argument, the same call ShowWelvevioLogin makes.
    /// </summary>
    public void ShowZenvalorLogin()
    {
        AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
        androidJavaObject.Call("login", new object[]
		{
			"call the login api"
		});
    }

    public void ShowWelvevioLogin()
    {
        AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
		androidJavaObject.Call("login", new object[]
		{
			"call the login api"
		});
    }

	private void InitWelvevio()
	{
	}

	private void ReConnect()
	{
		SceneMng.GetInstance().m_GameMng.SendMessage("ReConnect");
	}

	public void OnLoginServerSuccess()
	{
		this.LoginStart();
	}

	private void ContinueStart()
	{
		string text = this.m_ContinueGO.transform.FindChild("NameInput").FindChild("AccountLabel").GetComponent<UILabel>().text;
		string text2 = this.m_ContinueGO.transform.FindChild("KeyInput").FindChild("AccountLabel").GetComponent<UILabel>().text;
		// Checks run in this order: empty name (text 1177), then empty key (1312), then name
		// length (1177 again).
		if (text.CompareTo(string.Empty) == 0)
		{
			SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1177));
			return;
		}
		if (text2.CompareTo(string.Empty) == 0)
		{
			SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1312));
			return;
		}
		if (text.Length < Title.MIN_SIZE || text.Length > Title.MAX_SIZE)
		{
			SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1177));
			return;
		}
		GameMng.m_ID = text;
		GameMng.m_PASS = text2;
		// Only the name is saved, in base64. The key stays in GameMng.m_PASS for this session.
		this.SaveAccount(GameMng.m_ID);
		this.ShowAccountUI(false);
		this.LoginStart();
	}

	/// <summary>
	/// Returns false with both outputs empty unless both keys exist and the stored name is not
	/// empty. Otherwise both values are base64-decoded to UTF-8, and FromBase64String throws on a
	/// stored value that is not valid base64.
	/// </summary>
	private bool LoadAccount(out string account, out string pw)
	{
		bool flag = EncryptedPlayerPrefs.HasKey("NICK_NAME");
		bool flag2 = EncryptedPlayerPrefs.HasKey("NICK_PW");
		account = EncryptedPlayerPrefs.GetString("NICK_NAME", string.Empty);
		if (account.Length <= 0 || !flag || !flag2)
		{
			account = string.Empty;
			pw = string.Empty;
			return false;
		}
		account = EncryptedPlayerPrefs.GetString("NICK_NAME", string.Empty);
		pw = EncryptedPlayerPrefs.GetString("NICK_PW", string.Empty);
		account = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(account));
		pw = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(pw));
		return true;
	}

	public void SaveAccount(string account)
	{
		// For example "ab" is stored as "YWI=" through EncryptedPlayerPrefs, then flushed with
		// PlayerPrefs.Save.
		string value = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(account));
		EncryptedPlayerPrefs.SetString("NICK_NAME", value);
		PlayerPrefs.Save();
	}

	public void ShowAccountUI(bool bFlag)
	{
		// Hiding closes all three panels, while showing opens only the panel that matches m_Type.
		if (!bFlag)
		{
			this.m_CreateGO.SetActive(bFlag);
			this.m_ContinueGO.SetActive(bFlag);
			this.m_SelectMode.SetActive(bFlag);
		}
		else
		{
			switch (this.m_Type)
			{
			case Title.TYPE.CONTINUE:
				this.m_ContinueGO.SetActive(bFlag);
				break;
			case Title.TYPE.NEW:
				this.m_CreateGO.SetActive(bFlag);
				break;
			case Title.TYPE.SELECT:
				this.m_SelectMode.SetActive(bFlag);
				break;
			}
		}
	}

	public void LoginStart()
	{
		this.OnStart();
	}

	public void ShowConnetImage(bool bFlag)
	{
		base.transform.FindChild("Loading").gameObject.SetActive(bFlag);
	}

	public void ZenvalorLoginCheck()
	{
		Util.CustomLog("Send CS_DEFENDING");
		// Sent through ConnectMng with the player key, and the reply expected is SC_DEFENDING.
		CS_DEFENDING packet = new CS_DEFENDING(GameMng.nPlayerKey);
		ConnectMng.GetInstance().SendPacket(packet, new string[]
		{
			"SC_DEFENDING"
		});
	}

	public void ZenvalorLoginStart()
	{
		base.transform.FindChild("Loading").gameObject.SetActive(true);
		Util.CustomLog("Send CS_CH_LOGIN");
		CS_CH_LOGIN packet = new CS_CH_LOGIN(GameMng.nPlayerKey, GameMng.m_UID, DeviceInfo.PhoneNumber, DeviceInfo.PhoneModelName, (int)Purchase.PS_TYPE, DeviceInfo.PhoneSimOperatorNumber, Title.m_Version, "default", SystemInfo.operatingSystem, DeviceInfo.RegistrationId);
		// Unlike OnStart, this sends over TOOSocket.Sock, not the login socket, and has no
		// bSendConnect guard.
		SendJSon.Instance.SendData(TOOSocket.GetInstance().Sock, packet._ht);
		base.transform.FindChild("Label").GetComponent<TweenAlpha>().enabled = false;
		base.transform.FindChild("Label").gameObject.SetActive(false);
		base.transform.FindChild("Loading").gameObject.SetActive(true);
		// Saved with plain PlayerPrefs, not EncryptedPlayerPrefs.
		PlayerPrefs.SetString("CONNECT_NICKNAME", GameMng.m_ID);
	}

	public void SetSendConnect(bool bFlag)
	{
		this.bSendConnect = bFlag;
	}

	private void OnStart()
	{
		if (this.bSendConnect)
		{
			return;
		}
		Util.CustomLog("Send CL_LOGIN_Welvevio");
		base.transform.FindChild("Label").GetComponent<TweenAlpha>().enabled = false;
		base.transform.FindChild("Label").gameObject.SetActive(false);
		base.transform.FindChild("Loading").gameObject.SetActive(true);
		// Guests log in with the TOO_WAYIUID value from PlayerPrefs, or an empty string if that
		// key is absent. Everyone else uses GameMng.m_UID, and both go over the login socket.
		if (WelvevioCallback.IsGuest)
		{
			string text = string.Empty;
			if (PlayerPrefs.HasKey("TOO_WAYIUID"))
			{
				text = PlayerPrefs.GetString("TOO_WAYIUID");
			}
			CL_Welvevio_LOGIN packet = new CL_Welvevio_LOGIN(string.Empty, text, Title.m_Version);
			SendJSon.Instance.SendData(TOOSocket.GetInstance().LogInSocket, packet._ht);
		}
		else
		{
			CL_Welvevio_LOGIN packet2 = new CL_Welvevio_LOGIN(string.Empty, GameMng.m_UID, Title.m_Version);
			SendJSon.Instance.SendData(TOOSocket.GetInstance().LogInSocket, packet2._ht);
		}
		// Set only after the send, so the next OnStart call returns early.
		this.bSendConnect = true;
	}

	private void Update()
	{
		if (!this.bWile)
		{
			// Runs only on the first frame, hiding the login spinner and showing the fading tap
			// label.
			this.bWile = true;
			base.transform.FindChild("LoadingIndicator").gameObject.SetActive(false);
			base.transform.FindChild("Label").GetComponent<TweenAlpha>().enabled = true;
			base.transform.FindChild("Label").gameObject.SetActive(true);
		}
	}

	private void OpenKakao()
	{
		// Passes the SKT store URL when the purchase type is SKT and the GOOGLE URL for every
		// other type. Both go to the activity method with the same two localized strings.
		if (Purchase.PS_TYPE == PURCHASE_SERVICE.SKT)
		{
			DeviceInfo.activity.Call("OpenKaKaoLink_Android", new object[]
			{
				GameMng.GetStoreURL(PURCHASE_SERVICE.SKT),
				StringMng.GetInstance().Get(1610),
				StringMng.GetInstance().Get(1611)
			});
		}
		else
		{
			DeviceInfo.activity.Call("OpenKaKaoLink_Android", new object[]
			{
				GameMng.GetStoreURL(PURCHASE_SERVICE.GOOGLE),
				StringMng.GetInstance().Get(1610),
				StringMng.GetInstance().Get(1611)
			});
		}
	}

	public GameObject CreateSelectServer()
	{
		// Keeps x and y from the prefab and sets local z to -80. The object is stored for
		// ShowSelectServer and GetSelectServer.
		this.m_SelectServer = NGUITools.AddChild(base.gameObject, this.m_SelectServerPrefab);
		Vector3 localPosition = this.m_SelectServer.transform.localPosition;
		localPosition.z = -80f;
		this.m_SelectServer.transform.localPosition = localPosition;
		return this.m_SelectServer;
	}

	public GameObject GetSelectServer()
	{
		return this.m_SelectServer;
	}

	/// <summary>
	/// ShowAccountUI maps SELECT, CONTINUE and NEW to the mode-select, continue and create panels.
	/// </summary>
	private enum TYPE
	{
		SELECT,
		CONTINUE,
		NEW
	}
}
