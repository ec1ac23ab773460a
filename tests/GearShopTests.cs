// Jobs E1–E5 (gear menu, sell, bag slots, hammer level-up, evolution) and I1–I7 (shop hub, crystals, item shop, mini shop, inventory, mastery points).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GearShopTests
{
	/// <summary>
	/// The HUD panel whose Show functions open the screens below; clicks on it name Scene as their
	/// target.
	/// </summary>
	const string Hud = "GameRoot/GameUI/Game/TopGUI/GamePanel";
	const string Scene = "GameRoot/SceneMng";
	const string GearMenu = "GameRoot/GameUI/Game/m_GearSelectPrefab(Clone)";
	const string LevelUp = "GameRoot/GameUI/Game/m_GearLevelUpPrefab(Clone)";
	const string Evolution = "GameRoot/GameUI/Game/m_EvolutionGearPrefab(Clone)";
	const string Store = "GameRoot/GameUI/Game/m_panelStorePrefab(Clone)";
	/// <summary>
	/// Cells in this grid are named by bag key (1001, 1002, ...) or by fixed names such as 50000
	/// and 50001, and Cells and Children read them by those names.
	/// </summary>
	const string StoreGrid = Store + "/Scroll/Panel/Grid";
	const string Hub = "GameRoot/GameUI/Game/m_ShopSelectPrefab(Clone)";
	const string Crystals = "GameRoot/GameUI/Game/m_ShopCristalPrefab(Clone)";
	const string ItemShop = "GameRoot/GameUI/Game/m_ItemShopUIPrefab(Clone)";
	const string MiniShop = "GameRoot/GameUI/Game/m_MiniShopPrefab(Clone)";
	const string Inventory = "GameRoot/GameUI/Game/m_InventoryPrefab(Clone)";
	/// <summary>
	/// The yes/no box sits under the 2D UI root, while the OK box used by Refusal sits under
	/// GameMng, so the two are found by different paths.
	/// </summary>
	const string YesNo = "GameRoot/UI Root (2D)/m_MessageBoxYesNoPrefab(Clone)/Panel";
	const string OkBox = "GameRoot/GameMng/m_MessageBox_OK";
	/// <summary>
	/// The floor cell clicked to reach the gear shop; it exists only because LogIn adds a guard
	/// floor to every account.
	/// </summary>
	const string GuardFloor = "GameRoot/DragStage/FloorGrid/196";

	[Fact]
	public void GearMenuOpensLevelUpAndEvolution()
	{
		using (GameRun run = new GameRun())
		{
			LogIn(run, "Gear1", null);
			Click(run, Hud, "ShowGearMenu", Scene);
			// The button label is checked to show that the menu was built, and the expected text
			// is exactly what the label holds in this build.
			Assert.Equal("1718 is not fount in StringDB", run.Label(GearMenu + "/Button_Gear_LevelUp/Label"));
			Click(run, GearMenu + "/Button_Gear_LevelUp", "OnLevelUp", null);
			// Opening the level-up screen must also close the gear menu, so the second half can
			// open the menu again from the HUD.
			Assert.Null(run.Find(GearMenu));
			Assert.NotNull(run.Find(LevelUp + "/PanelItems/Grid"));

			Click(run, Hud, "ShowGearMenu", Scene);
			Click(run, GearMenu + "/Button_Gear_Evolution", "OnEvolution", null);
			Assert.Null(run.Find(GearMenu));
			Assert.NotNull(run.Find(Evolution + "/PanelItems/Grid"));
		}
	}

	[Fact]
	public void SellsABagGearFromTheGearShop()
	{
		using (GameRun run = new GameRun())
		{
			// Key 1001 is the gear that shows as Crossbow: after it is sold, only key 1002 remains
			// in the bag.
			GameServer.Account account = LogIn(run, "Gear2", delegate(GameServer.Account a)
			{
				AddBagGear(a, 1001, 20129, 5);
				AddBagGear(a, 1002, 20201, 1);
			});
			OpenBag(run);
			Click(run, StoreGrid + "/" + Cell(run, StoreGrid, "Crossbow"), "OnSelectItem", null);
			Click(run, Store + "/Button-SELL", "OnSellGear", Store);
			// The yes/no box shows the sale price of 100; gold then goes from the account's
			// starting 5,000 to 5,100, the same 5,000 start that the bag-slot test spends down to
			// 0.
			Assert.Equal("100", run.Label(YesNo + "/Label_Message"));
			Click(run, YesNo + "/Button_YES", "OnYes", null);

			// The grid redraws only after the server replies, so the test waits for the Crossbow
			// cell to disappear instead of checking at once.
			Assert.True(run.Until(delegate() { return Cell(run, StoreGrid, "Crossbow") == null; }, 5), run.Output.ToString());
			Assert.NotNull(Cell(run, StoreGrid, "Sealstone"));
			Assert.Equal("5,100", run.Label("GameRoot/CollectionMng/lableGold"));
			lock (run.Server.Lock)
			{
				Assert.Equal(new long[] { 1002 }, account.Bag.Keys.ToArray());
				Assert.Equal(5100, account.Gold);
			}
		}
	}

	[Fact]
	public void OpensMoreGearBagSlotsForGold()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = LogIn(run, "Gear3", delegate(GameServer.Account a) { AddBagGear(a, 1001, 20129, 1); });
			OpenBag(run);
			// Cells named 50000 count the bag's empty slots: 10 slots minus 1 gear gives 9, and
			// after opening, 15 minus 1 gives 14.
			Assert.Equal(9, Children(run, StoreGrid).Count(n => n == "50000"));
			// The 50001 cell opens the store's slot-buying message box instead of selecting a
			// gear.
			Click(run, StoreGrid + "/50001", "OnSelectItem", null);
			Assert.Equal("5,000", run.Label(Store + "/MessageBox/Panel/Description/Label"));
			Click(run, Store + "/MessageBox/Panel/Button-OK", "GearBagOK", null);

			// The note reading 15 marks the server's reply, and the label and account checks below
			// are only valid after it.
			Assert.True(run.Until(delegate() { return Notes(run).Contains("15"); }, 5), run.Output.ToString());
			Assert.Equal(14, Children(run, StoreGrid).Count(n => n == "50000"));
			Assert.Equal("0", run.Label("GameRoot/CollectionMng/lableGold"));
			lock (run.Server.Lock)
			{
				Assert.Equal(15, account.GearBag);
				Assert.Equal(0, account.Gold);
			}
		}
	}

	[Fact]
	public void HammerTakesABagGearToItsEndLevel()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = LogIn(run, "Gear4", delegate(GameServer.Account a)
			{
				AddBagGear(a, 1001, 20129, 1);
				a.Items[50028] = 1;
			});
			Click(run, Hud, "ShowGearMenu", Scene);
			Click(run, GearMenu + "/Button_Gear_LevelUp", "OnLevelUp", null);
			// The right-hand title counts the hammers owned, here the single 50028 item from
			// setup.
			Assert.Equal("Hammer (1)", run.Label(LevelUp + "/Panel_Gear/Label_RightTitle"));
			// The same cell is clicked twice before Level Up is pressed; the evolution tests below
			// click each key twice in the same way.
			Click(run, LevelUp + "/PanelItems/Grid/1001", "OnSelectItem", null);
			Click(run, LevelUp + "/PanelItems/Grid/1001", "OnSelectItem", null);
			Click(run, LevelUp + "/Button_LevelUp", "OnLevelUp", null);

			// the screen closes on sending and opens again with the reply, without the gear (now at its end level) or a hammer
			Assert.True(run.Until(delegate() { return run.Find(LevelUp + "/Button_PurchaseItem") != null && run.Find(LevelUp + "/Button_PurchaseItem").activeSelf; }, 5), run.Output.ToString());
			Assert.Empty(Children(run, LevelUp + "/PanelItems/Grid"));
			lock (run.Server.Lock)
			{
				// One hammer takes the level-1 gear to level 5, the level the other tests use for
				// gear at its end level, and the item count drops to 0.
				Assert.Equal(5, account.Bag[1001].Level);
				Assert.Equal(0, account.ItemCount(50028));
			}
		}
	}

	[Fact]
	public void TwoEndLevelGearsEvolveIntoTheNextGear()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = LogIn(run, "Gear5", delegate(GameServer.Account a)
			{
				AddBagGear(a, 1001, 20129, 5);
				AddBagGear(a, 1002, 20129, 5);
				// Gold and food are set to the evolution's cost, so a successful evolution leaves
				// both at exactly 0.
				a.Gold = 10000;
				a.Food = 10000;
			});
			Click(run, Hud, "ShowGearMenu", Scene);
			Click(run, GearMenu + "/Button_Gear_Evolution", "OnEvolution", null);
			foreach (string key in new string[] { "1001", "1001", "1002", "1002" })
				Click(run, Evolution + "/PanelItems/Grid/" + key, "OnSelectItem", null);
			// The cost label must read 10,000 once both gears are chosen, matching the gold given
			// in setup.
			Assert.Equal("10,000", run.Label(Evolution + "/Panel_Gear/Panel_Cost/Gold/Label_Gold"));
			Click(run, Evolution + "/Button_Evolution", "OnEvolution", null);

			Assert.True(run.Until(delegate() { return Notes(run).Contains("Crossbow Heavy Crossbow"); }, 5), run.Output.ToString());
			Assert.Null(run.Find(Evolution));
			Assert.Equal("0", run.Label("GameRoot/CollectionMng/lableGold"));
			lock (run.Server.Lock)
			{
				// Both 20129 gears are used up and a single 20133 gear is left, so the bag holds
				// exactly one entry.
				Assert.Equal(new int[] { 20133 }, account.Bag.Values.Select(g => g.Id).ToArray());
				Assert.Equal(0, account.Food);
			}
		}
	}

	[Fact]
	public void ShopHubOpensAndCloses()
	{
		using (GameRun run = new GameRun())
		{
			LogIn(run, "Shop1", null);
			Click(run, Hud, "ShowShop", Scene);
			Assert.Equal("1211 is not fount in StringDB", run.Label(Hub + "/Button_Item/Label"));
			Assert.True(run.Find(Hub).activeSelf);
			Click(run, Hub + "/Button_Close", "OnHidePanel", null);
			Assert.False(run.Find(Hub).activeSelf);
		}
	}

	[Fact]
	public void CrystalPurchaseIsNotPaidUnlessTheStoreSaysSo()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = LogIn(run, "Shop2", null);
			Click(run, Hud, "ShowShop", Scene);
			Click(run, Hub + "/Button_Cristal", "OnCristal", null);
			Assert.True(run.Until(delegate() { return run.Find(Crystals + "/Panel1/Label_Money") != null; }, 5), run.Output.ToString());
			// The first crystal pack's amount and price are read from the crystal screen after it
			// has loaded.
			Assert.Equal("120", run.Label(Crystals + "/Panel1/Label_Cristal"));
			Assert.Equal("NT$5,000", run.Label(Crystals + "/Panel1/Label_Money"));
			Click(run, Crystals + "/Panel1/Button", "OnBuy1", null);
			Assert.Equal("120 5,000", run.Label(YesNo + "/Label_Message"));
			Click(run, YesNo + "/Button_YES", "OnYes", null);
			run.Do("wait 0.5");

			// the store stand-in answers unpaid: no crystals, the buying state cleared
			Assert.Contains("purchaseFailedEvent", run.Output.ToString());
			Assert.Equal("0", run.Label("GameRoot/CollectionMng/lableCP"));
			lock (run.Server.Lock)
			{
				Assert.Equal(0, account.CR);
				Assert.False(account.Buying);
			}

			// a purchase the store reports paid goes to the server with its receipt; the server stand-in credits no store purchase
			GooglePurchase purchase = new GooglePurchase();
			purchase.orderId = "GPA.0000";
			purchase.productId = "com.welvevio.too.pay002";
			purchase.originalJson = "{\"productId\":\"com.welvevio.too.pay002\"}";
			purchase.signature = "signature";
			// The store's success callback is called directly here, standing in for a purchase the
			// store has reported as paid.
			GoogleIABManager.purchaseSucceeded(purchase);
			Assert.True(run.Until(delegate() { return Notes(run).Contains("1305 is not fount in StringDB"); }, 5), run.Output.ToString());
			// The client must have sent CS_BUY_CR even though the server credits nothing.
			Assert.Contains("game <- CS_BUY_CR", run.Output.ToString());
			lock (run.Server.Lock)
			{
				Assert.Equal(0, account.CR);
			}
		}
	}

	[Fact]
	public void ItemShopSellsPotionsForCrystals()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = LogIn(run, "Shop3", delegate(GameServer.Account a) { a.CR = 100; });
			Click(run, Hud, "ShowShop", Scene);
			Click(run, Hub + "/Button_Item", "OnItem", null);
			Assert.Equal("AP Potion", run.Label(ItemShop + "/PanelCategory/PanelItems/Grid/50003/Label_Name"));
			// Sprite_Back is clicked with no function name, so the command gives no handler to
			// call; this click selects the potion and fills Panel_Buy.
			Click(run, ItemShop + "/PanelCategory/PanelItems/Grid/50003/Sprite_Back", null, null);
			// Panel_Item1 costs 22 crystals, so buying it takes CR from 100 to 78, and the note
			// shows that it brings 5 potions.
			Assert.Equal("22", run.Label(ItemShop + "/Panel_Buy/Panel_Item1/Label_CpCount"));
			Click(run, ItemShop + "/Panel_Buy/Panel_Item1", "OnBuy1", null);
			Assert.Equal("22", run.Label(YesNo + "/Label_Message"));
			Click(run, YesNo + "/Button_YES", "OnYes", null);

			Assert.True(run.Until(delegate() { return Notes(run).Contains("AP Potion 5"); }, 5), run.Output.ToString());
			Assert.Equal("78", run.Label("GameRoot/CollectionMng/lableCP"));
			lock (run.Server.Lock)
			{
				Assert.Equal(5, account.ItemCount(50003));
				Assert.Equal(78, account.CR);
			}
		}
	}

	[Fact]
	public void MiniShopSellsTheHammerTheLevelUpLacks()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = LogIn(run, "Shop4", delegate(GameServer.Account a)
			{
				AddBagGear(a, 1001, 20129, 1);
				a.CR = 100;
			});
			Click(run, Hud, "ShowGearMenu", Scene);
			Click(run, GearMenu + "/Button_Gear_LevelUp", "OnLevelUp", null);
			// With no hammer in the account, the level-up screen's purchase button opens the mini
			// shop on the hammer.
			Click(run, LevelUp + "/Button_PurchaseItem", "OnPurchaseItem", null);
			Assert.Equal("Hammer", run.Label(MiniShop + "/Panel_Buy/Label_ItemName"));
			// Panel_Item0 costs 10 crystals: 100 minus 10 leaves the 90 checked below.
			Assert.Equal("10", run.Label(MiniShop + "/Panel_Item0/Label_CpCount"));
			Click(run, MiniShop + "/Panel_Item0", "OnBuy0", null);
			Click(run, YesNo + "/Button_YES", "OnYes", null);

			// the mini shop closes and the level-up screen counts the hammer
			Assert.True(run.Until(delegate() { return run.Find(MiniShop) == null; }, 5), run.Output.ToString());
			// The level-up screen, still open beneath, counts the new hammer without being
			// reopened.
			Assert.Equal("Hammer (1)", run.Label(LevelUp + "/Panel_Gear/Label_RightTitle"));
			lock (run.Server.Lock)
			{
				Assert.Equal(1, account.ItemCount(50028));
				Assert.Equal(90, account.CR);
			}
		}
	}

	[Fact]
	public void InventoryUsesAnAPPotion()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = LogIn(run, "Shop5", delegate(GameServer.Account a)
			{
				a.Items[50003] = 2;
				a.AP = 3;
			});
			Click(run, Hud, "ShowMenuList", Scene);
			Click(run, "GameRoot/UI Root (2D)/m_MenuListPrefab(Clone)/Panel_Buttons/Button_Item", "ShowInventory", null);
			// The inventory label combines the name, a colour tag and the count; it drops from x2
			// to x1 after one use.
			Assert.Equal("AP Potion[ffff00] x2", run.Label(Inventory + "/PanelCategory/PanelItems/Grid/50003/Label_Name"));
			Click(run, Inventory + "/PanelCategory/PanelItems/Grid/50003/Button", null, null);

			Assert.True(run.Until(delegate() { return Notes(run).Contains("1222 is not fount in StringDB"); }, 5), run.Output.ToString());
			// The label is read after a short wait following the note, not at the moment the note
			// appears.
			run.Do("wait 0.2");
			Assert.Equal("AP Potion[ffff00] x1", run.Label(Inventory + "/PanelCategory/PanelItems/Grid/50003/Label_Name"));
			lock (run.Server.Lock)
			{
				Assert.Equal(1, account.ItemCount(50003));
				// AP starts at 3 in setup and must reach the account's MaxAP after one potion.
				Assert.Equal(account.MaxAP, account.AP);
			}
		}
	}

	[Fact]
	public void BuysAnExtraMasteryPoint()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = LogIn(run, "Shop6", delegate(GameServer.Account a) { a.CR = 100; });
			Click(run, Hud, "ShowMastery", Scene);
			const string mastery = "GameRoot/GameUI/Game/m_MasteryUIPrefab(Clone)";
			const string buy = "GameRoot/GameUI/Game/m_BuyMasteryPrefab(Clone)";
			Assert.Equal("0", run.Label(mastery + "/Label_Point"));
			Click(run, mastery + "/Button_Buy", "OnBuy", null);
			// The buy screen shows 0 extra points bought out of 3 and a price of 50 crystals: 100
			// minus 50 leaves 50.
			Assert.Equal("0/3", run.Label(buy + "/Panel/Label_Point"));
			Assert.Equal("50", run.Label(buy + "/Panel/Description/Label"));
			Click(run, buy + "/Panel/Button_Confirm", "OnBuy", buy);

			Assert.True(run.Until(delegate() { return run.Find(buy) == null; }, 5), run.Output.ToString());
			// The mastery screen's point count goes from 0 to 1 without being reopened.
			Assert.Equal("1", run.Label(mastery + "/Label_Point"));
			Assert.Equal("50", run.Label("GameRoot/CollectionMng/lableCP"));
			lock (run.Server.Lock)
			{
				Assert.Equal(1, account.ExtraMastery);
				Assert.Equal(50, account.CR);
			}
		}
	}

	/// <summary>
	/// The gear shop's bag buttons check the chosen gear before anything is sent.
	/// </summary>
	[Fact]
	public void GearShopRefusesWhatTheChosenGearCannotDo()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = LogIn(run, "Gear6", delegate(GameServer.Account a)
			{
				AddBagGear(a, 1001, 20129, 5);
				AddBagGear(a, 1002, 20201, 5);
				AddBagGear(a, 1003, 20301, 1);
				AddBagGear(a, 1004, 20129, 1);
			});
			OpenBag(run);
			// With no gear chosen, Sell refuses; the following checks choose a gear first and then
			// press a button it cannot use.
			Assert.Equal("1730 is not fount in StringDB", Refusal(run, null, "Button-SELL", "OnSellGear"));
			Assert.Equal("1124 is not fount in StringDB", Refusal(run, "Crossbow", "Button-Grow", "OnGrowGear"));
			Assert.Equal("1935 is not fount in StringDB", Refusal(run, "Sealstone", "Button-Evolution", "OnEvolutionGear"));
			Assert.Equal("1775 is not fount in StringDB", Refusal(run, "Guardian Totem", "Button-Grow", "OnGrowGear"));
			// nth 1 chooses the second cell named Crossbow in grid order; unlike the other
			// refusals, this box's text is 5.
			Assert.Equal("5", Refusal(run, "Crossbow", "Button-Evolution", "OnEvolutionGear", 1));

			Assert.True(run.Find(Store).activeSelf);
			// No refusal may reach the server: the store stays open, no sell command appears in
			// the log and all four gears remain.
			Assert.DoesNotContain("game <- CS_SELLGEAR", run.Output.ToString());
			lock (run.Server.Lock)
			{
				Assert.Equal(4, account.Bag.Count);
			}
		}
	}

	/// <summary>
	/// Short of crystals or gold, a screen shows its box and buys nothing: the item shop offers the crystal
	/// shop instead, the bag and the evolution stop before sending.
	/// </summary>
	[Fact]
	public void ShortOfCrystalsOrGoldNothingIsBought()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = LogIn(run, "Gear7", delegate(GameServer.Account a)
			{
				AddBagGear(a, 1001, 20129, 5);
				AddBagGear(a, 1002, 20129, 5);
			});
			Click(run, Hud, "ShowShop", Scene);
			Click(run, Hub + "/Button_Item", "OnItem", null);
			Click(run, ItemShop + "/PanelCategory/PanelItems/Grid/50003/Sprite_Back", null, null);
			// The account has no crystals, so buying Panel_Item0 shows a box offering the crystal
			// shop instead of a price.
			Click(run, ItemShop + "/Panel_Buy/Panel_Item0", "OnBuy0", null);
			Assert.Equal("1191 is not fount in StringDB", run.Label(YesNo + "/Label_Message"));
			Click(run, YesNo + "/Button_YES", "OnYes", null);
			// Yes on that box opens the crystal screen, and the item shop is then closed from its
			// own button before the bag is opened.
			Assert.True(run.Until(delegate() { return run.Find(Crystals) != null; }, 5), run.Output.ToString());
			Click(run, ItemShop + "/Button_Close", "OnClose", null);

			OpenBag(run);
			Click(run, StoreGrid + "/50001", "OnSelectItem", null);
			// Change switches the slot purchase to the payment that costs 10, which the account (0
			// crystals) cannot pay, so OK only adds a note.
			Click(run, Store + "/MessageBox/Panel/Button-Change/Background", "GearBagChange", null);
			Assert.Equal("10", run.Label(Store + "/MessageBox/Panel/Description/Label"));
			Click(run, Store + "/MessageBox/Panel/Button-OK", "GearBagOK", null);
			Assert.Contains("1174 is not fount in StringDB", Notes(run));

			Click(run, Hud, "ShowGearMenu", Scene);
			Click(run, GearMenu + "/Button_Gear_Evolution", "OnEvolution", null);
			foreach (string key in new string[] { "1001", "1001", "1002", "1002" })
				Click(run, Evolution + "/PanelItems/Grid/" + key, "OnSelectItem", null);
			// Evolution costs 10,000 gold, more than the account's 5,000 default, so the screen
			// shows a note and stays open.
			Click(run, Evolution + "/Button_Evolution", "OnEvolution", null);
			Assert.Contains("1677 is not fount in StringDB", Notes(run));
			Assert.NotNull(run.Find(Evolution));

			// The wait comes before the log is read, so a command sent late would still be caught
			// by the absence checks below.
			run.Do("wait 0.5");
			string output = run.Output.ToString();
			Assert.DoesNotContain("game <- CS_BUY_ITEM", output);
			Assert.DoesNotContain("game <- CS_OPEM_GSLOT", output);
			Assert.DoesNotContain("game <- CS_GEARMIX", output);
			lock (run.Server.Lock)
			{
				Assert.Equal(2, account.Bag.Count);
				Assert.Equal(10, account.GearBag);
				Assert.Equal(0, account.ItemCount(50003));
			}
		}
	}

	/// <summary>
	/// The server refuses an item it cannot use now: a gold pouch with the storage full, a gear box with the
	/// bag full. The item stays and the inventory tells why.
	/// </summary>
	[Fact]
	public void ServerRefusesAnItemItCannotUse()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = LogIn(run, "Shop7", delegate(GameServer.Account a)
			{
				a.Items[50039] = 1;
				a.Items[50011] = 1;
				a.Gold = 10000;
				// The loop reads GearBag from the new account (10 slots), so keys 1001 to 1010
				// fill the bag exactly, the count checked at the end.
				for (int i = 0; i < a.GearBag; i++)
					AddBagGear(a, 1001 + i, 20129, 1);
			});
			Click(run, Hud, "ShowMenuList", Scene);
			Click(run, "GameRoot/UI Root (2D)/m_MenuListPrefab(Clone)/Panel_Buttons/Button_Item", "ShowInventory", null);
			Click(run, Inventory + "/PanelCategory/PanelItems/Grid/50039/Button", null, null);
			// Each use must be answered by its own note before the next item is pressed, so the
			// two refusals cannot be confused.
			Assert.True(run.Until(delegate() { return Notes(run).Contains("1752 is not fount in StringDB"); }, 5), run.Output.ToString());
			Click(run, Inventory + "/PanelCategory/PanelItems/Grid/50011/Button", null, null);
			Assert.True(run.Until(delegate() { return Notes(run).Contains("1256 is not fount in StringDB"); }, 5), run.Output.ToString());

			Assert.Equal("Gear Box[ffff00] x1", run.Label(Inventory + "/PanelCategory/PanelItems/Grid/50011/Label_Name"));
			lock (run.Server.Lock)
			{
				Assert.Equal(1, account.ItemCount(50039));
				Assert.Equal(1, account.ItemCount(50011));
				Assert.Equal(10000, account.Gold);
				Assert.Equal(10, account.Bag.Count);
			}
		}
	}

	// ---- helpers ----

	/// <summary>
	/// As GameRun.LogIn, with the account made ready first: past the tutorial, one guard floor built (the
	/// gear bag loads only with the floors).
	/// </summary>
	static GameServer.Account LogIn(GameRun run, string nick, Action<GameServer.Account> setup)
	{
		// The guard floor is added before the test's own setup runs, so a setup can still change
		// or remove it.
		return run.LogIn(nick, delegate(GameServer.Account account)
		{
			GameServer.GuardFloor floor = new GameServer.GuardFloor();
			// Floor number 4 is the one this code builds; GuardFloor's cell path is the one
			// OpenBag clicks.
			floor.Number = 4;
			account.Floors.Add(floor);
			if (setup != null)
				setup(account);
		});
	}

	static void AddBagGear(GameServer.Account account, long key, int id, int level)
	{
		GameServer.Gear gear = new GameServer.Gear();
		gear.Id = id;
		gear.Level = level;
		// Assigning by key replaces any gear already stored under that key, so reusing a key
		// leaves only the last gear.
		account.Bag[key] = gear;
	}

	/// <summary>
	/// Builds one command line: Click(run, "A B", "F", "T") gives click "A B" F "T", and a null
	/// function or target is left out. Path and target are quoted because paths such as "UI Root
	/// (2D)" contain spaces.
	/// </summary>
	static void Click(GameRun run, string path, string function, string target)
	{
		string line = "click \"" + path + "\"";
		if (function != null)
			line += " " + function;
		if (target != null)
			line += " \"" + target + "\"";
		run.Do(line);
	}

	/// <summary>The guard floor's gear shop, on its bag tab.</summary>
	static void OpenBag(GameRun run)
	{
		// The floor opens the store, and the bag tab must then be chosen before StoreGrid holds
		// bag cells.
		Click(run, GuardFloor, "OnStore", GuardFloor);
		Click(run, Store + "/Button-BAG", "OnDistClick", Store);
	}

	/// <summary>
	/// Chooses the bag gear named (the n-th of that name; none chooses nothing), presses the button and
	/// returns what the OK box says.
	/// </summary>
	static string Refusal(GameRun run, string gear, string button, string function, int nth = 0)
	{
		if (gear != null)
		{
			List<string> cells = Cells(run, StoreGrid, gear);
			// If fewer than nth + 1 cells carry that name, cells[nth] throws and the test fails
			// there, before any button is pressed.
			Click(run, StoreGrid + "/" + cells[nth], "OnSelectItem", null);
		}
		Click(run, Store + "/" + button, function, Store);
		// The OK box is checked before its label is read, so a button that gave no box fails with
		// its own name rather than with an old message.
		Assert.True(run.Find(OkBox).activeSelf, button + " showed no box");
		string text = run.Label(OkBox + "/Panel/Label_Message");
		Click(run, OkBox + "/Panel/Button-OK", null, null);
		// Closing the box and checking that it is gone lets the next Refusal call start with no
		// box open.
		Assert.False(run.Find(OkBox).activeSelf);
		return text;
	}

	static List<string> Children(GameRun run, string path)
	{
		List<string> names = new List<string>();
		foreach (Transform child in run.Find(path).transform)
		{
			// Inactive children are skipped, so counts and Assert.Empty cover only the cells that
			// are shown.
			if (child.gameObject.activeSelf)
				names.Add(child.name);
		}
		return names;
	}

	/// <summary>The grid's cells showing a gear of that name.</summary>
	static List<string> Cells(GameRun run, string grid, string gear)
	{
		List<string> cells = new List<string>();
		foreach (Transform child in run.Find(grid).transform)
		{
			Transform name = child.Find("Label_Name");
			// Cells with no Label_Name child, or whose label is hidden, are passed over; the name
			// must match the label's text exactly, colour tags included.
			if (name != null && name.gameObject.activeSelf && name.GetComponent<UILabel>().text == gear)
				cells.Add(child.name);
		}
		return cells;
	}

	static string Cell(GameRun run, string grid, string gear)
	{
		// Returns null when no cell shows that gear, which lets callers wait for a sold gear's
		// cell to disappear.
		return Cells(run, grid, gear).FirstOrDefault();
	}

	/// <summary>The texts of the notes (MessageMng's boxes) now shown.</summary>
	static List<string> Notes(GameRun run)
	{
		List<string> notes = new List<string>();
		foreach (Transform child in run.Find("GameRoot/UI Root (2D)").transform)
		{
			// Only direct children of the 2D UI root with this clone name that are active in the
			// hierarchy count, so hidden boxes left from earlier notes are skipped.
			if (child.name == "m_MessageBoxNone(Clone)" && child.gameObject.activeInHierarchy)
				notes.Add(child.Find("Label").GetComponent<UILabel>().text);
		}
		return notes;
	}
}
