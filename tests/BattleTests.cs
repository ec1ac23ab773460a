// Jobs F1–F13: the battle menu, helpers, invasion targets, attacks, practice, revenge, skills, giving up, battle speed, the result's actions, befriending a helper.
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts its own GameRun in a using block and signs in through SignIn. It then drives
/// the client with the clicks and waits named in run.Do, polls with run.Until, and checks labels,
/// sprites and the server's Account objects, locking run.Server.Lock around some of those reads and
/// writes.
/// </summary>
public class BattleTests
{
	const string Game = "GameRoot/GameUI/Game";
	const string Menu = Game + "/m_VentureSelectPrefab(Clone)";
	const string Helpers = Game + "/m_AttackSupportPrefab(Clone)";
	const string Targets = Game + "/m_AttackSelectPrefab(Clone)";
	const string Revenges = Game + "/m_RevangePrefab(Clone)";
	const string RevengeInfo = Game + "/m_RevangeInfoPrefab(Clone)";
	const string Result = Game + "/TopGUI/PanelResult";
	const string Slot = "GameRoot/Deck/m_Deck/m_DeckSlotPrefab(Clone)";
	/// <summary>
	/// Opens with a quote mark because the path holds spaces; each use closes it after the button's
	/// name and before the handler's name.
	/// </summary>
	const string YesNo = "\"GameRoot/UI Root (2D)/m_MessageBoxYesNoPrefab(Clone)/Panel";
	/// <summary>
	/// Handle under which the signed-in account's Knight is stored in its Heroes table.
	/// </summary>
	const int KnightHandle = 990001;

	/// <summary>
	/// Signs in to an account past the tutorial, at level 10, with a floor above the base and a Knight of heroLevel in its
	/// attack squad. The only other tower open to attack is "Prey": one empty floor, 10000 gold and food.
	/// </summary>
	static Account SignIn(GameRun run, string nick, int heroLevel, Action<Account> setup)
	{
		// The delegate given to LogIn shapes the account; the Account returned is the one whose
		// fields the tests later read as play changes them.
		return run.LogIn(nick, delegate(Account account)
		{
			account.Level = 10;
			GuardFloor floor = new GuardFloor();
			floor.Number = 4;
			account.Floors.Add(floor);
			GameServer.Hero knight = new GameServer.Hero();
			knight.Handle = KnightHandle;
			knight.Id = 60295;
			knight.Skill = 110011;
			knight.ASlot = 0;
			knight.Level = heroLevel;
			account.Heroes[knight.Handle] = knight;
			// Every account present so far except this one gets Peace; Prey is made after this
			// loop, so its Peace is left as NewAccount sets it.
			foreach (Account other in run.Server.Accounts)
				other.Peace = other != account;
			Account prey = run.Server.NewAccount("Prey", "uid-Prey", false);
			prey.Tutorial = NewTutorialMng.m_nEndStep;
			prey.Gold = prey.Food = 10000;
			GuardFloor preyFloor = new GuardFloor();
			preyFloor.Number = 4;
			prey.Floors.Add(preyFloor);
			// The test's own setup runs last, so it can undo any of the above, as the tests do
			// when they clear the floors, lower the level or re-open Player2.
			if (setup != null)
				setup(account);
		});
	}

	static void OpenMenu(GameRun run)
	{
		run.Do("click " + Game + "/TopGUI/GamePanel/PanelCollection/StartButton ShowVentureSelect GameRoot/UIMng");
	}

	static void Until(GameRun run, string path, double seconds)
	{
		// Keeps waiting while the object is missing or inactive; on timeout the failure carries
		// the path and all the run's output.
		Assert.True(run.Until(delegate() { return run.Find(path) != null && run.Find(path).activeInHierarchy; }, seconds), path + "\n" + run.Output);
	}

	/// <summary>The invasion menu, then (with the helper of helperKey, or alone) the target list.</summary>
	static void OpenTargets(GameRun run, int helperKey)
	{
		OpenMenu(run);
		run.Do("click " + Menu + "/Button-Attack OnAttack");
		Until(run, Helpers, 5);
		// A helperKey of 0 means playing alone; any other value names the helper's row, whose Grid
		// child is named after the helper account's key.
		if (helperKey == 0)
			run.Do("click " + Helpers + "/Button_Alone OnAlonePlay");
		else
			run.Do("click " + Helpers + "/PanelRequest/PanelItems/Grid/" + helperKey + "/Button_Select OnSelectSupport " + Helpers + "/PanelRequest/PanelItems/Grid/" + helperKey);
		Until(run, Targets, 5);
	}

