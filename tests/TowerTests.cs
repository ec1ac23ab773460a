// Jobs B1–B15 (the tower's floors, their gears and heroes) and C1–C8 (gold and food).
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// UI-driven tests for the tower's floors, gears and heroes and for the gold and food screens. Each
/// test starts its own GameRun, usually signs in through SignIn with an account prepared on the
/// server, drives the client through run.Do commands, and then checks both the on-screen labels and
/// the server's account under its lock.
/// </summary>
public class TowerTests
{
	/// <summary>
	/// Floor objects under this grid are named by number. The floor that AddFloor creates with
	/// Number 4 appears as child 196, and a floor bought with crystals appears as 195.
	/// </summary>
	const string Grid = "GameRoot/DragStage/FloorGrid";
	const string Floor4 = Grid + "/196";
	const string Menu = Floor4 + "/FloorMenu";
	const string Arrange = "GameRoot/GameScripts/ObjectArrangeControl";
	/// <summary>
	/// This path opens a quote but does not close it. Each use closes it after appending its child
	/// path, as in Store + "/Button-BUY\"". run.Label takes the bare path, so those calls spell the
	/// path out without the quote.
	/// </summary>
	const string Store = "\"GameRoot/GameUI/Game/m_panelStorePrefab(Clone)";
	/// <summary>
	/// Quoted as a whole so it can go straight into a click command.
	/// </summary>
	const string Crossbow = "\"GameRoot/ObjectMng/m_ObjectRoot/CCrossBow(Clone)\"";
	const string Pool = "GameRoot/GameScripts/PoolManager";
	/// <summary>
	/// Every use of this path in a command wraps it in quotes.
	/// </summary>
	const string YesNo = "GameRoot/UI Root (2D)/m_MessageBoxYesNoPrefab(Clone)/Panel";
	const string Collection = "GameRoot/CollectionMng";
	const string ResourceUp = "\"GameRoot/GameUI/Game/m_ResourceUpPrefab(Clone)";

	/// <summary>
	/// Signs in, as GameRun.LogIn, to an account past the tutorial that setup has given its tower.
	/// </summary>
	static Account SignIn(GameRun run, string nick, Action<Account> setup)
	{
		Account account;
		// The account is created and set up while holding the server's lock, so the server never
		// sees a half-built account.
		lock (run.Server.Lock)
		{
			account = run.Server.NewAccount(nick, "uid-" + nick, false);
			// Setting the tutorial to its end step makes the client start past the tutorial.
			account.Tutorial = NewTutorialMng.m_nEndStep;
			setup(account);
		}
		// The client picks up this uid on the login click that follows, so both settings must come
		// before run.Do.
		EngineHost.AccountUid = account.UserId;
		PlayerPrefs.SetInt("TOO_INTRO", 1);
		run.Do("click \"" + GameRun.Title + "/Button\" OnTouchLogIn \"" + GameRun.Title + "\"");
		// The fixed wait after entering the game lets the tower's floors and gears finish
		// appearing before tests look them up.
		run.WaitInGame();
		run.Do("wait 1.5");
		return account;
	}

	/// <summary>A guardian floor above the base floors, with a crossbow at level 1 (its exp as given) when exp >= 0.</summary>
	static GuardFloor AddFloor(Account account, int crossbowExp)
	{
		// Returns the floor so callers can add more gears to it or keep it to inspect Idx later.
		GuardFloor floor = new GuardFloor();
		floor.Number = 4;
		account.Floors.Add(floor);
		if (crossbowExp >= 0)
		{
			Gear gear = new Gear();
			gear.Id = 20129;
			gear.Handle = 1;
			// Pos -5 is the crossbow's starting spot; MovesAPlacedGear checks that it stays at -5
			// after a refused move.
			gear.Pos = -5;
			gear.Level = 1;
			gear.Exp = crossbowExp;
			// Gears are keyed by Handle, so tests read this crossbow back as Gears[1].
			floor.Gears[gear.Handle] = gear;
		}
		return floor;
	}

	/// <summary>
	/// Adds one hero with handle 9001. A floor of -1 leaves it unplaced, and 4 puts it on the floor
	/// AddFloor creates; tests read Floor back to see the server's change.
	/// </summary>
	static Hero AddHero(Account account, int floor)
	{
		Hero hero = new Hero();
		hero.Handle = 9001;
		hero.Id = 60295;
		hero.Skill = 110011;
		hero.Floor = floor;
		account.Heroes[hero.Handle] = hero;
		return hero;
	}

	/// <summary>
	/// Reads server state under the server's lock so the read does not race the server's own
	/// updates to the account.
	/// </summary>
	static T OnServer<T>(GameRun run, Func<T> read)
	{
		lock (run.Server.Lock)
		{
			return read();
		}
	}

