// Jobs G1–G9: the venture list, a venture's details, playing it, mid-rewards, bonus cards, the endless tower, the rankings, the unlocks after a level-up.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test opens its own GameRun inside a using block, signs in under a fresh nick and drives the
/// game by naming a GameObject path plus the handler a click calls. It checks labels, sprites and
/// the server's copy of the account, and it reads account fields only while holding
/// run.Server.Lock.
/// </summary>
public class VentureTests
{
	const string Game = "GameRoot/GameUI/Game";
	/// <summary>
	/// Unity names an instantiated prefab after the prefab with "(Clone)" appended, so these paths
	/// exist only while that panel is instantiated.
	/// </summary>
	const string Select = Game + "/m_VentureSelectPrefab(Clone)";
	const string Grid = Game + "/m_panelVenturePrefab(Clone)/PanelCategory/PanelItems/Grid";
	const string Info = Game + "/m_VentureInfoPrefab(Clone)";
	const string Result = Game + "/TopGUI/PanelResult";
	const string Cards = Game + "/m_AddRewardPrefab(Clone)";
	/// <summary>
	/// YesNo and MessageBox sit under other roots than Game, so they are spelled out in full rather
	/// than built from Game.
	/// </summary>
	const string YesNo = "GameRoot/UI Root (2D)/m_MessageBoxYesNoPrefab(Clone)/Panel";
	const string MessageBox = "GameRoot/GameMng/m_MessageBox_OK/Panel/Label_Message";

	/// <summary>
	/// Signs in to an account past the tutorial with one floor built above the base floors (the battle menu opens
	/// only then), shaped further by setup. The speed button was left at its fastest (4x: battles run twice as fast).
	/// </summary>
	static GameServer.Account LogIn(GameRun run, string nick, Action<GameServer.Account> setup)
	{
		PlayerPrefs.SetFloat("TOO_FREQUENCETIME", 4);
		// The floor is added before setup runs, so a test's setup sees it and can still change the
		// account after it.
		return run.LogIn(nick, delegate(GameServer.Account account)
		{
			GameServer.GuardFloor floor = new GameServer.GuardFloor();
			// Floor number 4 puts this floor above the base floors, which is what lets the battle
			// menu open.
			floor.Number = 4;
			account.Floors.Add(floor);
			// Null setup is allowed and leaves the account with just the added floor.
			if (setup != null)
				setup(account);
		});
	}

	static void Click(GameRun run, string path, string function, string target)
	{
		// Paths are quoted because several contain spaces, such as "UI Root (2D)". A null target
		// drops the third argument, giving e.g. click "X" OnVenture.
		run.Do("click \"" + path + "\" " + function + (target == null ? "" : " \"" + target + "\""));
	}

	static bool Shown(GameRun run, string path)
	{
		GameObject go = run.Find(path);
		// Find can return null for a path that doesn't exist. activeInHierarchy is also false when
		// any parent is inactive, so a hidden panel's children don't count as shown.
		return go != null && go.activeInHierarchy;
	}

	static void WaitFor(GameRun run, string path, double seconds)
	{
		// The failure message carries the path and the run's output, so a timeout shows which
		// object never appeared and what the game logged.
		Assert.True(run.Until(delegate() { return Shown(run, path); }, seconds), path + "\n" + run.Output);
	}

	static string Sprite(GameRun run, string path)
	{
		// Assumes the object exists and has a UISprite; a path that isn't found makes Find return
		// null and this line throws.
		return run.Find(path).GetComponent<UISprite>().spriteName;
	}

	/// <summary>
	/// The battle button, then the venture button: the current chapter's stages.
	/// </summary>
	static void OpenVentureList(GameRun run)
	{
		Click(run, Game + "/TopGUI/GamePanel/PanelCollection/StartButton", "ShowVentureSelect", "GameRoot/UIMng");
		// The venture button belongs to the select panel, so it can only be clicked once that
		// panel is shown.
		WaitFor(run, Select, 2);
		Click(run, Select + "/Button-Venture", "OnVenture", null);
		// Row "1" is the first stage; the list counts as loaded once it is visible.
		WaitFor(run, Grid + "/1", 5);
	}