	/// <summary>Attacks the first target and waits until the squad is deployed on its tower.</summary>
	static void Attack(GameRun run, int helperKey)
	{
		OpenTargets(run, helperKey);
		// Grid row 0 is the first target, which under SignIn's setup is Prey.
		run.Do("click " + Targets + "/PanelCategory/PanelItems/Grid/0 AttackSelect",
			"click " + Targets + "/Button-Attack OnAttack");
		Until(run, Slot, 20);
	}

	static void GiveUp(GameRun run)
	{
		GiveUp(run, "m_PVPButton");
	}

	/// <summary>Gives up the battle and waits for the result's buttons of its kind.</summary>
	static void GiveUp(GameRun run, string buttons)
	{
		Until(run, "GameRoot/SceneMng/m_GiveUpButton", 10);
		run.Do("click GameRoot/SceneMng/m_GiveUpButton GiveUpMessageBox GameRoot/UIMng", "wait 0.5");
		// The half-second wait lets the confirmation box show text 1266 before this check and the
		// YES click.
		Assert.True(Shown(StringMng.GetInstance().Get(1266)), run.Output.ToString());
		run.Do("click " + YesNo + "/Button_YES\" OnYes");
		Until(run, Result + "/" + buttons, 20);
	}

	static bool Shown(string text)
	{
		// True if any UILabel found has exactly this text, wherever it sits in the hierarchy.
		return UnityEngine.Object.FindObjectsOfType(typeof(UILabel)).Cast<UILabel>().Any(delegate(UILabel l) { return l.text == text; });
	}

	static string Sprite(GameRun run, string path)
	{
		return run.Find(path).GetComponent<UISprite>().spriteName;
	}

	static IMover BaseTree()
	{
		return CBaseTree.g_BaseTree.GetComponent<IMover>();
	}

	[Fact]
	public void StartOpensTheBattleMenu()
	{
		using (GameRun run = new GameRun())
		{
			SignIn(run, "Menu1", 1, null);
			OpenMenu(run);
			Until(run, Menu, 5);
			Assert.Equal(StringMng.GetInstance().Get(1014), run.Label(Menu + "/Button-Venture"));
			Assert.Equal(StringMng.GetInstance().Get(1654), run.Label(Menu + "/Button-EndlessVenture"));
			Assert.Equal(StringMng.GetInstance().Get(1054), run.Label(Menu + "/Button-Attack"));
			Assert.Equal(StringMng.GetInstance().Get(1055), run.Label(Menu + "/Button-Revange"));
		}
	}

	[Fact]
	public void HelperIsPickedForTheInvasion()
	{
		using (GameRun run = new GameRun())
		{
			SignIn(run, "Helped1", 1, null);
			// Player1 is an account the server holds before SignIn; its Grid row is named after
			// its key.
			Account helper = run.Server.FindAccount("Player1");
			string row = Helpers + "/PanelRequest/PanelItems/Grid/" + helper.Key;
			OpenMenu(run);
			run.Do("click " + Menu + "/Button-Attack OnAttack");
			Until(run, row, 5);
			Assert.Equal("Player1", run.Label(row + "/Label_Name"));
			Assert.Equal(StringMng.GetInstance().Get(1042, helper.Level.ToString()), run.Label(row + "/Label_Level"));
			Assert.Equal(HeroMng.GetInstance().GetHeroImage(helper.Heroes[helper.MainHero].Id), Sprite(run, row + "/Button_Info/Sprite_Hero"));
			run.Do("click " + row + "/Button_Select OnSelectSupport " + row);
			Until(run, Targets, 5);
			// Picking the row makes the helper's main hero the client's friend hero.
			Assert.Equal(helper.MainHero, HeroMng.GetInstance().GetFriendHero().iHandle);
		}
	}

