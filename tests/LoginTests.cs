// Jobs A1–A12: the logos, logging in, making an account, the legacy continue window, the login notice, the version
// gate, the intro, reconnecting, linking or switching the account, restarting and quitting; and the session's
// background jobs (the heartbeat with regenerated points, leaving and coming back).
using System.Linq;
using UnityEngine;
using Xunit;

public class LoginTests
{
	const string UI = "GameRoot/UI Root (2D)";
	const string OkBox = "GameRoot/GameMng/m_MessageBox_OK/Panel";
	const string YesNo = UI + "/m_MessageBoxYesNoPrefab(Clone)/Panel";
	const string Continue = GameRun.Title + "/m_ContinueGO";
	const string Options = "GameRoot/GameUI/Game/m_OptionPrefab(Clone)";

	static void TapTitle(GameRun run)
	{
		run.Do("click \"" + GameRun.Title + "/Button\" OnTouchLogIn \"" + GameRun.Title + "\"");
	}

	static bool Shown(GameRun run, string path)
	{
		GameObject go = run.Find(path);
		return go != null && go.activeInHierarchy;
	}

	static void WaitShown(GameRun run, string path)
	{
		Assert.True(run.Until(delegate() { return Shown(run, path); }, 15), path + "\n" + run.Output);
	}

	static int Count(GameRun run, string line)
	{
		return run.Output.ToString().Split('\n').Count(delegate(string l) { return l.Trim() == line; });
	}

	/// <summary>Whether the server has logged the request; it reads on its own thread, also after the game quit.</summary>
	public static bool ServerGot(GameRun run, string request)
	{
		for (int i = 0; i < 50 && !run.Output.ToString().Contains("game <- " + request); i++)
			System.Threading.Thread.Sleep(100);
		return run.Output.ToString().Contains("game <- " + request);
	}

	/// <summary>
	/// A guest past the tutorial whose login id the device keeps (TOO_WAYIUID), logged in to the tower.
	/// </summary>
	static GameServer.Account LogInGuest(GameRun run, string nick)
	{
		GameServer.Account account;
		lock (run.Server.Lock)
		{
			account = run.Server.NewAccount(nick, string.Empty, true);
			account.UserId = "G" + account.Key;
			account.Tutorial = NewTutorialMng.m_nEndStep;
		}
		PlayerPrefs.SetString("TOO_WAYIUID", account.UserId);
		PlayerPrefs.SetInt("TOO_INTRO", 1);
		TapTitle(run);
		run.WaitInGame();
		run.Do("wait 1.5");
		return account;
	}

	static void OpenOptions(GameRun run)
	{
		run.Do("click GameRoot/SceneMng/m_Menu/Button_Menu ShowMenuList GameRoot/SceneMng",
			"click \"" + UI + "/m_MenuListPrefab(Clone)/Panel_Buttons/Button_Option\" ShowOption");
	}

	/// <summary>
	/// A1: the first logo fades in, holds and fades out over its 3.2 s; the four-part logo takes no tap until it shows
	/// (alpha 0.8), then a tap skips it, long before its 4.8 s, and the logos hand over to the title.
	/// </summary>
	[Fact]
	public void LogosFadeAndATapSkipsOne()
	{
		using (GameRun run = new GameRun(false))
		{
			GameObject first = run.Find("LogoRoot/spritePLogo");
			float peak = 0f;
			float last = 0f;
			Assert.True(run.Until(delegate()
			{
				last = first.activeSelf ? first.GetComponent<UISprite>().alpha : last;
				peak = System.Math.Max(peak, last);
				return !first.activeSelf;
			}, 5));
			Assert.InRange(Time.time, 3.2f, 3.5f);
			Assert.True(peak > 0.99f && last < 0.3f, peak + " " + last);
			GameObject second = run.Find("LogoRoot/spriteLogo1");
			run.Do("click LogoRoot/spriteLogo1 OnClickEvbevo LogoRoot");
			Assert.True(second.activeSelf);
			run.TapLogo("spriteLogo1", "OnClickEvbevo");
			Assert.False(second.activeSelf);
			Assert.True(run.Until(delegate() { return run.Find("LogoRoot") == null && run.Find(GameRun.Title) != null; }, 5), run.Output.ToString());
			Assert.True(Time.time < 5f);
		}
	}