	/// <summary>Whether one of the passing message boxes (their clones stack under one name) shows text.</summary>
	static bool Shows(string text)
	{
		// Looks at every live MessageBox_None, not just one, since several can be on screen at
		// once. The check is an exact text match on each box's child "Label".
		return UnityEngine.Object.FindObjectsOfType(typeof(MessageBox_None)).Any(m => ((MessageBox_None)m).transform.Find("Label").GetComponent<UILabel>().text == text);
	}

	static void Tap(GameRun run, string floor)
	{
		// A floor reacts to a press followed by a release, not to a single click.
		run.Do("click " + floor + " OnPressUI", "click " + floor + " OnReleaseUI");
	}

	/// <summary>The floor's menu, Control, then a touch on the gear: the gear is taken into the arrange controls.</summary>
	static void Control(GameRun run, string gear)
	{
		Tap(run, Floor4);
		// The gear press and release pass Floor4 as their argument, tying the touch to that floor.
		run.Do("click " + Menu + "/Button_Control OnControl",
			"click " + gear + " OnPressUI " + Floor4,
			"click " + gear + " OnReleaseUI " + Floor4);
		// The run's output is the failure message, so a failed step shows what the client logged.
		Assert.True(ObjectArrangeControl.GetInstance().IsObjectArrangeing(), run.Output.ToString());
	}

	static void Yes(GameRun run, string message)
	{
		// Checks the question's exact text before answering YES, so a test fails if a different
		// box opened.
		Assert.Equal(message, run.Label(YesNo + "/Label_Message"));
		run.Do("click \"" + YesNo + "/Button_YES\" OnYes");
	}

	static bool Until(GameRun run, Func<bool> condition)
	{
		// Each poll of the condition holds the server's lock, and the wait gives up after 5,
		// returning false.
		return run.Until(delegate() { lock (run.Server.Lock) { return condition(); } }, 5);
	}

	// ---- B: the tower ----

	[Fact]
	public void BuildsAFloorForGold()
	{
		using (GameRun run = new GameRun())
		{
			// run.LogIn gives a fresh account with no floor 196. The gold checks below imply a
			// starting 5,000: the 1,000 price leaves 4,000.
			Account account = run.LogIn("Builder1");
			run.Do("click GameRoot/UIMng ShowBuildingMenu GameRoot/UIMng");
			Assert.Equal("1,000", run.Label("GameRoot/GameUI/Game/m_BuildMenuPrefab(Clone)/Panel/Description/Label"));
			run.Do("click \"GameRoot/GameUI/Game/m_BuildMenuPrefab(Clone)/Panel/Button-OK\" OnConstructFloor");
			// The floor appears only after the server answers, so this waits for it rather than
			// checking at once.
			Assert.True(run.Until(delegate() { return run.Find(Floor4) != null; }, 5), run.Output.ToString());
			Assert.Equal("1", run.Find(Floor4 + "/FloorLabel").GetComponent<tk2dTextMesh>().text);
			Assert.Equal("4,000", run.Label(Collection + "/lableGold"));
			Assert.Equal(1, OnServer(run, delegate() { return account.Floors.Count; }));
		}
	}

	/// <summary>
	/// The server's refusals (B1): gold short, the level's floor count reached; crystals are the other price.
	/// </summary>
	[Fact]
	public void FloorBuildingIsRefusedWithoutGoldOrLevel()
	{
		using (GameRun run = new GameRun())
		{
			// Gold 500 is short of the 1,000 price. The 15 crystals exactly match the crystal
			// price, and the one existing floor makes the crystal build the second.
			Account account = SignIn(run, "Builder2", delegate(Account a) { a.Gold = 500; a.CR = 15; AddFloor(a, -1); });
			const string build = "GameRoot/GameUI/Game/m_BuildMenuPrefab(Clone)/Panel";
			run.Do("click GameRoot/UIMng ShowBuildingMenu GameRoot/UIMng",
				"click \"" + build + "/Button-OK\" OnConstructFloor", "wait 0.5");
			// First attempt: there is not enough gold, so a refusal box appears and no floor is
			// added.
			Assert.True(Shows("1228 is not fount in StringDB"), run.Output.ToString());

			run.Do("click GameRoot/UIMng ShowBuildingMenu GameRoot/UIMng",
				"click \"" + build + "/Button-Change/Background\" OnChangeResource");
			// Switching the resource changes the price to 15 crystals, which takes CR from 15 to
			// 0.
			Assert.Equal("15", run.Label(build + "/Description/Label"));
			run.Do("click \"" + build + "/Button-OK\" OnConstructFloor", "wait 0.5");
			Assert.Equal(0, OnServer(run, delegate() { return account.CR; }));
			Assert.NotNull(run.Find(Grid + "/195"));

			// Third attempt: with two floors the count limit is reached, the box shows "2", and
			// the server still holds 2 floors.
			run.Do("click GameRoot/UIMng ShowBuildingMenu GameRoot/UIMng",
				"click \"" + build + "/Button-OK\" OnConstructFloor", "wait 0.5");
			Assert.True(Shows("2"), run.Output.ToString());
			Assert.Equal(2, OnServer(run, delegate() { return account.Floors.Count; }));
		}
	}