	[Fact]
	public void SearchListsTargetsForGoldAndFood()
	{
		using (GameRun run = new GameRun())
		{
			Account account = SignIn(run, "Search1", 1, null);
			int gold = account.Gold;
			OpenTargets(run, 0);
			Assert.Equal("Prey", run.Label(Targets + "/PanelCategory/PanelItems/Grid/0/Label_Name"));
			// Prey holds 10000 gold and the row offers 1,000 of it, the amount the attack test
			// moves from Prey to the raider.
			Assert.Equal("1,000", run.Label(Targets + "/PanelCategory/PanelItems/Grid/0/Label_Gold"));
			run.Do("click " + Targets + "/Button-Find OnFind", "wait 1");
			// Two searches are charged: the one that filled the list when OpenTargets played
			// alone, and the Find click.
			Assert.Equal(gold - 2 * Server.FIND_GOLD, account.Gold);
			Assert.Equal(account.Gold.ToString("N0"), run.Label("GameRoot/CollectionMng/lableGold"));
			// Prey is still the only target open, so Find lists it again.
			Assert.Equal("Prey", run.Label(Targets + "/PanelCategory/PanelItems/Grid/0/Label_Name"));
		}
	}

	[Fact]
	public void AttackWinsTheLootAndGoesHome()
	{
		using (GameRun run = new GameRun())
		{
			Account account = SignIn(run, "Raider1", 30, null);
			Account prey = run.Server.FindAccount("Prey");
			Attack(run, 0);
			// Gold is read after Attack, so the search fee is already taken and the check below
			// sees only the loot.
			int gold = account.Gold;
			Assert.True(run.Until(delegate() { return run.Find(Result + "/m_MarkSprite").activeInHierarchy && Sprite(run, Result + "/m_MarkSprite") == "win"; }, 90), run.Output.ToString());
			Until(run, Result + "/m_PVPButton", 20);
			Assert.Equal("1,000", run.Label(Result + "/m_GoldLabel"));
			lock (run.Server.Lock)
			{
				Assert.Equal(1, account.AttackWins);
				// Worked through: the raider gains exactly 1000 and Prey's 10000 falls to 9000;
				// Prey's single Revenge entry marks the attack a success.
				Assert.Equal(gold + 1000, account.Gold);
				Assert.Equal(9000, prey.Gold);
				Assert.True(prey.Revenges.Single().Succ);
			}
			run.Do("click " + Result + "/m_PVPButton/Button_Close Close " + Result);
			// Closing the result has to bring the game type back to NORMAL and show the game panel
			// again.
			Assert.True(run.Until(delegate() { return GameMng.GAME_TYPE == GAMETYPE.GameType.NORMAL && run.Find(Game + "/TopGUI/GamePanel").activeInHierarchy; }, 20), run.Output.ToString());
			Assert.Equal(account.Gold.ToString("N0"), run.Label("GameRoot/CollectionMng/lableGold"));
		}
	}

	[Fact]
	public void PracticeAttackOnOwnTowerCostsTenCrystals()
	{
		using (GameRun run = new GameRun())
		{
			Account account = SignIn(run, "Self1", 1, delegate(Account a) { a.CR = 15; });
			OpenTargets(run, 0);
			run.Do("click " + Targets + "/SelfAttack SelfAttack " + Targets);
			Assert.True(Shown(StringMng.GetInstance().Get(1950, "10")), run.Output.ToString());
			run.Do("click " + YesNo + "/Button_YES\" OnYes");
			Until(run, Slot, 20);
			// 15 crystals less the 10 the prompt named leaves 5, on the server account and in
			// CollectionMng alike.
			Assert.Equal(5, account.CR);
			Assert.Equal(5, CollectionMng.GetInstance().GetCP());
			Assert.Equal(GAMETYPE.GameType.ATTACK, GameMng.GAME_TYPE);
			// The battle is on the account's own tower: its added floor plus the base floors.
			Assert.Equal(account.Floors.Count + Floor.BASE_FLOOR_COUNT, Floor.instances.Count);
		}
	}

	[Fact]
	public void ClosingTheTargetListEndsTheSearch()
	{
		using (GameRun run = new GameRun())
		{
			SignIn(run, "Close1", 1, null);
			OpenTargets(run, 0);
			run.Do("click " + Targets + "/Button-Close OnClosePanel", "wait 0.5");
			Assert.False(run.Find(Targets).activeInHierarchy);
			// Closing the list has to put CS_ATTACK_END into the run's output.
			Assert.Contains("game <- CS_ATTACK_END", run.Output.ToString());
		}
	}

