// Stand-in for the game's login and game servers: heroes (gacha, floors, squad, growth, enchant, skill, evolution, rent).
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>The client's roster cap (HeroMng.m_MaxHeroCount) and enchant cap (IsLimitMax).</summary>
		public const int HERO_MAX = 200;
		public const int LIMIT_MAX = 5;
		/// <summary>Rate points the helper items add (HeroEnchant.ITEM_RATE, HeroSkillEnchant.ITEM_UP_RATE).</summary>
		public const int ITEM_RATE = 10;
		/// <summary>BP a dismissed hero brings, by grade N..HUR (no table holds it; HeroMng.SellPrice).</summary>
		public static int[] HERO_SELL_BP = new int[] { 100, 500, 1000, 5000, 10000, 20000 };

		private Hero OwnHero(Session s, int handle)
		{
			Hero hero;
			return s.Account.Heroes.TryGetValue(handle, out hero) ? hero : null;
		}

		private Hero AnyHero(int handle, out Account owner)
		{
			foreach (Account account in m_accounts.Values)
			{
				Hero hero;
				if (account.Heroes.TryGetValue(handle, out hero))
				{
					owner = account;
					return hero;
				}
			}
			owner = null;
			return null;
		}

		/// <summary>The free 11-pull comes back once a day.</summary>
		private bool FreeGacha(Account a)
		{
			return a.FreeGachaLast.Date != DateTime.Today;
		}

		private void CS_REQ_FREEGACHA(Session s, Hashtable p)
		{
			Send(s, "SC_REQ_FREEGACHA", "FREE", FreeGacha(s.Account));
		}

		/// <summary>
		/// COUNT heroes: the normal pull (Herobuycost BPCost, or the free 11-pull once a day) draws
		/// grades N and R, the rare pull (crystal cost) grade R and above. Fails: OVER (roster), BP, CR.
		/// </summary>
		private void CS_HERO_PICK(Session s, Hashtable p)
		{
			Account a = s.Account;
			string method = S(p, "METHOD");
			int count = I(p, "COUNT");
			Row cost = m_tables["Herobuycost"].Find("Count", count);
			int bp = method == "BP" && cost != null ? cost.Int("BPCost") : 0;
			int cr = method == "CRY" && cost != null ? cost.Int("CrystalCost") : 0;
			string fail = null;
			if (count <= 0 || cost == null || (method == "FREE" && !FreeGacha(a)))
			{
				fail = "CR";
			}
			else if (a.Heroes.Count + count > HERO_MAX)
			{
				fail = "OVER";
			}
			else if (a.BP < bp)
			{
				fail = "BP";
			}
			else if (a.CR < cr)
			{
				fail = "CR";
			}
			if (fail != null)
			{
				Send(s, "SC_PICK_FAIL", "FAIL", fail);
				return;
			}
			a.BP -= bp;
			a.CR -= cr;
			if (method == "FREE")
			{
				a.FreeGachaLast = DateTime.Now;
			}
			ArrayList heroes = new ArrayList();
			for (int i = 0; i < count; i++)
			{
				int id = method == "CRY" ? DrawHero("R", "SR", "HSR", "UR", "HUR") : DrawHero("N", "R");
				if (id == 0)
				{
					id = DrawHero();
				}
				if (id != 0)
				{
					heroes.Add(HeroEntry(a, NewHero(a, id)));
				}
			}
			Send(s, "SC_HERO_PICK", "HEROS", heroes, "BP", bp, "CR", cr, "METHOD", method);
		}

		/// <summary>One hero per floor: the one there before leaves it.</summary>
		private void CS_HERO_FLOOR(Session s, Hashtable p)
		{
			int floor = I(p, "Floor");
			Hero hero = OwnHero(s, I(p, "Handle"));
			if (hero != null && s.Account.Floor(floor) != null)
			{
				foreach (Hero other in s.Account.Heroes.Values)
				{
					if (other.Floor == floor)
					{
						other.Floor = -1;
					}
				}
				hero.Floor = floor;
			}
			Send(s, "SC_HERO_FLOOR", "Floor", hero == null ? 0 : floor, "Handle", I(p, "Handle"));
		}

		private void CS_HERO_FLOOR_POP(Session s, Hashtable p)
		{
			Hero hero = OwnHero(s, I(p, "Handle"));
			if (hero != null)
			{
				hero.Floor = -1;
			}
			Send(s, "SC_HERO_FLOOR_POP", "Floor", I(p, "Floor"), "Handle", I(p, "Handle"));
		}

		private void CS_ATK_INSERT(Session s, Hashtable p)
		{
			Hero hero = OwnHero(s, I(p, "HANDLE"));
			if (hero != null)
			{
				hero.ASlot = I(p, "POS");
			}
			Send(s, "SC_ATK_INSERT", "HANDLE", I(p, "HANDLE"), "POS", I(p, "POS"));
		}

		private void CS_ATK_POP(Session s, Hashtable p)
		{
			Hero hero = OwnHero(s, I(p, "HANDLE"));
			if (hero != null)
			{
				hero.ASlot = -1;
			}
			Send(s, "SC_ATK_POP", "HANDLE", I(p, "HANDLE"), "POS", I(p, "POS"));
		}

		/// <summary>Also sent for the defender's heroes during an attack load: then only echoed.</summary>
		private void CS_MAINHERO_PICK(Session s, Hashtable p)
		{
			if (OwnHero(s, I(p, "HANDLE")) != null)
			{
				s.Account.MainHero = I(p, "HANDLE");
			}
			Send(s, "SC_MAINHERO_PICK", "HANDLE", I(p, "HANDLE"));
		}

		private void CS_DELETE_HERO(Session s, Hashtable p)
		{
			Account a = s.Account;
			Hero hero = OwnHero(s, I(p, "HEROHANDEL"));
			if (hero == null || hero.Rent || hero.Floor != -1 || hero.ASlot != -1 || a.MainHero == hero.Handle)
			{
				Send(s, "SC_DELETE_HERO", "SUCCESS", false);
				return;
			}
			int grade = Math.Max(0, Tables.GradeIndex(Grade(hero)));
			a.Heroes.Remove(hero.Handle);
			a.BP = Math.Min(BP_MAX, a.BP + HERO_SELL_BP[Math.Min(grade, HERO_SELL_BP.Length - 1)]);
			Send(s, "SC_DELETE_HERO", "SUCCESS", true, "HEROHANDLE", hero.Handle, "BP", a.BP);
		}

		/// <summary>Feeds food up to level TOLV: the HeroLvupcost totals between the levels.</summary>
		private void CS_FOOD_EXP(Session s, Hashtable p)
		{
			Account a = s.Account;
			Hero hero = OwnHero(s, I(p, "HANDLE"));
			if (hero == null)
			{
				return;
			}
			int before = hero.Level;
			int target = I(p, "TOLV");
			string grade = Grade(hero);
			int cost = m_tables.HeroFood(target - 1, grade) - m_tables.HeroFood(before - 1, grade);
			bool succ = target > before && target <= Tables.HeroMaxLevel(grade) && cost <= a.Food
				&& m_tables["HeroLvupcost"].Find("Lv", target) != null;
			if (succ)
			{
				a.Food -= cost;
				hero.Level = target;
			}
			Send(s, "SC_HERO_EXP", "HANDLE", hero.Handle, "ALV", hero.Level, "FOOD", a.Food, "SUCC", succ, "BLV", before);
		}

		/// <summary>Levels for crystals: HeroCPLevelUp of each level from FLV up to TLV.</summary>
		private void CS_CR_LVUP(Session s, Hashtable p)
		{
			Account a = s.Account;
			Hero hero = OwnHero(s, I(p, "HANDLE"));
			if (hero == null)
			{
				return;
			}
			int before = hero.Level;
			int target = I(p, "TLV");
			int cost = 0;
			bool known = true;
			for (int level = before; level < target; level++)
			{
				Row row = m_tables["HeroCPLevelUp"].Find("Level", level);
				known = known && row != null;
				cost += row == null ? 0 : row.Int("CPCost");
			}
			bool up = known && target > before && target <= Tables.HeroMaxLevel(Grade(hero)) && cost <= a.CR;
			if (up)
			{
				a.CR -= cost;
				hero.Level = target;
			}
			Send(s, "SC_CR_LVUP", "HANDLE", hero.Handle, "HLV", hero.Level, "BUP", up, "FLV", before, "CR", a.CR);
		}

		/// <summary>Pays gold and food, or crystals when the request names crystals; false if short.</summary>
		private static bool Pay(Account a, Hashtable p, int gold, int food, int crystals)
		{
			if (I(p, "CR") > 0)
			{
				if (a.CR < crystals)
				{
					return false;
				}
				a.CR -= crystals;
				return true;
			}
			if (a.Gold < gold || a.Food < food)
			{
				return false;
			}
			a.Gold -= gold;
			a.Food -= food;
			return true;
		}

		private void CS_LIMITBREAK(Session s, Hashtable p)
		{
			Enchant(s, p, OwnHero(s, I(p, "MHANDLE")), 0);
		}

		/// <summary>The enchant card (MITEMID) in place of a material hero.</summary>
		private void CS_ENCHANT_ITEM(Session s, Hashtable p)
		{
			Enchant(s, p, null, I(p, "MITEMID"));
		}

		/// <summary>
		/// Limit +1 with the HeroEnchantCost of grade and next limit: its EnchantRate/10 percent,
		/// ITEM_RATE more with item 50027. A failed roll still takes the material (REASON 6).
		/// </summary>
		private void Enchant(Session s, Hashtable p, Hero material, int card)
		{
			Account a = s.Account;
			Hero target = OwnHero(s, I(p, "THANDLE"));
			int reason = -1;
			Row cost = null;
			if (target != null)
			{
				foreach (Row row in m_tables["HeroEnchantCost"].Rows)
				{
					if (row.Str("Grade") == Grade(target) && row.Int("EnchantGrade") == target.Limit + 1)
					{
						cost = row;
					}
				}
			}
			if (target == null || (material == null && (card == 0 || a.ItemCount(card) <= 0)) || material == target)
			{
				reason = 3;
			}
			else if (material != null && (material.Floor != -1 || material.ASlot != -1 || material.Rent || a.MainHero == material.Handle))
			{
				reason = 4;
			}
			else if (target.Limit >= LIMIT_MAX || cost == null)
			{
				reason = 5;
			}
			else if (!Pay(a, p, cost.Int("GoldCost"), cost.Int("FoodCost"), cost.Int("CrystalCost")))
			{
				reason = I(p, "CR") > 0 ? 2 : 0;
			}
			if (reason >= 0)
			{
				Send(s, "SC_LIMITBREAK_FAIL", "GOLD", a.Gold, "FOOD", a.Food, "CR", a.CR, "REASON", reason);
				return;
			}
			int rate = cost.Int("EnchantRate") / 10;
			if (I(p, "ITEM") != 0 && UseItem(s, a, I(p, "ITEM")))
			{
				rate += ITEM_RATE;
			}
			int used = material == null ? card : material.Handle;
			if (material != null)
			{
				a.Heroes.Remove(material.Handle);
			}
			else
			{
				UseItem(s, a, card);
			}
			if (Roll(100) < rate)
			{
				target.Limit++;
				Send(s, "SC_LIMITBREAK", "GOLD", a.Gold, "FOOD", a.Food, "CR", a.CR, "MHANDLE", used, "THANDLE", target.Handle);
			}
			else
			{
				Send(s, "SC_LIMITBREAK_FAIL", "GOLD", a.Gold, "FOOD", a.Food, "CR", a.CR, "REASON", 6, "MHANDLE", used, "THANDLE", target.Handle);
			}
		}

		/// <summary>
		/// The target's skill becomes its EvolutionSkillID, for SkillEvolutionCost of the target's
		/// grade; the chance is the material's grade EvolutionRate/10 (+ITEM_RATE with 50030).
		/// BSKSUCC 0 done, 4 failed (material gone), 1 refused.
		/// </summary>
		private void CS_STRONG_SKILL(Session s, Hashtable p)
		{
			Account a = s.Account;
			Hero target = OwnHero(s, I(p, "THANDLE"));
			Hero material = OwnHero(s, I(p, "MHANDLE"));
			Row next = target == null ? null : m_tables.Skill(target.Skill);
			int newSkill = next == null ? 0 : next.Int("EvolutionSkillID");
			Row cost = target == null ? null : m_tables["SkillEvolutionCost"].Find("Grade", Grade(target));
			Row rateRow = material == null ? null : m_tables["SkillEvolutionCost"].Find("Grade", Grade(material));
			if (material == null || material == target || newSkill == 0 || cost == null || rateRow == null
				|| material.Floor != -1 || material.ASlot != -1 || material.Rent || a.MainHero == material.Handle
				|| !Pay(a, p, cost.Int("GoldCost"), cost.Int("FoodCost"), cost.Int("CrystalCost")))
			{
				Send(s, "SC_STRONG_SKILL", "BSKSUCC", 1, "FOOD", a.Food, "GOLD", a.Gold, "CR", a.CR);
				return;
			}
			int rate = rateRow.Int("EvolutionRate") / 10;
			if (I(p, "ITEM") != 0 && UseItem(s, a, I(p, "ITEM")))
			{
				rate += ITEM_RATE;
			}
			a.Heroes.Remove(material.Handle);
			int result = Roll(100) < rate ? 0 : 4;
			if (result == 0)
			{
				target.Skill = newSkill;
			}
			Send(s, "SC_STRONG_SKILL", "BSKSUCC", result, "MHANDLE", material.Handle, "THANDLE", target.Handle,
				"NEWSKILL", newSkill, "FOOD", a.Food, "GOLD", a.Gold, "CR", a.CR);
		}

		/// <summary>
		/// Two heroes of one grade, the base at full enchant and top level, become a hero of the
		/// next grade: the base's EvolutionID with item 50025, otherwise one drawn from that grade.
		/// Cost: EvolutionCost of the grade. REASON 0 gold/food, 1 base not ready, 2 crystals, 3 grades differ.
		/// </summary>
		private void CS_EVOLUTION(Session s, Hashtable p)
		{
			Account a = s.Account;
			Hero hero = OwnHero(s, I(p, "BASE"));
			Hero material = OwnHero(s, I(p, "MATERIAL"));
			Row row = hero == null ? null : m_tables.Hero(hero.Id);
			Row evolved = row == null ? null : m_tables.Hero(row.Int("EvolutionID"));
			Row cost = hero == null ? null : m_tables["EvolutionCost"].Find("Grade", Grade(hero));
			int reason = -1;
			if (hero == null || material == null || hero == material || Grade(hero) != Grade(material))
			{
				reason = 3;
			}
			else if (evolved == null || cost == null || hero.Limit < LIMIT_MAX || hero.Level < Tables.HeroMaxLevel(Grade(hero))
				|| hero.Floor != -1 || material.Floor != -1 || material.ASlot != -1 || a.MainHero == hero.Handle || a.MainHero == material.Handle)
			{
				reason = 1;
			}
			else if (!Pay(a, p, cost.Int("GoldCost"), cost.Int("FoodCost"), cost.Int("CrystalCost")))
			{
				reason = I(p, "CR") > 0 ? 2 : 0;
			}
			if (reason >= 0)
			{
				Send(s, "SC_EVOLUTION_FAIL", "GOLD", a.Gold, "FOOD", a.Food, "CR", a.CR, "REASON", reason);
				return;
			}
			int id = evolved.Int("MoverID");
			if (I(p, "ITEM") == 0 || !UseItem(s, a, I(p, "ITEM")))
			{
				id = DrawHero(evolved.Str("Grade"));
			}
			a.Heroes.Remove(hero.Handle);
			a.Heroes.Remove(material.Handle);
			Hero result = NewHero(a, id);
			result.Level = hero.Level;
			result.Skill = hero.Skill;
			result.ASlot = hero.ASlot;
			ArrayList list = new ArrayList();
			list.Add(HeroEntry(a, result));
			Send(s, "SC_EVOLUTION", "BASE", hero.Handle, "MATERIAL", material.Handle, "GOLD", a.Gold, "FOOD", a.Food, "CR", a.CR, "HINFO", list);
		}

		/// <summary>A hero rented for HOUR hours at the crystal price offered (CR).</summary>
		private void CS_BUYRENTHERO(Session s, Hashtable p)
		{
			Account a = s.Account;
			int price = I(p, "CR");
			Row row = m_tables.Hero(I(p, "ID"));
			int rented = 0;
			foreach (Hero other in a.Heroes.Values)
			{
				rented += other.Rent ? 1 : 0;
			}
			if (row == null || price < 0 || a.CR < price || rented >= 2 || a.Heroes.Count >= HERO_MAX)
			{
				Send(s, "SC_BUYRENTHERO", "SUCC", false);
				return;
			}
			a.CR -= price;
			Hero hero = NewHero(a, row.Int("MoverID"));
			if (m_tables.Skill(I(p, "SKILL")) != null)
			{
				hero.Skill = I(p, "SKILL");
			}
			hero.Rent = true;
			hero.RentEnd = DateTime.Now.AddHours(Math.Max(1, I(p, "HOUR")));
			ArrayList list = new ArrayList();
			list.Add(HeroEntry(a, hero));
			Send(s, "SC_BUYRENTHERO", "SUCC", true, "HINFO", list, "CR", a.CR);
		}

		/// <summary>A player's hero, by handle, as the friend and helper panels show it (Grade counts from 1: 0 is none).</summary>
		private object[] HeroInfo(int handle)
		{
			Account owner;
			Hero hero = AnyHero(handle, out owner);
			if (hero == null)
			{
				return new object[] { "ID", 0, "LV", 0, "SKLV", 0, "Limit", 0, "SKILL", 0, "Grade", 0 };
			}
			Row row = m_tables.Hero(hero.Id);
			return new object[] { "ID", hero.Id, "LV", hero.Level, "SKLV", row == null ? 1 : row.Int("SkillLv"),
				"Limit", hero.Limit, "SKILL", hero.Skill, "Grade", Tables.GradeIndex(Grade(hero)) + 1 };
		}

		private void CS_FRIENDHERO(Session s, Hashtable p)
		{
			Send(s, "SC_FRIENDHERO", HeroInfo(I(p, "HANDLE")));
		}

		private void CS_HELPERHERO(Session s, Hashtable p)
		{
			Send(s, "SC_HELPERHERO", HeroInfo(I(p, "HANDLE")));
		}
	}
}