	[Fact]
	public void TappingAFloorOpensItsMenu()
	{
		using (GameRun run = new GameRun())
		{
			SignIn(run, "Menu1", delegate(Account a) { AddFloor(a, -1); });
			Tap(run, Floor4);
			Assert.True(run.Find(Menu + "/Button_Buy").activeInHierarchy);
			// The floor has no gear, so Control shows the disabled sprite. Its hero button carries
			// the 1234 text; with a hero on the floor it becomes 1235 (see TakesAHeroOffAFloor).
			Assert.Equal(UiString.BtnDisable, run.Find(Menu + "/Button_Control").GetComponent<UISprite>().spriteName);
			Assert.Equal("1234 is not fount in StringDB", run.Label(Menu + "/Button_Hero"));
		}
	}

	[Fact]
	public void BuysAGearOntoAFloor()
	{
		using (GameRun run = new GameRun())
		{
			Account account = SignIn(run, "Gear1", delegate(Account a) { AddFloor(a, -1); });
			Tap(run, Floor4);
			run.Do("click " + Menu + "/Button_Buy OnBuyBtn",
				"click " + Store + "/Button-LINE\" OnLineClick " + Store + "\"",
				"click " + Store + "/Scroll/Panel/Grid/20129\" OnSelectItem");
			// The expected price is read from the server's gear table, not fixed in the test, and
			// is formatted with thousands separators as the label shows it.
			int price = run.Server.Tables.Gear(20129).Int("Price");
			Assert.Equal(price.ToString("#,0"), run.Label("GameRoot/GameUI/Game/m_panelStorePrefab(Clone)/Scroll/Panel/Grid/20129/Label_Gold"));
			run.Do("click " + Store + "/Button-BUY\" OnBuyClick " + Store + "\"",
				"click " + Arrange + "/ButtonOK OnOK " + Arrange);
			Assert.True(Until(run, delegate() { return account.Floors[0].Gears.Count == 1; }), run.Output.ToString());
			Assert.Equal(20129, OnServer(run, delegate() { return account.Floors[0].Gears.Values.Single().Id; }));
			run.Do("wait 0.5");
			// The client's gold drops by the table price from the starting 5,000.
			Assert.Equal((5000 - price).ToString("#,0"), run.Label(Collection + "/lableGold"));
			IGear gear = run.Find("GameRoot/ObjectMng/m_ObjectRoot/CCrossBow(Clone)").GetComponent<IGear>();
			// A newly placed gear spends some time before it reports ready, so this polls for up
			// to 3.
			Assert.True(run.Until(delegate() { return gear.IsGearStateReady(); }, 3));
		}
	}

	[Fact]
	public void PlacesAGearFromTheBag()
	{
		using (GameRun run = new GameRun())
		{
			// The bag holds one gear under key 12345. The store's bag list shows it at grid slot 4
			// as "Sealstone", and placing it empties the bag.
			Account account = SignIn(run, "Bag1", delegate(Account a)
			{
				AddFloor(a, -1);
				Gear gear = new Gear();
				gear.Id = 20201;
				gear.Level = 1;
				a.Bag[12345] = gear;
			});
			Tap(run, Floor4);
			run.Do("click " + Menu + "/Button_Buy OnBuyBtn",
				"click " + Store + "/Button-BAG\" OnDistClick " + Store + "\"");
			Assert.Equal("Sealstone", run.Label("GameRoot/GameUI/Game/m_panelStorePrefab(Clone)/Scroll/Panel/Grid/4/Label_Name"));
			run.Do("click " + Store + "/Scroll/Panel/Grid/4\" OnSelectItem",
				"click " + Store + "/Button-BUY\" OnBuyClick " + Store + "\"",
				"click " + Arrange + "/ButtonOK OnOK " + Arrange);
			Assert.True(Until(run, delegate() { return account.Bag.Count == 0; }), run.Output.ToString());
			Assert.Equal(20201, OnServer(run, delegate() { return account.Floors[0].Gears.Values.Single().Id; }));
			Assert.NotNull(run.Find("GameRoot/ObjectMng/m_ObjectRoot/G_Sealstone(Clone)"));
		}
	}

	[Fact]
	public void MovesAPlacedGear()
	{
		using (GameRun run = new GameRun())
		{
			Account account = SignIn(run, "Move1", delegate(Account a)
			{
				Gear sealstone = new Gear();
				sealstone.Id = 20201;
				sealstone.Handle = 2;
				sealstone.Pos = 45;
				sealstone.Level = 1;
				AddFloor(a, 0).Gears[sealstone.Handle] = sealstone;
			});
			Control(run, Crossbow);
			// onto the sealstone: OK is switched off and takes no touch
			run.Do("click " + Arrange + "/ButtonMove OnMove", "point 0.42 0", "click " + Arrange + "/ButtonMove OnMoveRelease",
				"click " + Arrange + "/ButtonOK OnOK " + Arrange, "wait 0.5");
			Assert.True(ObjectArrangeControl.GetInstance().IsObjectArrangeing());
			// The refused move sends nothing, so the server keeps the crossbow at -5.
			Assert.Equal(-5, OnServer(run, delegate() { return account.Floors[0].Gears[1].Pos; }));
			run.Do("click " + Arrange + "/ButtonMove OnMove", "point 0.22 0", "click " + Arrange + "/ButtonMove OnMoveRelease",
				"click " + Arrange + "/ButtonOK OnOK " + Arrange);
			// Pointing at 0.22 moves the crossbow from -5 to 25. The accepted OK also ends arrange
			// mode.
			Assert.True(Until(run, delegate() { return account.Floors[0].Gears[1].Pos == 25; }), run.Output.ToString());
			Assert.False(ObjectArrangeControl.GetInstance().IsObjectArrangeing());
		}
	}