	[Fact]
	public void RevengeOnTheAttacker()
	{
		using (GameRun run = new GameRun())
		{
			Revenge revenge = new Revenge();
			Account account = SignIn(run, "Avenger1", 1, delegate(Account a)
			{
				Account attacker = run.Server.FindAccount("Player2");
				// SignIn's loop has already set Peace on Player2, so the setup lifts it to keep
				// the attacker open to revenge.
				attacker.Peace = false;
				revenge.RKey = 5001;
				revenge.Attacker = attacker.Key;
				// Entry 5001 is dated two hours back; its key names the Grid row below.
				revenge.Time = DateTime.Now.AddHours(-2).Ticks;
				revenge.Gold = 300;
				revenge.Food = 200;
				revenge.RP = 5;
				revenge.Succ = true;
				a.Revenges.Add(revenge);
			});
			OpenMenu(run);
			run.Do("click " + Menu + "/Button-Revange OnRevange");
			Until(run, Helpers, 5);
			run.Do("click " + Helpers + "/Button_Alone OnAlonePlay");
			string row = Revenges + "/PanelCategory/PanelItems/Grid/5001";
			Until(run, row, 5);
			Assert.Equal("Player2", run.Label(row + "/Label_Name"));
			Assert.Equal("-300", run.Label(row + "/Label_Gold"));
			run.Do("click " + row + "/Button_Revange OnRevange " + row);
			Until(run, RevengeInfo, 5);
			run.Do("wait 0.5");
			Assert.Equal("Player2", run.Label(RevengeInfo + "/Label-Name"));
			run.Do("click " + RevengeInfo + "/Button-Attack OnAttack");
			Until(run, Slot, 20);
			// The battle is fought on Player2's tower: its floors plus the base floors.
			Assert.Equal(run.Server.FindAccount("Player2").Floors.Count + Floor.BASE_FLOOR_COUNT, Floor.instances.Count);
			GiveUp(run);
			// The test holds the entry it added, so Done set on it during play is read directly;
			// giving up still counts one attack.
			Assert.True(revenge.Done);
			Assert.Equal(1, account.AttackTotal);
		}
	}

	[Fact]
	public void SkillAndRecallInBattle()
	{
		using (GameRun run = new GameRun())
		{
			SignIn(run, "Skill1", 30, null);
			Attack(run, 0);
			// Waits for the first damage to the base tree, so the hp taken next is mid-battle.
			Assert.True(run.Until(delegate() { return BaseTree().GetHP() < BaseTree().GetMaxHP(); }, 30), run.Output.ToString());
			float hp = BaseTree().GetHP();
			run.Do("click " + Slot + "/SkillButton UseSkill");
			// The skill must take at least 50 more HP within 3 seconds, then leave its button
			// disabled with the cooldown text shown.
			Assert.True(run.Until(delegate() { return BaseTree().GetHP() <= hp - 50; }, 3), run.Output.ToString());
			Assert.False(run.Find(Slot + "/SkillButton").GetComponent<UIButton>().isEnabled);
			Assert.True(run.Find(Slot + "/TimeText").activeInHierarchy);
			// The Knight's mover is reached through the slot's hero button and its hero
			// GameObject.
			IMover knight = run.Find(Slot + "/HeroButton").GetComponent<DeckHeroImageButton>().GetHeroGO().GetComponent<IMover>();
			float x = knight.transform.position.x;
			run.Do("click " + Slot + "/HeroButton OnBackStep");
			// OnBackStep must stop the Knight attacking and move it along x at once, with no wait
			// in between.
			Assert.False(knight.IsAttack());
			Assert.NotEqual(x, knight.transform.position.x);
		}
	}

	[Fact]
	public void GivingUpLosesTheAttack()
	{
		using (GameRun run = new GameRun())
		{
			Account account = SignIn(run, "Quit1", 1, null);
			Attack(run, 0);
			GiveUp(run);
			Assert.Equal("fail", Sprite(run, Result + "/m_MarkSprite"));
			// Giving up counts an attack but no win, and Prey's revenge entry marks the attack as
			// failed.
			Assert.Equal(1, account.AttackTotal);
			Assert.Equal(0, account.AttackWins);
			lock (run.Server.Lock)
				Assert.False(run.Server.FindAccount("Prey").Revenges.Single().Succ);
		}
	}