	static void OpenStage(GameRun run, int stage)
	{
		// Rows are named by their stage number, and the row itself is passed as the target that
		// receives OnQuestInfo.
		Click(run, Grid + "/" + stage, "OnQuestInfo", Grid + "/" + stage);
		WaitFor(run, Info, 2);
	}

	/// <summary>
	/// Starts the stage and wins it: the test stands in for the defenders, whose fight depends on the tower's
	/// layout and the models' animations (prefab and asset data this start only sketches).
	/// </summary>
	static void WinStage(GameRun run, int stage)
	{
		OpenVentureList(run);
		OpenStage(run, stage);
		Click(run, Info + "/Button-OK", "OnStart", Info);
		// The venture button on the result panel appears only once the battle has ended, which is
		// the stop condition.
		Defend(run, delegate() { return Shown(run, Result + "/m_VentureButton"); }, 30);
	}

	/// <summary>
	/// Frames run until done holds; meanwhile each monster dies as soon as it enters the tower.
	/// </summary>
	static void Defend(GameRun run, Func<bool> done, double seconds)
	{
		// The predicate given to Until does double duty: every time it is evaluated it kills the
		// monsters, then reports whether done holds.
		Assert.True(run.Until(delegate()
		{
			foreach (GameObject monster in ObjectMng.GetInstance().GetMonsterList())
			{
				// Null, inactive and already dead monsters are skipped, so DoDie reaches each
				// monster only while it is alive.
				if (monster != null && monster.activeSelf && !monster.GetComponent<IMover>().IsDeath())
					monster.SendMessage("DoDie");
			}
			// done is checked after that pass's kills, so a wave emptied in this pass can already
			// satisfy it.
			return done();
		}, seconds), run.Output.ToString());
	}

	static List<string> RowNames(GameRun run, string grid)
	{
		List<string> names = new List<string>();
		// Only direct children of the grid are visited, in hierarchy order; inactive rows and rows
		// without Label_Name are left out.
		foreach (Transform row in run.Find(grid).transform)
		{
			Transform name = row.Find("Label_Name");
			if (row.gameObject.activeSelf && name != null)
				names.Add(name.GetComponent<UILabel>().text);
		}
		return names;
	}

	static List<string> BoxesNone(GameRun run)
	{
		List<string> texts = new List<string>();
		// Several "none" boxes can be open at once as siblings under the 2D root, so all their
		// texts are collected and tests look for one among them.
		foreach (Transform box in run.Find("GameRoot/UI Root (2D)").transform)
		{
			if (box.name == "m_MessageBoxNone(Clone)")
				texts.Add(box.Find("Label").GetComponent<UILabel>().text);
		}
		return texts;
	}

	[Fact]
	public void VentureListShowsTheChapterStagesWithTheirClearMarks()
	{
		using (GameRun run = new GameRun())
		{
			// Value 0 is what a normal-mode win records (see the stage win test), so stage 1 shows
			// exactly one lit clear mark.
			LogIn(run, "Ven1", delegate(GameServer.Account a) { a.Cleared[1] = 0; });
			OpenVentureList(run);
			Assert.Equal("Forest Road", run.Label(Grid + "/1/Label-NAME"));
			Assert.Equal(UiString.VenturClear_1, Sprite(run, Grid + "/1/Sprite_Clear0"));
			Assert.Equal(UiString.VenturClear_0, Sprite(run, Grid + "/1/Sprite_Clear1"));
			Assert.Equal("Goblin Camp", run.Label(Grid + "/2/Label-NAME"));
			Assert.True(Shown(run, Grid + "/2/Sprite_Lock"));
		}
	}

