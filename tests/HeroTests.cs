// Jobs D1–D13 (heroes): the hero menu, gacha, pull again, gacha cards, the hero list, main hero, dismissal, levelling with food and crystals, enchant, skill upgrade, evolution, the attack squad (D14, renting, is never reached by the code).
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test starts its own GameRun and logs in an account that a delegate fills before login. It
/// then drives the UI through text click commands and compares labels with StringMng texts. Most
/// tests then read the server's account state while holding run.Server.Lock.
/// </summary>
public class HeroTests
{
	/// <summary>
	/// These are paths into the Unity scene hierarchy. Unity appends "(Clone)" to instantiated
	/// prefabs, so each screen below can only be found after it has been opened.
	/// </summary>
	const string Game = "GameRoot/GameUI/Game/";
	const string Menu = Game + "m_HeroManageMentPrefab(Clone)";
	const string Info = Game + "m_HerosInpoPrefab(Clone)";
	/// <summary>
	/// The path ends with a slash so callers can append a child name such as "0/Back". In this list
	/// the children are named by position, while the enchant, skill and evolution grids use handles
	/// or item ids.
	/// </summary>
	const string List = Info + "/m_HeroListPrefab(Clone)/PanelItems/Grid/";
	const string Buy = Game + "m_HeroBuyPrefab(Clone)";
	const string Gacha = Game + "m_HeroGachaPrefab(Clone)";
	const string Grow = Game + "m_HeroGrowPrefab(Clone)";
	const string Enchant = Game + "m_HeroEnchantPrefab(Clone)";
	const string Skill = Game + "m_HeroSkillUpPrefab(Clone)";
	const string Evolution = Game + "m_EvolutionHeroPrefab(Clone)";
	const string Squad = Game + "m_HeroAttackBachPrefab(Clone)";
	/// <summary>
	/// This path also ends with a slash, because its labels (Label_After, Label_Result) are
	/// appended directly.
	/// </summary>
	const string Result = Game + "m_HeroCombineMessagePrefab(Clone)/";
	/// <summary>
	/// The yes/no box sits under "UI Root (2D)" rather than under Game, so it is built from the
	/// root.
	/// </summary>
	const string YesNo = "GameRoot/UI Root (2D)/m_MessageBoxYesNoPrefab(Clone)/Panel/";

	[Fact]
	public void HeroMenuOpensItsScreens()
	{
		using (GameRun run = new GameRun())
		{
			// A single hero makes the count label read "1/200" once the hero list opens.
			run.LogIn("Hero1", delegate(GameServer.Account a) { AddHero(a, 900001, 60295, 110011, 1, 0); });
			Open(run, "Button_Help", "OnHelp");
			Assert.Equal(Text(1156), run.Label(Menu + "/Label-Title"));
			Assert.True(Active(run, Game + "m_HeroManagementHelpPrefab(Clone)"));
			// After Info the menu object is gone, not merely inactive, which is why the next line
			// uses Find and Assert.Null rather than Active.
			Click(run, Menu + "/Button_Info", "OnInfo", Menu);
			Assert.Null(run.Find(Menu));
			Assert.Equal("1/200", run.Label(Info + "/m_HeroListPrefab(Clone)/Label-HeroCount"));
		}
	}