	[Fact]
	public void BattleSpeedCycles()
	{
		using (GameRun run = new GameRun())
		{
			SignIn(run, "Speed1", 1, null);
			Attack(run, 0);
			Until(run, Game + "/TopGUI/FrequenceButton", 10);
			// Two clicks reach the 3x sprite; that speed runs the game at a timeScale of 1.6 while
			// the preference stores 3.
			run.Do("click " + Game + "/TopGUI/FrequenceButton NextFrequenceTime", "click " + Game + "/TopGUI/FrequenceButton NextFrequenceTime");
			Assert.Equal("Frequence3x", Sprite(run, Game + "/TopGUI/FrequenceButton/Background"));
			Assert.Equal(1.6f, Time.timeScale);
			Assert.Equal(3f, PlayerPrefs.GetFloat("TOO_FREQUENCETIME"));
			// Two more clicks bring back the 1x sprite and a timeScale of 1.
			run.Do("click " + Game + "/TopGUI/FrequenceButton NextFrequenceTime", "click " + Game + "/TopGUI/FrequenceButton NextFrequenceTime");
			Assert.Equal("Frequence1x", Sprite(run, Game + "/TopGUI/FrequenceButton/Background"));
			Assert.Equal(1f, Time.timeScale);
		}
	}

	[Fact]
	public void ResultOffersAnotherInvasion()
	{
		using (GameRun run = new GameRun())
		{
			SignIn(run, "Again1", 1, null);
			Attack(run, 0);
			GiveUp(run);
			// Select on the PVP result leaves the battle for NORMAL play and opens the helper list
			// again, titled with text 1355.
			run.Do("click " + Result + "/m_PVPButton/Button_Select OnPVPSelect " + Result);
			Until(run, Helpers, 30);
			Assert.Equal(GAMETYPE.GameType.NORMAL, GameMng.GAME_TYPE);
			Assert.Equal(StringMng.GetInstance().Get(1355), run.Label(Helpers + "/Label_Title"));
		}
	}

	[Fact]
	public void HelperIsAskedToBeAFriendAfterTheInvasion()
	{
		using (GameRun run = new GameRun())
		{
			Account account = SignIn(run, "Friend1", 1, null);
			Account helper = run.Server.FindAccount("Player1");
			// The attack is made with Player1 as helper, so the result can offer to befriend it.
			Attack(run, helper.Key);
			GiveUp(run);
			run.Do("click " + Result + "/m_PVPButton/Button_Close Close " + Result);
			string ask = StringMng.GetInstance().Get(1866, "Player1");
			Assert.True(run.Until(delegate() { return Shown(ask); }, 30), run.Output.ToString());
			// Output length before the YES click, so the exception check below looks only at what
			// came after it.
			int before = run.Output.ToString().Length;
			run.Do("click " + YesNo + "/Button_YES\" OnYes", "wait 1");
			Assert.True(run.Output.ToString().Contains("game -> SC_MAKEFRIEND"), run.Output.ToString());
			Assert.DoesNotContain("Exception", run.Output.ToString().Substring(before));
			lock (run.Server.Lock)
			{
				// The request shows on both sides: the helper's key in the account's Requests and
				// a FriendMail from the account among the helper's mails.
				Assert.Contains(helper.Key, account.Requests);
				Assert.Contains(account.Key, helper.Mails.Select(delegate(FriendMail m) { return m.From; }));
			}
		}
	}