	[Fact]
	public void VentureDetailsShowTheRewardsOfTheChosenMode()
	{
		using (GameRun run = new GameRun())
		{
			LogIn(run, "Ven2", null);
			OpenVentureList(run);
			OpenStage(run, 1);
			Assert.Equal("Forest Road", run.Label(Info + "/Label_Name"));
			Assert.Equal("100", run.Label(Info + "/Panel_Get/Label_Gold"));
			// Switching to hard mode doubles the gold shown, from 100 to 200, and the exp shown
			// for hard is 40.
			Click(run, Info + "/Panel_Mode/Button_H", "OnSelectHard", Info);
			Assert.Equal("200", run.Label(Info + "/Panel_Get/Label_Gold"));
			Assert.Equal("40", run.Label(Info + "/Panel_Get/Label_Exp"));
			Assert.True(Shown(run, Info + "/Panel_Mode/Button_H/Selected"));
			Assert.False(Shown(run, Info + "/Panel_Mode/Button_N/Selected"));
		}
	}

	[Fact]
	public void VentureIsPlayedToItsResult()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = LogIn(run, "Ven3", null);
			WinStage(run, 1);
			Assert.Equal("win", Sprite(run, Result + "/m_MarkSprite"));
			// The exp label is polled because it settles over time; a normal win of stage 1 gives
			// 20 exp, half the hard value.
			Assert.True(run.Until(delegate() { return run.Label(Result + "/m_ExpLabel") == "20"; }, 10));
			Assert.Equal("100", run.Label(Result + "/m_GoldLabel"));
			lock (run.Server.Lock)
			{
				// The account starts at 30 AP (see the harder-modes test), so the stage costs 5:
				// 30 - 5 = 25.
				Assert.Equal(25, account.AP);
				Assert.Equal(0, account.Cleared[1]);
			}
		}
	}

	[Fact]
	public void MidRewardBoxGivesItsItemOnceItsStagesAreClearedInExtreme()
	{
		using (GameRun run = new GameRun())
		{
			// Stages 1 and 2 both cleared with value 2 (Extreme) fulfil the condition of
			// mid-reward box 10002.
			GameServer.Account account = LogIn(run, "Ven4", delegate(GameServer.Account a) { a.Cleared[1] = 2; a.Cleared[2] = 2; });
			OpenVentureList(run);
			Click(run, Grid + "/10002/Button", "OnReward", Grid + "/10002");
			// Once claimed, the row's label switches to string 1272 and its button hides, so the
			// box can't be claimed twice.
			Assert.True(run.Until(delegate() { return run.Label(Grid + "/10002/Label_Reward") == StringMng.GetInstance().Get(1272); }, 5));
			Assert.False(Shown(run, Grid + "/10002/Button"));
			Assert.Equal(StringMng.GetInstance().Get(1270, new string[]{ "Hammer" }), run.Label(YesNo + "/Label_Message"));
			lock (run.Server.Lock)
				Assert.Equal(1, account.ItemCount(50028));
		}
	}

	[Fact]
	public void BonusCardPickedAfterAWinIsCredited()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = LogIn(run, "Ven5", null);
			WinStage(run, 1);
			WaitFor(run, Cards + "/Panel_Item/ItemEmpty_1", 10);
			// The card names are in the same order as the totals held() returns (gold, food, exp),
			// so one index serves both arrays.
			string[] cards = { "Reward_Gold", "Reward_Food", "Reward_Exp" };
			Func<int[]> held = delegate() { lock (run.Server.Lock) return new int[] { account.Gold, account.Food, account.Exp }; };
			// Totals are taken before the pick, so only the card's own count should separate them
			// from the final state.
			int[] expected = held();
			Click(run, Cards + "/Panel_Item/ItemEmpty_1", "OnSelect1", null);
			// the picked card is revealed first: what it shows is credited, and nothing else
			int shown = -1;
			Assert.True(run.Until(delegate() { shown = Array.FindIndex(cards, delegate(string card) { return Shown(run, Cards + "/" + card); }); return shown >= 0; }, 5));
			expected[shown] += int.Parse(run.Label(Cards + "/" + cards[shown] + "/Label_Count"));
			// Comparing all three totals checks that the revealed card is credited and that the
			// other two stay unchanged.
			Assert.True(run.Until(delegate() { return held().SequenceEqual(expected); }, 5), cards[shown]);
		}
	}

	[Fact]
	public void EndlessTowerRecordsTheRoundsSurvived()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = LogIn(run, "Ven6", null);
			Click(run, Game + "/TopGUI/GamePanel/PanelCollection/StartButton", "ShowVentureSelect", "GameRoot/UIMng");
			Click(run, Select + "/Button-EndlessVenture", "OnEndlessVenture", null);
			// The confirmation names 10, the cost of an endless run: AP falls from 30 to 20 below.
			Assert.Equal(StringMng.GetInstance().Get(1660, new string[]{ "10" }), run.Label(YesNo + "/Label_Message"));
			Click(run, YesNo + "/Button_YES", "OnYes", null);
			WaitFor(run, Game + "/m_CurWavePrefab(Clone)", 10);
			// Defending until the label reads "Wave 2" means exactly one round was survived before
			// the base falls.
			Defend(run, delegate() { return run.Label(Game + "/m_CurWavePrefab(Clone)/Label") == "Wave 2"; }, 25);
			// then the base tree falls
			CBaseTree.g_BaseTree.SendMessage("DoDie");
			WaitFor(run, Result + "/m_EndlessButton", 20);
			Assert.True(Shown(run, Result + "/m_NewRecordPanel"));
			// one round survived (100) and its four monsters (10 each)
			Assert.Equal("140", run.Label(Result + "/m_NewRecordScore"));
			lock (run.Server.Lock)
			{
				// The record stores the one survived round.
				Assert.Equal(1, account.EndlessWave);
				Assert.Equal(20, account.AP);
			}
		}
	}

	[Fact]
	public void AttackRankingListsThePlayersByRankPoints()
	{
		using (GameRun run = new GameRun())
		{
			// 1000 RP ranks this account above the server's other players, so it heads the list.
			LogIn(run, "Ven7", delegate(GameServer.Account a) { a.RP = 1000; });
			Click(run, "GameRoot/SceneMng", "ShowMenuList", "GameRoot/SceneMng");
			Click(run, "GameRoot/UI Root (2D)/m_MenuListPrefab(Clone)/Panel_Buttons/Button_Ranking", "ShowRanking", null);
			Click(run, Game + "/m_RankSelectPrefab(Clone)/Button_Attack", "OnAttackRank", null);
			WaitFor(run, Game + "/m_RankPrefab(Clone)/PanelMyRanking", 5);
			string grid = Game + "/m_RankPrefab(Clone)/PanelRankList/PanelItems/Grid";
			// the six players: the list shows three rows and makes two more; a drag up brings the sixth
			Assert.Equal(new string[]{ "Ven7", "Player1", "Player2", "Player3", "Player4" }, RowNames(run, grid).ToArray());
			Assert.Equal("1", run.Label(Game + "/m_RankPrefab(Clone)/PanelMyRanking/Label_Ranking"));
			// The point label groups thousands with a comma.
			Assert.Equal("1,000", run.Label(Game + "/m_RankPrefab(Clone)/PanelMyRanking/Label_Point"));
			Vector3 row = run.Find(grid + "/1").transform.position;
			// The click is paired with a point 200 units above row 1, which drags the list up.
			// InvariantCulture keeps the decimal point a "." whatever the machine's locale.
			run.Do("click \"" + grid + "/1\"", string.Format(System.Globalization.CultureInfo.InvariantCulture, "point {0} {1}", row.x, row.y + 200f));
			Assert.Equal("Player5", run.Label(grid + "/6/Label_Name"));
			// Row 6 now shows Player5 while five named rows stay active, so the sixth player comes
			// in without the active row count growing.
			Assert.Equal(5, RowNames(run, grid).Count);
		}
	}

	[Fact]
	public void VentureRankingListsTheEndlessTowerRecords()
	{
		using (GameRun run = new GameRun())
		{
			LogIn(run, "Ven8", delegate(GameServer.Account a) { a.EndlessWave = 2; a.EndlessTime = 100; a.EndlessGold = 200; a.EndlessFood = 300; });
			Click(run, "GameRoot/SceneMng", "ShowMenuList", "GameRoot/SceneMng");
			Click(run, "GameRoot/UI Root (2D)/m_MenuListPrefab(Clone)/Panel_Buttons/Button_Ranking", "ShowRanking", null);
			Click(run, Game + "/m_RankSelectPrefab(Clone)/Button_Venture", "OnVentureRank", null);
			string panel = Game + "/m_VentureRankPrefab(Clone)";
			WaitFor(run, panel + "/PanelMyRanking", 5);
			List<string> names = RowNames(run, panel + "/PanelRankList/PanelItems/Grid");
			Assert.Equal(new string[]{ "Player1", "Player2" }, names.Take(2).ToArray());
			// Rank 4 means three records sort above this account's, and Player1 and Player2 head
			// the list.
			Assert.Equal("4", run.Label(panel + "/PanelMyRanking/Label_Ranking"));
			Assert.Equal("600", run.Label(panel + "/PanelMyRanking/Label_Point"));
		}
	}

	[Fact]
	public void LevelUpListsTheUnlockedStagesAndGearsAfterTheBonusCards()
	{
		using (GameRun run = new GameRun())
		{
			// 90 exp plus the 20 a normal win of stage 1 gives reaches level 2, as the level label
			// asserts at the end.
			LogIn(run, "Ven9", delegate(GameServer.Account a) { a.Exp = 90; });
			WinStage(run, 1);
			WaitFor(run, Cards + "/Panel_Item/ItemEmpty_0", 10);
			Click(run, Cards + "/Panel_Item/ItemEmpty_0", "OnSelect0", null);
			// The background's collider is what OnClose is clicked through, so the test waits
			// until it is enabled after the card pick.
			Assert.True(run.Until(delegate() { return run.Find(Cards + "/BackGround").GetComponent<BoxCollider>().enabled; }, 10));
			Click(run, Cards + "/BackGround", "OnClose", Cards);
			WaitFor(run, Game + "/m_PanelLevelUpPrefab(Clone)/Scroll/Grid", 5);
			List<string> names = RowNames(run, Game + "/m_PanelLevelUpPrefab(Clone)/Scroll/Grid");
			// The level-up list names the newly opened stage and gear among its rows.
			Assert.Contains("Goblin Camp", names);
			Assert.Contains("Guardian Totem", names);
			Assert.Equal("2", run.Label("GameRoot/CollectionMng/lablePlayerLV"));
		}
	}

	[Fact]
	public void BattlesNeedTheirActingPower()
	{
		using (GameRun run = new GameRun())
		{
			// 3 AP is below both the 5 a stage costs and the 10 an endless run costs.
			GameServer.Account account = LogIn(run, "Ven10", delegate(GameServer.Account a) { a.AP = 3; });
			OpenVentureList(run);
			OpenStage(run, 1);
			Click(run, Info + "/Button-OK", "OnStart", Info);
			Assert.Equal(StringMng.GetInstance().Get(1017), run.Label(YesNo + "/Label_Message"));
			Click(run, Game + "/TopGUI/GamePanel/PanelCollection/StartButton", "ShowVentureSelect", "GameRoot/UIMng");
			Click(run, Select + "/Button-EndlessVenture", "OnEndlessVenture", null);
			Assert.Contains(StringMng.GetInstance().Get(1659, new string[]{ "10" }), BoxesNone(run));
			// The pause gives any start request time to show up in the output before the checks
			// below.
			run.Do("wait 1");
			lock (run.Server.Lock)
				Assert.Equal(3, account.AP);
			// Neither start request appears in the output, so both refusals happen on the client
			// and no AP is spent.
			Assert.DoesNotContain("CS_STARTVENTURE", run.Output.ToString());
			Assert.DoesNotContain("CS_INFINITE_START", run.Output.ToString());
		}
	}

	/// <summary>
	/// A stage above the player's level greys its start button, which takes no touch, and starts at that level; a
	/// harder mode waits for the easier mode's clear.
	/// </summary>
	[Fact]
	public void HarderModesAndStagesOpenInTurn()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = LogIn(run, "Ven11", null);
			OpenVentureList(run);
			OpenStage(run, 2);
			Click(run, Info + "/Button-OK", "OnStart", Info);
			// The start button is switched off for a stage above the player's level, and the run
			// logs that the click hit a disabled button.
			Assert.Contains("Button-OK is switched off", run.Output.ToString());
			Click(run, Info + "/Button-CANCEL", "OnClose", Info);
			OpenStage(run, 1);
			Click(run, Info + "/Panel_Mode/Button_H", "OnSelectHard", Info);
			Click(run, Info + "/Button-OK", "OnStart", Info);
			Assert.True(run.Until(delegate() { return Shown(run, MessageBox); }, 5));
			// Hard mode before a normal clear is refused with string 1267, and both the label and
			// the server keep the full 30 AP.
			Assert.Equal(StringMng.GetInstance().Get(1267), run.Label(MessageBox));
			Assert.Equal("30 / 30", run.Label("GameRoot/CollectionMng/lableMobility"));
			lock (run.Server.Lock)
				Assert.Equal(30, account.AP);
		}
		using (GameRun run = new GameRun())
		{
			// At level 2, stage 2 opens and starting it takes the usual 5 AP, leaving 25.
			GameServer.Account account = LogIn(run, "Ven13", delegate(GameServer.Account a) { a.Level = 2; });
			OpenVentureList(run);
			OpenStage(run, 2);
			Click(run, Info + "/Button-OK", "OnStart", Info);
			Assert.True(run.Until(delegate() { lock (run.Server.Lock) return account.AP == 25; }, 5), run.Output.ToString());
		}
	}

	[Fact]
	public void GivingUpEndsTheVentureAsLost()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = LogIn(run, "Ven12", null);
			OpenVentureList(run);
			OpenStage(run, 1);
			Click(run, Info + "/Button-OK", "OnStart", Info);
			WaitFor(run, "GameRoot/SceneMng/m_GiveUpButton", 10);
			Click(run, "GameRoot/SceneMng/m_GiveUpButton", "GiveUpMessageBox", "GameRoot/UIMng");
			// Giving up asks for confirmation first, using string 1266.
			Assert.Equal(StringMng.GetInstance().Get(1266), run.Label(YesNo + "/Label_Message"));
			Click(run, YesNo + "/Button_YES", "OnYes", null);
			WaitFor(run, Result + "/m_VentureButton", 15);
			Assert.Equal("fail", Sprite(run, Result + "/m_MarkSprite"));
			lock (run.Server.Lock)
			{
				// The 5 AP were taken when the stage started, so losing doesn't return them; no
				// clear is recorded for stage 1.
				Assert.Equal(25, account.AP);
				Assert.False(account.Cleared.ContainsKey(1));
			}
			// K7: closing the result starts the idle count again, and 30 idle minutes later the warning still comes
			Click(run, Result + "/m_VentureButton/Button_Close", "Close", Result);
			// The short wait lets the result panel close before the half hour of idling begins.
			run.Do("wait 2");
			OptionTests.IdleForHalfAnHour(run);
			WaitFor(run, "GameRoot/GameMng/m_OverLookWindow", 2);
		}
	}
}