	[Fact]
	public void DestroysAPlacedGear()
	{
		using (GameRun run = new GameRun())
		{
			Account account = SignIn(run, "Destroy1", delegate(Account a) { AddFloor(a, 0); });
			Control(run, Crossbow);
			run.Do("click " + Arrange + "/ButtonCancel OnCancel " + Arrange);
			// Cancel on a placed gear asks to destroy it; YES deletes it on the server and removes
			// its CCrossBow object.
			Yes(run, "1254 is not fount in StringDB");
			Assert.True(Until(run, delegate() { return account.Floors[0].Gears.Count == 0; }), run.Output.ToString());
			Assert.True(run.Until(delegate() { return run.Find("GameRoot/ObjectMng/m_ObjectRoot/CCrossBow(Clone)") == null; }, 3));
		}
	}

	[Fact]
	public void StoresAGearInTheBag()
	{
		using (GameRun run = new GameRun())
		{
			Account account = SignIn(run, "Store1", delegate(Account a) { AddFloor(a, 0); });
			Control(run, Crossbow);
			run.Do("click " + Arrange + "/ButtonSave OnSave " + Arrange);
			// Save asks to store the gear; YES moves it from the floor to the bag, so the bag goes
			// 0 to 1 and the floor 1 to 0.
			Yes(run, "1257 is not fount in StringDB");
			Assert.True(Until(run, delegate() { return account.Bag.Count == 1; }), run.Output.ToString());
			Assert.Equal(0, OnServer(run, delegate() { return account.Floors[0].Gears.Count; }));
			Assert.True(run.Until(delegate() { return run.Find("GameRoot/ObjectMng/m_ObjectRoot/CCrossBow(Clone)") == null; }, 3));
		}
	}

	/// <summary>A full bag refuses a gear (B7): nothing is asked or sent.</summary>
	[Fact]
	public void AFullBagTakesNoGear()
	{
		using (GameRun run = new GameRun())
		{
			Account account = SignIn(run, "Store2", delegate(Account a)
			{
				AddFloor(a, 0);
				// The bag is filled to its GearBag capacity, with handles 1000 upward so none
				// collide.
				for (int i = 0; i < a.GearBag; i++)
				{
					Gear gear = new Gear();
					gear.Id = 20201;
					gear.Level = 1;
					a.Bag[1000 + i] = gear;
				}
			});
			Control(run, Crossbow);
			run.Do("click " + Arrange + "/ButtonSave OnSave " + Arrange, "wait 0.5");
			// The client refuses on its own: the box appears after a short wait, and the floor
			// still holds its gear.
			Assert.True(Shows("1256 is not fount in StringDB"), run.Output.ToString());
			Assert.Equal(1, OnServer(run, delegate() { return account.Floors[0].Gears.Count; }));
		}
	}

	[Fact]
	public void LevelsAGearUpWithGold()
	{
		using (GameRun run = new GameRun())
		{
			// Exp 100 sets up the level-up button. It shows a gold cost of 100, which takes gold
			// from 5,000 to 4,900.
			Account account = SignIn(run, "Level1", delegate(Account a) { AddFloor(a, 100); });
			// PoolManager objects are named by clone index; 001 here is the single crossbow's
			// repair button and level label.
			Assert.Equal("100", run.Find(Pool + "/RepairButton(Clone)001/RepairGold").GetComponent<tk2dTextMesh>().text);
			run.Do("click \"" + Pool + "/RepairButton(Clone)001\" OnGearLevelUpClick", "wait 0.5");
			Assert.Equal("Lv2", run.Find(Pool + "/LEVEL(Clone)001").GetComponent<tk2dTextMesh>().text);
			Assert.Equal("4,900", run.Label(Collection + "/lableGold"));
			Assert.Equal(2, OnServer(run, delegate() { return account.Floors[0].Gears[1].Level; }));
		}
	}

