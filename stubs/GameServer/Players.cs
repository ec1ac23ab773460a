// Stand-in for the game's login and game servers: new accounts, the players it makes at start, and the hero, gear and friend rows replies share.
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>Acting power and stamina caps; no table gives them.</summary>
		public const int MAX_AP = 30;
		public const int MAX_STAMINA = 30;
		/// <summary>Gear bag size when Opencost has no rows, and the bag's ceiling (XmlLoader).</summary>
		public const int BAG_DEFAULT = 10;
		public const int BAG_MAX = 50;
		public const int BP_MAX = 100000;
		public const int PLAYER_COUNT = 5;

		private List<int> m_baseSkills;

		/// <summary>
		/// A new account as the game starts one: level 1, tutorial step 0, resource levels at the
		/// first Upgradecost row with half of its storage, the smallest bag of Opencost.
		/// </summary>
		public Account NewAccount(string nick, string userId, bool guest)
		{
			Account account = new Account();
			account.Key = m_nextKey++;
			account.Nick = nick;
			account.UserId = userId;
			account.Guest = guest;
			int level = FirstRowInt("Upgradecost", "Level", 1);
			account.EarnGold = account.MaxGold = account.EarnFood = account.MaxFood = level;
			Row upgrade = m_tables.Upgrade(level);
			if (upgrade != null)
			{
				account.Gold = upgrade.Int("Goldkeep") / 2;
				account.Food = upgrade.Int("Foodkeep") / 2;
			}
			account.Level = FirstRowInt("PlayerTable", "Level", 1);
			account.AP = account.MaxAP = MAX_AP;
			account.Stamina = account.MaxStamina = MAX_STAMINA;
			account.GearBag = BAG_MAX;
			foreach (Row row in m_tables["Opencost"].Rows)
			{
				account.GearBag = Math.Min(account.GearBag, row.Int("OpenGrade"));
			}
			if (m_tables["Opencost"].Rows.Count == 0)
			{
				account.GearBag = BAG_DEFAULT;
			}
			m_accounts[account.Key] = account;
			return account;
		}

		private int FirstRowInt(string table, string field, int fallback)
		{
			int best = int.MaxValue;
			foreach (Row row in m_tables[table].Rows)
			{
				best = Math.Min(best, row.Int(field));
			}
			return best == int.MaxValue ? fallback : best;
		}

		/// <summary>
		/// The other players: a few towers built from the tables, spread over the PlayerTable levels,
		/// each with heroes on its floors and shop gears, to attack, befriend and rank against.
		/// </summary>
		private void MakePlayers()
		{
			List<Row> levels = m_tables["PlayerTable"].Rows;
			List<Row> heroes = m_tables["Herotable"].Rows;
			List<Row> gears = new List<Row>();
			foreach (Row gear in m_tables["Gears"].Rows)
			{
				if (gear.Int("SellType") == 0 && gear.Str("Type") != "CALL")
				{
					gears.Add(gear);
				}
			}
			for (int i = 0; i < PLAYER_COUNT; i++)
			{
				Account npc = NewAccount("Player" + (i + 1), "npc" + (i + 1), false);
				npc.Npc = true;
				npc.Tutorial = TutorialDone();
				if (levels.Count > 0)
				{
					npc.Level = levels[levels.Count - 1 - (levels.Count - 1) * i / PLAYER_COUNT].Int("Level");
				}
				Row upgrade = m_tables.Upgrade(npc.MaxGold);
				if (upgrade != null)
				{
					npc.Gold = upgrade.Int("Goldkeep");
					npc.Food = upgrade.Int("Foodkeep");
				}
				npc.RP = 100 * (PLAYER_COUNT - i);
				npc.AttackTotal = 2 * (PLAYER_COUNT - i);
				npc.AttackWins = PLAYER_COUNT - i;
				npc.EndlessWave = PLAYER_COUNT - i;
				npc.EndlessTime = 6000 * (i + 1);
				npc.EndlessGold = npc.EndlessFood = 1000 * (PLAYER_COUNT - i);
				for (int f = 0; f < 1 + i % 3 && heroes.Count > 0; f++)
				{
					GuardFloor floor = new GuardFloor();
					floor.Number = FLOOR_BASE + 1 + f;
					npc.Floors.Add(floor);
					Hero hero = NewHero(npc, heroes[Roll(heroes.Count)].Int("MoverID"));
					hero.Floor = floor.Number;
					hero.Level = Math.Max(1, Math.Min(npc.Level, Tables.HeroMaxLevel(m_tables.Hero(hero.Id).Str("Grade"))));
					if (npc.MainHero < 0)
					{
						npc.MainHero = hero.Handle;
					}
					for (int g = 0; g < 2 && gears.Count > 0; g++)
					{
						Row row = gears[Roll(gears.Count)];
						Gear gear = new Gear();
						gear.Id = row.Int("ID");
						gear.Handle = g + 1;
						gear.Pos = 200 + 400 * g;
						gear.Level = Math.Max(1, row.Int("StartLv"));
						floor.Gears[gear.Handle] = gear;
					}
				}
			}
		}

		/// <summary>Floors 1-3 (food, gold, base) are the client's own; the server's start at 4.</summary>
		private const int FLOOR_BASE = 3;
		private const int FLOOR_MAX = 30;
		private const int FLOOR_BAG = 255;

		/// <summary>The step the client sends when its tutorial ends (its step count).</summary>
		private static int TutorialDone()
		{
			return 24;
		}

		private Hero NewHero(Account account, int id)
		{
			Hero hero = new Hero();
			hero.Handle = NewHandle();
			hero.Id = id;
			hero.Skill = DrawSkill();
			hero.Time = NewTicks();
			account.Heroes[hero.Handle] = hero;
			return hero;
		}

		/// <summary>
		/// A hero's first skill: one of the SkillTable skills that no other skill evolves into and
		/// no gear uses.
		/// </summary>
		private int DrawSkill()
		{
			if (m_baseSkills == null)
			{
				List<int> excluded = new List<int>();
				foreach (Row row in m_tables["SkillTable"].Rows)
				{
					excluded.Add(row.Int("EvolutionSkillID"));
				}
				foreach (Row row in m_tables["GearUpTable"].Rows)
				{
					excluded.Add(row.Int("SkillID"));
					excluded.Add(row.Int("SkillID2"));
				}
				m_baseSkills = new List<int>();
				foreach (Row row in m_tables["SkillTable"].Rows)
				{
					if (!excluded.Contains(row.Int("ID")))
					{
						m_baseSkills.Add(row.Int("ID"));
					}
				}
			}
			return m_baseSkills.Count == 0 ? 0 : m_baseSkills[Roll(m_baseSkills.Count)];
		}

		/// <summary>A Herotable hero of the given grades, drawn evenly; 0 if none.</summary>
		private int DrawHero(params string[] grades)
		{
			List<int> ids = new List<int>();
			foreach (Row row in m_tables["Herotable"].Rows)
			{
				if (grades.Length == 0 || Array.IndexOf(grades, row.Str("Grade")) >= 0)
				{
					ids.Add(row.Int("MoverID"));
				}
			}
			return ids.Count == 0 ? 0 : ids[Roll(ids.Count)];
		}

		private string Grade(Hero hero)
		{
			Row row = m_tables.Hero(hero.Id);
			return row == null ? "N" : row.Str("Grade");
		}

		/// <summary>The hero entry of HEROS/HINFO lists (HeroMng.AddHero); Exp/NExp from HeroLvupcost.</summary>
		private Hashtable HeroEntry(Account account, Hero hero)
		{
			string grade = Grade(hero);
			int left = hero.Rent ? Math.Max(0, (int)(hero.RentEnd - DateTime.Now).TotalSeconds) : -1;
			return Fields("HANDLE", hero.Handle, "ID", hero.Id, "SKILL", hero.Skill, "FLOOR", hero.Floor,
				"ASLOT", hero.ASlot, "LV", hero.Level, "Exp", m_tables.HeroFood(hero.Level - 1, grade),
				"NExp", m_tables.HeroFood(hero.Level, grade), "Limit", hero.Limit, "TIME", hero.Time,
				"MAIN", account.MainHero == hero.Handle, "RENT", hero.Rent, "LEFT", left);
		}

		private ArrayList HeroList(Account account, bool floorOnly)
		{
			ArrayList list = new ArrayList();
			foreach (Hero hero in account.Heroes.Values)
			{
				if (!floorOnly || hero.Floor != -1)
				{
					Hashtable entry = HeroEntry(account, hero);
					if (floorOnly)
					{
						entry["ASLOT"] = "-1";
					}
					list.Add(entry);
				}
			}
			return list;
		}

		/// <summary>A player as the friend lists show one: key, nick, level, main hero.</summary>
		private Hashtable PlayerRow(Account other, string keyName, string nickName)
		{
			Hero main;
			other.Heroes.TryGetValue(other.MainHero, out main);
			return Fields(keyName, other.Key, nickName, other.Nick, "LV", other.Level,
				"HHANDLE", main == null ? 0 : main.Handle, "HID", main == null ? 0 : main.Id);
		}

		/// <summary>Hero counts by grade, for the target rows (UR, SR, R, N).</summary>
		private object[] GradeCounts(Account other)
		{
			int[] counts = new int[Tables.GRADES.Length];
			foreach (Hero hero in other.Heroes.Values)
			{
				int index = Tables.GradeIndex(Grade(hero));
				if (index >= 0)
				{
					counts[index]++;
				}
			}
			return new object[] { "UR", counts[4] + counts[5], "SR", counts[2] + counts[3], "R", counts[1], "N", counts[0] };
		}

		/// <summary>Player exp: adds, levels up by PlayerTable, tells the client (SC_LEVELUP).</summary>
		private bool AddExp(Session session, Account account, int exp, bool tell)
		{
			account.Exp += exp;
			bool levelUp = false;
			Row row = m_tables["PlayerTable"].Find("Level", account.Level);
			while (row != null && row.Int("Exp") > 0 && account.Exp >= row.Int("Exp") && m_tables["PlayerTable"].Find("Level", account.Level + 1) != null)
			{
				account.Exp -= row.Int("Exp");
				account.Level++;
				levelUp = true;
				row = m_tables["PlayerTable"].Find("Level", account.Level);
			}
			if (levelUp)
			{
				account.AP = account.MaxAP;
				account.Stamina = account.MaxStamina;
			}
			if (tell && levelUp)
			{
				Send(session, "SC_LEVELUP", "LV", account.Level, "NExp", account.Exp, "ActingPower", account.MaxAP,
					"Stamina", account.MaxStamina, "MAtt", MasteryTotal(account));
			}
			else if (tell)
			{
				Send(session, "SC_UPDATEEXP", "NExp", account.Exp);
			}
			return levelUp;
		}

		/// <summary>Mastery points: one per level above the first, plus those bought.</summary>
		private int MasteryTotal(Account account)
		{
			return account.Level - 1 + account.ExtraMastery;
		}

		private int GoldCap(Account account)
		{
			Row row = m_tables.Upgrade(account.MaxGold);
			return row == null ? int.MaxValue : row.Int("Goldkeep");
		}

		private int FoodCap(Account account)
		{
			Row row = m_tables.Upgrade(account.MaxFood);
			return row == null ? int.MaxValue : row.Int("Foodkeep");
		}

		/// <summary>Adds gold (or food) up to the storage and returns what was added.</summary>
		private int AddGold(Account account, int amount)
		{
			int before = account.Gold;
			account.Gold = Math.Max(0, Math.Min(GoldCap(account), account.Gold + amount));
			return account.Gold - before;
		}

		private int AddFood(Account account, int amount)
		{
			int before = account.Food;
			account.Food = Math.Max(0, Math.Min(FoodCap(account), account.Food + amount));
			return account.Food - before;
		}

		private void AddItem(Account account, int id, int count)
		{
			account.Items[id] = Math.Max(0, account.ItemCount(id) + count);
		}

		/// <summary>Uses one of an item and tells the client its new count; false if there is none.</summary>
		private bool UseItem(Session session, Account account, int id)
		{
			if (account.ItemCount(id) <= 0)
			{
				return false;
			}
			AddItem(account, id, -1);
			Send(session, "SC_USE_ITEM", "ITEMID", id, "TCOUNT", account.ItemCount(id));
			return true;
		}

		private Gift NewGift(Account account, string from, int box, string mail)
		{
			Gift gift = new Gift();
			gift.Key = m_nextGift++;
			gift.From = from;
			gift.Box = box;
			gift.Mail = mail;
			gift.Time = NewTicks();
			account.Gifts.Add(gift);
			return gift;
		}

		private void SendGift(Session session, Gift gift)
		{
			Send(session, "SC_GIFT_BOX", "KEY", gift.Key, "FROM", gift.From, "BOX", gift.Box, "MAIL", gift.Mail, "TIME", gift.Time);
		}
	}
}
