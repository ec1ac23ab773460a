// Stand-in for the game's login and game servers: the tower's floors, resources and gears.
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>Crystals buy resources at this many units each (ResourceFill.FILLVALUE).</summary>
		public const int FILL_VALUE = 10000;

		// ---- floors ----

		/// <summary>
		/// Guardian floors a level allows: the PlayerTable NextFloorLv of that level (FAIL 3 shows it
		/// as the level the next floor needs).
		/// </summary>
		private int FloorsAllowed(int level)
		{
			Row row = m_tables["PlayerTable"].Find("Level", level);
			return row == null ? FLOOR_MAX : row.Int("NextFloorLv");
		}

		/// <summary>
		/// Builds floor 4, 5, … for BuildingCost's Gold or Crystal of its number above the base
		/// floors. FAIL 1: gold short, 2: crystals short, 3: level too low.
		/// </summary>
		private void CS_MAKEFLOOR(Session s, Hashtable p)
		{
			Account a = s.Account;
			bool crystal = B(p, "ISCR");
			int number = a.Floors.Count + 1;
			Row cost = m_tables["BuildingCost"].Find("Floor", number);
			int fail = 0;
			int price = cost == null ? 0 : cost.Int(crystal ? "Crystal" : "Gold");
			if (cost == null || FLOOR_BASE + number > FLOOR_MAX || number > FloorsAllowed(a.Level))
			{
				fail = 3;
			}
			else if (crystal ? a.CR < price : a.Gold < price)
			{
				fail = crystal ? 2 : 1;
			}
			if (fail != 0)
			{
				Send(s, "SC_MAKEDONEFLOOR", "bAble", false, "FAIL", fail);
				return;
			}
			if (crystal)
			{
				a.CR -= price;
			}
			else
			{
				a.Gold -= price;
			}
			GuardFloor floor = new GuardFloor();
			floor.Number = FLOOR_BASE + number;
			a.Floors.Add(floor);
			Send(s, "SC_MAKEDONEFLOOR", "bAble", true, "ISCR", crystal, "CR", a.CR, "Gold", a.Gold, "COST", price, "Floor", floor.Number);
		}

		private void CS_HERO_HOLD(Session s, Hashtable p)
		{
			GuardFloor floor = s.Account.Floor(I(p, "FLOOR"));
			if (floor != null)
			{
				floor.Idx = S(p, "IDX").Replace(',', '.');
			}
			Send(s, "SC_HERO_HOLD");
		}

		// ---- resources ----

		/// <summary>The gold floor's output since the last collection: Goldoutput per minute, up to storage.</summary>
		private void CS_REQ_EARNINFOGOLD(Session s, Hashtable p)
		{
			Account a = s.Account;
			Row row = m_tables.Upgrade(a.EarnGold);
			int earned = AddGold(a, Produced(row == null ? 0 : row.Int("Goldoutput"), ref a.GoldTime));
			Send(s, "SC_EARNINFO", "Gold", earned, "Food", 0);
		}

		private void CS_REQ_EARNINFOFOOD(Session s, Hashtable p)
		{
			Account a = s.Account;
			Row row = m_tables.Upgrade(a.EarnFood);
			int earned = AddFood(a, Produced(row == null ? 0 : row.Int("Foodoutput"), ref a.FoodTime));
			Send(s, "SC_EARNINFO", "Gold", 0, "Food", earned);
		}

		private static int Produced(int perMinute, ref DateTime since)
		{
			DateTime now = DateTime.Now;
			double minutes = (now - since).TotalMinutes;
			since = now;
			return (int)Math.Min(int.MaxValue, perMinute * minutes);
		}

		/// <summary>
		/// Raises one of the four resource levels for that level's Upgradecost price: gold levels
		/// are paid in food, food levels in gold. At the top level, or short, COST 0 and the same level.
		/// </summary>
		private int LevelUp(Account a, ref int level, string costField, bool payFood)
		{
			Row row = m_tables.Upgrade(level);
			int cost = row == null ? 0 : row.Int(costField);
			if (row == null || level >= m_tables.UpgradeMaxLevel() || (payFood ? a.Food : a.Gold) < cost)
			{
				return 0;
			}
			if (payFood)
			{
				a.Food -= cost;
			}
			else
			{
				a.Gold -= cost;
			}
			level++;
			return cost;
		}

		private void CS_GOLDLVUP(Session s, Hashtable p)
		{
			Account a = s.Account;
			int cost = LevelUp(a, ref a.EarnGold, "Goldoutputup", true);
			Send(s, "SC_GOLDLVUP", "COST", cost, "EARNGOLD", a.EarnGold);
		}

		private void CS_GOLD_CAPALVUP(Session s, Hashtable p)
		{
			Account a = s.Account;
			int cost = LevelUp(a, ref a.MaxGold, "Goldkeepup", true);
			Send(s, "SC_GOLD_CAPALVUP", "COST", cost, "MAXGOLD", a.MaxGold);
		}

		private void CS_FOODLVUP(Session s, Hashtable p)
		{
			Account a = s.Account;
			int cost = LevelUp(a, ref a.EarnFood, "Foodoutputup", false);
			Send(s, "SC_FOODLVUP", "COST", cost, "EARNFOOD", a.EarnFood);
		}

		private void CS_FOOD_CAPALVUP(Session s, Hashtable p)
		{
			Account a = s.Account;
			int cost = LevelUp(a, ref a.MaxFood, "Foodkeepup", false);
			Send(s, "SC_FOOD_CAPALVUP", "COST", cost, "MAXFOOD", a.MaxFood);
		}

		/// <summary>Gold for crystals, one crystal per FILL_VALUE, up to the storage and the crystals held.</summary>
		private void CS_GOLD_CR(Session s, Hashtable p)
		{
			Account a = s.Account;
			int crystals = Math.Min(a.CR, Math.Max(0, I(p, "GOLD")) / FILL_VALUE);
			crystals = Math.Min(crystals, Math.Max(0, GoldCap(a) - a.Gold) / FILL_VALUE);
			a.CR -= crystals;
			int gold = AddGold(a, crystals * FILL_VALUE);
			Send(s, "SC_GOLD_CR", "CR", crystals, "TGOLD", a.Gold, "GOLD", gold);
		}

		private void CS_FOOD_CR(Session s, Hashtable p)
		{
			Account a = s.Account;
			int crystals = Math.Min(a.CR, Math.Max(0, I(p, "FOOD")) / FILL_VALUE);
			crystals = Math.Min(crystals, Math.Max(0, FoodCap(a) - a.Food) / FILL_VALUE);
			a.CR -= crystals;
			int food = AddFood(a, crystals * FILL_VALUE);
			Send(s, "SC_FOOD_CR", "CR", crystals, "TFOOD", a.Food, "FOOD", food);
		}

		// ---- gears on floors ----

		/// <summary>Buys a shop gear (Gears Price in gold) onto a floor at its StartLv.</summary>
		private void CS_MAKEGEAR(Session s, Hashtable p)
		{
			Account a = s.Account;
			GuardFloor floor = a.Floor(I(p, "FloorID"));
			Row row = m_tables.Gear(I(p, "GearID"));
			int handle = I(p, "GearHandle");
			if (floor == null || row == null || row.Int("SellType") != 0 || a.Gold < row.Int("Price")
				|| a.Level < row.Int("Level") || floor.Gears.ContainsKey(handle))
			{
				Send(s, "SC_MAKEGEARFINISH", "SUCC", false, "FloorID", I(p, "FloorID"));
				return;
			}
			Gear gear = new Gear();
			gear.Id = row.Int("ID");
			gear.Handle = handle;
			gear.Pos = I(p, "GearPos");
			gear.Level = Math.Max(1, row.Int("StartLv"));
			floor.Gears[handle] = gear;
			a.Gold -= row.Int("Price");
			Send(s, "SC_MAKEGEARFINISH", "SUCC", true, "FloorID", floor.Number, "GOLD", row.Int("Price"), "GearHandle", handle, "LV", gear.Level);
		}

		private void CS_SETGEARFROMBAG(Session s, Hashtable p)
		{
			Account a = s.Account;
			GuardFloor floor = a.Floor(I(p, "Floor"));
			Gear gear;
			if (floor == null || !a.Bag.TryGetValue(L(p, "Time"), out gear))
			{
				Send(s, "SC_SETGEARFROMBAG", "Floor", 0, "GearHandle", I(p, "GearHandle"));
				return;
			}
			a.Bag.Remove(L(p, "Time"));
			gear.Handle = I(p, "GearHandle");
			gear.Pos = I(p, "GearPos");
			floor.Gears[gear.Handle] = gear;
			Send(s, "SC_SETGEARFROMBAG", "Floor", floor.Number, "GearHandle", gear.Handle);
		}

		private Gear FloorGear(Account a, int floorNumber, int handle)
		{
			GuardFloor floor = a.Floor(floorNumber);
			Gear gear;
			return floor != null && floor.Gears.TryGetValue(handle, out gear) ? gear : null;
		}

		private void CS_REPOSTIONGEAR(Session s, Hashtable p)
		{
			Gear gear = FloorGear(s.Account, I(p, "FloorID"), I(p, "GearHandle"));
			if (gear != null)
			{
				gear.Pos = I(p, "GearPos");
			}
			Send(s, "SC_REPOSTIONGEARFINISH", "FloorID", I(p, "FloorID"), "GearHandle", I(p, "GearHandle"), "GearPos", gear == null ? 0 : gear.Pos);
		}

		private void CS_DESTROYGEAR(Session s, Hashtable p)
		{
			GuardFloor floor = s.Account.Floor(I(p, "FloorID"));
			if (floor != null)
			{
				floor.Gears.Remove(I(p, "GearHandle"));
			}
			Send(s, "SC_DESTROYGEARFINISH", "FloorID", I(p, "FloorID"), "GearHandle", I(p, "GearHandle"));
		}

		/// <summary>Stores a floor gear in the bag under a new key; refused (Floor 0) when the bag is full.</summary>
		private void CS_GEARBAG(Session s, Hashtable p)
		{
			Account a = s.Account;
			Gear gear = FloorGear(a, I(p, "Floor"), I(p, "GearHandle"));
			if (gear == null || a.Bag.Count >= a.GearBag)
			{
				Send(s, "SC_GEARBAG", "Floor", 0);
				return;
			}
			a.Floor(I(p, "Floor")).Gears.Remove(gear.Handle);
			long key = NewTicks();
			a.Bag[key] = gear;
			Send(s, "SC_GEARBAG", "Floor", I(p, "Floor"), "GearHandle", gear.Handle, "Time", key);
		}

		/// <summary>
		/// A level for gold (GearLvupcost of its level and grade) or crystals (GearCPLevelUp), up to
		/// the gear's EndLv. A refusal names the cost it could not pay.
		/// </summary>
		private void CS_GEARLV(Session s, Hashtable p)
		{
			Account a = s.Account;
			bool crystal = B(p, "BCR");
			Gear gear = FloorGear(a, I(p, "FloorID"), I(p, "GearHandle"));
			Row row = gear == null ? null : m_tables.Gear(gear.Id);
			int cost = 0;
			if (row != null)
			{
				string grade = row.Str("Grade");
				Row price = crystal ? m_tables["GearCPLevelUp"].Find("Level", gear.Level) : m_tables["GearLvupcost"].Find("Lv", gear.Level);
				cost = price == null ? 0 : price.Int(crystal ? "Grade" + grade + "CPCost" : grade + "Cost");
			}
			bool able = row != null && cost > 0 && gear.Level < row.Int("EndLv") && (crystal ? a.CR : a.Gold) >= cost;
			if (able)
			{
				gear.Level++;
				if (crystal)
				{
					a.CR -= cost;
				}
				else
				{
					a.Gold -= cost;
				}
			}
			Send(s, "SC_GEARLV", "bAble", able, "CP", crystal ? cost : 0, "GOLD", crystal ? 0 : cost,
				"FloorID", I(p, "FloorID"), "GearHandle", I(p, "GearHandle"), "LV", gear == null ? 0 : gear.Level);
		}

		/// <summary>Item 50028 takes a floor gear to its EndLv.</summary>
		private void CS_GEARMAXLVUP_FLOOR(Session s, Hashtable p)
		{
			Account a = s.Account;
			Gear gear = FloorGear(a, I(p, "FLOOR"), I(p, "HANDLE"));
			Row row = gear == null ? null : m_tables.Gear(gear.Id);
			if (row == null || gear.Level >= row.Int("EndLv") || !UseItem(s, a, I(p, "ITEMID")))
			{
				Send(s, "SC_GEARMAXLVUP_FLOOR", "HANDLE", -1, "FLOOR", -1);
				return;
			}
			gear.Level = row.Int("EndLv");
			Send(s, "SC_GEARMAXLVUP_FLOOR", "HANDLE", gear.Handle, "FLOOR", I(p, "FLOOR"));
		}

		// ---- the gear bag ----

		private void CS_GEARMAXLVUP(Session s, Hashtable p)
		{
			Account a = s.Account;
			Gear gear;
			a.Bag.TryGetValue(L(p, "GEARTIME"), out gear);
			Row row = gear == null ? null : m_tables.Gear(gear.Id);
			if (row == null || gear.Level >= row.Int("EndLv") || !UseItem(s, a, I(p, "ITEMID")))
			{
				Send(s, "SC_GEARMAXLVUP", "GEARTIME", 0);
				return;
			}
			gear.Level = row.Int("EndLv");
			Send(s, "SC_GEARMAXLVUP", "GEARTIME", L(p, "GEARTIME"));
		}

		/// <summary>
		/// Two bag gears at their end level become the first's EvolutionGearID, for the
		/// GearEvolutionCost of its grade in gold and food, or crystals.
		/// </summary>
		private void CS_GEARMIX(Session s, Hashtable p)
		{
			Account a = s.Account;
			long key1 = L(p, "Time1");
			long key2 = L(p, "Time2");
			Gear first;
			Gear second;
			a.Bag.TryGetValue(key1, out first);
			a.Bag.TryGetValue(key2, out second);
			Row row = first == null ? null : m_tables.Gear(first.Id);
			Row target = row == null ? null : m_tables.Gear(row.Int("EvolutionGearID"));
			Row cost = row == null ? null : m_tables["GearEvolutionCost"].Find("Grade", row.Str("Grade"));
			bool crystal = B(p, "BCR");
			if (key1 == key2 || second == null || target == null || cost == null || first.Level < row.Int("EndLv")
				|| (crystal ? a.CR < cost.Int("CrystalCost") : a.Gold < cost.Int("GoldCost") || a.Food < cost.Int("FoodCost")))
			{
				Send(s, "SC_GEARMIX", "bSucc", false);
				return;
			}
			if (crystal)
			{
				a.CR -= cost.Int("CrystalCost");
			}
			else
			{
				a.Gold -= cost.Int("GoldCost");
				a.Food -= cost.Int("FoodCost");
			}
			a.Bag.Remove(key1);
			a.Bag.Remove(key2);
			Gear gear = new Gear();
			gear.Id = target.Int("ID");
			gear.Level = Math.Max(1, target.Int("StartLv"));
			long key = NewTicks();
			a.Bag[key] = gear;
			Send(s, "SC_GEARMIX", "bSucc", true, "GOLD", a.Gold, "FOOD", a.Food, "CR", a.CR, "Time1", key1, "Time2", key2,
				"GId", gear.Id, "NTime", key, "LV", gear.Level);
		}

		private void CS_SELLGEAR(Session s, Hashtable p)
		{
			Account a = s.Account;
			Gear gear;
			a.Bag.TryGetValue(L(p, "Time"), out gear);
			Row row = gear == null ? null : m_tables.Gear(gear.Id);
			if (row == null || row.Int("SellPrice") <= 0)
			{
				Send(s, "SC_SELLGEAR", "bSucc", false);
				return;
			}
			a.Bag.Remove(L(p, "Time"));
			AddGold(a, row.Int("SellPrice"));
			Send(s, "SC_SELLGEAR", "bSucc", true, "Time", L(p, "Time"), "GOLD", a.Gold);
		}

		/// <summary>
		/// Opens the bag from its size to the next OpenGrade (or the ceiling) for the Opencost row
		/// of its size, in gold or crystals.
		/// </summary>
		private void CS_OPEM_GSLOT(Session s, Hashtable p)
		{
			Account a = s.Account;
			bool crystal = B(p, "BCR");
			Row cost = m_tables["Opencost"].Find("OpenGrade", a.GearBag);
			int next = BAG_MAX;
			foreach (Row row in m_tables["Opencost"].Rows)
			{
				if (row.Int("OpenGrade") > a.GearBag)
				{
					next = Math.Min(next, row.Int("OpenGrade"));
				}
			}
			int price = cost == null ? 0 : cost.Int(crystal ? "CrystalCost" : "Cost");
			if (cost == null || a.GearBag >= BAG_MAX || (crystal ? a.CR : a.Gold) < price)
			{
				Send(s, "SC_OPEM_GSLOT", "bAble", false);
				return;
			}
			if (crystal)
			{
				a.CR -= price;
			}
			else
			{
				a.Gold -= price;
			}
			a.GearBag = next;
			Send(s, "SC_OPEM_GSLOT", "bAble", true, "SCOUNT", a.GearBag, "GOLD", crystal ? 0 : price, "CR", crystal ? price : 0);
		}

		/// <summary>Gear exp after a venture: the client's counts are kept and echoed.</summary>
		private void CS_GEAREXPS(Session s, Hashtable p)
		{
			ArrayList list = new ArrayList();
			foreach (object item in A(p, "GINFO"))
			{
				Hashtable info = item as Hashtable;
				if (info == null)
				{
					continue;
				}
				Gear gear = FloorGear(s.Account, I(info, "FloorID"), I(info, "GearHandle"));
				if (gear != null)
				{
					gear.Exp = I(info, "EXP");
					list.Add(Fields("FloorID", I(info, "FloorID"), "GearHandle", gear.Handle, "EXP", gear.Exp));
				}
			}
			Send(s, "SC_GEAREXPS", "GINFO", list);
		}
	}
}