	[Fact]
	public void LevelsAGearUpWithCrystals()
	{
		using (GameRun run = new GameRun())
		{
			// Gold 50 is below the 100 gold cost, so the click opens the crystal level-up panel
			// instead. Its cost of 1 takes CR from 5 to 4.
			Account account = SignIn(run, "Level2", delegate(Account a) { a.Gold = 50; a.CR = 5; AddFloor(a, 100); });
			run.Do("click \"" + Pool + "/RepairButton(Clone)001\" OnGearLevelUpClick");
			const string panel = "GameRoot/GameUI/Game/m_GearCrystalLvUpPrefab(Clone)/Panel";
			Assert.Equal("1", run.Label(panel + "/Label_Cost"));
			run.Do("click \"" + panel + "/Button_YES\" CrystalLvUp", "wait 0.5");
			Assert.Equal("Lv2", run.Find(Pool + "/LEVEL(Clone)001").GetComponent<tk2dTextMesh>().text);
			Assert.Equal("4", run.Label(Collection + "/lableCP"));
			Assert.Equal(2, OnServer(run, delegate() { return account.Floors[0].Gears[1].Level; }));
		}
	}

	/// <summary>Short of gold and of crystals (B8/B9): the crystal shop is offered and nothing is sent.</summary>
	[Fact]
	public void AGearLevelWithoutCrystalsOffersTheCrystalShop()
	{
		using (GameRun run = new GameRun())
		{
			// Gold 50 is short and CR is left at its default. Answering YES on the crystal panel
			// closes it and opens the Yes/No box with the 1191 message, and the gear stays level
			// 1.
			Account account = SignIn(run, "Level3", delegate(Account a) { a.Gold = 50; AddFloor(a, 100); });
			run.Do("click \"" + Pool + "/RepairButton(Clone)001\" OnGearLevelUpClick",
				"click \"GameRoot/GameUI/Game/m_GearCrystalLvUpPrefab(Clone)/Panel/Button_YES\" CrystalLvUp");
			Assert.Equal("1191 is not fount in StringDB", run.Label(YesNo + "/Label_Message"));
			Assert.Null(run.Find("GameRoot/GameUI/Game/m_GearCrystalLvUpPrefab(Clone)"));
			Assert.Equal(1, OnServer(run, delegate() { return account.Floors[0].Gears[1].Level; }));
		}
	}

	[Fact]
	public void MaxesAGearWithAHammer()
	{
		using (GameRun run = new GameRun())
		{
			// Item 50028 is held once. The hammer question confirms by name, after which the gear
			// goes to level 5 and the item count to 0.
			Account account = SignIn(run, "Hammer1", delegate(Account a) { a.Items[50028] = 1; AddFloor(a, 0); });
			Control(run, Crossbow);
			run.Do("click " + Arrange + "/ButtonLevelUp OnLevelUp " + Arrange);
			Yes(run, "Hammer");
			Assert.True(Until(run, delegate() { return account.Floors[0].Gears[1].Level == 5; }), run.Output.ToString());
			run.Do("wait 0.2");
			Assert.Equal("Lv5", run.Find(Pool + "/LEVEL(Clone)001").GetComponent<tk2dTextMesh>().text);
			Assert.Equal(0, OnServer(run, delegate() { return account.ItemCount(50028); }));
		}
	}

	[Fact]
	public void PutsAHeroOnAFloor()
	{
		using (GameRun run = new GameRun())
		{
			Hero hero = null;
			// The hero is captured from the setup so the test can poll its Floor while holding the
			// server's lock.
			SignIn(run, "Hero1", delegate(Account a) { AddFloor(a, -1); hero = AddHero(a, -1); });
			Tap(run, Floor4);
			const string batch = "\"GameRoot/GameUI/Game/m_HeroFloorBachPrefab(Clone)";
			run.Do("click " + Menu + "/Button_Hero OnSummonHero",
				"click " + batch + "/m_HeroListPrefab(Clone)/PanelItems/Grid/0\" OnSelect",
				"click " + batch + "/Button-Batch\" Batch");
			// Grid slot 0 is the only hero listed. Placing it sets Floor to 4, and the floor is
			// then renamed "Knight Hall".
			Assert.True(Until(run, delegate() { return hero.Floor == 4; }), run.Output.ToString());
			run.Do("wait 0.5");
			Assert.Equal("Knight Hall", run.Label(Floor4 + "/FloorName"));
			Assert.NotNull(run.Find("GameRoot/ObjectMng/m_ObjectRoot/CHero(Clone)"));
		}
	}

	[Fact]
	public void TakesAHeroOffAFloor()
	{
		using (GameRun run = new GameRun())
		{
			Hero hero = null;
			// The hero starts on floor 4, so the hero button offers removal (1235). YES sets Floor
			// back to -1, and the floor goes back to the "summon_floor" sprite.
			SignIn(run, "Hero2", delegate(Account a) { AddFloor(a, -1); hero = AddHero(a, 4); });
			Tap(run, Floor4);
			Assert.Equal("1235 is not fount in StringDB", run.Label(Menu + "/Button_Hero"));
			run.Do("click " + Menu + "/Button_Hero OnSummonHero");
			Yes(run, "1236 is not fount in StringDB");
			Assert.True(Until(run, delegate() { return hero.Floor == -1; }), run.Output.ToString());
			run.Do("wait 0.5");
			Assert.Equal("summon_floor", run.Find(Floor4 + "/FloorSprite").GetComponent<UISprite>().spriteName);
		}
	}