	[Fact]
	public void GuestMakesAnAccountAndReachesTheTower()
	{
		using (GameRun run = new GameRun())
		{
			run.LogInNew("Tester1");
			GameServer.Account account = run.Server.Accounts.Single(a => a.Nick == "Tester1");
			Assert.True(account.Guest);
			Assert.Equal("Tester1", run.Label("GameRoot/CollectionMng/labelID"));
			Assert.Equal(account.Level.ToString(), run.Label("GameRoot/CollectionMng/lablePlayerLV"));
			Assert.NotNull(run.Find("GameRoot/DragStage/FloorGrid/197"));
		}
	}

	[Fact]
	public void AccountSignsInToItsTower()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = run.LogIn("Signed1");
			Assert.Equal("Signed1", run.Label("GameRoot/CollectionMng/labelID"));
			Assert.Equal("5,000", run.Label("GameRoot/CollectionMng/lableGold"));
			Assert.Equal(account.Key, GameMng.nPlayerKey);
		}
	}

	/// <summary>
	/// A4: the login finds no account, so the create window opens; the player picks the continue window instead
	/// (its account was made on another device meanwhile), gives name and key, and the login runs again.
	/// </summary>
	[Fact]
	public void ContinueWindowLogsInAgain()
	{
		using (GameRun run = new GameRun())
		{
			EngineHost.AccountUid = "uid-Cont1";
			PlayerPrefs.SetInt("TOO_INTRO", 1);
			TapTitle(run);
			WaitShown(run, GameRun.Title + "/m_CreateGO");
			lock (run.Server.Lock)
			{
				run.Server.NewAccount("Cont1", "uid-Cont1", false).Tutorial = NewTutorialMng.m_nEndStep;
			}
			run.Do("click \"" + GameRun.Title + "/m_CreateGO/Button_Continue\" ShowContinueWindow \"" + GameRun.Title + "\"");
			Assert.True(Shown(run, Continue));
			run.Do("type \"" + Continue + "/NameInput/AccountLabel\" Cont1",
				"type \"" + Continue + "/KeyInput/AccountLabel\" secret",
				"click \"" + Continue + "/Button\" ContinueStart \"" + GameRun.Title + "\"");
			run.WaitInGame();
			Assert.Equal("Cont1", run.Label("GameRoot/CollectionMng/labelID"));
		}
	}

	/// <summary>
	/// A4's checks: no name or a name over ten characters gives str1177, no key str1312, and no login goes out.
	/// </summary>
	[Fact]
	public void ContinueWindowWantsANameAndAKey()
	{
		using (GameRun run = new GameRun())
		{
			TapTitle(run);
			WaitShown(run, GameRun.Title + "/m_CreateGO");
			run.Do("click \"" + GameRun.Title + "/m_CreateGO/Button_Continue\" ShowContinueWindow \"" + GameRun.Title + "\"",
				"click \"" + Continue + "/Button\" ContinueStart \"" + GameRun.Title + "\"");
			Assert.Equal("1177 is not fount in StringDB", run.Label(OkBox + "/Label_Message"));
			run.Do("click \"" + OkBox + "/Button-OK\"",
				"type \"" + Continue + "/NameInput/AccountLabel\" Cont2",
				"click \"" + Continue + "/Button\" ContinueStart \"" + GameRun.Title + "\"");
			Assert.Equal("1312 is not fount in StringDB", run.Label(OkBox + "/Label_Message"));
			run.Do("click \"" + OkBox + "/Button-OK\"",
				"type \"" + Continue + "/NameInput/AccountLabel\" Abcdefghijk",
				"type \"" + Continue + "/KeyInput/AccountLabel\" secret",
				"click \"" + Continue + "/Button\" ContinueStart \"" + GameRun.Title + "\"");
			Assert.Equal("1177 is not fount in StringDB", run.Label(OkBox + "/Label_Message"));
			run.Do("wait 0.5");
			Assert.True(Shown(run, Continue));
			Assert.Equal(1, Count(run, "login <- CL_Welvevio_LOGIN"));
		}
	}

	/// <summary>A3: a name with a sign in it is refused (str1933) and its field cleared; letters and digits pass.</summary>
	[Fact]
	public void NameTakesLettersAndDigitsOnly()
	{
		using (GameRun run = new GameRun())
		{
			string name = GameRun.Title + "/m_CreateGO/CreateAccount/NameInput/AccountLabel";
			string submit = "click \"" + GameRun.Title + "/m_CreateGO/CreateAccount/Button\" OnSubmit \"" + GameRun.Title + "\"";
			TapTitle(run);
			WaitShown(run, GameRun.Title + "/m_CreateGO");
			run.Do("type \"" + name + "\" Bad#1", submit);
			Assert.Equal("1933 is not fount in StringDB", run.Label(OkBox + "/Label_Message"));
			Assert.Equal(string.Empty, run.Label(name));
			run.Do("click \"" + OkBox + "/Button-OK\"", "type \"" + name + "\" Good1", submit);
			Assert.True(Shown(run, YesNo), run.Output.ToString());
		}
	}

	/// <summary>A6: the login server's notice is shown first; closing it lets the login go on.</summary>
	[Fact]
	public void LoginNoticeIsReadBeforeTheLogin()
	{
		using (GameRun run = new GameRun())
		{
			run.Server.LoginNotice = "Maintenance at five";
			GameServer.Account account;
			lock (run.Server.Lock)
			{
				account = run.Server.NewAccount("Notice1", "uid-Notice1", false);
				account.Tutorial = NewTutorialMng.m_nEndStep;
			}
			EngineHost.AccountUid = account.UserId;
			PlayerPrefs.SetInt("TOO_INTRO", 1);
			TapTitle(run);
			string notice = UI + "/m_NoticePrefab(Clone)";
			WaitShown(run, notice);
			Assert.Equal("\nMaintenance at five", run.Label(notice + "/Panel/Quest Log/SubPanel/Table/Quest 1/Label - Description"));
			run.Do("wait 0.5");
			Assert.Equal(0, Count(run, "login <- CL_VER_CH"));
			run.Do("click \"" + notice + "/Button\" HideNotice");
			run.WaitInGame();
			Assert.Null(run.Find(notice));
			Assert.Equal("Notice1", run.Label("GameRoot/CollectionMng/labelID"));
		}
	}

	/// <summary>A7: a version the login server refuses gives str1052; OK opens the store and quits.</summary>
	[Fact]
	public void RefusedVersionSendsThePlayerToTheStore()
	{
		using (GameRun run = new GameRun())
		{
			run.Server.Version = "2.0.0";
			TapTitle(run);
			WaitShown(run, OkBox);
			Assert.Equal("1052 is not fount in StringDB", run.Label(OkBox + "/Label_Message"));
			Assert.False(EngineHost.IsQuitting);
			run.Do("click \"" + OkBox + "/Button-OK\"");
			Assert.True(EngineHost.IsQuitting);
			Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.too.global", run.Output.ToString());
			Assert.Equal(0, Count(run, "login <- CL_Welvevio_LOGIN"));
		}
	}

	/// <summary>A8: the first run shows the intro's three pages, a tap each; then the day's events open.</summary>
	[Fact]
	public void FirstRunShowsTheIntro()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account;
			lock (run.Server.Lock)
			{
				account = run.Server.NewAccount("Intro1", "uid-Intro1", false);
				account.Tutorial = NewTutorialMng.m_nEndStep;
			}
			EngineHost.AccountUid = account.UserId;
			TapTitle(run);
			run.WaitInGame();
			string intro = "GameRoot/GameUI/Game/m_IntroPrefab(Clone)";
			for (int page = 0; page < 3; page++)
			{
				WaitShown(run, intro + "/Button");
				Assert.True(Shown(run, intro + "/Text0" + page));
				Assert.Equal((1635 + 5 * page) + " is not fount in StringDB", run.Label(intro + "/Text0" + page + "/Label00"));
				Assert.False(page < 2 && Shown(run, intro + "/Text0" + (page + 1)));
				run.Do("click \"" + intro + "/Button\" SetDownTween");
			}
			Assert.True(run.Until(delegate() { return run.Find(intro) == null; }, 5), run.Output.ToString());
			Assert.True(PlayerPrefs.HasKey("TOO_INTRO"));
			WaitShown(run, UI + "/m_CalenderPrefab(Clone)");
			Assert.Null(run.Find(GameRun.Title));
		}
	}

	/// <summary>
	/// A9: with the connection lost, the next request brings the reconnect panel; reconnecting logs in again and
	/// sends the request that was held back.
	/// </summary>
	[Fact]
	public void ReconnectSendsTheHeldRequest()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = run.LogIn("Recon1");
			TOOSocket.GetInstance().Sock.ClientSocket.Close();
			run.Do("wait 0.5");
			OpenOptions(run);
			run.Do("click \"" + Options + "/PanelAlarm/Type1/Check_Friend\" OnFriendAlram \"" + Options + "\"",
				"click \"" + Options + "/Button_Close\" OnClose");
			string panel = "GameRoot/SceneMng/m_ReConnect";
			Assert.True(Shown(run, panel + "/m_Button"));
			Assert.Equal("1608 is not fount in StringDB", run.Label(panel + "/Button/Text"));
			lock (run.Server.Lock)
			{
				Assert.True(account.PushFriend);
			}
			run.Do("click " + panel + "/m_Button OnReConnect " + panel);
			Assert.True(run.Until(delegate() { return !Shown(run, panel); }, 5), run.Output.ToString());
			Assert.True(run.Until(delegate() { lock (run.Server.Lock) { return !account.PushFriend; } }, 5), run.Output.ToString());
			Assert.Equal(1, Count(run, "game <- CS_RELOGIN"));
		}
	}

	/// <summary>
	/// A10: a guest links a full account from the options: the SDK signs in again, the server gives the guest's
	/// account the new id, the game restarts and logs in to the same tower as a full account.
	/// </summary>
	[Fact]
	public void GuestLinksAFullAccount()
	{
		using (GameRun run = new GameRun("--link", "700123"))
		{
			GameServer.Account account = LogInGuest(run, "Guest1");
			OpenOptions(run);
			run.Do("click \"" + Options + "/Button_AccountSet\" OnAccountSet");
			Assert.Equal("2215 is not fount in StringDB", run.Label(YesNo + "/Label_Message"));
			run.Do("click \"" + YesNo + "/Button_YES\" OnYes");
			WaitShown(run, OkBox);
			Assert.Equal("1906 is not fount in StringDB", run.Label(OkBox + "/Label_Message"));
			lock (run.Server.Lock)
			{
				Assert.Equal("700123", account.UserId);
				Assert.False(account.Guest);
			}
			run.Do("click \"" + OkBox + "/Button-OK\"");
			WaitShown(run, GameRun.Title);
			run.Do("wait 1");
			TapTitle(run);
			run.WaitInGame();
			Assert.Equal("Guest1", run.Label("GameRoot/CollectionMng/labelID"));
			Assert.False(WelvevioCallback.IsGuest);
		}
	}

	/// <summary>
	/// A11 (A10's other branch): the signed-in id already has an account, so the game restarts — it closes its
	/// session, scene 0 runs again and the title comes back — and the next login reaches that other account.
	/// </summary>
	[Fact]
	public void RestartSwitchesToTheOtherAccount()
	{
		using (GameRun run = new GameRun("--link", "700456"))
		{
			GameServer.Account other;
			lock (run.Server.Lock)
			{
				other = run.Server.NewAccount("Owner1", "700456", false);
				other.Tutorial = NewTutorialMng.m_nEndStep;
			}
			GameServer.Account guest = LogInGuest(run, "Guest2");
			GameObject oldRoot = run.Find("GameRoot");
			OpenOptions(run);
			run.Do("click \"" + Options + "/Button_AccountSet\" OnAccountSet");
			run.Do("click \"" + YesNo + "/Button_YES\" OnYes");
			WaitShown(run, OkBox);
			run.Do("click \"" + OkBox + "/Button-OK\"");
			Assert.True(run.Until(delegate() { return oldRoot == null; }, 10), run.Output.ToString());
			WaitShown(run, GameRun.Title);
			run.Do("wait 1");
			Assert.True(ServerGot(run, "CS_CLOSECLIENT"), run.Output.ToString());
			lock (run.Server.Lock)
			{
				Assert.True(guest.Guest);
			}
			TapTitle(run);
			run.WaitInGame();
			Assert.Equal("Owner1", run.Label("GameRoot/CollectionMng/labelID"));
		}
	}

	/// <summary>Background: the heartbeat brings back the acting power and stamina regenerated on the server.</summary>
	[Fact]
	public void HeartbeatBringsBackRegeneratedPoints()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = run.LogIn("Beat1", delegate(GameServer.Account a)
			{
				a.AP = 20;
				a.Stamina = 10;
			});
			Assert.Equal("20 / 30", run.Label("GameRoot/CollectionMng/lableMobility"));
			lock (run.Server.Lock)
			{
				account.ApTime = account.ApTime.AddMinutes(-10);
				account.StaminaTime = account.StaminaTime.AddMinutes(-5);
			}
			Assert.True(run.Until(delegate() { return run.Label("GameRoot/CollectionMng/lableStamina") == "11 / 30"; }, 7), run.Output.ToString());
			Assert.Equal("22 / 30", run.Label("GameRoot/CollectionMng/lableMobility"));
		}
	}

	/// <summary>
	/// Background: leaving the game tells the server, and coming back too; back after more than 30 minutes,
	/// the game has dropped the connection, says so (str1172) and starts again.
	/// </summary>
	[Fact]
	public void ReturningAfterHalfAnHourStartsAgain()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = run.LogIn("Away1");
			run.Do("focus off");
			Assert.True(run.Until(delegate() { lock (run.Server.Lock) { return account.Background; } }, 5), run.Output.ToString());
			run.Do("focus on");
			Assert.True(run.Until(delegate() { lock (run.Server.Lock) { return !account.Background; } }, 5), run.Output.ToString());

			run.Do("focus off");
			GameMng gameMng = run.Find("GameRoot/GameMng").GetComponent<GameMng>();
			System.Reflection.FieldInfo lost = typeof(GameMng).GetField("LostTime", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			lost.SetValue(gameMng, System.DateTime.Now.AddMinutes(-31));
			run.Do("focus on");
			run.Do("wait 0.2");
			Assert.Equal("1172 is not fount in StringDB", run.Label(OkBox + "/Label_Message"));
			GameObject oldRoot = run.Find("GameRoot");
			run.Do("click \"" + OkBox + "/Button-OK\"");
			Assert.True(run.Until(delegate() { return oldRoot == null && run.Find(GameRun.Title) != null; }, 10), run.Output.ToString());
		}
	}

	/// <summary>A12: Escape asks before quitting; OK closes the session and quits.</summary>
	[Fact]
	public void EscapeQuitsTheGame()
	{
		using (GameRun run = new GameRun())
		{
			run.LogIn("Quit1");
			run.Do("key escape");
			string exit = UI + "/m_ExistPanelPrefab(Clone)";
			Assert.Equal("1031 is not fount in StringDB", run.Label(exit + "/Panel/Label_Message"));
			run.Do("click \"" + exit + "/Panel/Button-OK\" OnOK \"" + exit + "\"");
			Assert.True(EngineHost.IsQuitting);
			Assert.True(ServerGot(run, "CS_CLOSECLIENT"), run.Output.ToString());
			Assert.Contains("RegisterNotification : 1915 is not fount in StringDB", run.Output.ToString());
		}
	}

	/// <summary>
	/// A12's branches: Cancel (or Escape again) closes the exit box and play goes on; a guest is asked instead
	/// whether to link an account (str1932), and No quits.
	/// </summary>
	[Fact]
	public void EscapeCanBeCancelledAndAsksGuestsToLink()
	{
		using (GameRun run = new GameRun())
		{
			LogInGuest(run, "Guest3");
			run.Do("key escape");
			Assert.Equal("1932 is not fount in StringDB", run.Label(YesNo + "/Label_Message"));
			Assert.Null(run.Find(UI + "/m_ExistPanelPrefab(Clone)"));
			run.Do("click \"" + YesNo + "/Button_NO\" OnNo");
			Assert.True(EngineHost.IsQuitting);
		}
		using (GameRun run = new GameRun())
		{
			run.LogIn("Quit2");
			string exit = UI + "/m_ExistPanelPrefab(Clone)";
			run.Do("key escape");
			run.Do("click \"" + exit + "/Panel/Button-CANCEL\" OnCancel \"" + exit + "\"");
			Assert.True(run.Until(delegate() { return run.Find(exit) == null; }, 5), run.Output.ToString());
			run.Do("key escape", "key escape");
			Assert.True(run.Until(delegate() { return run.Find(exit) == null; }, 5), run.Output.ToString());
			Assert.False(EngineHost.IsQuitting);
		}
	}
}