	/// <summary>
	/// The battle menu's checks (F1, F2): a tower of base floors only, a level under 7, too little stamina for the squad.
	/// </summary>
	[Fact]
	public void BattleMenuRefusesWhatTheAccountLacks()
	{
		using (GameRun run = new GameRun())
		{
			// Clearing the floors also drops the one SignIn added, leaving base floors only; the
			// menu then never opens and an OK box shows text 1821.
			SignIn(run, "Bare1", 1, delegate(Account a) { a.Floors.Clear(); });
			OpenMenu(run);
			run.Do("wait 0.5");
			Assert.Null(run.Find(Menu));
			Assert.Equal(StringMng.GetInstance().Get(1821), run.Label("GameRoot/GameMng/m_MessageBox_OK/Panel/Label_Message"));
		}
		using (GameRun run = new GameRun())
		{
			// Level 5 is under the 7 the summary names, so Attack shows text 1060 and no helper
			// list.
			SignIn(run, "Young1", 1, delegate(Account a) { a.Level = 5; });
			OpenMenu(run);
			run.Do("click " + Menu + "/Button-Attack OnAttack", "wait 0.5");
			Assert.True(Shown(StringMng.GetInstance().Get(1060)), run.Output.ToString());
			Assert.Null(run.Find(Helpers));
		}
		using (GameRun run = new GameRun())
		{
			// Two stamina is too little for the squad, so Attack shows text 1963 and no helper
			// list.
			SignIn(run, "Tired1", 1, delegate(Account a) { a.Stamina = 2; });
			OpenMenu(run);
			run.Do("click " + Menu + "/Button-Attack OnAttack", "wait 0.5");
			Assert.True(Shown(StringMng.GetInstance().Get(1963)), run.Output.ToString());
			Assert.Null(run.Find(Helpers));
		}
	}

	/// <summary>
	/// The server's refusals: a search without the gold for it (NOMONEY), an attack on a tower shielded since the search
	/// (SC_CANT_ATTACK), revenge on a shielded attacker (SHIELD).
	/// </summary>
	[Fact]
	public void ServerRefusesSearchAttackAndRevenge()
	{
		using (GameRun run = new GameRun())
		{
			Account account = SignIn(run, "Poor1", 1, delegate(Account a)
			{
				// With 500 gold the search is refused: playing alone shows text 1260, no target
				// list opens and the gold stays at 500.
				a.Gold = 500;
				Account attacker = run.Server.FindAccount("Player3");
				// Player3 is shielded for an hour and entry 5002 makes it a revenge target, for
				// the last refusal.
				attacker.ShieldEnd = DateTime.Now.AddHours(1);
				Revenge revenge = new Revenge();
				revenge.RKey = 5002;
				revenge.Attacker = attacker.Key;
				revenge.Time = DateTime.Now.Ticks;
				a.Revenges.Add(revenge);
			});
			OpenMenu(run);
			run.Do("click " + Menu + "/Button-Attack OnAttack");
			Until(run, Helpers, 5);
			run.Do("click " + Helpers + "/Button_Alone OnAlonePlay", "wait 1");
			Assert.Equal(StringMng.GetInstance().Get(1260, "1000", "1000"), run.Label("GameRoot/GameMng/m_MessageBox_OK/Panel/Label_Message"));
			Assert.Null(run.Find(Targets));
			Assert.Equal(500, account.Gold);
			// Raised under the lock to 5000, enough for the search OpenTargets makes next.
			lock (run.Server.Lock)
				account.Gold = 5000;
			OpenTargets(run, 0);
			// The shield is set after the list is shown, so Prey is still listed and only the
			// attack click is refused: text 1335, the game stays NORMAL and stamina is 30.
			lock (run.Server.Lock)
				run.Server.FindAccount("Prey").ShieldEnd = DateTime.Now.AddHours(1);
			run.Do("click " + Targets + "/PanelCategory/PanelItems/Grid/0 AttackSelect", "click " + Targets + "/Button-Attack OnAttack", "wait 1");
			Assert.Equal(StringMng.GetInstance().Get(1335), run.Label("GameRoot/GameMng/m_MessageBox_OK/Panel/Label_Message"));
			Assert.Equal(GAMETYPE.GameType.NORMAL, GameMng.GAME_TYPE);
			Assert.Equal(30, account.Stamina);
			run.Do("click " + Targets + "/Button-Close OnClosePanel");
			OpenMenu(run);
			run.Do("click " + Menu + "/Button-Revange OnRevange");
			Until(run, Helpers, 5);
			run.Do("click " + Helpers + "/Button_Alone OnAlonePlay");
			string row = Revenges + "/PanelCategory/PanelItems/Grid/5002";
			Until(run, row, 5);
			// Revenge on the shielded Player3 is refused with text 1628, and the revenge info
			// panel never opens.
			run.Do("click " + row + "/Button_Revange OnRevange " + row, "wait 1");
			Assert.Equal(StringMng.GetInstance().Get(1628), run.Label("GameRoot/GameMng/m_MessageBox_OK/Panel/Label_Message"));
			Assert.Null(run.Find(RevengeInfo));
		}
	}