	[Fact]
	public void MovesTheHerosHoldPoint()
	{
		using (GameRun run = new GameRun())
		{
			GuardFloor floor = null;
			SignIn(run, "Hold1", delegate(Account a) { floor = AddFloor(a, -1); AddHero(a, 4); });
			Tap(run, Floor4);
			run.Do("click " + Menu + "/Button_Hold OnHold",
				"click " + Floor4 + "/Wharf OnMove", "point 0.2 0", "click " + Floor4 + "/Wharf OnMoveRelease",
				"click " + Menu + "/Button_HoldOK OnHoldComplete");
			// The hold point is stored on the floor as the text of the pointed position, "0.2".
			// After completion the HoldOK button is hidden.
			Assert.True(Until(run, delegate() { return floor.Idx == "0.2"; }), run.Output.ToString());
			Assert.False(run.Find(Menu + "/Button_HoldOK").activeSelf);
		}
	}

	[Fact]
	public void ShowsAFloorHerosDetails()
	{
		using (GameRun run = new GameRun())
		{
			SignIn(run, "Hero3", delegate(Account a) { AddFloor(a, -1); AddHero(a, 4); });
			Tap(run, Floor4);
			run.Do("click " + Menu + "/Button_HeroControl OnHeroControl");
			Assert.Equal("[989599]Knight", run.Label("GameRoot/GameUI/Game/m_PanelHeroDescriptionPrefab(Clone)/Panel/Name/Label"));
		}
	}

	[Fact]
	public void LeavesFloorEditMode()
	{
		using (GameRun run = new GameRun())
		{
			// The floor has a gear, so Control enters edit mode with its message shown instead of
			// asking for a gear.
			SignIn(run, "Edit1", delegate(Account a) { AddFloor(a, 0); });
			Tap(run, Floor4);
			run.Do("click " + Menu + "/Button_Control OnControl");
			Assert.True(run.Find(Menu + "/LabelMessage").activeSelf);
			run.Do("click " + Menu + "/Button_Cancel OnComplete");
			Assert.False(run.Find(Menu + "/LabelMessage").activeSelf);
			// After Cancel, tapping the floor again opens the normal menu, which shows that edit
			// mode has ended.
			Tap(run, Floor4);
			Assert.True(run.Find(Menu + "/Button_Buy").activeInHierarchy);
			Assert.False(FloorMenu.GetInstance().IsEditMode());
		}
	}

	// ---- C: gold and food ----

	/// <summary>
	/// A coin or a sack of food a monster drops in a venture, tapped: it flies to its counter and its worth comes
	/// back with the venture's result. The test stands in for the defenders (their fight needs the tower's layout
	/// and the models' animations, which the start only sketches): monsters die one by one until one drops.
	/// </summary>
	[Fact]
	public void PicksUpWhatAMonsterDropsInAVenture()
	{
		using (GameRun run = new GameRun())
		{
			SignIn(run, "Drop1", delegate(Account a) { AddFloor(a, -1); });
			const string result = "GameRoot/GameUI/Game/TopGUI/PanelResult";
			// Opens venture selection, starts the venture, and picks stage 1 from the grid.
			run.Do("click GameRoot/GameUI/Game/TopGUI/GamePanel/PanelCollection/StartButton ShowVentureSelect GameRoot/UIMng",
				"click \"GameRoot/GameUI/Game/m_VentureSelectPrefab(Clone)/Button-Venture\" OnVenture", "wait 0.5");
			const string stage = "\"GameRoot/GameUI/Game/m_panelVenturePrefab(Clone)/PanelCategory/PanelItems/Grid/1\"";
			run.Do("click " + stage + " OnQuestInfo " + stage,
				"click \"GameRoot/GameUI/Game/m_VentureInfoPrefab(Clone)/Button-OK\" OnStart \"GameRoot/GameUI/Game/m_VentureInfoPrefab(Clone)\"");
			MonoBehaviour drop = null;
			// Up to three tries. A venture that ends without a drop is retried from the result
			// panel's Retry button.
			for (int tries = 0; tries < 3 && drop == null; tries++)
			{
				if (tries > 0)
					run.Do("click " + result + "/m_VentureButton/Button_Retry OnRetryVenture " + result);
				Assert.True(run.Until(delegate()
				{
					// Either kind of drop counts; the ?? takes gold first and falls back to food.
					drop = (MonoBehaviour)(UnityEngine.Object.FindObjectOfType(typeof(CGold)) ?? UnityEngine.Object.FindObjectOfType(typeof(CFood)));
					// When nothing has dropped yet, each poll kills one more monster. Kill(false)
					// returns true only once none is left alive, and the poll then waits for the
					// result panel's buttons, which mark the venture's end.
					return drop != null || Kill(false) && run.Find(result + "/m_VentureButton").activeInHierarchy;
				}, 30), run.Output.ToString());
			}
			bool gold = drop is CGold;
			// what the monster drops is its Mover.xml DropGold: 5 for a 70001, 6 for a 70002
			int worth = gold ? ((CGold)drop).GetGold() : ((CFood)drop).GetGold();
			Assert.True(worth == 5 || worth == 6, worth.ToString());
			run.Do("click \"" + drop.name + "\" " + (gold ? "ClickGoldItem" : "ClickFoodItem"));
			// Tapping shows the worth as "+N" on the number display, and the drop object is then
			// destroyed.
			Assert.Equal("+" + worth, run.Label("UI Root(Resource)/m_NumberHUD(Clone)"));
			// A destroyed Unity object compares equal to null, which is how this wait sees the
			// drop fly off.
			Assert.True(run.Until(delegate() { return drop == null; }, 5), run.Output.ToString());
			string bonus = result + (gold ? "/m_BonusLabelGold" : "/m_BonusLabelFood");
			// Kills every remaining monster on each poll until the venture ends and shows the
			// bonus line for the picked-up kind.
			Assert.True(run.Until(delegate() { Kill(true); return run.Find(bonus).activeInHierarchy; }, 30), run.Output.ToString());
			Assert.Equal("Bonus +" + worth, run.Label(bonus));
		}
	}

