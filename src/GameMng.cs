/*
 * Acts as the client's central hub: it resets shared static state on Awake and Start, opens the
 * login connection chosen by the selected server type, and then drains the socket's packet queue
 * one packet per frame. Each packet is decrypted, parsed as JSON and dispatched on its NAME field
 * to the hero, collection, floor, UI and social managers. Most fields are static, so other classes
 * read login addresses, player keys, GAME_TYPE and m_bInGame straight from here. Login starts with
 * LC_ packets on the login socket and, after LC_LOGIN hands over an address, continues with SC_
 * packets on the game socket. Loading a base is a chain: hero infos, then floor infos, then gear
 * infos. Coroutines count floors and gears until LoadingFinish sends CS_LOADINGDONE and marks the
 * player as in game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using UnityEngine;

public class GameMng : MonoBehaviour
{
	/// <summary>
	/// Picked in the inspector through m_ServerType and copied into m_ServerTypeSelect in Awake.
	/// LogIn maps every value to a login endpoint, and IsLiveServer treats six of them as live.
	/// </summary>
	public enum ServerType
	{
		KOR_LIVE,
		PELLAVAN,
		QA,
		EVBEVO,
		BETA,
		iOS,
		ELTETRO_SERVER,
		BridaFen_JPN_DEV,
		BridaFen_JPN_LIVE,
		WELVEVIO_DEV,
		WELVEVIO_LIVE,
		ZENVALOR_DEV,
		ZENVALOR_LIVE,
		TINKERBELL
	}

	/// <summary>
	/// Inspector choice copied into the static bTest in Awake.
	/// </summary>
	public enum TEST
	{
		REAL,
		TEST
	}

	/// <summary>
	/// In this class it only feeds the number shown in the SC_OVER_BP message; the BP value itself
	/// is set from the packet unchanged.
	/// </summary>
	public const int MAX_BP = 100000;

	public GameObject m_UIMng;

	public GameMng.TEST TestFlag;

	/// <summary>
	/// Starts as "-1". SC_PLAYERINFO copies it into m_PASS, and SC_REQ_OFFCAILID runs int.Parse on
	/// it, so it must hold an integer string by the time that packet arrives.
	/// </summary>
	public static string m_UID = "-1";

	public static GameMng.TEST bTest;

	/// <summary>
	/// Set from LC_MAKE_ID's ID field before that field is checked, so it can also hold one of the
	/// rejection words such as "Short".
	/// </summary>
	public static string m_GuestKey = string.Empty;

	/// <summary>
	/// Nickname from SC_PLAYERINFO, SC_MAKE_ID or LC_MAKE_ID; LC_MAKE_ID also saves it through
	/// Title.SaveAccount.
	/// </summary>
	public static string m_ID = string.Empty;

	/// <summary>
	/// Holds m_UID after SC_PLAYERINFO, or the new UID or ID returned by SC_MAKE_ID or LC_MAKE_ID.
	/// </summary>
	public static string m_PASS = string.Empty;

	/// <summary>
	/// Parsed from SC_CONNECT's SERVERID, but only on the normal login path; a reconnect leaves it
	/// unchanged.
	/// </summary>
	public static int ServerID;

	/// <summary>
	/// Looked up by name in Awake; other classes can reach the scene root through this static.
	/// </summary>
	public static GameObject GameRoot;

	/// <summary>
	/// Cleared in Awake and set only after SC_STRONG_HERO_INFO has shown both event panels.
	/// </summary>
	public static bool bShowEvent = false;

	/// <summary>
	/// False from Awake until LoadingFinish runs. It gates the achievement system message in
	/// SC_AR_NEW and the resource reminders in SetNotification.
	/// </summary>
	public static bool m_bInGame = false;

	/// <summary>
	/// Holds this frame's Escape key-up result, refreshed at the top of every Update.
	/// </summary>
	private bool m_bEscape;

	/// <summary>
	/// NORMAL after Awake. SC_ABLE_ATTACK, SC_SELF_ATTACK and SC_DHEROINFOS switch it to ATTACK,
	/// and SC_ALL_HEROINFOS switches it back. It decides which floor and gear requests the loading
	/// chain sends, whether SC_EARNINFO is applied and whether the loading screen or the title is
	/// torn down.
	/// </summary>
	public static GAMETYPE.GameType GAME_TYPE = GAMETYPE.GameType.NORMAL;

	/// <summary>
	/// Receives one floor per FLOORINFO packet or per loading step in DoLoadingFloor, and a new
	/// floor after a successful SC_MAKEDONEFLOOR.
	/// </summary>
	public FloorGrid m_floorGrid;

	/// <summary>
	/// Awake reaches its YES label through the Panel/Button-OK/Label_YES child path. Renaming any
	/// of those children makes FindChild return null and Awake throw.
	/// </summary>
	public GameObject m_MessageBox_OK;

	/// <summary>
	/// Copied to Title.m_Version in Awake and sent in CL_VER_CH when the login server's notice is
	/// empty.
	/// </summary>
	public string m_Ver;

	public GameMng.ServerType m_ServerType;

	public COUNTRY Country;

	/// <summary>
	/// Instantiated under the 2D UI root each time ShowExistMeaageBox runs for a non-guest player.
	/// </summary>
	public GameObject m_ExistPanelPrefab;

	public GameObject m_ExistPanelPrefabSimple;

	/// <summary>
	/// Hidden in Start when IsLiveServer is true.
	/// </summary>
	public GameObject m_CullModeButton;

	/// <summary>
	/// Static so the quit-dialog helpers, including the static RemoveExistPanel, all act on the
	/// same instance. A non-null value means the dialog is showing, and Unity's null check also
	/// reports a destroyed panel as null.
	/// </summary>
	private static GameObject m_ExistPanel = null;

	/// <summary>
	/// While true, Update returns before PacketProcess, so queued packets wait. Start and Reset
	/// clear it.
	/// </summary>
	public static bool m_bConnectFail = false;

	/// <summary>
	/// Set once the login packet has been sent in reply to SC_CONNECT on a fresh login.
	/// </summary>
	public bool m_bSend_CS_LOGIN;

	/// <summary>
	/// Set by GC_DUPPLAYER. While it is true, Update still handles Escape but stops dequeuing
	/// packets, so nothing after the duplicate-login notice is processed. Start and Reset clear it.
	/// </summary>
	private static bool m_bDupplayer = false;

	/// <summary>
	/// Toggled by SwitchCullMode.
	/// </summary>
	public static bool m_bCullMode = false;

	/// <summary>
	/// The game server address: written from LC_LOGIN's IP and PORT, then overwritten with the
	/// socket's own values when SC_CONNECT arrives.
	/// </summary>
	public static string m_sGameIp = string.Empty;

	public static int m_nPort = 0;

	/// <summary>
	/// Copied from the socket when LC_CONNECT arrives.
	/// </summary>
	public static string m_sLoginIp = string.Empty;

	public static int m_nLoginPort = 0;

	// The login server the start points at; when set, LogIn connects here instead.
	public static string m_sStartLoginIp = string.Empty;

	/// <summary>
	/// Only read when m_sStartLoginIp is non-empty.
	/// </summary>
	public static int m_nStartLoginPort = 0;

	/// <summary>
	/// Set when the app returns to the foreground after more than 1800 seconds away, just before
	/// the socket is closed; cleared in Start.
	/// </summary>
	public static bool m_bForceDis = false;

	/// <summary>
	/// Taken from SC_RESTARTVENTURE's KEY before bAble is checked, so a refused start still
	/// overwrites it.
	/// </summary>
	public static long m_VentureKEY = 0L;

	/// <summary>
	/// When true, the next LC_CONNECT or SC_CONNECT calls ReConnectPanel.OnSendReLogin and clears
	/// the flag. On SC_CONNECT this skips the normal login packet.
	/// </summary>
	public static bool bReconnect = false;

	/// <summary>
	/// Gears added so far by the gear-loading coroutines, shared by all of them. GearLoadingFinish
	/// compares it with nTotalGearCount.
	/// </summary>
	private static int nAddGearCount = 0;

	/// <summary>
	/// GEARCOUNT from SC_FLOORINFOS. Loading completes when nAddGearCount reaches this value.
	/// </summary>
	private static int nTotalGearCount = 0;

	/// <summary>
	/// COUNT from SC_FLOORINFOS, counted down by one per loaded floor in DoLoadingFloor; at zero or
	/// below, hero placement and the gear request follow.
	/// </summary>
	private static int nTotalFloorCount = 0;

	/// <summary>
	/// Keeps GearLoadingFinish from completing twice in one load. Reset is the only place that
	/// clears it and the three counters.
	/// </summary>
	private static bool bProcessDoneFloor = false;

	/// <summary>
	/// The server type in effect, copied from the inspector value in Awake and read by LogIn and
	/// IsLiveServer.
	/// </summary>
	public static GameMng.ServerType m_ServerTypeSelect;

	/// <summary>
	/// Tracks the last focus state seen, so repeated focus events of the same kind are ignored and
	/// LostTime is taken only on a real transition.
	/// </summary>
	private bool m_bFocus = true;

	/// <summary>
	/// Set from LC_LOGIN's or SC_MAKE_ID's KEY and sent in the login packet built on SC_CONNECT.
	/// </summary>
	public static int nPlayerKey = 0;

	/// <summary>
	/// Chapter from SC_SUCC_VENTURELIST's CH1; Start sets it to 1.
	/// </summary>
	public static int m_curChapter;

	/// <summary>
	/// Seven flags, one per chapter index. Start leaves only index 0 true. SC_SUCC_VENTURELIST sets
	/// the CH1 and CH2 entries, so those values must lie in 0..6 or the write throws
	/// IndexOutOfRangeException.
	/// </summary>
	public static bool[] m_venLoadflag;

	/// <summary>
	/// When true, the hero, floor and gear info packets are dropped at their first step. Nothing in
	/// this class assigns it, so it keeps its default of false here.
	/// </summary>
	private bool bSkipAllHero;

	/// <summary>
	/// Set once the socket reports BTryConnect; Update never sets it back.
	/// </summary>
	public bool bReqLogin;

	/// <summary>
	/// Taken when focus is lost and subtracted from the time focus returns.
	/// </summary>
	private DateTime LostTime;

	/// <summary>
	/// True for KOR_LIVE, iOS, BridaFen_JPN_LIVE, BridaFen_JPN_DEV, WELVEVIO_LIVE and
	/// ZENVALOR_LIVE; any other value, including the default KOR_LIVE-free fallthrough of unknown
	/// values, gives false.
	/// </summary>
	public static bool IsLiveServer()
	{
		if (GameMng.m_ServerTypeSelect == GameMng.ServerType.KOR_LIVE || GameMng.m_ServerTypeSelect == GameMng.ServerType.iOS || GameMng.m_ServerTypeSelect == GameMng.ServerType.BridaFen_JPN_LIVE || GameMng.m_ServerTypeSelect == GameMng.ServerType.BridaFen_JPN_DEV || GameMng.m_ServerTypeSelect == GameMng.ServerType.WELVEVIO_LIVE || GameMng.m_ServerTypeSelect == GameMng.ServerType.ZENVALOR_LIVE)
		{
			return true;
		}
		return false;
	}

	public static void SetGameType(GAMETYPE.GameType type)
	{
		GameMng.GAME_TYPE = type;
	}

	/// <summary>
	/// Runs before any Start, so static state set here, m_ServerTypeSelect in particular, is ready
	/// when Start calls IsLiveServer. It resets the per-session flags, copies inspector values into
	/// statics, prepares UI text and looks up the scene root.
	/// </summary>
	private void Awake()
	{
		GameMng.bTest = this.TestFlag;
		GameMng.m_bInGame = false;
		GameMng.bShowEvent = false;
		MersenTwister.Init();
		GameMng.GAME_TYPE = GAMETYPE.GameType.NORMAL;
		GameMng.m_ServerTypeSelect = this.m_ServerType;
		GameMng.Reset();
		// The loading-finish paths read this key; 1 makes them remove the loading image instead of
		// the title. Writing 0 here means a fresh launch takes the title path.
		PlayerPrefs.SetInt("GAME_TYPE", 0);
		// -1 is Unity's SleepTimeout.NeverSleep, so the screen stays on while the game runs.
		Screen.sleepTimeout = -1;
		Title.m_Version = this.m_Ver;
		// Logs every object the utility reports and skips null entries; nothing is repaired.
		List<GameObject> missingScriptList = Util.GetInstance().GetMissingScriptList();
		for (int i = 0; i < missingScriptList.Count; i++)
		{
			if (missingScriptList[i] != null)
			{
				UnityEngine.Debug.LogError("MissingScriptObject = " + missingScriptList[i].gameObject.ToString());
			}
		}
		this.m_MessageBox_OK.transform.FindChild("Panel").FindChild("Button-OK").FindChild("Label_YES").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1053);
		// If no object is named GameRoot, Find returns null and the .gameObject access throws,
		// stopping the rest of Awake.
		GameMng.GameRoot = GameObject.Find("GameRoot").gameObject;
		Partytrack.start();
		TapjoyPlugin.RequestTapjoyConnect();
	}

	/// <summary>
	/// Clears venture and connection state for a new session and hides the cull-mode button on live
	/// servers.
	/// </summary>
	private void Start()
	{
		GameMng.m_VentureKEY = 0L;
		GameMng.m_curChapter = 1;
		// Index 0 is set both before and inside the loop; after the loop index 0 is true and
		// indexes 1 to 6 are false.
		GameMng.m_venLoadflag = new bool[7];
		GameMng.m_venLoadflag[0] = true;
		for (int i = 0; i < 7; i++)
		{
			if (i == 0)
			{
				GameMng.m_venLoadflag[i] = true;
			}
			else
			{
				GameMng.m_venLoadflag[i] = false;
			}
		}
		GameMng.m_bForceDis = false;
		GameMng.m_bConnectFail = false;
		GameMng.m_bDupplayer = false;
		// Replaces EncryptedPlayerPrefs' static key array with five entries.
		EncryptedPlayerPrefs.keys = new string[5];
		EncryptedPlayerPrefs.keys[0] = "YOUR_PREFS_KEY_1";
		EncryptedPlayerPrefs.keys[1] = "YOUR_PREFS_KEY_2";
		EncryptedPlayerPrefs.keys[2] = "YOUR_PREFS_KEY_3";
		EncryptedPlayerPrefs.keys[3] = "YOUR_PREFS_KEY_4";
		EncryptedPlayerPrefs.keys[4] = "YOUR_PREFS_KEY_5";
		if (GameMng.IsLiveServer())
		{
			this.m_CullModeButton.SetActive(false);
		}
	}

	/// <summary>
	/// An explicit start address, when set, wins and the switch is skipped. Otherwise each server
	/// type maps to a fixed address and port. The three DNS-based types resolve a host name and
	/// connect on port 60000.
	/// </summary>
	public static void LogIn()
	{
		if (GameMng.m_sStartLoginIp != string.Empty)
		{
			TOOSocket.GetInstance().ConnectLoginServer(GameMng.m_sStartLoginIp, GameMng.m_nStartLoginPort);
			return;
		}
		switch (GameMng.m_ServerTypeSelect)
		{
		case GameMng.ServerType.KOR_LIVE:
		{
			// Dns.GetHostAddresses blocks the calling thread, which here is the caller's frame,
			// until resolution finishes, and throws SocketException if the name cannot be
			// resolved.
			IPAddress[] hostAddresses = Dns.GetHostAddresses("login.kr-live.example");
			string text = string.Empty;
			IPAddress[] array = hostAddresses;
			// Each pass overwrites text, so the last address returned is used. With two results A
			// and B it connects to B; with none, an empty string is passed.
			for (int i = 0; i < array.Length; i++)
			{
				IPAddress iPAddress = array[i];
				text = iPAddress.ToString();
			}
			TOOSocket.GetInstance().ConnectLoginServer(text, 60000);
			break;
		}
		case GameMng.ServerType.PELLAVAN:
			TOOSocket.GetInstance().ConnectLoginServer("192.168.0.30", 60002);
			break;
		case GameMng.ServerType.QA:
			TOOSocket.GetInstance().ConnectLoginServer("203.0.113.10", 60001);
			break;
		case GameMng.ServerType.BETA:
			TOOSocket.GetInstance().ConnectLoginServer("203.0.113.11", 60000);
			break;
		case GameMng.ServerType.EVBEVO:
			TOOSocket.GetInstance().ConnectLoginServer("203.0.113.10", 50002);
			break;
		case GameMng.ServerType.iOS:
			TOOSocket.GetInstance().ConnectLoginServer("203.0.113.12", 60000);
			break;
		case GameMng.ServerType.ELTETRO_SERVER:
			TOOSocket.GetInstance().ConnectLoginServer("192.168.0.52", 60002);
			break;
		case GameMng.ServerType.BridaFen_JPN_DEV:
			TOOSocket.GetInstance().ConnectLoginServer("203.0.113.13", 60001);
			break;
		case GameMng.ServerType.BridaFen_JPN_LIVE:
		{
			IPAddress[] hostAddresses2 = Dns.GetHostAddresses("login.jp-live.example");
			string text2 = string.Empty;
			IPAddress[] array2 = hostAddresses2;
			for (int j = 0; j < array2.Length; j++)
			{
				IPAddress iPAddress2 = array2[j];
				text2 = iPAddress2.ToString();
			}
			TOOSocket.GetInstance().ConnectLoginServer(text2, 60000);
			break;
		}
		case GameMng.ServerType.WELVEVIO_DEV:
			TOOSocket.GetInstance().ConnectLoginServer("203.0.113.14", 60000);
			break;
		case GameMng.ServerType.WELVEVIO_LIVE:
		{
			IPAddress[] hostAddresses3 = Dns.GetHostAddresses("login.tw-live.example");
			string text3 = string.Empty;
			IPAddress[] array3 = hostAddresses3;
			for (int k = 0; k < array3.Length; k++)
			{
				IPAddress iPAddress3 = array3[k];
				text3 = iPAddress3.ToString();
			}
			TOOSocket.GetInstance().ConnectLoginServer(text3, 60000);
			break;
		}
		case GameMng.ServerType.ZENVALOR_DEV:
			TOOSocket.GetInstance().ConnectLoginServer("203.0.113.15", 60000);
			break;
		case GameMng.ServerType.ZENVALOR_LIVE:
			TOOSocket.GetInstance().ConnectLoginServer("203.0.113.14", 60000);
			break;
		case GameMng.ServerType.TINKERBELL:
			TOOSocket.GetInstance().ConnectLoginServer("192.168.0.18", 50002);
			break;
		}
	}

	private void TestRequstAllHero()
	{
	}

	/// <summary>
	/// Coroutine: waits fShowTime seconds, then sends CS_ALL_HEROINFOS through ConnectMng, passing
	/// SC_ALL_HEROINFOS as the reply name.
	/// </summary>
	private IEnumerator CallAllHero(float fShowTime)
	{
		yield return new WaitForSeconds(fShowTime);
		CS_ALL_HEROINFOS cS_ALL_HEROINFOS = new CS_ALL_HEROINFOS();
		ConnectMng.GetInstance().SendPacket(cS_ALL_HEROINFOS, new string[]
		{
			"SC_ALL_HEROINFOS"
		});
	}

	/// <summary>
	/// Holds the queue's monitor across the count check and Dequeue, so the two act as one step.
	/// DoPacketWork runs while the lock is still held, so anything that enqueues under the same
	/// lock waits until the packet is handled. Only one packet is handled per call, so a burst of
	/// five packets takes five frames.
	/// </summary>
	private void PacketProcess()
	{
		lock (TOOSocket.GetInstance().QPacket)
		{
			if (TOOSocket.GetInstance().QPacket.Count > 0)
			{
				byte[] packetbyte = (byte[])TOOSocket.GetInstance().QPacket.Dequeue();
				this.DoPacketWork(packetbyte);
			}
		}
	}

	public void Send_CL_LOGIN()
	{
	}

	/// <summary>
	/// Escape is handled before the duplicate-login and connect-fail checks, so the quit dialog can
	/// still be opened and closed after either stops packet handling. Each Escape press also closes
	/// the web view window.
	/// </summary>
	private void Update()
	{
		this.m_bEscape = Input.GetKeyUp(KeyCode.Escape);
		if (this.m_bEscape)
		{
			if (this.IsShowExistMessageBox())
			{
				this.HideExistMeaageBox();
			}
			else
			{
				this.ShowExistMeaageBox();
			}
			WebViewWindow.GetInstance().OnClose();
		}
		if (GameMng.m_bDupplayer)
		{
			return;
		}
		if (GameMng.m_bConnectFail)
		{
			return;
		}
		// Records only the first frame on which the socket reports a connection attempt.
		if (TOOSocket.GetInstance().BTryConnect && !this.bReqLogin)
		{
			this.bReqLogin = true;
		}
		this.PacketProcess();
	}

	/// <summary>
	/// Clears the connection-failure flags and the floor and gear loading counters, so the next
	/// load starts from zero.
	/// </summary>
	public static void Reset()
	{
		GameMng.m_bConnectFail = false;
		GameMng.m_bDupplayer = false;
		// One zero is assigned to all three counters in a chain.
		int num = 0;
		GameMng.nTotalFloorCount = num;
		GameMng.nTotalGearCount = num;
		GameMng.nAddGearCount = num;
		GameMng.bProcessDoneFloor = false;
	}

	/// <summary>
	/// Turns one raw packet into actions. The bytes are read as UTF-8 and decrypted; if decryption
	/// throws, the packet is dropped silently. The text is decoded into a Hashtable, every NAME is
	/// first reported to ConnectMng.PacketProcess, and then one branch runs per NAME. Fields are
	/// read with ToString and parsed with int.Parse, so a missing key throws NullReferenceException
	/// and a bad number throws FormatException. Neither is caught here, and the packet has already
	/// left the queue.
	/// </summary>
	private void DoPacketWork(byte[] packetbyte)
	{
		string text = System.Text.Encoding.UTF8.GetString(packetbyte);
		try
		{
			text = SendJSon.Instance.Cyper.Decrypt(text, SendJSon.Instance.CYPERKEY);
		}
		catch
		{
			return;
		}
		Hashtable hashtable = MiniJSON.MiniJSON.JsonDecode(text) as Hashtable;
		// Reported for every packet before dispatch, including heartbeats and names no branch
		// handles.
		ConnectMng.GetInstance().PacketProcess(hashtable["NAME"].ToString());
		if (hashtable["NAME"].ToString().Equals("SC_PLAYERINFO"))
		{
			// Saves the player key that CloseQuit later sends in CS_CLOSECLIENT.
			PlayerPrefs.SetInt("PLAYER_KEY", int.Parse(hashtable["KEY"].ToString()));
			CollectionMng.GetInstance().SetResLevel(int.Parse(hashtable["EARNGOLD"].ToString()), int.Parse(hashtable["MAXGOLD"].ToString()), int.Parse(hashtable["EARNFOOD"].ToString()), int.Parse(hashtable["MAXFOOD"].ToString()));
			CollectionMng.GetInstance().SetGold(int.Parse(hashtable["Gold"].ToString()));
			CollectionMng.GetInstance().SetFood(int.Parse(hashtable["Food"].ToString()));
			CollectionMng.GetInstance().SetPlayerLevel(int.Parse(hashtable["LV"].ToString()));
			CollectionMng.GetInstance().SetPlayerExp(int.Parse(hashtable["EXP"].ToString()));
			CollectionMng.GetInstance().SetMobilty(int.Parse(hashtable["ActingPower"].ToString()), int.Parse(hashtable["MaxActingPower"].ToString()));
			CollectionMng.GetInstance().SetBP(int.Parse(hashtable["BP"].ToString()));
			CollectionMng.GetInstance().SetCP(int.Parse(hashtable["CR"].ToString()));
			CollectionMng.GetInstance().SetRP(int.Parse(hashtable["RP"].ToString()));
			CollectionMng.GetInstance().SetStamina(int.Parse(hashtable["Stamina"].ToString()), int.Parse(hashtable["MaxStamina"].ToString()));
			GameMng.m_ID = hashtable["NICK"].ToString();
			// The session keeps m_UID as the stored password value from here on.
			GameMng.m_PASS = GameMng.m_UID;
			CollectionMng.GetInstance().SetUserID();
			CollectionMng.GetInstance().SetShieldTime(int.Parse(hashtable["LASTATTACKTIME"].ToString()));
			XmlLoader.GetInstance().SetBagMax(int.Parse(hashtable["GEARBAG"].ToString()));
			NewTutorialMng.m_nTutorialStep = int.Parse(hashtable["TUTORIAL"].ToString());
			CollectionMng.GetInstance().SetPeace(bool.Parse(hashtable["PEACE"].ToString()));
			CollectionMng.GetInstance().SetFoodGoldTime();
			FacebookMng.GetInstance().ReqFacebookFriendInfo();
		}
		else if (hashtable["NAME"].ToString().Equals("SC_CONNECT"))
		{
			// The game server has accepted the socket. Its address is copied from the socket, then
			// either the reconnect handshake runs or, on a fresh login, the full login packet is
			// sent with device and purchase details.
			GameMng.m_sGameIp = TOOSocket.GetInstance().m_sGameIp;
			GameMng.m_nPort = TOOSocket.GetInstance().m_nPort;
			if (GameMng.bReconnect)
			{
				ReConnectPanel.OnSendReLogin();
				GameMng.bReconnect = false;
			}
			else
			{
				CS_Welvevio_LOGIN cS_Welvevio_LOGIN = new CS_Welvevio_LOGIN(GameMng.nPlayerKey, DeviceInfo.PhoneNumber, DeviceInfo.PhoneModelName, (int)Purchase.PS_TYPE, DeviceInfo.PhoneSimOperatorNumber, Title.m_Version, "default", SystemInfo.operatingSystem, DeviceInfo.RegistrationId, WelvevioCallback.IsGuest);
				SendJSon.Instance.SendData(TOOSocket.GetInstance().Sock, cS_Welvevio_LOGIN._ht);
				// SERVERID is parsed after the login packet has gone out, so a bad value throws
				// only after the send.
				GameMng.ServerID = int.Parse(hashtable["SERVERID"].ToString());
				this.m_bSend_CS_LOGIN = true;
			}
		}
		else if (hashtable["NAME"].ToString().Equals("RESUCCPACKET"))
		{
			Util.CustomLog("!!! RESUCCPACKET");
			ReConnectPanel.OnReSussPacket();
		}
		else if (hashtable["NAME"].ToString().Equals("SUCCPACKET"))
		{
			Util.CustomLog("!!! SUCCPACKET");
			SceneMng.GetInstance().OnLoginSuccess();
		}
		else if (hashtable["NAME"].ToString().Equals("LC_LOGIN"))
		{
			Util.CustomLog("Recive LC_LOGIN");
			// A refused login shows message 1601 and names ReConnect on this object as the button
			// callback.
			bool flag = bool.Parse(hashtable["SUCC"].ToString());
			if (!flag)
			{
				SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1601), base.gameObject, "ReConnect");
				return;
			}
			string text2 = hashtable["IP"].ToString();
			Util.GameIP = text2;
			int port = int.Parse(hashtable["PORT"].ToString());
			GameMng.m_sGameIp = text2;
			GameMng.m_nPort = port;
			GameMng.nPlayerKey = int.Parse(hashtable["KEY"].ToString());
			// CL_CLOSE goes out on the login socket before the game socket is opened, ending the
			// login session once the game address is known.
			CL_CLOSE cL = new CL_CLOSE();
			SendJSon.Instance.SendData(TOOSocket.GetInstance().LogInSocket, cL._ht);
			TOOSocket.GetInstance().ConnectGameServer(text2, port);
			// Set after ConnectGameServer so the reconnect panel knows a game connection was
			// attempted.
			ReConnectPanel.m_bGameServerConnect = true;
		}
		else if (hashtable["NAME"].ToString().Equals("LC_FAILPACKET"))
		{
			// Any failure first clears Title's pending-connect state. "Already Login" then does
			// nothing more; "PASSWORD" and "NOID" both lead to account creation; "ATTACKED" and
			// "NOSERVER" show messages whose button quits. Any other reason ends silently.
			Title.GetInstance().SetSendConnect(false);
			string text3 = hashtable["reason"].ToString();
			Util.CustomLog("Recive LC_FAILPACKET = " + text3);
			if (text3.CompareTo("Already Login") == 0)
			{
				return;
			}
			if (text3.CompareTo("PASSWORD") != 0)
			{
				if (text3.CompareTo("NOID") == 0)
				{
					UnityEngine.Debug.Log("SC_FAILPACKET = NOID");
					Title.GetInstance().TryAccountCreate();
					return;
				}
				if (text3.CompareTo("ATTACKED") == 0)
				{
					UnityEngine.Debug.Log("SC_FAILPACKET = ATTACKED");
					SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1059), base.gameObject, "Quit");
					return;
				}
				if (text3.CompareTo("NOSERVER") == 0)
				{
					UnityEngine.Debug.Log("NOSERVER");
					SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1600), base.gameObject, "Quit");
					return;
				}
			}
			else
			{
				Title.GetInstance().TryAccountCreate();
			}
		}
		else if (hashtable["NAME"].ToString().Equals("SC_HEROINFO"))
		{
			// Writes or refreshes one hero's row. The trailing false and -1 are fixed arguments,
			// not packet fields.
			HeroMng.GetInstance().UpdateHeroTable(int.Parse(hashtable["HANDLE"].ToString()), int.Parse(hashtable["ID"].ToString()), int.Parse(hashtable["SKILL"].ToString()), int.Parse(hashtable["FLOOR"].ToString()), int.Parse(hashtable["ASLOT"].ToString()), int.Parse(hashtable["LV"].ToString()), int.Parse(hashtable["Exp"].ToString()), int.Parse(hashtable["NExp"].ToString()), int.Parse(hashtable["Limit"].ToString()), long.Parse(hashtable["TIME"].ToString()), false, -1);
		}
		else if (hashtable["NAME"].ToString().Equals("SC_ABLE_ATTACK"))
		{
			// The overlook state is reset whether or not the attack is allowed.
			SceneMng.GetInstance().m_GameMng.GetComponent<OverLookMng>().Reset();
			// SUCC is matched with Contains("True") rather than bool.Parse, so any text containing
			// True counts as success.
			if (hashtable["SUCC"].ToString().Contains("True"))
			{
				CollectionMng.GetInstance().UseStamina(int.Parse(hashtable["Stamina"].ToString()));
				CollectionMng.GetInstance().SetShieldTime(-1, -1);
				HeroMng.GetInstance().SetBackup();
				SceneMng.GetInstance().ShowLoadingImage(GAMETYPE.GameType.ATTACK);
				// GAME_TYPE becomes ATTACK before GameRestore runs, so anything reading
				// GameMng.GAME_TYPE during the restore already sees ATTACK. MODE "ATTACK" starts a
				// normal attack; any other MODE starts a revenge.
				GameMng.SetGameType(GAMETYPE.GameType.ATTACK);
				Restore.GetInstance().GameRestore();
				if (hashtable["MODE"].ToString().CompareTo("ATTACK") == 0)
				{
					UIMng.GetInstance().StartAttack();
				}
				else
				{
					UIMng.GetInstance().StartRevange();
				}
			}
			else
			{
				UIMng.GetInstance().LowStaminaMessage();
			}
		}
		else if (hashtable["NAME"].ToString().Equals("SC_ALL_HEROINFOS") || hashtable["NAME"].ToString().Equals("SC_DHEROINFOS"))
		{
			UnityEngine.Debug.Log("2. " + Time.time);
			if (this.bSkipAllHero)
			{
				return;
			}
			// The packet name alone sets the mode: SC_DHEROINFOS means ATTACK and SC_ALL_HEROINFOS
			// means NORMAL. Later floor and gear requests follow from this choice.
			if (hashtable["NAME"].ToString().Equals("SC_DHEROINFOS"))
			{
				GameMng.SetGameType(GAMETYPE.GameType.ATTACK);
			}
			else
			{
				GameMng.SetGameType(GAMETYPE.GameType.NORMAL);
			}
			HeroMng.GetInstance().AddHero((ArrayList)hashtable["HEROS"]);
			UnityEngine.Debug.Log("3. " + Time.time);
			// Only a packet with FINISH true moves loading on, so heroes can arrive over several
			// packets. Attack mode then asks for defender floors; normal mode asks for its own
			// floors and, separately, all items.
			bool flag2 = bool.Parse(hashtable["FINISH"].ToString());
			if (flag2)
			{
				HeroList.m_bForceUpdate = true;
				if (GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK)
				{
					CS_DFLOORINFOS cS_DFLOORINFOS = new CS_DFLOORINFOS();
					ConnectMng.GetInstance().SendPacket(cS_DFLOORINFOS, new string[]
					{
						"SC_DFLOORINFOS"
					});
				}
				else
				{
					CS_REQUESTFLOORINFO cS_REQUESTFLOORINFO = new CS_REQUESTFLOORINFO();
					ConnectMng.GetInstance().SendPacket(cS_REQUESTFLOORINFO, new string[]
					{
						"SC_FLOORINFOS"
					});
					CS_ALL_ITEMS cS_ALL_ITEMS = new CS_ALL_ITEMS();
					SendJSon.Instance.SendData(TOOSocket.GetInstance().Sock, cS_ALL_ITEMS._ht);
				}
			}
		}
		else if (hashtable["NAME"].ToString().Equals("SC_MAKEDONEFLOOR"))
		{
			Console.WriteLine("SC_MAKEDONEFLOOR");
			bool flag3 = false;
			if (hashtable["bAble"].ToString().Contains("True"))
			{
				flag3 = true;
			}
			if (!flag3)
			{
				// FAIL 1, 2 and 3 each show a message and close the building menu; any other code
				// shows nothing and leaves the menu open.
				int num = int.Parse(hashtable["FAIL"].ToString());
				switch (num)
				{
				case 1:
					MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1228));
					UIMng.GetInstance().HideBuildingMenu();
					break;
				case 2:
					SceneMng.GetInstance().ShowMessageBoxYesNo(UIMng.GetInstance().gameObject, "ShowShopCristal", string.Empty, StringMng.GetInstance().Get(1191));
					UIMng.GetInstance().HideBuildingMenu();
					break;
				case 3:
				{
					int nextFloorNeedLevel = CollectionMng.GetInstance().GetNextFloorNeedLevel();
					MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1936, new string[]
					{
						nextFloorNeedLevel.ToString()
					}));
					UIMng.GetInstance().HideBuildingMenu();
					break;
				}
				}
			}
			else
			{
				if (hashtable["ISCR"].ToString().Contains("True"))
				{
					// Adds COST back onto the reported balance, then spends COST through UseCP.
					// For CR 90 and COST 10 it calls SetCP(100) then UseCP(10). The gold branch
					// below follows the same pattern.
					int num2 = int.Parse(hashtable["CR"].ToString()) + int.Parse(hashtable["COST"].ToString());
					CollectionMng.GetInstance().SetCP(num2);
					CollectionMng.GetInstance().UseCP(int.Parse(hashtable["COST"].ToString()));
				}
				else
				{
					int num3 = int.Parse(hashtable["Gold"].ToString()) + int.Parse(hashtable["COST"].ToString());
					CollectionMng.GetInstance().SetGold(num3);
					CollectionMng.GetInstance().UseGold(int.Parse(hashtable["COST"].ToString()));
				}
				// The grid reference is tested here before adding the floor.
				if (this.m_floorGrid)
				{
					this.m_floorGrid.AddFloor_GUARDIAN();
				}
				Floor.AllGearLateUpdate();
			}
		}
		else if (hashtable["NAME"].ToString().Equals("FLOORINFO"))
		{
			// IDX is parsed with the invariant culture, so "1.5" reads the same whatever the
			// device locale.
			this.m_floorGrid.LoadGridItem_GUARDIAN(int.Parse(hashtable["Floor"].ToString()), float.Parse(hashtable["IDX"].ToString(), CultureInfo.InvariantCulture));
		}
		else if (hashtable["NAME"].ToString().Equals("SC_EARNINFO"))
		{
			// Earnings are ignored while attacking another base, and also when CollectionMng
			// reports it is not valid.
			if (GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK)
			{
				int g = int.Parse(hashtable["Gold"].ToString());
				int f = int.Parse(hashtable["Food"].ToString());
				if (CollectionMng.IsVailed())
				{
					CollectionMng.GetInstance().AddGold(g);
					CollectionMng.GetInstance().AddFood(f);
				}
			}
		}
		else if (hashtable["NAME"].ToString().Equals("SC_RESTARTVENTURE"))
		{
			int num4 = int.Parse(hashtable["ActingPower"].ToString());
			int num5 = int.Parse(hashtable["MODE"].ToString());
			// KEY is stored before bAble is checked, so even a refused restart replaces the
			// previous venture key.
			GameMng.m_VentureKEY = long.Parse(hashtable["KEY"].ToString());
			// On success, drops are cleared, acting power is spent, the wave starts in MODE, gear
			// level-up is disabled and the PVE buff is reset to zero hero and 0f. Refusals
			// re-enable gear level-up; reason "ACT" means low acting power, and "STEP" shows a
			// message only for the hard and extreme modes.
			if (hashtable["bAble"].ToString().Contains("True"))
			{
				DropGoldMng.GetInstance().ClearDropGold();
				UIMng.SetRunningPack(true);
				CollectionMng.GetInstance().UseMobility(num4);
				UIMng.GetInstance().StartWave(num5);
				UIMng.GetInstance().HideVenture();
				ObjectMng.GetInstance().GearLevelUpButton(false);
				Util.TopFloorCamMove();
				CBuffMover.PVE_BUFF_HERO = 0;
				CBuffMover.PVE_BUFF_VALUE = 0f;
			}
			else
			{
				UIMng.SetRunningPack(false);
				ObjectMng.GetInstance().GearLevelUpButton(true);
				string text4 = hashtable["REASON"].ToString();
				if (text4.CompareTo("ACT") == 0)
				{
					UIMng.GetInstance().LowActingPowerMessage();
				}
				else if (text4.CompareTo("STEP") == 0)
				{
					if (num5 == VenturePack.VentureHard)
					{
						SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1267));
					}
					else if (num5 == VenturePack.VentureExtreme)
					{
						SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1268));
					}
				}
			}
		}
		else if (hashtable["NAME"].ToString().Equals("SC_PVP_HERO"))
		{
			CBuffMover.PVP_BUFF_HERO = int.Parse(hashtable["SH"].ToString());
			CBuffMover.PVP_BUFF_VALUE = float.Parse(hashtable["SP"].ToString(), CultureInfo.InvariantCulture);
		}
		else if (hashtable["NAME"].ToString().Equals("SC_REFINISHVENTURE"))
		{
			bool flag4 = false;
			if (hashtable["bSucc"].ToString().Contains("True"))
			{
				flag4 = true;
			}
			// Enemies and monsters are cleared on both outcomes. Success shows rewards, marks the
			// venture cleared and may queue the level-up panel; failure restarts gear attacks.
			// Both paths end by sending gear experience and running the optimizer.
			Floor.AllClearEnemyList();
			ObjectMng.GetInstance().RemoveAllMonster();
			if (flag4)
			{
				this.m_UIMng.GetComponent<UIMng>().ShowQuestSuccess(int.Parse(hashtable["Gold"].ToString()), int.Parse(hashtable["Food"].ToString()), int.Parse(hashtable["EXP"].ToString()), int.Parse(hashtable["BP"].ToString()), int.Parse(hashtable["ITEM1"].ToString()), int.Parse(hashtable["ITEM2"].ToString()), int.Parse(hashtable["TEXP"].ToString()), int.Parse(hashtable["MGOLD"].ToString()), int.Parse(hashtable["MFOOD"].ToString()), PanelResult.RESULT_TYPE.VENTURE);
				VentureLoader.GetInstance().SetClearFlag(int.Parse(hashtable["ID"].ToString()), int.Parse(hashtable["MODE"].ToString()), true);
				if (hashtable["LVUP"].ToString().Contains("True"))
				{
					PanelLevelUp.bShow = true;
				}
				AddReward.SetRewardData(hashtable["R1"].ToString(), int.Parse(hashtable["R1NUm"].ToString()), hashtable["R2"].ToString(), int.Parse(hashtable["R2NUm"].ToString()), hashtable["R3"].ToString(), int.Parse(hashtable["R3NUm"].ToString()));
			}
			else
			{
				ObjectMng.GetInstance().RestartGearAttackInvoke();
				this.m_UIMng.GetComponent<UIMng>().ShowQuestFail(int.Parse(hashtable["Gold"].ToString()), int.Parse(hashtable["Food"].ToString()), int.Parse(hashtable["EXP"].ToString()), int.Parse(hashtable["BP"].ToString()), int.Parse(hashtable["MGOLD"].ToString()), int.Parse(hashtable["MFOOD"].ToString()), PanelResult.RESULT_TYPE.VENTURE);
			}
			VenturePack.GetInstance().SendAllGearExp();
			Util.GetInstance().Optimization();
		}
		else if (hashtable["NAME"].ToString().Equals("SC_FLOORINFOS") || hashtable["NAME"].ToString().Equals("SC_DFLOORINFOS"))
		{
			UnityEngine.Debug.Log("4. " + Time.time);
			if (this.bSkipAllHero)
			{
				return;
			}
			// Both totals are fixed before any floor loads. With COUNT 3 and GEARCOUNT 10, the
			// progress total is 13 and each loaded floor or gear advances the current count by
			// one.
			GameMng.nTotalFloorCount = int.Parse(hashtable["COUNT"].ToString());
			GameMng.nTotalGearCount = int.Parse(hashtable["GEARCOUNT"].ToString());
			SceneMng.m_nTotalLoading = GameMng.nTotalFloorCount + GameMng.nTotalGearCount;
			// With no floors there is nothing to count, so the current count is bumped once and
			// the total set to 1.
			if (GameMng.nTotalFloorCount == 0)
			{
				SceneMng.m_nCurrentLoading++;
				SceneMng.m_nTotalLoading = 1;
			}
			base.StartCoroutine(this.DoLoadingFloor((ArrayList)hashtable["FLOORINFO"]));
		}
		else if (hashtable["NAME"].ToString().Equals("SC_MSG"))
		{
			SceneMng.GetInstance().ShowMessageFromSever(hashtable["msg"].ToString());
		}
		else if (hashtable["NAME"].ToString().Equals("SC_MAKEGEARFINISH"))
		{
			// On failure the floor's grid restriction is lifted. GetFloorByStair is not
			// null-checked on this path, although the success path below checks it.
			bool flag5 = bool.Parse(hashtable["SUCC"].ToString());
			if (!flag5)
			{
				SceneMng.GetInstance().ShowSystemMessage(StringMng.GetInstance().Get(1228));
				Floor floorByStair = Floor.GetFloorByStair(int.Parse(hashtable["FloorID"].ToString()));
				floorByStair.SetRestricGridBone(false);
				return;
			}
			Floor floorByStair2 = Floor.GetFloorByStair(int.Parse(hashtable["FloorID"].ToString()));
			if (floorByStair2 == null)
			{
				return;
			}
			ObjectArrangeControl.GetInstance().GearRepositionSet();
			CollectionMng.GetInstance().UseGold(int.Parse(hashtable["GOLD"].ToString()));
			// A newly built gear starts at the level from the packet and zero experience, unlike
			// SC_SETGEARFROMBAG, which restores the bag copy's experience.
			floorByStair2.GearMakeStart(int.Parse(hashtable["GearHandle"].ToString()), int.Parse(hashtable["LV"].ToString()), 0);
		}
		else if (hashtable["NAME"].ToString().Equals("SC_DESTROYGEARFINISH"))
		{
			ObjectArrangeControl.GetInstance().GearDestroySet();
			Floor floorByStair3 = Floor.GetFloorByStair(int.Parse(hashtable["FloorID"].ToString()));
			floorByStair3.SetDestoyGearFinish(int.Parse(hashtable["GearHandle"].ToString()));
		}
		else if (hashtable["NAME"].ToString().Equals("SC_REPOSTIONGEARFINISH"))
		{
			ObjectArrangeControl.GetInstance().GearRepositionSet();
			Floor floorByStair4 = Floor.GetFloorByStair(int.Parse(hashtable["FloorID"].ToString()));
			floorByStair4.SetRepositionGear(int.Parse(hashtable["GearHandle"].ToString()), int.Parse(hashtable["GearPos"].ToString()));
		}
		else if (hashtable["NAME"].ToString().Equals("SC_GEARINFOS") || hashtable["NAME"].ToString().Equals("SC_DGEARINFOS"))
		{
			if (this.bSkipAllHero)
			{
				return;
			}
			Util.CustomLog("SC_GEARINFOS : " + int.Parse(hashtable["COUNT"].ToString()));
			// An empty gear list returns without calling GearLoadingFinish, so it adds nothing to
			// nAddGearCount.
			if (int.Parse(hashtable["COUNT"].ToString()) == 0)
			{
				return;
			}
			// Floor value 255 routes the list to the bag loader; any other value is treated as a
			// stair number for DoLoadingGears.
			if (int.Parse(hashtable["Floor"].ToString()) == 255)
			{
				base.StartCoroutine(this.DoLoadingGearsBag((ArrayList)hashtable["GINFO"]));
			}
			else
			{
				base.StartCoroutine(this.DoLoadingGears(int.Parse(hashtable["Floor"].ToString()), (ArrayList)hashtable["GINFO"]));
			}
		}
		else if (hashtable["NAME"].ToString().Equals("SC_STAMINA"))
		{
			int stamina = int.Parse(hashtable["Stamina"].ToString());
			CollectionMng.GetInstance().SetCurrentStamina(stamina);
		}
		else if (hashtable["NAME"].ToString().Equals("SC_ACTINGPOWER"))
		{
			int actingpower = int.Parse(hashtable["ActingPower"].ToString());
			CollectionMng.GetInstance().SetCurrentMobility(actingpower);
		}
		else if (hashtable["NAME"].ToString().Equals("SC_UPDATEEXP"))
		{
			CollectionMng.GetInstance().SetPlayerExp(int.Parse(hashtable["NExp"].ToString()));
		}
		else if (hashtable["NAME"].ToString().Equals("SC_LEVELUP"))
		{
			PanelLevelUp.bShow = true;
			CollectionMng.GetInstance().SetPlayerLevel(int.Parse(hashtable["LV"].ToString()));
			CollectionMng.GetInstance().SetPlayerExp(int.Parse(hashtable["NExp"].ToString()));
			// Current and maximum get the same value, which refills acting power and stamina on
			// level-up.
			CollectionMng.GetInstance().SetMobilty(int.Parse(hashtable["ActingPower"].ToString()), int.Parse(hashtable["ActingPower"].ToString()));
			CollectionMng.GetInstance().SetStamina(int.Parse(hashtable["Stamina"].ToString()), int.Parse(hashtable["Stamina"].ToString()));
			// The level-up packet also carries the new mastery point total.
			int point = int.Parse(hashtable["MAtt"].ToString());
			MasteryMng.GetInstance().SetTotalPoint(point);
		}
		else if (hashtable["NAME"].ToString().Equals("MSGPACKET"))
		{
			Util.GetInstance().SetMessageText((string)hashtable["Msg"]);
		}
		else if (hashtable["NAME"].ToString().Equals("SC_GEARLV"))
		{
			bool flag6 = bool.Parse(hashtable["bAble"].ToString());
			int num6 = int.Parse(hashtable["CP"].ToString());
			int num7 = int.Parse(hashtable["GOLD"].ToString());
			// The checks run in order. bAble false with both costs 0 opens the crystal shop
			// prompt; false with only CP 0 shows message 1228; false with only GOLD 0 opens the
			// prompt again. Otherwise a gold-only cost levels up with gold and a CP-only cost with
			// crystals. CP 5 and GOLD 5 match none of these and nothing happens.
			if (!flag6 && num6 == 0 && num7 == 0)
			{
				SceneMng.GetInstance().ShowMessageBoxYesNo(UIMng.GetInstance().gameObject, "ShowShopCristal", string.Empty, StringMng.GetInstance().Get(1191));
				return;
			}
			if (!flag6 && num6 == 0)
			{
				SceneMng.GetInstance().ShowSystemMessage(StringMng.GetInstance().Get(1228));
				return;
			}
			if (!flag6 && num7 == 0)
			{
				SceneMng.GetInstance().ShowMessageBoxYesNo(UIMng.GetInstance().gameObject, "ShowShopCristal", string.Empty, StringMng.GetInstance().Get(1191));
				return;
			}
			int stair = int.Parse(hashtable["FloorID"].ToString());
			int handle = int.Parse(hashtable["GearHandle"].ToString());
			int num8 = int.Parse(hashtable["LV"].ToString());
			if (num6 == 0 && num7 != 0)
			{
				GameObject gear = Floor.GetFloorByStair(stair).GetGear(handle);
				if (gear)
				{
					gear.GetComponent<IGear>().OnLevelUp(num8, false, num7);
				}
			}
			else if (num6 != 0 && num7 == 0)
			{
				GameObject gear2 = Floor.GetFloorByStair(stair).GetGear(handle);
				if (gear2)
				{
					gear2.GetComponent<IGear>().OnLevelUp(num8, true, num6);
				}
			}
		}
		else if (hashtable["NAME"].ToString().Equals("SC_GEAREXPS"))
		{
			ArrayList arrayList = (ArrayList)hashtable["GINFO"];
			// Each entry updates one gear. Gears missing from their floor are skipped by the test
			// on the returned object.
			foreach (Hashtable hashtable2 in arrayList)
			{
				int stair2 = int.Parse(hashtable2["FloorID"].ToString());
				int handle2 = int.Parse(hashtable2["GearHandle"].ToString());
				int exp = int.Parse(hashtable2["EXP"].ToString());
				GameObject gear3 = Floor.GetFloorByStair(stair2).GetGear(handle2);
				if (gear3)
				{
					gear3.GetComponent<IGear>().SetGearExp(exp);
				}
			}
		}
		else if (hashtable["NAME"].ToString().Equals("SC_ATTACK_RESULT"))
		{
			if (hashtable["WIN"].ToString().Contains("True"))
			{
				// Win and loss show the same fields and differ only in the callback name and the
				// success flag. RRP then sets the player's RP after the panel starts.
				PanelResult.GetInstance().Play(UIMng.GetInstance().gameObject, "CloseAttackResult_Success", true, int.Parse(hashtable["GOLD"].ToString()), int.Parse(hashtable["FOOD"].ToString()), 0, int.Parse(hashtable["BP"].ToString()), int.Parse(hashtable["RP"].ToString()), 0, 0, 0, 0, 0, PanelResult.RESULT_TYPE.PVP);
			}
			else
			{
				PanelResult.GetInstance().Play(UIMng.GetInstance().gameObject, "CloseAttackResult_Fail", false, int.Parse(hashtable["GOLD"].ToString()), int.Parse(hashtable["FOOD"].ToString()), 0, int.Parse(hashtable["BP"].ToString()), int.Parse(hashtable["RP"].ToString()), 0, 0, 0, 0, 0, PanelResult.RESULT_TYPE.PVP);
			}
			CollectionMng.GetInstance().SetRP(int.Parse(hashtable["RRP"].ToString()));
		}
		else if (hashtable["NAME"].ToString().Equals("SC_ATTACK_OTHER"))
		{
			CollectionMng.GetInstance().SetGold(int.Parse(hashtable["GOLD"].ToString()));
			CollectionMng.GetInstance().SetFood(int.Parse(hashtable["FOOD"].ToString()));
			// Gold and food are always updated. "NOMONEY" shows the search cost from
			// CollectionMng, "NOLIST" shows message 1264, and any other reason shows nothing.
			if (hashtable["REASON"].ToString().CompareTo("NOMONEY") == 0)
			{
				SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1260, new string[]
				{
					CollectionMng.AttackFindCostGold.ToString(),
					CollectionMng.AttackFindCostFood.ToString()
				}));
			}
			else if (hashtable["REASON"].ToString().CompareTo("NOLIST") == 0)
			{
				SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1264));
			}
		}
		else if (hashtable["NAME"].ToString().Equals("SC_SUCC_VENTURELIST"))
		{
			// CH1 becomes the current chapter and, with CH2, marks two entries of m_venLoadflag as
			// loaded. Each must be between 0 and 6.
			GameMng.m_curChapter = int.Parse(hashtable["CH1"].ToString());
			UIMng.GetInstance().SetVentureClearList((ArrayList)hashtable["VENTURE"], GameMng.m_curChapter);
			GameMng.m_venLoadflag[GameMng.m_curChapter] = true;
			GameMng.m_venLoadflag[int.Parse(hashtable["CH2"].ToString())] = true;
			UIMng.GetInstance().ShowChapter((VentureLoader.VentureType)GameMng.m_curChapter);
		}
		else if (hashtable["NAME"].ToString().Equals("SC_HERO_PICK"))
		{
			HeroMng.GetInstance().AddHero((ArrayList)hashtable["HEROS"]);
			CollectionMng.GetInstance().UseBP(int.Parse(hashtable["BP"].ToString()));
			CollectionMng.GetInstance().UseCP(int.Parse(hashtable["CR"].ToString()));
			// Any positive BP cost means a BP pick; zero BP is shown as a crystal pick. METHOD
			// "FREE" or "ITEM" marks the gacha as the free kind.
			if (int.Parse(hashtable["BP"].ToString()) > 0)
			{
				UIMng.GetInstance().ShowHeroGacha(HeroGacha.GachaType.BP);
			}
			else
			{
				UIMng.GetInstance().ShowHeroGacha(HeroGacha.GachaType.CR);
			}
			string text5 = hashtable["METHOD"].ToString();
			if (text5.CompareTo("FREE") == 0 || text5.CompareTo("ITEM") == 0)
			{
				UIMng.GetInstance().SetFreeTypeGacha(true);
			}
			else
			{
				UIMng.GetInstance().SetFreeTypeGacha(false);
			}
		}
		else if (hashtable["NAME"].ToString().Equals("SC_REQ_FREEGACHA"))
		{
			UIMng.GetInstance().ShowHeroBuy(bool.Parse(hashtable["FREE"].ToString()));
		}
		else if (hashtable["NAME"].ToString().Equals("SC_PICK_FAIL"))
		{
			string text6 = hashtable["FAIL"].ToString();
			string msg;
			// "OVER" and any unlisted reason show the same message, 1176.
			if (text6.CompareTo("OVER") == 0)
			{
				msg = StringMng.GetInstance().Get(1176);
			}
			else if (text6.CompareTo("CR") == 0)
			{
				msg = StringMng.GetInstance().Get(1174);
			}
			else if (text6.CompareTo("BP") == 0)
			{
				msg = StringMng.GetInstance().Get(1175);
			}
			else
			{
				msg = StringMng.GetInstance().Get(1176);
			}
			MessageMng.GetInstance().AddMessageBox_None(msg);
		}
		else if (hashtable["NAME"].ToString().Equals("SC_ATK_INSERT"))
		{
			HeroMng.GetInstance().AttackInsert(int.Parse(hashtable["HANDLE"].ToString()), int.Parse(hashtable["POS"].ToString()));
		}
		else if (hashtable["NAME"].ToString().Equals("SC_ATK_POP"))
		{
			HeroMng.GetInstance().AttackPop(int.Parse(hashtable["HANDLE"].ToString()), int.Parse(hashtable["POS"].ToString()));
		}
		else if (hashtable["NAME"].ToString().Equals("SC_HERO_FLOOR"))
		{
			Floor floorByStair5 = Floor.GetFloorByStair(int.Parse(hashtable["Floor"].ToString()));
			if (floorByStair5 == null)
			{
				return;
			}
			int num9 = int.Parse(hashtable["Handle"].ToString());
			HeroMng.HeroTable heroInfoHandle = HeroMng.GetInstance().GetHeroInfoHandle(num9);
			// The hero is placed only when this client already knows its handle; otherwise the
			// packet is ignored.
			if (heroInfoHandle != null)
			{
				HeroMng.GetInstance().FloorInsert(num9, floorByStair5.GetFloorIndex());
				floorByStair5.SetSummonHero(num9);
			}
		}
		else if (hashtable["NAME"].ToString().Equals("SC_HERO_FLOOR_POP"))
		{
			Floor floorByStair6 = Floor.GetFloorByStair(int.Parse(hashtable["Floor"].ToString()));
			if (floorByStair6 == null)
			{
				return;
			}
			GameObject summonHero = floorByStair6.GetSummonHero();
			// The floor's summoned hero is cleared only if its handle matches the packet, but the
			// hero is always popped from the floor table.
			if (summonHero && summonHero.GetComponent<IMover>().GetHandle() == int.Parse(hashtable["Handle"].ToString()))
			{
				floorByStair6.ClearSummonHero();
			}
			HeroMng.GetInstance().FloorPop(int.Parse(hashtable["Handle"].ToString()));
		}
		else if (hashtable["NAME"].ToString().Equals("SC_LIMITBREAK"))
		{
			CollectionMng.GetInstance().SetGold(int.Parse(hashtable["GOLD"].ToString()));
			CollectionMng.GetInstance().SetFood(int.Parse(hashtable["FOOD"].ToString()));
			CollectionMng.GetInstance().SetCP(int.Parse(hashtable["CR"].ToString()));
			HeroMng.GetInstance().RemoveHero(int.Parse(hashtable["MHANDLE"].ToString()));
			// The material hero is removed first. If the enchant succeeds, the message shows the
			// limit before and after, so iLimit 3 is shown as "2" to "3".
			if (HeroMng.GetInstance().SetEnchant(int.Parse(hashtable["THANDLE"].ToString())))
			{
				HeroMng.HeroTable heroInfoHandle2 = HeroMng.GetInstance().GetHeroInfoHandle(int.Parse(hashtable["THANDLE"].ToString()));
				UIMng.GetInstance().ShowHeroCombineMessage(heroInfoHandle2.iHandle, HeroCombineMessage.COMBINE_TYPE.ENCHANT, true, (heroInfoHandle2.iLimit - 1).ToString(), heroInfoHandle2.iLimit.ToString());
				UIMng.GetInstance().UpdateHeroEnchant();
			}
		}
		else if (hashtable["NAME"].ToString().Equals("SC_LIMITBREAK_FAIL"))
		{
			CollectionMng.GetInstance().SetGold(int.Parse(hashtable["GOLD"].ToString()));
			CollectionMng.GetInstance().SetFood(int.Parse(hashtable["FOOD"].ToString()));
			CollectionMng.GetInstance().SetCP(int.Parse(hashtable["CR"].ToString()));
			// Reasons 0 to 5 only show messages, with 0 and 1 sharing one. Reason 6 is a failed
			// enchant that still consumes the material and shows the unchanged limit twice. Other
			// values show nothing.
			int num10 = int.Parse(hashtable["REASON"].ToString());
			if (num10 == 0 || num10 == 1)
			{
				MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1677));
			}
			else if (num10 == 2)
			{
				MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1174));
			}
			else if (num10 == 3)
			{
				MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1692));
			}
			else if (num10 == 4)
			{
				MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1693));
			}
			else if (num10 == 5)
			{
				MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1694, new string[]
				{
					5.ToString()
				}));
			}
			else if (num10 == 6)
			{
				HeroMng.GetInstance().RemoveHero(int.Parse(hashtable["MHANDLE"].ToString()));
				HeroMng.HeroTable heroInfoHandle3 = HeroMng.GetInstance().GetHeroInfoHandle(int.Parse(hashtable["THANDLE"].ToString()));
				UIMng.GetInstance().ShowHeroCombineMessage(heroInfoHandle3.iHandle, HeroCombineMessage.COMBINE_TYPE.ENCHANT, false, heroInfoHandle3.iLimit.ToString(), heroInfoHandle3.iLimit.ToString());
				UIMng.GetInstance().UpdateHeroEnchant();
			}
		}
		else if (hashtable["NAME"].ToString().Equals("SC_HERO_EXP"))
		{
			// Food is updated only when SetHeroExp accepts the handle, and the level-up message
			// appears only when SUCC contains True, going from BLV to ALV.
			if (HeroMng.GetInstance().SetHeroExp(int.Parse(hashtable["HANDLE"].ToString()), int.Parse(hashtable["ALV"].ToString())))
			{
				CollectionMng.GetInstance().SetFood(int.Parse(hashtable["FOOD"].ToString()));
				if (hashtable["SUCC"].ToString().Contains("True"))
				{
					int num12 = int.Parse(hashtable["ALV"].ToString());
					int num13 = int.Parse(hashtable["BLV"].ToString());
					UIMng.GetInstance().UpdateHeroGrow();
					UIMng.GetInstance().ShowHeroCombineMessage(int.Parse(hashtable["HANDLE"].ToString()), HeroCombineMessage.COMBINE_TYPE.LEVEL, true, num13.ToString(), num12.ToString());
				}
			}
		}
		else if (hashtable["NAME"].ToString().Equals("SC_ADD_CR"))
		{
			CollectionMng.GetInstance().AddCP(int.Parse(hashtable["CR"].ToString()));
		}
		else if (hashtable["NAME"].ToString().Equals("SC_ADD_BP"))
		{
			CollectionMng.GetInstance().AddBP(int.Parse(hashtable["BP"].ToString()));
		}
		else if (hashtable["NAME"].ToString().Equals("SC_REVENGE"))
		{
			UIMng.GetInstance().ShowRevange((ArrayList)hashtable["RINFO"]);
		}
		else if (hashtable["NAME"].ToString().Equals("SC_REVENGE_INFO"))
		{
			UIMng.GetInstance().HideRevange();
			UIMng.GetInstance().ShowRevangeInfo(int.Parse(hashtable["RKEY"].ToString()), int.Parse(hashtable["LV"].ToString()), hashtable["RNAME"].ToString(), int.Parse(hashtable["RP"].ToString()), int.Parse(hashtable["GOLD"].ToString()), int.Parse(hashtable["FOOD"].ToString()), int.Parse(hashtable["KEY"].ToString()), int.Parse(hashtable["UR"].ToString()), int.Parse(hashtable["SR"].ToString()), int.Parse(hashtable["R"].ToString()), int.Parse(hashtable["N"].ToString()));
		}
		else if (hashtable["NAME"].ToString().Equals("SC_GO_REVENGE"))
		{
			UIMng.GetInstance().RevangeGoResult(int.Parse(hashtable["KEY"].ToString()), hashtable["REASON"].ToString());
		}
		else if (hashtable["NAME"].ToString().Equals("SC_GEARBAG"))
		{
			Floor floorByStair7 = Floor.GetFloorByStair(int.Parse(hashtable["Floor"].ToString()));
			if (floorByStair7 != null)
			{
				ObjectArrangeControl.GetInstance().SetGearBag();
				int handle3 = int.Parse(hashtable["GearHandle"].ToString());
				// Level, model and experience are read from the floor gear before
				// SetDestoyGearFinish removes it; reversing these steps would lose the values
				// copied into the bag.
				GameObject gear4 = floorByStair7.GetGear(int.Parse(hashtable["GearHandle"].ToString()));
				// GetGear is not null-checked, so an unknown handle throws here.
				int currentLevel = gear4.GetComponent<IGear>().GetLevel();
				int modelIdx = gear4.GetComponent<IGear>().GetGearModelIndex();
				int currentExp = gear4.GetComponent<IGear>().GetExp();
				XmlLoader.GetInstance().AddGearBag(long.Parse(hashtable["Time"].ToString()), modelIdx, currentLevel, currentExp);
				Floor.GetFloorByStair(int.Parse(hashtable["Floor"].ToString())).SetDestoyGearFinish(int.Parse(hashtable["GearHandle"].ToString()));
			}
		}
		else if (hashtable["NAME"].ToString().Equals("SC_SETGEARFROMBAG"))
		{
			Floor floorByStair8 = Floor.GetFloorByStair(int.Parse(hashtable["Floor"].ToString()));
			if (floorByStair8 == null)
			{
				return;
			}
			ObjectArrangeControl.GetInstance().GearRepositionSet();
			// The selected bag entry's level and experience are read before RemoveGearBag, which
			// follows the same copy-then-remove order as SC_GEARBAG.
			int iLevel = XmlLoader.GetInstance().GetSelectedBagGear().iLevel;
			int iExp = XmlLoader.GetInstance().GetSelectedBagGear().iExp;
			XmlLoader.GetInstance().RemoveGearBag();
			floorByStair8.GearMakeStart(int.Parse(hashtable["GearHandle"].ToString()), iLevel, iExp);
		}
		else if (hashtable["NAME"].ToString().Equals("SC_GOLDLVUP"))
		{
			// Gold production and capacity upgrades are paid in food; the food upgrades below are
			// paid in gold.
			CollectionMng.GetInstance().UseFood(int.Parse(hashtable["COST"].ToString()));
			CollectionMng.GetInstance().SetGoldProductLevel(int.Parse(hashtable["EARNGOLD"].ToString()));
			UIMng.GetInstance().SetResourceUp(ResourceUp.ResouceType.GOLD_PRODUCT);
		}
		else if (hashtable["NAME"].ToString().Equals("SC_GOLD_CAPALVUP"))
		{
			CollectionMng.GetInstance().UseFood(int.Parse(hashtable["COST"].ToString()));
			CollectionMng.GetInstance().SetGoldMaxLevel(int.Parse(hashtable["MAXGOLD"].ToString()));
			UIMng.GetInstance().SetResourceUp(ResourceUp.ResouceType.GOLD_MAX);
		}
		else if (hashtable["NAME"].ToString().Equals("SC_FOODLVUP"))
		{
			CollectionMng.GetInstance().UseGold(int.Parse(hashtable["COST"].ToString()));
			CollectionMng.GetInstance().SetFoodProductLevel(int.Parse(hashtable["EARNFOOD"].ToString()));
			UIMng.GetInstance().SetResourceUp(ResourceUp.ResouceType.FOOD_PRODUCT);
		}
		else if (hashtable["NAME"].ToString().Equals("SC_FOOD_CAPALVUP"))
		{
			CollectionMng.GetInstance().UseGold(int.Parse(hashtable["COST"].ToString()));
			CollectionMng.GetInstance().SetFoodMaxLevel(int.Parse(hashtable["MAXFOOD"].ToString()));
			UIMng.GetInstance().SetResourceUp(ResourceUp.ResouceType.FOOD_MAX);
		}
		else if (hashtable["NAME"].ToString().Equals("SC_MAKE_ID"))
		{
			string nick = hashtable["NICK"].ToString();
			string text7 = hashtable["UID"].ToString();
			// The player key is stored before UID is checked. UID carries either one of the
			// rejection words "Short", "TOOLONG" and "already", each reopening the account UI with
			// a message, or the new id used as m_PASS.
			GameMng.nPlayerKey = int.Parse(hashtable["KEY"].ToString());
			if (text7.CompareTo("Short") == 0)
			{
				SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1177));
				Title.GetInstance().ShowAccountUI(true);
			}
			else if (text7.CompareTo("TOOLONG") == 0)
			{
				SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1178));
				Title.GetInstance().ShowAccountUI(true);
			}
			else if (text7.CompareTo("already") == 0)
			{
				SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1179));
				Title.GetInstance().ShowAccountUI(true);
			}
			else
			{
				GameMng.m_ID = nick;
				GameMng.m_PASS = text7;
				Title.GetInstance().ShowAccountUI(false);
				Title.GetInstance().ZenvalorLoginCheck();
			}
		}
		else if (hashtable["NAME"].ToString().Equals("LC_MAKE_ID"))
		{
			string nick2 = hashtable["NICK"].ToString();
			string text8 = hashtable["ID"].ToString();
			Util.CustomLog("LC_MAKE_ID = " + nick2);
			// Same rejection words as SC_MAKE_ID, but here the guest key is recorded first. On
			// success the id is saved to PlayerPrefs, the account is saved and login starts.
			GameMng.m_GuestKey = text8;
			if (text8.CompareTo("Short") == 0)
			{
				SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1177));
				Title.GetInstance().ShowAccountUI(true);
			}
			else if (text8.CompareTo("TOOLONG") == 0)
			{
				SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1178));
				Title.GetInstance().ShowAccountUI(true);
			}
			else if (text8.CompareTo("already") == 0)
			{
				SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1179));
				Title.GetInstance().ShowAccountUI(true);
			}
			else
			{
				PlayerPrefs.SetString("TOO_WAYIUID", text8);
				PlayerPrefs.Save();
				GameMng.m_ID = nick2;
				GameMng.m_PASS = text8;
				Util.CustomLog("111111");
				Title.GetInstance().SaveAccount(GameMng.m_ID);
				Util.CustomLog("222222");
				Title.GetInstance().ShowAccountUI(false);
				Util.CustomLog("333333");
				Title.GetInstance().LoginStart();
			}
		}
		else if (hashtable["NAME"].ToString().Equals("SC_REQ_CRINFOS"))
		{
			UIMng.GetInstance().ShowShopCristalArray((ArrayList)hashtable["CRINFO"]);
		}
		else if (hashtable["NAME"].ToString().Equals("SC_BUY_CR"))
		{
			// The buying state is cleared and the purchasing panel hidden before the result is
			// examined, so both happen whether or not the purchase succeeded.
			GameMng.SendBuyingState(false);
			if (UIMng.IsVailed())
			{
				UIMng.GetInstance().m_panelPurchaseing.SetActive(false);
			}
			if (bool.Parse(hashtable["SUCC"].ToString()))
			{
				CollectionMng.GetInstance().SetCP(int.Parse(hashtable["CR"].ToString()));
				MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1226, new string[]
				{
					hashtable["ADDCR"].ToString()
				}));
			}
			else
			{
				MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1305));
			}
		}
		else if (hashtable["NAME"].ToString().Equals("SC_OPEM_GSLOT"))
		{
			if (bool.Parse(hashtable["bAble"].ToString()))
			{
				XmlLoader.GetInstance().SetBagMax(int.Parse(hashtable["SCOUNT"].ToString()));
				CollectionMng.GetInstance().UseGold(int.Parse(hashtable["GOLD"].ToString()));
				CollectionMng.GetInstance().UseCP(int.Parse(hashtable["CR"].ToString()));
				UIMng.GetInstance().RefreshGearStore();
				MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1227, new string[]
				{
					hashtable["SCOUNT"].ToString()
				}));
			}
			else
			{
				MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1228));
			}
		}
		else if (hashtable["NAME"].ToString().Equals("SC_HERO_MIX"))
		{
			// The result hero is added before the three material heroes are removed.
			HeroMng.GetInstance().AddHero((ArrayList)hashtable["HINFO"]);
			HeroMng.GetInstance().RemoveHero(int.Parse(hashtable["Handle1"].ToString()));
			HeroMng.GetInstance().RemoveHero(int.Parse(hashtable["Handle2"].ToString()));
			HeroMng.GetInstance().RemoveHero(int.Parse(hashtable["Handle3"].ToString()));
			UIMng.GetInstance().ShowHeroGacha(HeroGacha.GachaType.MIX);
		}
		else if (hashtable["NAME"].ToString().Equals("SC_HERO_ITEM"))
		{
			HeroMng.GetInstance().AddHero((ArrayList)hashtable["HINFO"]);
			UIMng.GetInstance().ShowHeroGacha(HeroGacha.GachaType.ITEM);
		}
		else if (hashtable["NAME"].ToString().Equals("SC_GOLD_CR"))
		{
			CollectionMng.GetInstance().UseCP(int.Parse(hashtable["CR"].ToString()));
			// TGOLD is the new total; GOLD is only the amount shown in the message. SC_FOOD_CR
			// below works the same way with food.
			CollectionMng.GetInstance().SetGold(int.Parse(hashtable["TGOLD"].ToString()));
			SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1229, new string[]
			{
				Util.GetInstance().GetNumberFormat(int.Parse(hashtable["GOLD"].ToString()))
			}));
		}
		else if (hashtable["NAME"].ToString().Equals("SC_FOOD_CR"))
		{
			CollectionMng.GetInstance().UseCP(int.Parse(hashtable["CR"].ToString()));
			CollectionMng.GetInstance().SetFood(int.Parse(hashtable["TFOOD"].ToString()));
			SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1230, new string[]
			{
				Util.GetInstance().GetNumberFormat(int.Parse(hashtable["FOOD"].ToString()))
			}));
		}
		else if (hashtable["NAME"].ToString().Equals("SC_BUY_ITEM"))
		{
			int itemID = int.Parse(hashtable["ITEMID"].ToString());
			int num14 = int.Parse(hashtable["COUNT"].ToString());
			// TCOUNT is the item's new stored count; COUNT is only the amount shown in the
			// message.
			ShopTable.GetInstance().SetItem(itemID, int.Parse(hashtable["TCOUNT"].ToString()));
			CollectionMng.GetInstance().SetCP(int.Parse(hashtable["CR"].ToString()));
			MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1231, new string[]
			{
				ShopTable.GetInstance().GetItemName(itemID),
				num14.ToString()
			}));
			if (UIMng.GetInstance().IsMiniShopExist())
			{
				UIMng.GetInstance().HideMiniShop(false);
			}
		}
		else if (hashtable["NAME"].ToString().Equals("SC_ADD_ITEM"))
		{
			ShopTable.GetInstance().AddItem(int.Parse(hashtable["ITEMID"].ToString()), int.Parse(hashtable["COUNT"].ToString()));
		}
		else if (hashtable["NAME"].ToString().Equals("SC_ALL_ITEMS"))
		{
			ShopTable.GetInstance().AddItemList((ArrayList)hashtable["ITEMS"]);
		}
		else if (hashtable["NAME"].ToString().Equals("SC_USE_ITEM"))
		{
			int num15 = int.Parse(hashtable["ITEMID"].ToString());
			int num16 = int.Parse(hashtable["TCOUNT"].ToString());
			ShopTable.GetInstance().SetItem(num15, num16);
			UIMng.GetInstance().ItemUseProcess(num15);
		}
		else if (hashtable["NAME"].ToString().Equals("SC_DEFENDER"))
		{
			UIMng.GetInstance().ShowAttackSelectUI((ArrayList)hashtable["DINFO"]);
		}
		else if (hashtable["NAME"].ToString().Equals("SC_ADD_GOLD"))
		{
			CollectionMng.GetInstance().AddGold(int.Parse(hashtable["GOLD"].ToString()));
		}
		else if (hashtable["NAME"].ToString().Equals("SC_ADD_FOOD"))
		{
			CollectionMng.GetInstance().AddFood(int.Parse(hashtable["FOOD"].ToString()));
		}
		else if (hashtable["NAME"].ToString().Equals("SC_ALL_MIDREWARDS"))
		{
			VentureLoader.GetInstance().SetRewardState((ArrayList)hashtable["REWARDS"]);
			UIMng.GetInstance().ShowVentureUI();
		}
		else if (hashtable["NAME"].ToString().Equals("SC_MREWARD_ITEM"))
		{
			ShopTable.GetInstance().SetItem(int.Parse(hashtable["ITEMID"].ToString()), int.Parse(hashtable["COUNT"].ToString()));
			VentureLoader.GetInstance().SetRewardState(int.Parse(hashtable["RID"].ToString()));
			VentureGrid.GetInstance().SetRewardGet(int.Parse(hashtable["RID"].ToString()), int.Parse(hashtable["ITEMID"].ToString()));
		}
		else if (hashtable["NAME"].ToString().Equals("SC_RANDOMBOX"))
		{
			// An empty REASON means success: the gear goes to the bag at level 1 with zero
			// experience. "INVEN" and "HERO" show messages and open the inventory; any other
			// reason does nothing.
			if (hashtable["REASON"].ToString().Equals(string.Empty))
			{
				SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1269, new string[]
				{
					XmlLoader.GetInstance().GetGearName(int.Parse(hashtable["GearID"].ToString()))
				}));
				XmlLoader.GetInstance().AddGearBag(long.Parse(hashtable["Time"].ToString()), int.Parse(hashtable["GearID"].ToString()), 1, 0);
			}
			else if (hashtable["REASON"].ToString().Equals("INVEN"))
			{
				MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1256));
				UIMng.GetInstance().ShowInventory();
			}
			else if (hashtable["REASON"].ToString().Equals("HERO"))
			{
				MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1176));
				UIMng.GetInstance().ShowInventory();
			}
		}
		else if (hashtable["NAME"].ToString().Equals("SC_MAINHERO_PICK"))
		{
			HeroMng.GetInstance().SetMainHero(int.Parse(hashtable["HANDLE"].ToString()));
		}
		else if (hashtable["NAME"].ToString().Equals("SC_LOOKFRIEND"))
		{
			SocialMng.GetInstance().SetFindedFriend((ArrayList)hashtable["FRIENDS"]);
		}
		else if (hashtable["NAME"].ToString().Equals("SC_FRIENDHERO"))
		{
			SocialMng.GetInstance().SetFriendHeroInfo(int.Parse(hashtable["ID"].ToString()), int.Parse(hashtable["LV"].ToString()), int.Parse(hashtable["SKLV"].ToString()), int.Parse(hashtable["Limit"].ToString()), int.Parse(hashtable["SKILL"].ToString()), int.Parse(hashtable["Grade"].ToString()));
		}
		else if (hashtable["NAME"].ToString().Equals("SC_MAKEFRIEND"))
		{
			if (UIMng.GetInstance().GetFriendScript())
			{
				UIMng.GetInstance().GetFriendScript().GetSearchObj().GetComponent<FriendSearch>().RemoveList(int.Parse(hashtable["FKEY"].ToString()), bool.Parse(hashtable["BABLE"].ToString()), hashtable["REASON"].ToString());
			}
		}
		else if (hashtable["NAME"].ToString().Equals("SC_RANDOMFRIENDS"))
		{
			SocialMng.GetInstance().AddFindList((ArrayList)hashtable["FRIEND"]);
		}
		else if (hashtable["NAME"].ToString().Equals("SC_REQ_FRIEND_LIST"))
		{
			SocialMng.GetInstance().SetMyReqList((ArrayList)hashtable["FRIEND"]);
		}
		else if (hashtable["NAME"].ToString().Equals("SC_MAIL_FRIEND_LIST"))
		{
			SocialMng.GetInstance().SetRequestList((ArrayList)hashtable["MAIL"]);
		}
		else if (hashtable["NAME"].ToString().Equals("SC_FRIEND_OK_NO"))
		{
			SocialMng.GetInstance().SetAgree(int.Parse(hashtable["TOKEY"].ToString()), hashtable["REASON"].ToString(), bool.Parse(hashtable["BOK"].ToString()));
		}
		else if (hashtable["NAME"].ToString().Equals("SC_ALL_FRIENDSLIST"))
		{
			SocialMng.GetInstance().SetFriendList((ArrayList)hashtable["FRIEND"]);
		}
		else if (hashtable["NAME"].ToString().Equals("SC_KICK_FRIEND"))
		{
			SocialMng.GetInstance().SetKickFriend(int.Parse(hashtable["FKEY"].ToString()));
		}
		else if (hashtable["NAME"].ToString().Equals("GC_DUPPLAYER"))
		{
			// From the next frame Update stops handling packets; the message's button runs Quit.
			GameMng.m_bDupplayer = true;
			SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1602), base.gameObject, "Quit");
		}
		else if (hashtable["NAME"].ToString().Equals("SC_GIFTBOX_LIST"))
		{
			GiftTable.GetInstance().AddGetGiftBoxList((ArrayList)hashtable["GIFT"]);
		}
		else if (hashtable["NAME"].ToString().Equals("SC_GET_GIFTBOX"))
		{
			int num17 = int.Parse(hashtable["ITEM"].ToString());
			int num18 = int.Parse(hashtable["COUNT"].ToString());
			// Only inventory-type items are added locally; the gift box is marked used in either
			// case.
			if (ShopTable.GetInstance().IsInventoryType(int.Parse(hashtable["ITEM"].ToString())))
			{
				ShopTable.GetInstance().AddItem(int.Parse(hashtable["ITEM"].ToString()), int.Parse(hashtable["COUNT"].ToString()));
			}
			UIMng.GetInstance().UseGiftBox(int.Parse(hashtable["KEY"].ToString()));
		}
		else if (hashtable["NAME"].ToString().Equals("SC_GIFT_BOX"))
		{
			GiftTable.GetInstance().AddGetGiftBox(int.Parse(hashtable["KEY"].ToString()), hashtable["FROM"].ToString(), int.Parse(hashtable["BOX"].ToString()), hashtable["MAIL"].ToString(), long.Parse(hashtable["TIME"].ToString()));
			SceneMng.GetInstance().ShowSystemMessage(StringMng.GetInstance().Get(1321));
			// Stores a new-gift marker in PlayerPrefs before the menu is refreshed.
			PlayerPrefs.SetInt("TOO_NEW_GIFT", 1);
			SceneMng.GetInstance().UpdateMenu();
		}
		else if (hashtable["NAME"].ToString().Equals("SC_ASYNCGF"))
		{
			CollectionMng.GetInstance().SetGold(int.Parse(hashtable["GOLD"].ToString()));
			CollectionMng.GetInstance().SetFood(int.Parse(hashtable["FOOD"].ToString()));
			CollectionMng.GetInstance().SetStamina(int.Parse(hashtable["Stamina"].ToString()));
			CollectionMng.GetInstance().SetMobilty(int.Parse(hashtable["ActingPower"].ToString()));
		}
		else if (!hashtable["NAME"].ToString().Equals("LC_HEARTBEAT") && !hashtable["NAME"].ToString().Equals("SC_HERATBEAT"))
		{
			if (hashtable["NAME"].ToString().Equals("SC_CANT_ATTACK"))
			{
				SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1335));
			}
			else if (hashtable["NAME"].ToString().Equals("SC_FORCEDIS"))
			{
				Util.CustomLog("!!!!!!!!!!!!! SC_FORCEDIS");
				// The socket is closed before the connection-failure message box is shown.
				TOOSocket.CloseClientSocket();
				ConnectMng.GetInstance().ShowConnectFailMessageBox();
			}
			else if (hashtable["NAME"].ToString().Equals("SC_RE_SYNC"))
			{
				UnityEngine.Debug.Log("!!!!!!!!!!!!! SC_RE_SYNC");
			}
			else if (hashtable["NAME"].ToString().Equals("LC_CONNECT"))
			{
				Util.CustomLog("Recive LC_CONNECT");
				Util.CustomLog("Send CL_CONNECT");
				// The login server greeted the client. Its address is recorded and CL_CONNECT is
				// sent back; on a reconnect, the re-login step follows at once.
				GameMng.m_sLoginIp = TOOSocket.GetInstance().m_sLoginIp;
				GameMng.m_nLoginPort = TOOSocket.GetInstance().m_nLoginPort;
				CL_CONNECT cL_CONNECT = new CL_CONNECT();
				SendJSon.Instance.SendData(TOOSocket.GetInstance().LogInSocket, cL_CONNECT._ht);
				if (GameMng.bReconnect)
				{
					ReConnectPanel.OnSendReLogin();
					GameMng.bReconnect = false;
				}
			}
			else if (hashtable["NAME"].ToString().Equals("LC_VER_CH"))
			{
				string text9 = hashtable["VER"].ToString();
				bool exist = bool.Parse(hashtable["SUCC"].ToString());
				// A rejected version shows a message whose button runs UpdateStore, which opens
				// the store and quits.
				if (exist)
				{
					Title.GetInstance().OnLoginServerSuccess();
				}
				else
				{
					SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1052), base.gameObject, "UpdateStore");
				}
			}
			else if (hashtable["NAME"].ToString().Equals("LC_NOTICE"))
			{
				string text10 = hashtable["NOTICE"].ToString();
				// A non-empty notice is shown instead; the version check CL_VER_CH is sent from
				// here only when the notice is empty.
				if (text10 != string.Empty)
				{
					SceneMng.GetInstance().ShowNotice(text10, true);
				}
				else
				{
					CL_VER_CH pk = new CL_VER_CH(this.m_Ver);
					SendJSon.Instance.SendData(TOOSocket.GetInstance().LogInSocket, pk._ht);
				}
			}
			else if (hashtable["NAME"].ToString().Equals("SC_NOTICE"))
			{
				string strNotice = hashtable["NOTICE"].ToString();
				NoticeUI.m_strNotice = strNotice;
			}
			else if (hashtable["NAME"].ToString().Equals("SC_STRONG_HERO_INFO"))
			{
				int num19 = int.Parse(hashtable["EHERO"].ToString());
				int num20 = int.Parse(hashtable["PHERO"].ToString());
				// If either hero id is zero, no event panel is shown and bShowEvent keeps its
				// value. The time label joins START and END as "START ~\nEND".
				if (num19 == 0 || num20 == 0)
				{
					return;
				}
				string text11 = hashtable["START"].ToString();
				string text12 = hashtable["END"].ToString();
				string text13 = StringMng.GetInstance().SumString(new object[]
				{
					text11,
					" ~\n",
					text12
				});
				UIMng.GetInstance().ShowEvent(PanelEvent.TYPE.INFINITE, text13, num19);
				UIMng.GetInstance().ShowEvent(PanelEvent.TYPE.INVADE, text13, num20);
				GameMng.bShowEvent = true;
			}
			else if (hashtable["NAME"].ToString().Equals("SC_LAST_EVENT_INFO"))
			{
				string text14 = hashtable["START"].ToString();
				string text15 = hashtable["END"].ToString();
				string time = StringMng.GetInstance().SumString(new object[]
				{
					text14,
					" ~\n",
					text15
				});
				string text16 = hashtable["PVP1"].ToString();
				string text17 = hashtable["PVP2"].ToString();
				string text18 = hashtable["PVP3"].ToString();
				string text19 = hashtable["PVE1"].ToString();
				string text20 = hashtable["PVE2"].ToString();
				string text21 = hashtable["PVE3"].ToString();
				string str = text16;
				// Non-empty entries are joined with newlines: PVP1 "a", PVP2 "" and PVP3 "c" give
				// "a\nc". The PVE lines below follow the same rule.
				if (text17.CompareTo(string.Empty) != 0)
				{
					str = StringMng.GetInstance().SumString(new object[]
					{
						str,
						"\n",
						text17
					});
				}
				if (text18.CompareTo(string.Empty) != 0)
				{
					str = StringMng.GetInstance().SumString(new object[]
					{
						str,
						"\n",
						text18
					});
				}
				string str2 = text19;
				if (text20.CompareTo(string.Empty) != 0)
				{
					str2 = StringMng.GetInstance().SumString(new object[]
					{
						str2,
						"\n",
						text20
					});
				}
				if (text21.CompareTo(string.Empty) != 0)
				{
					str2 = StringMng.GetInstance().SumString(new object[]
					{
						str2,
						"\n",
						text21
					});
				}
				UIMng.GetInstance().ShowEventResult(time, int.Parse(hashtable["PVP"].ToString()), str, int.Parse(hashtable["PVE"].ToString()), str2);
			}
			else if (hashtable["NAME"].ToString().Equals("SC_RANK"))
			{
				UIMng.GetInstance().ShowRankUI((ArrayList)hashtable["RANKS"]);
			}
			else if (hashtable["NAME"].ToString().Equals("SC_RANK_MY"))
			{
				UIMng.GetInstance().ShowRankUI(int.Parse(hashtable["MYRANK"].ToString()), int.Parse(hashtable["RTIME"].ToString()), int.Parse(hashtable["AS"].ToString()), int.Parse(hashtable["AT"].ToString()));
			}
			else if (hashtable["NAME"].ToString().Equals("SC_ALL_HELPERS"))
			{
				UIMng.GetInstance().ShowAttackSupport((ArrayList)hashtable["FRIEND"], (ArrayList)hashtable["HELPER"]);
			}
			else if (hashtable["NAME"].ToString().Equals("SC_HELPERHERO"))
			{
				SocialMng.GetInstance().SetAttackSupportHeroInfo(int.Parse(hashtable["ID"].ToString()), int.Parse(hashtable["LV"].ToString()), int.Parse(hashtable["SKLV"].ToString()), int.Parse(hashtable["Limit"].ToString()), int.Parse(hashtable["SKILL"].ToString()), int.Parse(hashtable["Grade"].ToString()));
			}
			else if (hashtable["NAME"].ToString().Equals("SC_PICKHELPER"))
			{
				HeroMng.GetInstance().SetFriendHero(int.Parse(hashtable["HANDLE"].ToString()), int.Parse(hashtable["ID"].ToString()), int.Parse(hashtable["SKILL"].ToString()), int.Parse(hashtable["FLOOR"].ToString()), int.Parse(hashtable["ASLOT"].ToString()), int.Parse(hashtable["LV"].ToString()), int.Parse(hashtable["Exp"].ToString()), int.Parse(hashtable["NExp"].ToString()), int.Parse(hashtable["Limit"].ToString()), long.Parse(hashtable["TIME"].ToString()), false, -1);
			}
			else if (hashtable["NAME"].ToString().Equals("SC_EVOLUTION"))
			{
				HeroMng.GetInstance().RemoveHero(int.Parse(hashtable["BASE"].ToString()));
				HeroMng.GetInstance().RemoveHero(int.Parse(hashtable["MATERIAL"].ToString()));
				CollectionMng.GetInstance().SetGold(int.Parse(hashtable["GOLD"].ToString()));
				CollectionMng.GetInstance().SetFood(int.Parse(hashtable["FOOD"].ToString()));
				CollectionMng.GetInstance().SetCP(int.Parse(hashtable["CR"].ToString()));
				HeroMng.GetInstance().AddHero((ArrayList)hashtable["HINFO"]);
				UIMng.GetInstance().ShowHeroGacha(HeroGacha.GachaType.EVOLUTION);
			}
			else if (hashtable["NAME"].ToString().Equals("SC_EVOLUTION_FAIL"))
			{
				CollectionMng.GetInstance().SetGold(int.Parse(hashtable["GOLD"].ToString()));
				CollectionMng.GetInstance().SetFood(int.Parse(hashtable["FOOD"].ToString()));
				CollectionMng.GetInstance().SetCP(int.Parse(hashtable["CR"].ToString()));
				int num21 = int.Parse(hashtable["REASON"].ToString());
				switch (num21)
				{
				case 0:
					MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1128));
					break;
				case 1:
					MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1277));
					break;
				case 2:
					MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1174));
					break;
				case 3:
					UnityEngine.Debug.LogError("GameMng.SC_EVOLUTION_FAIL reason 3 카드종류가 다름");
					break;
				case 4:
					UnityEngine.Debug.LogError("GameMng.SC_EVOLUTION_FAIL reason 4 진화 불가능 카드");
					break;
				case 5:
					UnityEngine.Debug.LogError("GameMng.SC_EVOLUTION_FAIL reason 5 레벨 모자름");
					break;
				case 6:
					UnityEngine.Debug.LogError("GameMng.SC_EVOLUTION_FAIL reason 4 강화 모자름");
					break;
				}
			}
			else if (hashtable["NAME"].ToString().Equals("SC_GEARMIX"))
			{
				bool flag7 = bool.Parse(hashtable["bSucc"].ToString());
				if (!flag7)
				{
					return;
				}
				CollectionMng.GetInstance().SetGold(int.Parse(hashtable["GOLD"].ToString()));
				CollectionMng.GetInstance().SetFood(int.Parse(hashtable["FOOD"].ToString()));
				CollectionMng.GetInstance().SetCP(int.Parse(hashtable["CR"].ToString()));
				XmlLoader.GetInstance().RemoveGearBag(long.Parse(hashtable["Time1"].ToString()));
				XmlLoader.GetInstance().RemoveGearBag(long.Parse(hashtable["Time2"].ToString()));
				XmlLoader.GetInstance().AddEvolutionGearBag(int.Parse(hashtable["GId"].ToString()), long.Parse(hashtable["NTime"].ToString()), int.Parse(hashtable["LV"].ToString()));
			}
			else if (hashtable["NAME"].ToString().Equals("SC_GEARMAXLVUP"))
			{
				long num22 = long.Parse(hashtable["GEARTIME"].ToString());
				if (num22 <= 0L)
				{
					return;
				}
				XmlLoader.GetInstance().LevelUpInGearBag(num22);
				GearShopUI.SetNeedFefresh();
				UIMng.GetInstance().ShowGearLevelUp();
			}
			else if (hashtable["NAME"].ToString().Equals("SC_GEARMAXLVUP_FLOOR"))
			{
				int num23 = int.Parse(hashtable["HANDLE"].ToString());
				int stair3 = int.Parse(hashtable["FLOOR"].ToString());
				ObjectArrangeControl.GetInstance().GearRepositionSet();
				if (num23 == -1 || stair3 == -1)
				{
					UnityEngine.Debug.LogError("GameMng.SC_GEARMAXLVUP_FLOOR Packet Error");
				}
				else
				{
					GameObject gear5 = Floor.GetFloorByStair(stair3).GetGear(num23);
					if (gear5)
					{
						gear5.GetComponent<IGear>().OnLevelUp(gear5.GetComponent<IGear>().GetEndLevel(), false, 0);
					}
				}
			}
			else if (hashtable["NAME"].ToString().Equals("SC_SELLGEAR"))
			{
				bool flag8 = bool.Parse(hashtable["bSucc"].ToString());
				if (!flag8)
				{
					return;
				}
				XmlLoader.GetInstance().RemoveGearBag(long.Parse(hashtable["Time"].ToString()));
				CollectionMng.GetInstance().SetGold(int.Parse(hashtable["GOLD"].ToString()));
				if (UIMng.GetInstance().GetGearShopObject() != null)
				{
					UIMng.GetInstance().GetGearShopObject().GetComponent<GearShopUI>().RefreshItem(XmlLoader.GearType.BAG, false);
				}
			}
			else if (hashtable["NAME"].ToString().Equals("SC_CR_LVUP"))
			{
				if (HeroMng.GetInstance().SetHeroExp(int.Parse(hashtable["HANDLE"].ToString()), int.Parse(hashtable["HLV"].ToString())))
				{
					if (hashtable["BUP"].ToString().Contains("True"))
					{
						UIMng.GetInstance().UpdateHeroGrow();
						UIMng.GetInstance().ShowHeroCombineMessage(int.Parse(hashtable["HANDLE"].ToString()), HeroCombineMessage.COMBINE_TYPE.LEVEL, true, hashtable["FLV"].ToString(), hashtable["HLV"].ToString());
					}
					CollectionMng.GetInstance().SetCP(int.Parse(hashtable["CR"].ToString()));
				}
			}
			else if (hashtable["NAME"].ToString().Equals("SC_STRONGHERO"))
			{
				HeroMng.GetInstance().SetStrongHero(int.Parse(hashtable["H1"].ToString()), float.Parse(hashtable["H1APUP"].ToString(), CultureInfo.InvariantCulture), int.Parse(hashtable["H2"].ToString()), float.Parse(hashtable["H2APUP"].ToString(), CultureInfo.InvariantCulture), int.Parse(hashtable["H3"].ToString()), float.Parse(hashtable["H3APUP"].ToString(), CultureInfo.InvariantCulture));
			}
			else if (!hashtable["NAME"].ToString().Equals("SC_RENTALHERO"))
			{
				if (hashtable["NAME"].ToString().Equals("SC_BUYRENTHERO"))
				{
					UIMng.GetInstance().HideHeroRentDetail();
					// The rent detail view closes before the result is checked, so it closes on
					// both outcomes.
					bool bRentSucc = bool.Parse(hashtable["SUCC"].ToString());
					if (bRentSucc)
					{
						HeroMng.GetInstance().AddHero((ArrayList)hashtable["HINFO"]);
						UIMng.GetInstance().ShowHeroGacha(HeroGacha.GachaType.RENT);
						CollectionMng.GetInstance().SetCP(int.Parse(hashtable["CR"].ToString()));
					}
					else
					{
						SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1623));
					}
				}
				else if (hashtable["NAME"].ToString().Equals("SC_REMOVE_REQFRIEND"))
				{
					UIMng.GetInstance().GetFriendScript().GetSearchObj().GetComponent<FriendSearch>().RemoveReqFriend(int.Parse(hashtable["FKEY"].ToString()));
				}
				else if (hashtable["NAME"].ToString().Equals("SC_REJECT_REQFRIEND"))
				{
					if (bool.Parse(hashtable["BOOL"].ToString()))
					{
						SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1634, new string[]
						{
							hashtable["FNAME"].ToString()
						}));
					}
					else
					{
						SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1633, new string[]
						{
							hashtable["FNAME"].ToString()
						}));
					}
					if (UIMng.GetInstance().GetFriendScript())
					{
						UIMng.GetInstance().GetFriendScript().GetSearchObj().GetComponent<FriendSearch>().RemoveReqFriend(int.Parse(hashtable["FKEY"].ToString()));
					}
				}
				else if (hashtable["NAME"].ToString().Equals("SC_OVER_BP"))
				{
					// The message shows MAX_BP as the limit while BP is set from the packet's
					// value.
					int bp = int.Parse(hashtable["BP"].ToString());
					MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1651, new string[]
					{
						Util.GetInstance().GetNumberFormat(GameMng.MAX_BP)
					}));
					CollectionMng.GetInstance().SetBP(bp);
				}
				else if (hashtable["NAME"].ToString().Equals("SC_SELF_ATTACK"))
				{
					bool flag9 = bool.Parse(hashtable["SUCC"].ToString());
					if (flag9)
					{
						CollectionMng.GetInstance().SetCP(int.Parse(hashtable["CR"].ToString()));
						SceneMng.GetInstance().ShowLoadingImage(GAMETYPE.GameType.ATTACK);
						GameMng.SetGameType(GAMETYPE.GameType.ATTACK);
						Restore.GetInstance().GameRestore();
						AttackSelectUI.GetInstance().ResetData();
						UIMng.GetInstance().HideAttackSelectUI();
					}
				}
				else if (hashtable["NAME"].ToString().Equals("SC_INFINITE_START"))
				{
					bool flag10 = bool.Parse(hashtable["SUCC"].ToString());
					if (flag10)
					{
						UIMng.GetInstance().StartEndlessVenture(int.Parse(hashtable["ID"].ToString()));
						CollectionMng.GetInstance().SetMobilty(int.Parse(hashtable["ActingPower"].ToString()));
						Util.TopFloorCamMove();
						CBuffMover.PVE_BUFF_HERO = int.Parse(hashtable["SH"].ToString());
						CBuffMover.PVE_BUFF_VALUE = float.Parse(hashtable["SP"].ToString(), CultureInfo.InvariantCulture);
					}
					else
					{
						SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1017));
					}
				}
				else if (hashtable["NAME"].ToString().Equals("SC_INFINITE_RESULT"))
				{
					DropGoldMng.GetInstance().ClearDropGold();
					Floor.AllClearEnemyList();
					ObjectMng.GetInstance().RemoveAllMonster();
					// Giving up shows the fail panel with only EGOLD and EFOOD. Otherwise a new
					// record is flagged only when OLD is below NEW: 12 and 15 set it, 15 and 15 do
					// not. State is reset and gear attacks restart on both paths.
					if (EndlessVenture.GetInstance().IsGiveUp())
					{
						this.m_UIMng.GetComponent<UIMng>().ShowQuestFail(0, 0, 0, 0, int.Parse(hashtable["EGOLD"].ToString()), int.Parse(hashtable["EFOOD"].ToString()), PanelResult.RESULT_TYPE.ENDLESS);
					}
					else
					{
						this.m_UIMng.GetComponent<UIMng>().ShowQuestSuccess(0, 0, 0, 0, 0, 0, 0, int.Parse(hashtable["EGOLD"].ToString()), int.Parse(hashtable["EFOOD"].ToString()), PanelResult.RESULT_TYPE.ENDLESS);
						int num24 = int.Parse(hashtable["OLD"].ToString());
						int num25 = int.Parse(hashtable["NEW"].ToString());
						if (num24 < num25)
						{
							PanelResult.GetInstance().SetNewRecord(true);
						}
						else
						{
							PanelResult.GetInstance().SetNewRecord(false);
						}
						CollectionMng.GetInstance().SetFood(int.Parse(hashtable["FOOD"].ToString()));
						CollectionMng.GetInstance().SetGold(int.Parse(hashtable["GOLD"].ToString()));
					}
					EndlessVenture.GetInstance().Reset();
					ObjectMng.GetInstance().RestartGearAttackInvoke();
				}
				else if (hashtable["NAME"].ToString().Equals("SC_PVERANK"))
				{
					UIMng.GetInstance().ShowVentureRankUI((ArrayList)hashtable["RANKS"]);
				}
				else if (hashtable["NAME"].ToString().Equals("SC_PVERANK_MY"))
				{
					UIMng.GetInstance().ShowVentureRankUI(int.Parse(hashtable["MYRANK"].ToString()), int.Parse(hashtable["TIME"].ToString()), int.Parse(hashtable["GOLD"].ToString()), int.Parse(hashtable["FOOD"].ToString()), int.Parse(hashtable["RTIME"].ToString()));
				}
				else if (hashtable["NAME"].ToString().Equals("SC_HERO_HOLD"))
				{
				}
				else if (hashtable["NAME"].ToString().Equals("SC_STRONG_SKILL"))
				{
					int num26 = int.Parse(hashtable["BSKSUCC"].ToString());
					// BSKSUCC 0 is success: the material hero is removed and the new skill set. 4
					// is failure that still consumes the material. Any other value only updates
					// resources.
					if (num26 == 0 || num26 == 4)
					{
						HeroMng.GetInstance().RemoveHero(int.Parse(hashtable["MHANDLE"].ToString()));
						if (num26 == 0)
						{
							HeroMng.GetInstance().SetHeroSkillStrong(int.Parse(hashtable["THANDLE"].ToString()), int.Parse(hashtable["NEWSKILL"].ToString()));
						}
						UIMng.GetInstance().ShowHeroCombineMessage(int.Parse(hashtable["THANDLE"].ToString()), HeroCombineMessage.COMBINE_TYPE.SKILL, (num26 == 0) ? true : false, string.Empty, string.Empty);
						UIMng.GetInstance().UpdateHeroSkillUp();
					}
					CollectionMng.GetInstance().SetFood(int.Parse(hashtable["FOOD"].ToString()));
					CollectionMng.GetInstance().SetGold(int.Parse(hashtable["GOLD"].ToString()));
					CollectionMng.GetInstance().SetCP(int.Parse(hashtable["CR"].ToString()));
				}
				else if (hashtable["NAME"].ToString().Equals("SC_REQ_MASTERY"))
				{
					MasteryMng.GetInstance().SetUseList((ArrayList)hashtable["MASTERYS"], int.Parse(hashtable["TOTAL"].ToString()), int.Parse(hashtable["POINT"].ToString()), int.Parse(hashtable["EXTRA"].ToString()));
				}
				else if (hashtable["NAME"].ToString().Equals("SC_MASTERY_INFOS"))
				{
					if (!bool.Parse(hashtable["SUCC"].ToString()))
					{
						UnityEngine.Debug.LogError("GameMng SC_MASTERY_INFOS Packet Result false");
					}
					MasteryMng.GetInstance().SetUseList((ArrayList)hashtable["MASTERYS"], int.Parse(hashtable["TOTAL"].ToString()), int.Parse(hashtable["POINT"].ToString()));
					UIMng.GetInstance().SetMasteryRefresh();
				}
				else if (hashtable["NAME"].ToString().Equals("SC_EXTRAMASTERY"))
				{
					CollectionMng.GetInstance().SetCP(int.Parse(hashtable["CRY"].ToString()));
					MasteryMng.GetInstance().SetTotalPoint(int.Parse(hashtable["EXTRA"].ToString()));
					MasteryMng.GetInstance().AddExtraCount();
					UIMng.GetInstance().UpdatePoint();
					UIMng.GetInstance().HideBuyMastery();
				}
				else if (hashtable["NAME"].ToString().Equals("SC_RESET_MASTERY"))
				{
					// COUNT -1 marks a refusal; any other value clears the used mastery list and
					// keeps COUNT as the total. The crystal balance is set in both cases.
					if (int.Parse(hashtable["COUNT"].ToString()) == -1)
					{
						MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1174));
					}
					else
					{
						ArrayList ginfo = new ArrayList();
						MasteryMng.GetInstance().SetUseList(ginfo, int.Parse(hashtable["COUNT"].ToString()), 0);
						UIMng.GetInstance().SetMasteryRefresh();
					}
					CollectionMng.GetInstance().SetCP(int.Parse(hashtable["CRY"].ToString()));
				}
				else if (hashtable["NAME"].ToString().Equals("SC_DEFENDER_MASTERY"))
				{
					MasteryMng.GetInstance().SetEnemyMastery((ArrayList)hashtable["MASTERYS"]);
				}
				else if (hashtable["NAME"].ToString().Equals("SC_ADD_GOLD_FAIL"))
				{
					MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1752));
				}
				else if (hashtable["NAME"].ToString().Equals("SC_ADD_FOOD_FAIL"))
				{
					MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1753));
				}
				else if (hashtable["NAME"].ToString().Equals("SC_RESET_HELPER"))
				{
					bool flag11 = bool.Parse(hashtable["SUCC"].ToString());
					if (flag11)
					{
						UIMng.GetInstance().UseFriendTime(int.Parse(hashtable["HELPER"].ToString()));
					}
				}
				else if (hashtable["NAME"].ToString().Equals("SC_ITEMTOCR"))
				{
					int num27 = int.Parse(hashtable["INCR"].ToString());
					int num28 = int.Parse(hashtable["ID"].ToString());
					int num29 = int.Parse(hashtable["COUNT"].ToString());
					CollectionMng.GetInstance().SetCP(int.Parse(hashtable["TOTALCR"].ToString()));
					ShopTable.GetInstance().SetItem(num28, 0);
					SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1774, new string[]
					{
						ShopTable.GetInstance().GetItemName(num28),
						num29.ToString(),
						num27.ToString()
					}));
					UIMng.GetInstance().ShowInventory();
				}
				else if (hashtable["NAME"].ToString().Equals("SC_BPSENDFRIEND"))
				{
					int num30 = int.Parse(hashtable["FKEY"].ToString());
					bool flag12 = bool.Parse(hashtable["SUCC"].ToString());
					SocialMng.GetInstance().ChangeDayTime(num30, int.Parse(hashtable["MONTH"].ToString()), int.Parse(hashtable["DAY"].ToString()));
					UIMng.GetInstance().GetFriendScript().GetFriendObj().GetComponent<FriendList>().HelloEnd(num30, flag12);
				}
				else if (hashtable["NAME"].ToString().Equals("SC_DELETE_HERO"))
				{
					if (bool.Parse(hashtable["SUCCESS"].ToString()))
					{
						HeroMng.GetInstance().RemoveHero(int.Parse(hashtable["HEROHANDLE"].ToString()));
						HeroList.GetInstance().SetListRefresh();
						CollectionMng.GetInstance().SetBP(int.Parse(hashtable["BP"].ToString()));
						HeroMng.GetInstance().CheckMainHero();
					}
				}
				else if (hashtable["NAME"].ToString().Equals("SC_TUTORIAL_END"))
				{
					CollectionMng.GetInstance().SetGold(int.Parse(hashtable["GOLD"].ToString()));
					CollectionMng.GetInstance().SetFood(int.Parse(hashtable["FOOD"].ToString()));
					CollectionMng.GetInstance().SetStamina(int.Parse(hashtable["STAMINA"].ToString()));
					CollectionMng.GetInstance().SetMobilty(int.Parse(hashtable["AP"].ToString()));
					CollectionMng.GetInstance().SetBP(int.Parse(hashtable["BP"].ToString()));
					CollectionMng.GetInstance().SetCP(int.Parse(hashtable["CRY"].ToString()));
					UIMng.GetInstance().CloseAttackResult_Success();
				}
				else if (hashtable["NAME"].ToString().Equals("SC_DAILYEVENT_GIFTS"))
				{
					CalenderMng.GetInstance().SetGiftList((ArrayList)hashtable["DAYGIFTS"]);
				}
				else if (hashtable["NAME"].ToString().Equals("SC_GETDAY"))
				{
					Util.CustomLog("SC_GETDAY");
					CalenderMng.GetInstance().SetDayList(int.Parse(hashtable["GETDAYS"].ToString()));
				}
				else if (hashtable["NAME"].ToString().Equals("SC_REQ_DAILYGIFT"))
				{
					bool flag13 = bool.Parse(hashtable["GET"].ToString());
					if (flag13)
					{
						CalenderMng.GetInstance().GetItem();
					}
					else
					{
						MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1836));
					}
				}
				else if (hashtable["NAME"].ToString().Equals("SC_ACCOUNT_LOGIN"))
				{
					GameObject gameObject = Title.GetInstance().CreateSelectServer();
					ArrayList arrayList2 = (ArrayList)hashtable["GINFO"];
					// Servers are numbered from 1 in arrival order before the recommended ones are
					// moved to the top.
					int num31 = 0;
					foreach (Hashtable serverInfo in arrayList2)
					{
						num31++;
						SelectServerItem.InfoServer infoServer = default(SelectServerItem.InfoServer);
						infoServer.groupname = serverInfo["NAME"].ToString();
						infoServer.ip = serverInfo["IP"].ToString();
						infoServer.state = serverInfo["STATE"].ToString();
						infoServer.port = serverInfo["PORT"].ToString();
						infoServer.usercount = serverInfo["USERCOUNT"].ToString();
						infoServer.ver = serverInfo["VER"].ToString();
						infoServer.keyid = serverInfo["KEYID"].ToString();
						infoServer.nick = serverInfo["NICK"].ToString();
						infoServer.lv = serverInfo["LV"].ToString();
						infoServer.logouttime = serverInfo["LOGOUTTIME"].ToString();
						gameObject.GetComponent<SelectServer>().AddServerList(num31, infoServer);
					}
					gameObject.GetComponent<SelectServer>().TopRecomServerList();
				}
				else if (hashtable["NAME"].ToString().Equals("SC_DEFENDING"))
				{
					bool flag14 = bool.Parse(hashtable["DEF"].ToString());
					if (!flag14)
					{
						Title.GetInstance().ZenvalorLoginStart();
					}
					else
					{
						SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1059), base.gameObject, "Quit");
					}
				}
				else if (hashtable["NAME"].ToString().Equals("SC_CH_LOGIN_FAIL"))
				{
					// Reason "A" shows message 1601 and reason "B" a fixed text; both buttons
					// quit. Other reasons show nothing.
					if (hashtable["REASON"].ToString().Equals("A"))
					{
						SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1601), base.gameObject, "Quit");
					}
					else if (hashtable["REASON"].ToString().Equals("B"))
					{
						SceneMng.GetInstance().ShowMessageBox("Login Error!", base.gameObject, "Quit");
					}
				}
				else if (hashtable["NAME"].ToString().Equals("SC_REQ_OFFCAILID"))
				{
					bool flag15 = bool.Parse(hashtable["SUCCESS"].ToString());
					if (flag15)
					{
						// On success the guest account change is requested with m_UID, which must
						// parse as an integer; on failure the game restarts.
						CS_TW_CHANGE_GUEST pk2 = new CS_TW_CHANGE_GUEST(int.Parse(GameMng.m_UID));
						ConnectMng.GetInstance().SendPacket(pk2, new string[]
						{
							"SC_TW_CHANGE_GUEST"
						});
					}
					else
					{
						UIMng.GetInstance().ReStartGame();
					}
				}
				else if (hashtable["NAME"].ToString().Equals("SC_TW_CHANGE_GUEST"))
				{
					UIMng.GetInstance().ReStartGame();
				}
				else if (hashtable["NAME"].ToString().Equals("SC_CH_CREATE"))
				{
					ZenvalorCallback.m_orderID = hashtable["ORDERID"].ToString();
				}
				else if (hashtable["NAME"].ToString().Equals("SC_FACEBOOK_FRIEND"))
				{
					FacebookMng.GetInstance().SetFaceBookFriendInpo((ArrayList)hashtable["FACEFRIEND"]);
				}
				else if (hashtable["NAME"].ToString().Equals("SC_COUPON"))
				{
					int num32 = int.Parse(hashtable["ITEMID"].ToString());
					GameObject couponScript = UIMng.GetInstance().GetCouponScript();
					if (couponScript != null)
					{
						if (num32 == 0)
						{
							couponScript.GetComponent<CouponUI>().InvalidCoupon(hashtable["MSG"].ToString());
						}
						else
						{
							couponScript.GetComponent<CouponUI>().ValidCoupon(num32, int.Parse(hashtable["COUNT"].ToString()), int.Parse(hashtable["TCOUNT"].ToString()), hashtable["MSG"].ToString());
						}
					}
				}
				else if (hashtable["NAME"].ToString().Equals("SC_USE_ITEM_FAIL"))
				{
					int num33 = int.Parse(hashtable["ITEMID"].ToString());
					// Only two item-id ranges give feedback, using the same messages as
					// SC_ADD_GOLD_FAIL and SC_ADD_FOOD_FAIL; other ids fail silently.
					if (num33 >= 50039 && num33 <= 50041)
					{
						MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1752));
						UIMng.GetInstance().ShowInventory();
					}
					else if (num33 >= 50042 && num33 <= 50044)
					{
						MessageMng.GetInstance().AddMessageBox_None(StringMng.GetInstance().Get(1753));
						UIMng.GetInstance().ShowInventory();
					}
				}
				else if (hashtable["NAME"].ToString().Equals("SC_KICK_PLAYER"))
				{
					SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1951));
					// CloseQuit runs right after the message is queued, so the application quits
					// without waiting for the player.
					GameMng.CloseQuit();
				}
				else if (hashtable["NAME"].ToString().Equals("SC_AR_INFO"))
				{
					AchievementMng.GetInstance().SetAchievementData((ArrayList)hashtable["AR"]);
					UIMng.GetInstance().ShowAchievement();
				}
				else if (hashtable["NAME"].ToString().Equals("SC_AR_GET"))
				{
					if (bool.Parse(hashtable["SUCC"].ToString()))
					{
						AchievementMng.GetInstance().SetAchievementData(int.Parse(hashtable["G"].ToString()));
						UIMng.GetInstance().ShowAchievement();
					}
				}
				else if (hashtable["NAME"].ToString().Equals("SC_AR_NEW"))
				{
					// Stores a new-achievement marker in PlayerPrefs. The system message appears
					// only once loading has finished.
					PlayerPrefs.SetInt("TOO_NEW_ACHIEVEMENT", 1);
					SceneMng.GetInstance().UpdateMenu();
					if (GameMng.m_bInGame)
					{
						SceneMng.GetInstance().ShowSystemMessage(StringMng.GetInstance().Get(1975));
					}
				}
			}
		}
	}

	/// <summary>
	/// Adds one bag gear per frame, counting each toward both the gear total and the progress bar.
	/// It calls GearLoadingFinish after the last one.
	/// </summary>
	private IEnumerator DoLoadingGearsBag(ArrayList GINFO)
	{
		foreach (Hashtable gearInfo in GINFO)
		{
			XmlLoader.GetInstance().AddGearBag(long.Parse(gearInfo["Time"].ToString()), int.Parse(gearInfo["GearID"].ToString()), int.Parse(gearInfo["GearLV"].ToString()), int.Parse(gearInfo["GearEXP"].ToString()));
			GameMng.nAddGearCount++;
			SceneMng.m_nCurrentLoading++;
			yield return null;
		}
		this.GearLoadingFinish();
		yield break;
	}

	/// <summary>
	/// Adds one gear per frame to the floor with this stair number. If the floor is missing, the
	/// coroutine ends before counting anything, so those gears never reach nAddGearCount.
	/// </summary>
	private IEnumerator DoLoadingGears(int nfloor, ArrayList GINFO)
	{
		Floor floor = Floor.GetFloorByStair(nfloor);
		if (floor == null)
		{
			yield break;
		}
		foreach (Hashtable gearInfo in GINFO)
		{
			floor.InitGearList(int.Parse(gearInfo["GearID"].ToString()), int.Parse(gearInfo["GearHandle"].ToString()), int.Parse(gearInfo["GearPos"].ToString()), int.Parse(gearInfo["GearLV"].ToString()), int.Parse(gearInfo["GearEXP"].ToString()));
			GameMng.nAddGearCount++;
			SceneMng.m_nCurrentLoading++;
			yield return null;
		}
		this.GearLoadingFinish();
		yield break;
	}

	/// <summary>
	/// Completes loading once, at the moment the gears added equal GEARCOUNT. With GEARCOUNT 10
	/// split into lists of 6 and 4, the coroutine ending at 6 does nothing and the one reaching 10
	/// finishes. bProcessDoneFloor blocks a second completion.
	/// </summary>
	private void GearLoadingFinish()
	{
		if (GameMng.nTotalGearCount == GameMng.nAddGearCount && !GameMng.bProcessDoneFloor)
		{
			Util.CustomLog("GearLoadingFinish");
			GameMng.bProcessDoneFloor = true;
			int nType = PlayerPrefs.GetInt("GAME_TYPE");
			// GAME_TYPE pref 1, attack mode or a running tutorial removes only the loading image.
			// A plain normal load tears down the title instead. The pref is then reset to 0.
			if (nType == 1 || GameMng.GAME_TYPE != GAMETYPE.GameType.NORMAL || NewTutorialMng.bRunning)
			{
				SceneMng.GetInstance().DestroyLoadingImage();
			}
			else
			{
				SceneMng.GetInstance().OnDestroyTitle();
			}
			PlayerPrefs.SetInt("GAME_TYPE", 0);
			UnityEngine.Debug.Log("6. " + Time.time);
			this.LoadingFinish();
		}
	}

	/// <summary>
	/// Tells the server loading is done, refreshes labels, starts the tutorial only when there is
	/// no stored notice and the tutorial step is 0, and marks the player as in game.
	/// </summary>
	private void LoadingFinish()
	{
		CS_LOADINGDONE pk = new CS_LOADINGDONE();
		SendJSon.Instance.SendData(TOOSocket.GetInstance().Sock, pk._ht);
		SceneMng.GetInstance().GetComponent<MainLabelMng>().SetLabel();
		if (NoticeUI.m_strNotice == string.Empty && NewTutorialMng.m_nTutorialStep == 0)
		{
			NewTutorialMng.GetInstance().InitControl();
		}
		GameMng.m_bInGame = true;
		WelvevioCallback.SendFuid();
	}

	/// <summary>
	/// Loads one floor per frame and counts nTotalFloorCount down. Once it reaches zero, heroes are
	/// placed on the floors. Then either loading finishes directly, when there are no floors or no
	/// gears, or the gear list is requested for the current mode.
	/// </summary>
	private IEnumerator DoLoadingFloor(ArrayList dpk)
	{
		if (dpk.Count > 0)
		{
			foreach (Hashtable v in dpk)
			{
				int nfloor = int.Parse(v["Floor"].ToString());
				float fWharfPos = float.Parse(v["IDX"].ToString(), CultureInfo.InvariantCulture);
				this.m_floorGrid.LoadGridItem_GUARDIAN(nfloor, fWharfPos);
				GameMng.nTotalFloorCount--;
				SceneMng.m_nCurrentLoading++;
				yield return null;
			}
		}
		// With COUNT 3 and a list of 3, the count goes 2, 1, 0 and this block runs. If the list is
		// shorter than COUNT, the count stays positive and nothing below runs.
		if (GameMng.nTotalFloorCount <= 0)
		{
			HeroMng.GetInstance().CreateFloorInHero();
			// This direct finish calls LoadingFinish without setting bProcessDoneFloor.
			if (dpk.Count == 0 || GameMng.nTotalGearCount == 0)
			{
				int nType = PlayerPrefs.GetInt("GAME_TYPE");
				if (nType == 1 || GameMng.GAME_TYPE != GAMETYPE.GameType.NORMAL || NewTutorialMng.bRunning)
				{
					SceneMng.GetInstance().DestroyLoadingImage();
				}
				else
				{
					SceneMng.GetInstance().OnDestroyTitle();
				}
				PlayerPrefs.SetInt("GAME_TYPE", 0);
				this.LoadingFinish();
				UnityEngine.Debug.Log("5. " + Time.time);
			}
			else
			{
				UnityEngine.Debug.Log("5. " + Time.time);
				if (GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK)
				{
					CS_ATTACK_START_GEAR cS_ATTACK_START_GEAR = new CS_ATTACK_START_GEAR();
					ConnectMng.GetInstance().SendPacket(cS_ATTACK_START_GEAR, new string[]
					{
						"SC_DGEARINFOS"
					});
				}
				else
				{
					CS_RESTARTGEARINFOS cS_RESTARTGEARINFOS = new CS_RESTARTGEARINFOS();
					ConnectMng.GetInstance().SendPacket(cS_RESTARTGEARINFOS, new string[]
					{
						"SC_GEARINFOS"
					});
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// Guests get a yes/no box whose answers call CallWelvevioAccountSetting or Quit. Other players
	/// get a new quit panel under the 2D UI root, given a fixed local z before it is shown.
	/// </summary>
	public void ShowExistMeaageBox()
	{
		if (WelvevioCallback.IsGuest)
		{
			SceneMng.GetInstance().ShowMessageBoxYesNo(base.gameObject, "CallWelvevioAccountSetting", "Quit", StringMng.GetInstance().Get(1932));
		}
		else
		{
			GameObject parent = GameObject.Find("UI Root (2D)").gameObject;
			GameMng.m_ExistPanel = NGUITools.AddChild(parent, this.m_ExistPanelPrefab);
			Vector3 localPosition = GameMng.m_ExistPanel.transform.localPosition;
			localPosition.z = -2371.242f;
			GameMng.m_ExistPanel.transform.localPosition = localPosition;
			GameMng.m_ExistPanel.GetComponent<MessageBox>().ShowMessageBox();
		}
	}

	private void CallWelvevioAccountSetting()
	{
		WelvevioCallback.SetWelvevioAccountSetting();
	}

	public void HideExistMeaageBox()
	{
		if (GameMng.m_ExistPanel == null)
		{
			return;
		}
		// Delegates closing to the panel's own cancel handler; when no panel exists, nothing
		// happens.
		GameMng.m_ExistPanel.GetComponent<MessageBox>().OnCancel();
	}

	public bool IsShowExistMessageBox()
	{
		return !(GameMng.m_ExistPanel == null);
	}

	public static void RemoveExistPanel()
	{
		// Throws if no panel exists, because m_ExistPanel is dereferenced without a check.
		UnityEngine.Object.Destroy(GameMng.m_ExistPanel.gameObject);
		Util.GetInstance().Optimization();
	}

	/// <summary>
	/// Sends CS_CLOSECLIENT with the stored player key and closes the game socket only if one
	/// exists. Local notifications are registered before the application quits.
	/// </summary>
	public static void CloseQuit()
	{
		if (TOOSocket.GetInstance().Sock != null)
		{
			CS_CLOSECLIENT cS_CLOSECLIENT = new CS_CLOSECLIENT(PlayerPrefs.GetInt("PLAYER_KEY"));
			SendJSon.Instance.SendData(TOOSocket.GetInstance().Sock, cS_CLOSECLIENT._ht);
			TOOSocket.GetInstance().Sock.Close();
		}
		GameMng.SetNotification();
		Application.Quit();
	}

	public static void SetNotification()
	{
		// This reminder is always registered, whatever the option setting or login state.
		NotificationMng.GetInstance().RegisterNotification(StringMng.GetInstance().Get(1915), StringMng.GetInstance().Get(1611), StringMng.GetInstance().Get(1916), 14400000L);
		// Resource reminders need valid collection data, the alarm option and a finished load. A
		// remaining time of -1 means nothing is pending and no reminder is set.
		if (CollectionMng.IsVailed() && OptionUI.bAlramResource && GameMng.m_bInGame)
		{
			long remainMobilityTime = CollectionMng.GetInstance().GetRemainMobilityTime();
			long remainStaminaTime = CollectionMng.GetInstance().GetRemainStaminaTime();
			if (remainMobilityTime != -1L)
			{
				UnityEngine.Debug.Log("RemainMobilityTime : " + CollectionMng.GetInstance().GetRemainMobilityTime());
				NotificationMng.GetInstance().RegisterNotification(StringMng.GetInstance().Get(1913), StringMng.GetInstance().Get(1611), StringMng.GetInstance().Get(1914), remainMobilityTime);
			}
			if (remainStaminaTime != -1L)
			{
				UnityEngine.Debug.Log("RemainStaminaTime : " + CollectionMng.GetInstance().GetRemainStaminaTime());
				NotificationMng.GetInstance().RegisterNotification(StringMng.GetInstance().Get(1917), StringMng.GetInstance().Get(1611), StringMng.GetInstance().Get(1918), remainStaminaTime);
			}
			long remainGoldTime = CollectionMng.GetInstance().GetRemainGoldTime();
			long remainFoodTime = CollectionMng.GetInstance().GetRemainFoodTime();
			// Takes the later of the two times: gold 300 and food 500 give 500, and gold -1 with
			// food 500 also gives 500. Only when both are -1 is no reminder set.
			long num = (remainGoldTime < remainFoodTime) ? remainFoodTime : remainGoldTime;
			if (num != -1L)
			{
				UnityEngine.Debug.Log("RemainResourceTime : " + num);
				NotificationMng.GetInstance().RegisterNotification(StringMng.GetInstance().Get(1911), StringMng.GetInstance().Get(1611), StringMng.GetInstance().Get(1912), num);
			}
		}
	}

	/// <summary>
	/// Instance wrapper so message boxes that name "Quit" as their callback on this object reach
	/// CloseQuit.
	/// </summary>
	public void Quit()
	{
		GameMng.CloseQuit();
	}

	/// <summary>
	/// Help is shown only in NORMAL mode: the venture page while a venture pack is running,
	/// otherwise the top page.
	/// </summary>
	private void ShowTopHelp()
	{
		if (GameMng.GAME_TYPE != GAMETYPE.GameType.NORMAL)
		{
			return;
		}
		if (UIMng.RunningPack())
		{
			UIMng.GetInstance().ShowHelpUI(HelpUI.HELP_TYPE.VENTURE);
		}
		else
		{
			UIMng.GetInstance().ShowHelpUI(HelpUI.HELP_TYPE.TOP);
		}
	}

	private void OnApplicationPause()
	{
	}

	/// <summary>
	/// Background running is turned on at every focus event. Nothing else happens before login
	/// succeeds, and repeated events of the same state are ignored through m_bFocus.
	/// </summary>
	private void OnApplicationFocus(bool focus)
	{
		Application.runInBackground = true;
		if (!SceneMng.m_bLoginSucc)
		{
			return;
		}
		if (focus)
		{
			if (this.m_bFocus)
			{
				return;
			}
			this.m_bFocus = true;
			TimeSpan timeSpan = DateTime.Now - this.LostTime;
			Util.CustomLog("Front Focus : Returning Time(" + timeSpan.TotalSeconds + "sec)");
			// More than 1800 seconds away, for example 45 minutes or 2700 seconds, closes the
			// socket and offers ReConnect; shorter absences tell the server the app is in the
			// foreground again.
			if (timeSpan.TotalSeconds > 1800.0)
			{
				GameMng.m_bForceDis = true;
				Util.CustomLog("On Focus 30 minute");
				TOOSocket.CloseClientSocket();
				SceneMng.GetInstance().ShowMessageBox(StringMng.GetInstance().Get(1172), SceneMng.GetInstance().m_GameMng, "ReConnect");
			}
			else
			{
				CS_BACKGROUND cS_BACKGROUND = new CS_BACKGROUND(false);
				SendJSon.Instance.SendData(TOOSocket.GetInstance().Sock, cS_BACKGROUND._ht);
			}
		}
		else
		{
			if (!this.m_bFocus)
			{
				return;
			}
			// The flag is cleared before LostTime is taken, so a second focus-lost event cannot
			// move the timestamp forward.
			this.m_bFocus = false;
			Util.CustomLog("Back Focus");
			this.LostTime = DateTime.Now;
			CS_BACKGROUND cS_BACKGROUND2 = new CS_BACKGROUND(true);
			SendJSon.Instance.SendData(TOOSocket.GetInstance().Sock, cS_BACKGROUND2._ht);
		}
	}

	/// <summary>
	/// Tells the game server whether a purchase is in progress; SC_BUY_CR sends false before
	/// handling its result.
	/// </summary>
	public static void SendBuyingState(bool bFlag)
	{
		CS_BUYING_STATE cS_BUYING_STATE = new CS_BUYING_STATE(bFlag);
		SendJSon.Instance.SendData(TOOSocket.GetInstance().Sock, cS_BUYING_STATE._ht);
	}

	private void OnSystemMessageServer()
	{
		SceneMng.GetInstance().ShowMessageFromSever("잠시후 임시 정검이 있을 예정입니다. 접속 종료 부탁드립니다.");
	}

	/// <summary>
	/// Called by name from message boxes. It closes the login session politely if that socket is
	/// still connected, resets the login counter, closes the client socket, stops sound, disables
	/// the UI, clears the floor registry and shows the restart object.
	/// </summary>
	private void ReConnect()
	{
		if (TOOSocket.GetInstance().LogInSocket != null && TOOSocket.GetInstance().LogInSocket.ClientSocket != null && TOOSocket.GetInstance().LogInSocket.IsConnected)
		{
			CL_CLOSE pk = new CL_CLOSE();
			SendJSon.Instance.SendData(TOOSocket.GetInstance().LogInSocket, pk._ht);
		}
		WelvevioCallback.loginCount = 0;
		TOOSocket.CloseClientSocket();
		SoundMng.GetInstance().ForceStop();
		if (UIMng.IsVailed())
		{
			UIMng.GetInstance().m_panelDisable.SetActive(true);
		}
		Floor.instances.Clear();
		SceneMng.GetInstance().m_ReStart.gameObject.SetActive(true);
	}

	/// <summary>
	/// Returns a store link for the four listed services and an empty string for any other.
	/// </summary>
	public static string GetStoreURL(PURCHASE_SERVICE type)
	{
		if (type == PURCHASE_SERVICE.GOOGLE)
		{
			return "market://details?id=com.example.too";
		}
		if (type == PURCHASE_SERVICE.KT)
		{
			return "cstore://detail?CONTENT_TYPE=APPLICATION&P_TYPE=c&P_ID=YOUR_KT_PRODUCT_ID&CAT_TYPE=GAME&IS_UPDATE=1";
		}
		if (type == PURCHASE_SERVICE.LGU)
		{
			return "ozstore://STORE/PID=YOUR_LGU_PRODUCT_ID";
		}
		if (type == PURCHASE_SERVICE.SKT)
		{
			return "http://m.tstore.co.kr/mobilepoc/apps/appsDetail.omp?prodId=YOUR_TSTORE_PRODUCT_ID";
		}
		return string.Empty;
	}

	public static string GetStoreURL()
	{
		return "https://play.google.com/store/apps/details?id=com.example.too.global";
	}

	/// <summary>
	/// Uses the parameterless overload, so the purchase service plays no part. The application
	/// quits after the store opens.
	/// </summary>
	private void UpdateStore()
	{
		string storeURL = GameMng.GetStoreURL();
		if (!storeURL.Equals(string.Empty))
		{
			Application.OpenURL(storeURL);
		}
		GameMng.CloseQuit();
	}

	/// <summary>
	/// Flips the shared cull-mode flag on each call.
	/// </summary>
	private void SwitchCullMode()
	{
		GameMng.m_bCullMode = !GameMng.m_bCullMode;
	}

	private void OnApplicationQuit()
	{
		Process.GetCurrentProcess().Kill();
		GameMng.CloseQuit();
	}
}