	[Fact]
	public void NormalPullBuysAHeroForBP()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = run.LogIn("Hero2", delegate(GameServer.Account a) { a.BP = 5000; });
			Open(run, "Button_Hero", "OnHero");
			// Until is given a limit of 5, and the run's output becomes the failure message, so a
			// timeout shows what the game logged.
			Assert.True(run.Until(delegate() { return Active(run, Buy); }, 5), run.Output.ToString());
			Click(run, Buy + "/PanelBp/Button_1", "OnNormalPull_1", Buy);
			// The normal pull asks with text 1274 first, and PullResult answers that box.
			Assert.Equal(Text(1274), run.Label(YesNo + "Label_Message"));
			GameServer.Hero hero = PullResult(run, account);
			// BP goes from 5000 to 4800, so one normal pull takes 200 BP.
			lock (run.Server.Lock)
				Assert.Equal(4800, account.BP);
			// A gacha card's sprite is named "hero_" followed by the hero's Id (not its Handle),
			// so the sprite check confirms the card shows the hero the server added.
			Assert.Equal("hero_" + hero.Id, GachaCard(run, hero.Handle).Find("Sprite").GetComponent<UISprite>().spriteName);
		}
	}

	[Fact]
	public void PullAgainRepeatsTheRarePull()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = run.LogIn("Hero3", delegate(GameServer.Account a) { a.CR = 100; });
			Open(run, "Button_Hero", "OnHero");
			Assert.True(run.Until(delegate() { return Active(run, Buy); }, 5), run.Output.ToString());
			Click(run, Buy + "/PanelCoin/Button_1", "OnRarePull_1", Buy);
			// The first rare pull is confirmed by nothing here and only skipped, while the re-pull
			// below asks with text 1275, a different message from the normal pull's 1274.
			Skip(run);
			Click(run, Gacha + "/Button-RePull", "OnRePull", Gacha);
			Assert.Equal(Text(1275), run.Label(YesNo + "Label_Message"));
			GameServer.Hero second = PullResult(run, account);
			lock (run.Server.Lock)
			{
				// Two heroes and 100 − 40 = 60 CR show that both rare pulls reached the server and
				// were charged together.
				Assert.Equal(2, account.Heroes.Count);
				Assert.Equal(40, account.CR);
			}
			Assert.NotNull(GachaCard(run, second.Handle));
		}
	}

	[Fact]
	public void GachaCardShowsItsHero()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = run.LogIn("Hero4", delegate(GameServer.Account a) { a.BP = 5000; });
			Open(run, "Button_Hero", "OnHero");
			Assert.True(run.Until(delegate() { return Active(run, Buy); }, 5), run.Output.ToString());
			Click(run, Buy + "/PanelBp/Button_1", "OnNormalPull_1", Buy);
			GameServer.Hero hero = PullResult(run, account);
			Transform card = GachaCard(run, hero.Handle);
			// Path turns the card found by GachaCard into a full path, so the card is both the
			// clicked object's parent and the OnSelect target.
			Click(run, Path(card) + "/Back", "OnSelect", Path(card));
			// The expected name comes from the client's own HeroMng data for the handle, and the
			// label only has to end with it.
			string name = HeroMng.GetInstance().GetHeroInfoHandle(hero.Handle).m_HeroXML.strHeroName;
			Assert.EndsWith(name, run.Label(Game + "m_HeroGachaInfoPrefab(Clone)/Panel/Label_Name"));
			Click(run, Game + "m_HeroGachaInfoPrefab(Clone)/BackGround", "OnClose", Game + "m_HeroGachaInfoPrefab(Clone)");
			Assert.False(Active(run, Game + "m_HeroGachaInfoPrefab(Clone)"));
			// HideHeroGacha is sent to GameRoot/UIMng rather than to the gacha screen, and
			// afterwards the gacha must be inactive.
			Click(run, Gacha + "/Button-Close", "HideHeroGacha", "GameRoot/UIMng");
			Assert.False(Active(run, Gacha));
		}
	}

	[Fact]
	public void HeroListSortsByGradeAndShowsTheChosenHero()
	{
		using (GameRun run = new GameRun())
		{
			run.LogIn("Hero5", delegate(GameServer.Account a)
			{
				AddHero(a, 900001, 60295, 110011, 1, 0);
				AddHero(a, 900002, 60122, 110012, 3, 0);
			});
			Open(run, "Button_Info", "OnInfo");
			string sort = Info + "/m_HeroListPrefab(Clone)/PopupMenu";
			// The sort popup is driven by typing text 1149 into its label and then raising
			// OnSelectionChange on the list.
			run.Do("type \"" + sort + "/textLabel\" " + Text(1149));
			Click(run, sort, "OnSelectionChange", Info + "/m_HeroListPrefab(Clone)");
			// Before sorting, handle 900001 (id 60295) is first by AddHero's Time. After the sort
			// it moves to index 1 with grade N, and 900002 takes index 0 with R.
			Assert.Equal("R", run.Label(List + "0/Label_Grade"));
			Assert.Equal("N", run.Label(List + "1/Label_Grade"));
			// With no function or target, Click sends a bare click, so the list entry handles it
			// by itself.
			Click(run, List + "1/Back", null, null);
			Assert.Equal("hero_60295", run.Find(Info + "/SelectedHeroInfo/Sprite").GetComponent<UISprite>().spriteName);
			Click(run, Info + "/Button-Info", "GoDescription", Info);
			Assert.True(Active(run, Info + "/GraphPrefab(Clone)"));
			Click(run, Info + "/Button-Close", "OnClose", Info);
			// Closing the screen has left HERO_SORT at 1 in PlayerPrefs.
			Assert.Equal(1, PlayerPrefs.GetInt("HERO_SORT"));
		}
	}

	[Fact]
	public void MainHeroIsChosenByHand()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = run.LogIn("Hero6", delegate(GameServer.Account a)
			{
				AddHero(a, 900001, 60295, 110011, 1, 0);
				AddHero(a, 900002, 60160, 110012, 80, 0);
			});
			Open(run, "Button_Info", "OnInfo");
			// Index 0 is handle 900001, because AddHero gives lower handles a higher Time.
			Click(run, List + "0/Back", null, null);
			Click(run, Info + "/Button-MainHero", "SendMainHeroReg", Info);
			Assert.Equal(Text(1676), run.Label(YesNo + "Label_Message"));
			Click(run, YesNo + "Button_YES", "OnYes", null);
			// The main marker appears asynchronously after the server replies, so the test polls
			// for it before checking the server's MainHero.
			Assert.True(run.Until(delegate() { return Active(run, List + "0/Sprite_Main"); }, 5), run.Output.ToString());
			lock (run.Server.Lock)
				Assert.Equal(900001, account.MainHero);
			// Only the chosen entry carries Sprite_Main, and entry 1 (900002) stays without it.
			Assert.False(Active(run, List + "1/Sprite_Main"));
		}
	}

	[Fact]
	public void DismissedHeroBringsBP()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = run.LogIn("Hero7", delegate(GameServer.Account a)
			{
				a.BP = 1000;
				AddHero(a, 900001, 60295, 110011, 1, 0);
				AddHero(a, 900002, 60160, 110012, 80, 0);
			});
			Open(run, "Button_Info", "OnInfo");
			Click(run, List + "0/Back", null, null);
			Click(run, Info + "/Button-Delete", "RemoveHero", Info);
			// The confirmation text is 1779 filled with "100", matching the 1000 → 1100 BP the
			// server shows below.
			Assert.Equal(Text(1779, "100"), run.Label(YesNo + "Label_Message"));
			Click(run, YesNo + "Button_YES", "OnYes", null);
			// The count label dropping to "1/200" is the sign that the server's reply arrived.
			Assert.True(run.Until(delegate() { return run.Label(Info + "/m_HeroListPrefab(Clone)/Label-HeroCount") == "1/200"; }, 5), run.Output.ToString());
			lock (run.Server.Lock)
			{
				Assert.False(account.Heroes.ContainsKey(900001));
				Assert.Equal(1100, account.BP);
			}
		}
	}

	[Fact]
	public void FoodLevelsAHeroUp()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = run.LogIn("Hero8", delegate(GameServer.Account a)
			{
				a.Food = 3000;
				AddHero(a, 900001, 60295, 110011, 1, 0);
			});
			OpenFor(run, "Button-Grow", "GoGrow");
			// SetMax fills the food input. The next level and the food amount are read back from
			// the screen, so the test works whatever the level table holds.
			Click(run, Grow + "/Panel_Food/Button-Max", "SetMax", Grow);
			int level = int.Parse(run.Label(Grow + "/Panel_Food/Label_NextLevel"));
			// The input label carries thousands separators, for example "1,200", which are
			// stripped before int.Parse.
			int food = int.Parse(run.Label(Grow + "/Panel_Food/Label_Input").Replace(",", ""));
			Assert.True(level > 1);
			Click(run, Grow + "/Button-GetExp", "OnGetExp", Grow);
			Assert.True(run.Until(delegate() { return run.Find(Result + "Label_After") != null; }, 5), run.Output.ToString());
			Assert.Equal("Hero Lv. " + level, run.Label(Result + "Label_After"));
			Assert.Equal(level.ToString(), run.Label(Grow + "/Panel_Food/Label_CurLevel"));
			lock (run.Server.Lock)
			{
				Assert.Equal(level, account.Heroes[900001].Level);
				// Food drops by exactly the amount shown in the input, for example 3000 − 1200 =
				// 1800.
				Assert.Equal(3000 - food, account.Food);
			}
		}
	}

	[Fact]
	public void CrystalsLevelAHeroUp()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = run.LogIn("Hero9", delegate(GameServer.Account a)
			{
				a.CR = 1000;
				a.Food = 3000;
				AddHero(a, 900001, 60295, 110011, 1, 0);
			});
			OpenFor(run, "Button-Grow", "GoGrow");
			// Food first, then crystals: the crystal request goes, not the food one.
			Click(run, Grow + "/Panel_Food/Button-Max", "SetMax", Grow);
			// With 1000 CR the crystal panel's maximum takes a level 1 hero to level 30.
			Click(run, Grow + "/Panel_Cristal/Button-Max", "SetMaxCP", Grow);
			int cost = int.Parse(run.Label(Grow + "/Panel_Cristal/Label_CpCount").Replace(",", ""));
			Assert.Equal("30", run.Label(Grow + "/Panel_Cristal/Label_NextLevel"));
			Click(run, Grow + "/Button-GetExp", "OnGetExp", Grow);
			Assert.True(run.Until(delegate() { return run.Find(Result + "Label_After") != null; }, 5), run.Output.ToString());
			Assert.Equal("Hero Lv. 30", run.Label(Result + "Label_After"));
			lock (run.Server.Lock)
			{
				Assert.Equal(30, account.Heroes[900001].Level);
				Assert.Equal(1000 - cost, account.CR);
				// Food still at 3000 proves that only the crystal request was sent.
				Assert.Equal(3000, account.Food);
			}
		}
	}

	[Fact]
	public void EnchantWithCharmRaisesTheLimit()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = run.LogIn("Hero10", delegate(GameServer.Account a)
			{
				a.Gold = a.Food = 5000;
				a.Items[50027] = 1;
				// Handle 900001 is first in the list and so becomes the hero being enchanted,
				// while 900002 is picked as material from the enchant grid, whose entries are
				// named by handle.
				AddHero(a, 900001, 60295, 110011, 10, 0);
				AddHero(a, 900002, 60036, 110013, 5, 0);
				AddHero(a, 900003, 60160, 110012, 80, 0);
			});
			OpenFor(run, "Button-Enchant", "GoEnchant");
			Click(run, Enchant + "/PanelItems/Grid/900002/Back", null, null);
			Click(run, Enchant + "/Button-Item", "OnUseItem", Enchant);
			Click(run, Enchant + "/Button-Combine", "OnCombine", Enchant);
			Assert.True(run.Until(delegate() { return run.Find(Result + "Label_Result") != null; }, 5), run.Output.ToString());
			Assert.Equal(Text(1695), run.Label(Result + "Label_Result"));
			// After the enchant the hero slot's Sprite_Enchant shows grade_01, and the server's
			// Limit goes from 0 to 1.
			Assert.Equal("grade_01", run.Find(Enchant + "/HeroCardRoot/m_HeroSlotBase(Clone)/Sprite_Enchant").GetComponent<UISprite>().spriteName);
			lock (run.Server.Lock)
			{
				Assert.Equal(1, account.Heroes[900001].Limit);
				Assert.False(account.Heroes.ContainsKey(900002));
				// One use consumes item 50027 (count 1 → 0), and gold goes 5000 → 4000.
				Assert.Equal(0, account.ItemCount(50027));
				Assert.Equal(4000, account.Gold);
			}
		}
	}

	[Fact]
	public void SkillUpgradeTakesTheMaterial()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = run.LogIn("Hero11", delegate(GameServer.Account a)
			{
				a.Gold = a.Food = 5000;
				AddHero(a, 900001, 60295, 110011, 10, 0);
				AddHero(a, 900002, 60036, 110011, 5, 0);
				AddHero(a, 900003, 60160, 110013, 80, 0);
				// 900004 has the same id and skill as 900002 but Limit 1, which is what makes
				// selecting it ask first.
				AddHero(a, 900004, 60036, 110011, 5, 1);
			});
			OpenFor(run, "Button-Skill", "GoSkill");
			// Before any material is chosen, the after label already names skill 110012, the one
			// the roll aims at from 110011.
			Assert.Equal(SkillTable.GetInstance().GetSkillName(110012), run.Label(Skill + "/SkillNamePanel/Label_After"));
			// an enchanted material asks first: declined, it is not the material, and combine asks for one
			Click(run, Skill + "/GridPanel/PanelItems/Grid/900004/Back", null, null);
			// Declining the question leaves no material selected, so OnCombine shows text 1127
			// instead of sending a request.
			Click(run, YesNo + "Button_NO", "OnNo", null);
			Click(run, Skill + "/BackPanel/Button_OK", "OnCombine", Skill);
			// Shown scans every label on screen, so it finds 1127 wherever the game put it.
			Assert.True(Shown(Text(1127)), run.Output.ToString());
			Click(run, Skill + "/GridPanel/PanelItems/Grid/900002/Back", null, null);
			Click(run, Skill + "/BackPanel/Button_OK", "OnCombine", Skill);
			Assert.True(run.Until(delegate() { return run.Find(Result + "Label_Result") != null; }, 5), run.Output.ToString());
			lock (run.Server.Lock)
			{
				// the roll may fail: the material goes either way, and the screen says which it was
				bool up = account.Heroes[900001].Skill == 110012;
				// Success shows text 1695 and failure 1696. In both cases the after label names
				// whatever skill the server now holds, 900002 is used up, 900004 is kept, and 1000
				// gold is spent.
				Assert.Equal(Text(up ? 1695 : 1696), run.Label(Result + "Label_Result"));
				Assert.Equal(SkillTable.GetInstance().GetSkillName(account.Heroes[900001].Skill), run.Label(Result + "Label_After"));
				Assert.False(account.Heroes.ContainsKey(900002));
				Assert.True(account.Heroes.ContainsKey(900004));
				Assert.Equal(4000, account.Gold);
			}
		}
	}

	[Fact]
	public void EvolutionWithStoneMakesTheNextHero()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = run.LogIn("Hero12", delegate(GameServer.Account a)
			{
				a.Gold = a.Food = 20000;
				a.Items[50025] = 1;
				// Both materials are at level 30 with Limit 5, while 900003 at level 80 with Limit
				// 0 is not selected.
				AddHero(a, 900001, 60295, 110011, 30, 5);
				AddHero(a, 900002, 60036, 110013, 30, 5);
				AddHero(a, 900003, 60160, 110013, 80, 0);
			});
			Open(run, "Button_Evolution", "OnEvolution");
			// Each of the two cards is clicked twice in a row, with OnSelect targeted at the card
			// itself.
			foreach (string card in new string[] { "900001", "900001", "900002", "900002" })
				Click(run, Evolution + "/PanelItems/Grid/" + card + "/Back", "OnSelect", Evolution + "/PanelItems/Grid/" + card);
			Assert.Equal(Text(1118), run.Label(Evolution + "/Panel_Hero/Label_LeftTitle"));
			Click(run, Evolution + "/Button_ItemUse", "OnUseItem", Evolution);
			Click(run, Evolution + "/Button_Evolution", "OnEvolution", Evolution);
			// The evolution result appears on the gacha screen, so its Skip button is the signal
			// that the server has answered.
			Assert.True(run.Until(delegate() { return Active(run, Gacha + "/Button_Skip"); }, 5), run.Output.ToString());
			GameServer.Hero hero;
			lock (run.Server.Lock)
			{
				Assert.False(account.Heroes.ContainsKey(900001) || account.Heroes.ContainsKey(900002));
				// Single fails unless exactly one hero with id 60122 exists, so the new hero is
				// both present and unique. Gold goes from 20000 to 10000.
				hero = account.Heroes.Values.Single(h => h.Id == 60122);
				Assert.Equal(10000, account.Gold);
			}
			Skip(run);
			Assert.NotNull(GachaCard(run, hero.Handle));
			Click(run, Gacha + "/Button-Close", "HideHeroGacha", "GameRoot/UIMng");
			// Closing the gacha returns to the evolution screen, which must still be active.
			Assert.True(Active(run, Evolution));
		}
	}

	[Fact]
	public void SquadTakesAndReleasesHeroes()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = run.LogIn("Hero13", delegate(GameServer.Account a)
			{
				AddHero(a, 900001, 60295, 110011, 1, 0);
				AddHero(a, 900002, 60160, 110013, 80, 0);
			});
			Open(run, "Button_AttackBatch", "OnAttackBatch");
			string list = Squad + "/m_HeroListPrefab(Clone)/PanelItems/Grid/";
			Click(run, list + "0/Back", null, null);
			Click(run, Squad + "/Button-Register", "SendSelectSlot", Squad);
			Click(run, list + "1/Back", null, null);
			Click(run, list + "1/Back", null, null);
			// Once both heroes are registered the cost label reads text 1116 with "11". Slot1 must
			// then hold hero 60160 (handle 900002).
			Assert.True(run.Until(delegate() { return run.Label(Squad + "/Label-AccCost") == Text(1116, "11"); }, 5), run.Output.ToString());
			Assert.Equal("hero_60160", run.Find(Squad + "/Slot1/m_HeroRegisterSlotPrefab(Clone)/Sprite").GetComponent<UISprite>().spriteName);
			Click(run, Squad + "/Slot0", "Release0", Squad);
			// Releasing slot 0 lowers the cost from 11 to 8, so the released hero counted for 3.
			Click(run, Squad + "/Slot0", "Release0", Squad);
			Assert.True(run.Until(delegate() { return run.Label(Squad + "/Label-AccCost") == Text(1116, "8"); }, 5), run.Output.ToString());
			lock (run.Server.Lock)
			{
				// An ASlot of −1 marks a hero that holds no slot.
				Assert.Equal(-1, account.Heroes[900001].ASlot);
				Assert.Equal(1, account.Heroes[900002].ASlot);
			}
		}
	}

	// ---- rules and error paths ----

	[Fact]
	public void EnchantCardStandsInForTheMaterialHero()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = run.LogIn("Hero14", delegate(GameServer.Account a)
			{
				a.Gold = a.Food = 5000;
				a.Items[50033] = 1;
				a.Items[50027] = 1;
				AddHero(a, 900001, 60295, 110011, 10, 0);
				AddHero(a, 900003, 60160, 110012, 80, 0);
			});
			OpenFor(run, "Button-Enchant", "GoEnchant");
			// In the enchant grid the item appears as an entry named by its item id, with a count
			// label.
			string card = Enchant + "/PanelItems/Grid/50033";
			Assert.Equal("1", run.Label(card + "/Count"));
			Click(run, card + "/Back", "OnSelectAtHeroEnchant", card);
			Click(run, Enchant + "/Button-Item", "OnUseItem", Enchant);
			Click(run, Enchant + "/Button-Combine", "OnCombine", Enchant);
			Assert.True(run.Until(delegate() { return run.Find(Result + "Label_Result") != null; }, 5), run.Output.ToString());
			Assert.Equal(Text(1695), run.Label(Result + "Label_Result"));
			lock (run.Server.Lock)
			{
				Assert.Equal(1, account.Heroes[900001].Limit);
				// The card is consumed in place of a hero (50033: 1 → 0) and the hero's Limit
				// still rises to 1. Item 50027 is also used through OnUseItem.
				Assert.Equal(0, account.ItemCount(50033));
			}
		}
	}

	[Fact]
	public void ServerRefusesPullsThePlayerCannotPay()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = run.LogIn("Hero15", delegate(GameServer.Account a)
			{
				a.BP = 100;
				a.CR = 10;
				// Setting FreeGachaLast to now is paired with the check that the ten-pull label
				// does not show text 1862.
				a.FreeGachaLast = DateTime.Now;
			});
			Open(run, "Button_Hero", "OnHero");
			Assert.True(run.Until(delegate() { return Active(run, Buy); }, 5), run.Output.ToString());
			Assert.NotEqual(Text(1862), run.Label(Buy + "/PanelBp/Button_10/Label"));
			Click(run, Buy + "/PanelBp/Button_1", "OnNormalPull_1", Buy);
			Click(run, YesNo + "Button_YES", "OnYes", null);
			// With 100 BP the single normal pull is refused with text 1174's sibling 1175, and the
			// screen says so.
			Assert.True(run.Until(delegate() { return Shown(Text(1175)); }, 5), run.Output.ToString());
			// The buy screen is opened again through the menu before the rare ten-pull is tried.
			Open(run, "Button_Hero", "OnHero");
			Assert.True(run.Until(delegate() { return Active(run, Buy); }, 5), run.Output.ToString());
			Click(run, Buy + "/PanelCoin/Button_10", "OnRarePull_11", Buy);
			Assert.True(run.Until(delegate() { return Shown(Text(1174)); }, 5), run.Output.ToString());
			lock (run.Server.Lock)
			{
				// No hero was added and neither BP nor CR changed, so both refusals left the
				// account as it was.
				Assert.Empty(account.Heroes);
				Assert.Equal(100, account.BP);
				Assert.Equal(10, account.CR);
			}
		}
	}

	// ---- helpers ----

	static void AddHero(GameServer.Account account, int handle, int id, int skill, int level, int limit)
	{
		// The hero is stored under its handle, so calling this again with the same handle replaces
		// the earlier hero.
		GameServer.Hero hero = new GameServer.Hero();
		hero.Handle = handle;
		hero.Id = id;
		hero.Skill = skill;
		hero.Level = level;
		hero.Limit = limit;
		// the list shows the newest first: the lower handle comes first
		hero.Time = 1000000 - handle;
		// Time is 1000000 − handle, so 900001 gets 99999 and 900002 gets 99998.
		account.Heroes[handle] = hero;
	}

	static string Text(int id, params string[] values)
	{
		// Expected texts go through the game's own StringMng, so the assertions hold whatever the
		// string table contains.
		return StringMng.GetInstance().Get(id, values);
	}

	/// <summary>
	/// The hero button of the tower (SceneMng.ShowHero), then a button of the hero menu.
	/// </summary>
	static void Open(GameRun run, string button, string function)
	{
		Click(run, "GameRoot/SceneMng", "ShowHero", "GameRoot/SceneMng");
		// The menu button's function is sent with the menu object as its target.
		Click(run, Menu + "/" + button, function, Menu);
	}

	/// <summary>
	/// The hero list, its first hero, then one of the list's buttons for that hero.
	/// </summary>
	static void OpenFor(GameRun run, string button, string function)
	{
		Open(run, "Button_Info", "OnInfo");
		// Entry 0 is the hero with the lowest handle, because of how AddHero sets Time.
		Click(run, List + "0/Back", null, null);
		Click(run, Info + "/" + button, function, Info);
	}

	static void Click(GameRun run, string path, string function, string target)
	{
		// Path and target are quoted and the function is not, so Click(run, "A", "F", "B") sends:
		// click "A" F "B".
		string line = "click \"" + path + "\"";
		if (function != null)
			line += " " + function;
		if (target != null)
			line += " \"" + target + "\"";
		// Every click goes out in the same run.Do call as a "wait 0.3" command.
		run.Do(line, "wait 0.3");
	}

	/// <summary>
	/// Says yes to the pull, skips the summoning and returns the hero the server added.
	/// </summary>
	static GameServer.Hero PullResult(GameRun run, GameServer.Account account)
	{
		int before;
		// The hero count is taken under the lock before answering, so the wait below can tell that
		// the server has added a hero.
		lock (run.Server.Lock)
			before = account.Heroes.Count;
		// YES is clicked only if the box is showing, so this also works when no confirmation was
		// asked.
		if (Active(run, YesNo + "Button_YES"))
			Click(run, YesNo + "Button_YES", "OnYes", null);
		// The wait ends as soon as the count grows, for example from 0 to 1, and otherwise fails
		// after a limit of 5.
		Assert.True(run.Until(delegate() { lock (run.Server.Lock) return account.Heroes.Count > before; }, 5), run.Output.ToString());
		Skip(run);
		// The new hero is taken to be the one with the highest handle.
		lock (run.Server.Lock)
			return account.Heroes.Values.OrderBy(h => h.Handle).Last();
	}

	static void Skip(GameRun run)
	{
		// The skip button is awaited, clicked, and the close button then awaited, followed by a
		// fixed "wait 2".
		Assert.True(run.Until(delegate() { return Active(run, Gacha + "/Button_Skip"); }, 5), run.Output.ToString());
		Click(run, Gacha + "/Button_Skip", "OnSkip", Gacha);
		Assert.True(run.Until(delegate() { return Active(run, Gacha + "/Button-Close"); }, 5), run.Output.ToString());
		run.Do("wait 2");
	}

	/// <summary>
	/// The gacha's card of a hero: the cards sit in panels that all have the same name (a path reaches the first).
	/// </summary>
	static Transform GachaCard(GameRun run, int handle)
	{
		// This loop walks the direct children of the gacha root only.
		foreach (Transform panel in run.Find(Gacha).transform)
		{
			// only these panels were made for real: under a placeholder, Find makes what it looks for
			Transform card = panel.name == "New Game Object" ? panel.Find(handle.ToString()) : null;
			// Only an active card is returned. If no panel has one, the result is null, which the
			// Assert.NotNull callers check for.
			if (card != null && card.gameObject.activeInHierarchy)
				return card;
		}
		return null;
	}

	static string Path(Transform t)
	{
		// The path is built recursively up to the root. For example, a card "900001" in a panel
		// "New Game Object" under Gacha gives Gacha + "/New Game Object/900001".
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}

	static bool Active(GameRun run, string path)
	{
		GameObject go = run.Find(path);
		// This is false when nothing is found and when the object or any of its parents is
		// inactive.
		return go != null && go.activeInHierarchy;
	}

	/// <summary>
	/// A message box (or any label on screen) shows the text.
	/// </summary>
	static bool Shown(string text)
	{
		// Every UILabel in the scene is checked for an exact text match, whichever screen it
		// belongs to.
		foreach (UnityEngine.Object label in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)))
		{
			if (((UILabel)label).text == text)
				return true;
		}
		return false;
	}
}