	/// <summary>A monster in the tower dies (all of them, or the first); true once none is left alive.</summary>
	static bool Kill(bool all)
	{
		// Dead monsters are skipped. With all false only the first living one gets DoDie, and the
		// method returns false because that one may not have died yet.
		foreach (CMonster monster in UnityEngine.Object.FindObjectsOfType(typeof(CMonster)))
		{
			if (!monster.IsDeath())
			{
				monster.SendMessage("DoDie");
				if (!all)
					return false;
			}
		}
		// Reached when no monster was alive, or, with all true, after every living one was sent
		// DoDie.
		return true;
	}

	[Fact]
	public void CollectsGoldFromTheGoldFloor()
	{
		using (GameRun run = new GameRun())
		{
			// Sixty minutes since the last collection. Collecting brings gold from 5,000 to
			// 10,000, and the button hides until more is earned.
			Account account = SignIn(run, "Gold1", delegate(Account a) { a.GoldTime = DateTime.Now.AddMinutes(-60); });
			run.Do("click " + Grid + "/198/Button_Get GetGold", "wait 0.5");
			Assert.Equal("10,000", run.Label(Collection + "/lableGold"));
			Assert.Equal(10000, OnServer(run, delegate() { return account.Gold; }));
			Assert.False(run.Find(Grid + "/198/Button_Get").activeSelf);
		}
	}

	[Fact]
	public void CollectsFood()
	{
		using (GameRun run = new GameRun())
		{
			// Same as the gold case, for food through floor 199's button.
			Account account = SignIn(run, "Food1", delegate(Account a) { a.FoodTime = DateTime.Now.AddMinutes(-60); });
			run.Do("click " + Grid + "/199/Button_Get GetFood", "wait 0.5");
			Assert.Equal("10,000", run.Label(Collection + "/lableFood"));
			Assert.Equal(10000, OnServer(run, delegate() { return account.Food; }));
		}
	}

	/// <summary>The four upgrades of the resource screen: which button, its caption after, what it costs in what.</summary>
	static void Upgrade(string nick, string panel, string function, string message, string caption, string food, string gold, Func<Account, int> level)
	{
		using (GameRun run = new GameRun())
		{
			// A default account at level 1 of every upgrade, with 5,000 each of gold and food.
			Account account = SignIn(run, nick, delegate(Account a) { });
			run.Do("click GameRoot/SceneMng ShowResourceUp",
				"click " + ResourceUp + "/" + panel + "/UpgradeBtn\" " + function);
			Yes(run, message);
			// The level getter picks which account field to watch. Each upgrade takes it from 1 to
			// 2 once YES is answered.
			Assert.True(Until(run, delegate() { return level(account) == 2; }), run.Output.ToString());
			run.Do("wait 0.2");
			Assert.Equal(caption, run.Label("GameRoot/GameUI/Game/m_ResourceUpPrefab(Clone)/" + panel + "/PanelSlider/Label"));
			Assert.Equal(food, run.Label(Collection + "/lableFood"));
			Assert.Equal(gold, run.Label(Collection + "/lableGold"));
		}
	}

	[Fact]
	public void UpgradesGoldProduction()
	{
		// The message lists the current rate, the next rate and the price: 240 food takes food
		// from 5,000 to 4,760, and the caption then shows 1,500 per minute.
		Upgrade("Up1", "Panel_GoldProduct", "OnGoldProductUp", "1,000 1,500 240", "1197 is not fount in StringDB : 1,500 / Min",
			"4,760", "5,000", delegate(Account a) { return a.EarnGold; });
	}

