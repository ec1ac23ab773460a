// Jobs K1–K9 (menu list, sound, push alerts, performance, customer centre and help, help screens, idle warning,
// cull mode, closing popups) and L1–L2 (the new player's tutorial, skipping it).
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class OptionTests
{
	const string UI = "GameRoot/UI Root (2D)";
	const string Menu = UI + "/m_MenuListPrefab(Clone)";
	const string Options = "GameRoot/GameUI/Game/m_OptionPrefab(Clone)";
	const string Hud = "GameRoot/GameUI/Game/TopGUI/GamePanel";
	const string OkBox = "GameRoot/GameMng/m_MessageBox_OK/Panel";
	const string Tutorial = "GameRoot/NewTutorialMng/m_GoTutorial";

	static bool Shown(GameRun run, string path)
	{
		GameObject go = run.Find(path);
		return go != null && go.activeInHierarchy;
	}

	static void OpenOptions(GameRun run)
	{
		run.Do("click GameRoot/SceneMng/m_Menu/Button_Menu ShowMenuList GameRoot/SceneMng",
			"click \"" + Menu + "/Panel_Buttons/Button_Option\" ShowOption");
		Assert.True(Shown(run, Options), run.Output.ToString());
	}

	/// <summary>A click on an option box: it toggles, and the prefab's handler reads it.</summary>
	static void Check(GameRun run, string box, string function)
	{
		run.Do("click \"" + Options + "/" + box + "\" " + function + " \"" + Options + "\"");
	}

	static bool Checked(GameRun run, string box)
	{
		return run.Find(Options + "/" + box).GetComponent<UICheckbox>().isChecked;
	}

	/// <summary>A slider dragged to screen x: its (placeholder) collider is one unit long, centred on x 0.</summary>
	static void Slide(GameRun run, string slider, string x)
	{
		run.Do("click \"" + Options + "/" + slider + "\"", "point " + x + " 0");
	}

	static float SliderValue(GameRun run, string slider)
	{
		return run.Find(Options + "/" + slider).GetComponentInChildren<UISlider>().sliderValue;
	}

	/// <summary>K1: the menu list opens from the menu button with its entries, and Back closes it.</summary>
	[Fact]
	public void MenuListOpensAndCloses()
	{
		using (GameRun run = new GameRun())
		{
			run.LogIn("Menu1");
			run.Do("click GameRoot/SceneMng/m_Menu/Button_Menu ShowMenuList GameRoot/SceneMng");
			Assert.Equal("1858 is not fount in StringDB", run.Label(Menu + "/Label_Title"));
			Assert.Equal("1844 is not fount in StringDB", run.Label(Menu + "/Panel_Buttons/Button_Option/Label"));
			Assert.Equal("1840 is not fount in StringDB", run.Label(Menu + "/Panel_Buttons/Button_Item/Label"));
			run.Do("click GameRoot/SceneMng/m_Menu/Button_Menu ShowMenuList GameRoot/SceneMng");
			Assert.Single(Array.FindAll(run.Find(UI).GetComponentsInChildren<MenuListUI>(), delegate(MenuListUI m) { return m != null; }));
			run.Do("click \"" + Menu + "/Panel_Buttons/Button_Back\" OnClose", "wait 0.1");
			Assert.Null(run.Find(Menu));
		}
	}

	/// <summary>K2: dragging the music and effect sliders sets the volumes, which closing saves; the options show them again.</summary>
	[Fact]
	public void VolumesAreSetAndKept()
	{
		using (GameRun run = new GameRun())
		{
			run.LogIn("Sound1");
			OpenOptions(run);
			Assert.Equal(0.5f, SliderValue(run, "PanelSound/Panel_Music/Slider"));
			Slide(run, "PanelSound/Panel_Music/Slider", "-0.25");
			Slide(run, "PanelSound/Panel_EffectMusic/Slider", "0.25");
			run.Do("click \"" + Options + "/PanelSound/Panel_EffectMusic/Slider\" OnSoundPress \"" + Options + "\"",
				"click \"" + Options + "/PanelSound/Panel_EffectMusic/Slider\" OnSoundRelease \"" + Options + "\"",
				"click \"" + Options + "/Button_Close\" OnClose", "wait 0.1");
			Assert.Null(run.Find(Options));
			Assert.Equal(0.25f, PlayerPrefs.GetFloat("TOO_MusicVolume"));
			OpenOptions(run);
			Assert.Equal(0.25f, SliderValue(run, "PanelSound/Panel_Music/Slider"));
			Assert.Equal(0.75f, SliderValue(run, "PanelSound/Panel_EffectMusic/Slider"));
		}
	}

	/// <summary>K3: turning the attack and friend alerts off reaches the server when the options close.</summary>
	[Fact]
	public void PushAlertsGoToTheServer()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = run.LogIn("Push1");
			OpenOptions(run);
			Assert.True(Checked(run, "PanelAlarm/Type1/Check_Attack"));
			Check(run, "PanelAlarm/Type1/Check_Attack", "OnAttack");
			Check(run, "PanelAlarm/Type1/Check_Friend", "OnFriendAlram");
			Check(run, "PanelAlarm/Type1/Check_Resource", "OnResourceAlram");
			lock (run.Server.Lock)
			{
				Assert.True(account.PushAttack);
			}
			run.Do("click \"" + Options + "/Button_Close\" OnClose");
			Assert.True(run.Until(delegate() { lock (run.Server.Lock) { return !account.PushAttack; } }, 5), run.Output.ToString());
			lock (run.Server.Lock)
			{
				Assert.False(account.PushFriend);
			}
			OpenOptions(run);
			Assert.False(Checked(run, "PanelAlarm/Type1/Check_Attack"));
			Assert.False(Checked(run, "PanelAlarm/Type1/Check_Friend"));
			Assert.False(Checked(run, "PanelAlarm/Type1/Check_Resource"));

			// the resource alert only decides the local reminders set on quitting
			string exit = UI + "/m_ExistPanelPrefab(Clone)";
			run.Do("click \"" + Options + "/Button_Close\" OnClose", "key escape",
				"click \"" + exit + "/Panel/Button-OK\" OnOK \"" + exit + "\"");
			Assert.Contains("RegisterNotification : 1915 is not fount in StringDB", run.Output.ToString());
			Assert.DoesNotContain("RegisterNotification : 1911", run.Output.ToString());
		}
	}

	/// <summary>K4: the damage numbers, effects and gear EXP bar boxes are kept when the options close.</summary>
	[Fact]
	public void PerformanceOptionsAreKept()
	{
		using (GameRun run = new GameRun())
		{
			run.LogIn("Perf1");
			OpenOptions(run);
			Check(run, "PanelPerfomance/Check_DamageShow", "OnShowDamage");
			Check(run, "PanelPerfomance/Check_Effect", "OnEffect");
			Check(run, "PanelPerfomance/Check_EXPBar", "OnGearEXPBar");
			run.Do("click \"" + Options + "/Button_Close\" OnClose", "wait 0.1");
			Assert.Equal(0, PlayerPrefs.GetInt("TOO_ShowDamage"));
			Assert.Equal(0, PlayerPrefs.GetInt("TOO_ShowSFX"));
			Assert.Equal(0, PlayerPrefs.GetInt("TOO_ShowGearExpBar"));
			OpenOptions(run);
			Assert.False(Checked(run, "PanelPerfomance/Check_DamageShow"));
			Assert.False(Checked(run, "PanelPerfomance/Check_Effect"));
			Assert.False(Checked(run, "PanelPerfomance/Check_EXPBar"));
			Assert.Equal("2213 is not fount in StringDB", run.Label(Options + "/PanelPerfomance/Label_notice"));
		}
	}

	/// <summary>K5: the FAQ opens its page, the customer centre asks the SDK, the help button gives str1253.</summary>
	[Fact]
	public void CustomerCentreFaqAndHelp()
	{
		using (GameRun run = new GameRun())
		{
			run.LogIn("Help1");
			OpenOptions(run);
			run.Do("click \"" + Options + "/Buttons/Type1/Button_Question\" OnQuestion",
				"click \"" + Options + "/Buttons/Type1/Button_Homepage\" OnHomepage",
				"click \"" + Options + "/Button_Help\" OnHelp \"" + Options + "\"");
			Assert.Contains("OpenURL http://help.example", run.Output.ToString());
			Assert.Contains("wayicallback = CallCustomerCenter", run.Output.ToString());
			Assert.True(Shown(run, OkBox));
			Assert.Equal("1253 is not fount in StringDB", run.Label(OkBox + "/Label_Message"));
			run.Do("click \"" + OkBox + "/Button-OK\"");
			Assert.False(Shown(run, OkBox));
			Assert.True(Shown(run, Options));
		}
	}

	/// <summary>
	/// K6: the top help shows the counters' page, then the side menu's, then closes; a screen's own help (the
	/// resource screen's) shows its page and closes on a touch.
	/// </summary>
	[Fact]
	public void HelpScreensShowTheirPages()
	{
		using (GameRun run = new GameRun())
		{
			run.LogIn("Help2");
			string help = "GameRoot/GameUI/Game/m_HelpPrefab(Clone)";
			run.Do("click " + Hud + " ShowTopHelp GameRoot/GameMng");
			Assert.True(Shown(run, help + "/Panel_Top"));
			Assert.Equal("1336 is not fount in StringDB", run.Label(help + "/Panel_Top/Panel_A/Label_Gold"));
			Assert.False(Shown(run, help + "/Panel_SideMenu"));
			run.Do("click \"" + help + "/Button_Touch\" Next");
			Assert.False(Shown(run, help + "/Panel_Top"));
			Assert.True(Shown(run, help + "/Panel_SideMenu"));
			Assert.Equal("1787 is not fount in StringDB", run.Label(help + "/Panel_SideMenu/Panel_Menu/Label_1"));
			run.Do("click \"" + help + "/Button_Touch\" Next");
			Assert.False(Shown(run, help));

			string resourceHelp = "GameRoot/GameUI/Game/m_ResourceHelpPrefab(Clone)";
			run.Do("click " + Hud + " ShowResourceUp GameRoot/SceneMng",
				"click \"GameRoot/GameUI/Game/m_ResourceUpPrefab(Clone)/Panel_Back/Button_Help\" OnHelp");
			Assert.Equal("1807 is not fount in StringDB", run.Label(resourceHelp + "/Panel_Top/Panel_A/Label_Desc"));
			run.Do("click \"" + resourceHelp + "/Button_Touch\" OnClose", "wait 0.1");
			Assert.Null(run.Find(resourceHelp));
		}
	}

	/// <summary>The idle count as if it had run 31 minutes, past the warning's 30.</summary>
	public static void IdleForHalfAnHour(GameRun run)
	{
		OverLookMng idle = run.Find("GameRoot/GameMng").GetComponent<OverLookMng>();
		typeof(OverLookMng).GetField("dStart", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(idle, DateTime.Now.AddMinutes(-31));
	}

	/// <summary>
	/// K7: after 30 idle minutes the warning counts down from 60 s; Continue dismisses it, and left alone it
	/// quits the game.
	/// </summary>
	[Fact]
	public void IdleWarningIsDismissedOrQuits()
	{
		using (GameRun run = new GameRun())
		{
			run.LogIn("Idle1");
			string window = "GameRoot/GameMng/m_OverLookWindow";
			run.Do("wait 0.5");
			Assert.False(Shown(run, window));
			IdleForHalfAnHour(run);
			run.Do("wait 0.5");
			Assert.True(Shown(run, window));
			Assert.Equal("60", run.Label(window + "/Label_Message"));
			run.Do("click " + window + "/Button OnContinue GameRoot/GameMng", "wait 0.5");
			Assert.False(Shown(run, window));

			IdleForHalfAnHour(run);
			run.Do("wait 0.5");
			FieldInfo autoExit = typeof(OverLookWindow).GetField("dAutoExit", BindingFlags.Instance | BindingFlags.NonPublic);
			autoExit.SetValue(run.Find(window).GetComponent<OverLookWindow>(), DateTime.Now.AddSeconds(-61));
			run.Do("wait 0.5");
			Assert.True(EngineHost.IsQuitting);
			Assert.True(LoginTests.ServerGot(run, "CS_CLOSECLIENT"), run.Output.ToString());
		}
	}

	/// <summary>K9: a hero's level-up result pops up over the grow screen and closes on its button.</summary>
	[Fact]
	public void LevelUpResultCloses()
	{
		using (GameRun run = new GameRun())
		{
			run.LogIn("Close1", delegate(GameServer.Account a)
			{
				a.Food = 3000;
				GameServer.Hero hero = new GameServer.Hero();
				hero.Handle = 900001;
				hero.Id = 60295;
				hero.Skill = 110011;
				hero.Level = 1;
				a.Heroes[hero.Handle] = hero;
			});
			string info = "GameRoot/GameUI/Game/m_HerosInpoPrefab(Clone)";
			string grow = "GameRoot/GameUI/Game/m_HeroGrowPrefab(Clone)";
			string result = "GameRoot/GameUI/Game/m_HeroCombineMessagePrefab(Clone)";
			run.Do("click GameRoot/SceneMng ShowHero GameRoot/SceneMng",
				"click \"GameRoot/GameUI/Game/m_HeroManageMentPrefab(Clone)/Button_Info\" OnInfo \"GameRoot/GameUI/Game/m_HeroManageMentPrefab(Clone)\"",
				"click \"" + info + "/m_HeroListPrefab(Clone)/PanelItems/Grid/0/Back\"",
				"click \"" + info + "/Button-Grow\" GoGrow \"" + info + "\"",
				"click \"" + grow + "/Panel_Food/Button-Max\" SetMax \"" + grow + "\"",
				"click \"" + grow + "/Button-GetExp\" OnGetExp \"" + grow + "\"");
			Assert.True(run.Until(delegate() { return run.Find(result + "/Label_Result") != null; }, 5), run.Output.ToString());
			Assert.Equal("1137 is not fount in StringDB", run.Label(result + "/Label_Result"));
			run.Do("click \"" + result + "/Button\" OnDestroyMessage \"" + result + "\"", "wait 0.1");
			Assert.Null(run.Find(result));
			Assert.True(Shown(run, grow));
		}
	}

	/// <summary>Freya's lines of the current step, a tap each, until the step's task shows.</summary>
	static void Talk(GameRun run)
	{
		Assert.True(run.Until(delegate() { return Shown(run, Tutorial); }, 5), run.Output.ToString());
		for (int i = 0; i < 8 && Shown(run, Tutorial); i++)
			run.Do("click " + Tutorial + "/Button", "wait 0.2");
		Assert.False(Shown(run, Tutorial));
	}

	/// <summary>The touch marks of a tutorial step's overlay, in order ("n:Function" for the mark TTn).</summary>
	static void Touch(GameRun run, string overlay, params string[] touches)
	{
		for (int i = 0; i < touches.Length; i++)
		{
			string[] parts = touches[i].Split(':');
			string mark = "GameRoot/GameUI/Game/" + overlay + "(Clone)/TT" + (parts.Length > 1 ? parts[0] : i.ToString());
			Assert.True(Shown(run, mark), mark + "\n" + run.Output);
			run.Do("click \"" + mark + "/Button\" " + parts[parts.Length - 1], "wait 0.3");
		}
	}

	/// <summary>A tutorial step's hero pull: the shop, the pull, then the touch on the summoned card.</summary>
	static void TutorialPull(GameRun run)
	{
		Talk(run);
		Touch(run, "m_GachaPrefab", "Touch0", "Touch1", "Touch2");
		string next = "GameRoot/GameUI/Game/m_HeroGachaPrefab(Clone)/Tutorial";
		Assert.True(run.Until(delegate() { return Shown(run, next); }, 15), run.Output.ToString());
		run.Do("click \"" + next + "/Button\" Touch3", "wait 0.3");
	}

	/// <summary>
	/// L1: the new player's tutorial builds two floors with a crossbow each, pulls and places two heroes, moves
	/// them, and starts the tutorial venture, each task shown by its overlay and paid with the amounts the step
	/// sets; then the skill, the won venture, growing, enchanting, both evolutions, gold, food, the resource
	/// upgrade and the main hero, until the server keeps the last step and gives the completion gift.
	/// </summary>
	[Fact]
	public void TutorialBuildsTheTowerAndStartsItsVenture()
	{
		using (GameRun run = new GameRun())
		{
			PlayerPrefs.SetInt("TOO_INTRO", 1);
			run.LogInNew("Tut1");
			Talk(run);
			run.Do("wait 1.2");
			Talk(run);
			run.Do("wait 1.2");
			Talk(run);
			Assert.Equal("1,000", run.Label("GameRoot/CollectionMng/lableGold"));
			Touch(run, "m_AddFloorPrefab", "Touch0", "Touch1");
			Assert.NotNull(run.Find("GameRoot/DragStage/FloorGrid/196"));
			Assert.Equal("0", run.Label("GameRoot/CollectionMng/lableGold"));
			Talk(run);
			Touch(run, "m_AddGearPrefab", "Touch0", "Touch1", "Touch2", "Touch3", "Touch4", "Touch5");
			Talk(run);
			Touch(run, "m_AddFloorPrefab", "Touch0", "Touch1");
			Assert.NotNull(run.Find("GameRoot/DragStage/FloorGrid/195"));
			Talk(run);
			Touch(run, "m_AddGearPrefab", "Touch0", "Touch1", "Touch2", "Touch3", "Touch4", "Touch5");
			Assert.Equal(2, UnityEngine.Object.FindObjectsOfType(typeof(CCrossBow)).Length);

			for (int hero = 0; hero < 2; hero++)
			{
				TutorialPull(run);
				Talk(run);
				Touch(run, "m_HeroSummonPrefab", "Touch0", "Touch1", "Touch2", "Touch3");
				Talk(run);
				Touch(run, "m_HeroRepositionPrefab", "Touch0", "1:Touch1", "0:Touch2");
				run.Do("wait 1.2");
				Touch(run, "m_HeroRepositionPrefab", "2:Touch3");
			}
			Assert.Equal("hero_archer", run.Find("GameRoot/DragStage/FloorGrid/196/SpriteRole").GetComponent<UISprite>().spriteName);
			Assert.Equal("hero_fighter", run.Find("GameRoot/DragStage/FloorGrid/195/SpriteRole").GetComponent<UISprite>().spriteName);

			Talk(run);
			Touch(run, "m_VenturePrefab", "Touch0", "Touch1", "Touch2", "Touch3");
			Assert.Equal("25 / 30", run.Label("GameRoot/CollectionMng/lableMobility"));
			Assert.True(run.Until(delegate() { return Shown(run, "GameRoot/GameUI/Game/m_MonsterCountPrefab(Clone)"); }, 5), run.Output.ToString());
			Assert.True(run.Until(delegate() { return Shown(run, Tutorial); }, 8), run.Output.ToString());
			Assert.Equal(13, NewTutorialMng.m_nTutorialStep);
			Assert.Equal(0f, Time.timeScale);
			Assert.False(Shown(run, Tutorial + "/SkipButton"));

			// the skill, then the venture is won (each monster dies as it comes) and its result closed
			Talk(run);
			Touch(run, "m_HeroSkillUsePrefab", "Touch0");
			Talk(run);
			Assert.Equal(1f, Time.timeScale);
			string result = "GameRoot/GameUI/Game/TopGUI/PanelResult";
			Assert.True(run.Until(delegate()
			{
				foreach (GameObject monster in ObjectMng.GetInstance().GetMonsterList())
				{
					if (monster != null && monster.activeSelf && !monster.GetComponent<IMover>().IsDeath())
						monster.SendMessage("DoDie");
				}
				return Shown(run, result + "/m_TutorialButton");
			}, 60), run.Output.ToString());
			run.Do("click \"" + result + "/m_TutorialButton\" Close \"" + result + "\"");
			Talk(run);
			Touch(run, "m_HeroGrowPrefab", "Touch0", "Touch1", "Touch2", "Touch3", "Touch4");
			Talk(run);
			Touch(run, "m_HeroEnchantPrefab", "Touch0", "Touch1", "Touch2", "Touch3", "Touch4");
			Talk(run);
			Touch(run, "m_HeroEvolutionPrefab", "0:Touch1", "1:Touch2", "2:Touch3", "3:Touch4");
			string evolved = "GameRoot/GameUI/Game/m_HeroGachaPrefab(Clone)/Tutorial";
			Assert.True(run.Until(delegate() { return Shown(run, evolved); }, 15), run.Output.ToString());
			run.Do("click \"" + evolved + "/Button\"");
			Talk(run);
			Touch(run, "m_GearEvolutionPrefab", "0:Touch1");
			Assert.NotEmpty(run.Find("GameRoot/GameUI/Game/m_GearEvolutionPrefab(Clone)/TT1/Button").GetComponents<TweenScale>());
			Touch(run, "m_GearEvolutionPrefab", "1:Touch2", "2:Touch3", "3:Touch4");
			Talk(run);
			Touch(run, "m_GoldPrefab", "Touch0");
			run.Do("click \"GameRoot/GameUI/Game/m_GoldPrefab(Clone)/TT1/Button\"", "click \"GameRoot/GameUI/Game/m_GoldPrefab(Clone)/TT1/Button\"");
			Talk(run);
			Touch(run, "m_FoodPrefab", "Touch0");
			Talk(run);
			Touch(run, "m_ResourcePrefab", "0:Touch1");
			Assert.NotEmpty(run.Find("GameRoot/GameUI/Game/m_ResourcePrefab(Clone)/TT1/Button").GetComponents<TweenScale>());
			Touch(run, "m_ResourcePrefab", "1:Touch2", "2:Touch3", "3:Touch4");
			Talk(run);
			Touch(run, "m_MainHeroPrefab", "Touch0", "Touch1", "Touch2", "Touch3", "Touch4");
			Talk(run);

			// the end: the server keeps the last step and gives the completion gift
			GameServer.Account account = run.Server.FindAccount("Tut1");
			Assert.True(run.Until(delegate() { lock (run.Server.Lock) { return account.Tutorial == 24 && account.Gifts.Exists(delegate(GameServer.Gift g) { return g.Box == 10000; }); } }, 5), run.Output.ToString());
			Assert.True(run.Until(delegate() { return run.Find(Tutorial) == null && !NewTutorialMng.bRunning; }, 10), run.Output.ToString());
		}
	}

	/// <summary>
	/// L2: a new player skips the tutorial (No first keeps it); the server records it as done and the tower
	/// loads again with the account's own resources.
	/// </summary>
	[Fact]
	public void TutorialCanBeSkipped()
	{
		using (GameRun run = new GameRun())
		{
			PlayerPrefs.SetInt("TOO_INTRO", 1);
			run.LogInNew("Skip1");
			Assert.True(run.Until(delegate() { return Shown(run, Tutorial); }, 5), run.Output.ToString());
			Assert.Equal("100100 is not fount in StringDB", run.Label(Tutorial + "/Panel2/FreyaMessage"));
			Assert.Equal("0", run.Label("GameRoot/CollectionMng/lableGold"));
			string yesNo = UI + "/m_MessageBoxYesNoPrefab(Clone)/Panel";
			run.Do("click " + Tutorial + "/SkipButton SkipTutorial GameRoot/NewTutorialMng");
			Assert.Equal("1606 is not fount in StringDB", run.Label(yesNo + "/Label_Message"));
			run.Do("click \"" + yesNo + "/Button_NO\" OnNo");
			Assert.True(Shown(run, Tutorial));
			run.Do("click " + Tutorial + "/SkipButton SkipTutorial GameRoot/NewTutorialMng",
				"click \"" + yesNo + "/Button_YES\" OnYes");
			GameServer.Account account = run.Server.FindAccount("Skip1");
			Assert.True(run.Until(delegate() { lock (run.Server.Lock) { return account.Tutorial == 24; } }, 5), run.Output.ToString());
			Assert.True(run.Until(delegate() { return run.Find(Tutorial) == null && run.Label("GameRoot/CollectionMng/lableGold") == "5,000"; }, 5), run.Output.ToString());
			Assert.True(run.Until(delegate() { return run.Find("GameRoot/GameUI/Game/m_LoadingImagePrefab(Clone)") == null; }, 10), run.Output.ToString());
			Assert.False(NewTutorialMng.bRunning);
		}
	}

	/// <summary>K8: on a development server the cull-mode button is shown and switches attack-animation culling.</summary>
	[Fact]
	public void CullModeButtonSwitchesOnADevServer()
	{
		using (GameRun run = new GameRun())
		{
			run.LogIn("Cull1");
			Assert.True(Shown(run, "GameRoot/GameMng/m_CullModeButton"));
			run.Do("click GameRoot/GameMng/m_CullModeButton SwitchCullMode GameRoot/GameMng");
			Assert.True(GameMng.m_bCullMode);
			run.Do("click GameRoot/GameMng/m_CullModeButton SwitchCullMode GameRoot/GameMng");
			Assert.False(GameMng.m_bCullMode);
		}
	}
}