	/// <summary>
	/// The result of a venture (F11): retried, it starts again and costs its acting power; without the power for it, the
	/// retry offers the item shop.
	/// </summary>
	[Fact]
	public void VentureResultRetriesWhileActingPowerLasts()
	{
		using (GameRun run = new GameRun())
		{
			Account account = SignIn(run, "Retry1", 1, delegate(Account a) { a.AP = 10; });
			string grid = Game + "/m_panelVenturePrefab(Clone)/PanelCategory/PanelItems/Grid";
			string info = Game + "/m_VentureInfoPrefab(Clone)";
			OpenMenu(run);
			run.Do("click " + Menu + "/Button-Venture OnVenture");
			Until(run, grid + "/1", 5);
			run.Do("click " + grid + "/1 OnQuestInfo " + grid + "/1");
			Until(run, info, 5);
			run.Do("click " + info + "/Button-OK OnStart " + info);
			GiveUp(run, "m_VentureButton");
			run.Do("click " + Result + "/m_VentureButton/Button_Retry OnRetryVenture " + Result);
			// The first retry must both hide the result's buttons and bring acting power down to 0
			// before the wait ends.
			Assert.True(run.Until(delegate() { return !run.Find(Result + "/m_VentureButton").activeInHierarchy && account.AP == 0; }, 10), run.Output.ToString());
			GiveUp(run, "m_VentureButton");
			run.Do("click " + Result + "/m_VentureButton/Button_Retry OnRetryVenture " + Result);
			// With no acting power left, the second retry shows text 1017 instead of starting, and
			// AP stays at 0.
			Assert.True(run.Until(delegate() { return Shown(StringMng.GetInstance().Get(1017)); }, 10), run.Output.ToString());
			Assert.Equal(0, account.AP);
		}
	}

	/// <summary>
	/// A helper used within the hour (F2): its row counts down and can't be picked, its hero can still be looked at, and a
	/// reset item frees it on the server.
	/// </summary>
	[Fact]
	public void HelperOnCooldownIsFreedByTheResetItem()
	{
		using (GameRun run = new GameRun())
		{
			Account helper = null;
			Account account = SignIn(run, "Cool1", 1, delegate(Account a)
			{
				helper = run.Server.FindAccount("Player2");
				// The helper was used a minute ago, and one of item 50029 is given for the reset.
				a.HelperUsed[helper.Key] = DateTime.Now.AddMinutes(-1);
				a.Items[50029] = 1;
			});
			string row = Helpers + "/PanelRequest/PanelItems/Grid/" + helper.Key;
			OpenMenu(run);
			run.Do("click " + Menu + "/Button-Attack OnAttack");
			Until(run, row, 5);
			run.Do("wait 1.2");
			// Worked through: used 1 minute ago with an hour to wait, about 59:00 remains, and
			// after the 1.2-second wait the label reads 00:58 and some seconds.
			Assert.StartsWith("00:58:", run.Label(row + "/Label_Time"));
			Assert.False(run.Find(row + "/Button_Select").GetComponent<UIButton>().isEnabled);
			run.Do("click " + row + "/Button_Select OnSelectSupport " + row, "wait 0.5");
			Assert.Null(run.Find(Targets));
			run.Do("click " + row + "/Button_Info OnHeroInfo " + row, "wait 0.5");
			// The info panel still opens, showing the skill name of the helper's main hero.
			Assert.Equal(SkillTable.GetInstance().GetData(helper.Heroes[helper.MainHero].Skill).m_strName, run.Label(Helpers + "/PanelInfo/HeroBaseInfo/Label_SkillName"));
			run.Do("click " + row + "/Button_Item OnSelectTimeReset " + row, "wait 0.5");
			// The reset item zeroes the countdown and enables Select again; the server drops the
			// helper's entry and uses up the item.
			Assert.Equal("00:00:00", run.Label(row + "/Label_Time"));
			Assert.True(run.Find(row + "/Button_Select").GetComponent<UIButton>().isEnabled);
			lock (run.Server.Lock)
			{
				Assert.False(account.HelperUsed.ContainsKey(helper.Key));
				Assert.Equal(0, account.ItemCount(50029));
			}
		}
	}
}