	[Fact]
	public void UpgradesGoldStorage()
	{
		// Storage goes from 10,000 to 20,000 for 2,000 food, which takes food from 5,000 to 3,000.
		Upgrade("Up2", "Panel_GoldMax", "OnGoldMaxUp", "10,000 20,000 2,000", "1198 is not fount in StringDB : 20,000",
			"3,000", "5,000", delegate(Account a) { return a.MaxGold; });
	}

	[Fact]
	public void UpgradesFoodProduction()
	{
		// The mirror of gold production: the 240 is paid in gold, 5,000 to 4,760.
		Upgrade("Up3", "Panel_FoodProduct", "OnFoodProductUp", "1,000 1,500 240", "1199 is not fount in StringDB : 1,500 / Min",
			"5,000", "4,760", delegate(Account a) { return a.EarnFood; });
	}

	[Fact]
	public void UpgradesFoodStorage()
	{
		// The mirror of gold storage: 2,000 gold is paid, 5,000 to 3,000.
		Upgrade("Up4", "Panel_FoodMax", "OnFoodMaxUp", "10,000 20,000 2,000", "1200 is not fount in StringDB : 20,000",
			"5,000", "3,000", delegate(Account a) { return a.MaxFood; });
	}

	/// <summary>
	/// An upgrade short of its price, and one at the top level, are refused on the spot (C3–C6).
	/// </summary>
	[Fact]
	public void ResourceUpgradesAreRefusedWhenShortOrAtTheTop()
	{
		using (GameRun run = new GameRun())
		{
			// Food 100 is below the 240 that gold production costs. MaxFood 4 puts food storage at
			// its top level, so both clicks are refused.
			Account account = SignIn(run, "Up5", delegate(Account a) { a.Food = 100; a.MaxFood = 4; });
			run.Do("click GameRoot/SceneMng ShowResourceUp",
				"click " + ResourceUp + "/Panel_GoldProduct/UpgradeBtn\" OnGoldProductUp",
				"click " + ResourceUp + "/Panel_FoodMax/UpgradeBtn\" OnFoodMaxUp", "wait 0.5");
			Assert.True(Shows("240"), run.Output.ToString());
			Assert.True(Shows("1202 is not fount in StringDB"), run.Output.ToString());
			// Neither click reaches the Yes/No box, and EarnGold stays at 1 on the server.
			Assert.Null(run.Find(YesNo));
			Assert.Equal(1, OnServer(run, delegate() { return account.EarnGold; }));
		}
	}

	[Fact]
	public void BuysGoldWithCrystals()
	{
		using (GameRun run = new GameRun())
		{
			// MaxGold 3 sets the storage to 40,000. Max fills 30,000 for 3 crystals, so CR goes
			// from 100 to 97 and gold from 5,000 to 35,000.
			Account account = SignIn(run, "Fill1", delegate(Account a) { a.CR = 100; a.MaxGold = 3; });
			const string fill = "\"GameRoot/GameUI/Game/m_ResourceFillPrefab(Clone)";
			run.Do("click GameRoot/SceneMng ShowResourceUp", "click " + ResourceUp + "\" OnGoldFill");
			Assert.Equal("5,000 / 40,000", run.Label("GameRoot/GameUI/Game/m_ResourceFillPrefab(Clone)/Label_Res"));
			run.Do("click " + fill + "/Button_Max\" SetMax", "click " + fill + "/Button_GetRes\" OnGetRes");
			Yes(run, "3");
			Assert.True(Until(run, delegate() { return account.CR == 97; }), run.Output.ToString());
			run.Do("wait 0.2");
			Assert.Equal("35,000", run.Label(Collection + "/lableGold"));
			// The OK box reports the amount added, 30,000.
			Assert.Equal("30,000", run.Label("GameRoot/GameMng/m_MessageBox_OK/Panel/Label_Message"));
		}
	}

	/// <summary>No crystals: the crystal shop is offered; storage full: nothing to buy (C7).</summary>
	[Fact]
	public void ResourcesForCrystalsNeedCrystalsAndRoom()
	{
		using (GameRun run = new GameRun())
		{
			// Each case runs in its own GameRun. With CR 0 the Yes/No box shows the 1191 message,
			// the same one the gear level-up shows when short of crystals.
			SignIn(run, "Fill2", delegate(Account a) { a.CR = 0; });
			run.Do("click GameRoot/SceneMng ShowResourceUp", "click " + ResourceUp + "\" OnFoodFill");
			Assert.Equal("1191 is not fount in StringDB", run.Label(YesNo + "/Label_Message"));
		}
		using (GameRun run = new GameRun())
		{
			// With crystals on hand, the refusal comes as the 1193 text in an OK box instead.
			SignIn(run, "Fill3", delegate(Account a) { a.CR = 10; });
			run.Do("click GameRoot/SceneMng ShowResourceUp", "click " + ResourceUp + "\" OnFoodFill");
			Assert.Equal("1193 is not fount in StringDB", run.Label("GameRoot/GameMng/m_MessageBox_OK/Panel/Label_Message"));
		}
	}
}
