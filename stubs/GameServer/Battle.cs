// Stand-in for the game's login and game servers: helpers, attacks on other players, revenge, ventures, the endless tower and the rankings.
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>The target search price (CollectionMng.AttackFindCostGold/Food).</summary>
		public const int FIND_GOLD = 1000;
		public const int FIND_FOOD = 1000;
		/// <summary>Crystals an attack on one's own tower costs (AttackSelectUI.SelfAttack).</summary>
		public const int SELF_ATTACK_CR = 10;
		public const int TARGET_COUNT = 5;
		public const int HELPER_COUNT = 5;
		/// <summary>No table gives these: share of a defender's stock on offer, points and BP won or lost, cooldowns.</summary>
		public const int LOOT_PERCENT = 10;
		public const int WIN_RP = 10;
		public const int LOSE_RP = 5;
		public const int WIN_BP = 100;
		public const int SHIELD_SECONDS = 3600;
		public const int HELPER_SECONDS = 3600;

		// ---- helpers ----

		private int HelperCooldown(Account a, int key)
		{
			DateTime used;
			if (!a.HelperUsed.TryGetValue(key, out used))
			{
				return 0;
			}
			return Math.Max(0, HELPER_SECONDS - (int)(DateTime.Now - used).TotalSeconds);
		}

		private Hashtable HelperRow(Account a, Account other)
		{
			Hashtable row = PlayerRow(other, "FKEY", "FNAME");
			row["TIME"] = HelperCooldown(a, other.Key).ToString();
			return row;
		}

		/// <summary>Friends, then other players with a main hero; no key in both lists.</summary>
		private void CS_ALL_HELPERS(Session s, Hashtable p)
		{
			Account a = s.Account;
			ArrayList friends = new ArrayList();
			ArrayList helpers = new ArrayList();
			foreach (int key in a.Friends)
			{
				Account friend = GetAccount(key);
				if (friend != null)
				{
					friends.Add(HelperRow(a, friend));
				}
			}
			foreach (Account other in m_accounts.Values)
			{
				if (helpers.Count < HELPER_COUNT && other != a && !a.Friends.Contains(other.Key) && other.Heroes.ContainsKey(other.MainHero))
				{
					helpers.Add(HelperRow(a, other));
				}
			}
			Send(s, "SC_ALL_HELPERS", "FRIEND", friends, "HELPER", helpers);
		}

		private void CS_PICKHELPER(Session s, Hashtable p)
		{
			Account owner;
			Hero hero = AnyHero(I(p, "HANDLE"), out owner);
			if (hero == null || owner == s.Account || HelperCooldown(s.Account, owner.Key) > 0)
			{
				return;
			}
			s.Helper = owner.Key;
			string grade = Grade(hero);
			Send(s, "SC_PICKHELPER", "HANDLE", hero.Handle, "ID", hero.Id, "SKILL", hero.Skill, "FLOOR", -1, "ASLOT", -1,
				"LV", hero.Level, "Exp", m_tables.HeroFood(hero.Level - 1, grade), "NExp", m_tables.HeroFood(hero.Level, grade),
				"Limit", hero.Limit, "TIME", hero.Time);
		}

		private void CS_RESET_HELPER(Session s, Hashtable p)
		{
			Account a = s.Account;
			int key = I(p, "HELPER");
			bool succ = HelperCooldown(a, key) > 0 && UseItem(s, a, I(p, "ITEMID"));
			if (succ)
			{
				a.HelperUsed.Remove(key);
			}
			Send(s, "SC_RESET_HELPER", "SUCC", succ, "HELPER", key);
		}

		// ---- attack ----

		private int Loot(int stock)
		{
			return stock * LOOT_PERCENT / 100;
		}

		private Hashtable TargetRow(Account other)
		{
			Hashtable row = Fields("KEY", other.Key, "LV", other.Level, "RP", other.RP, "GOLD", Loot(other.Gold), "FOOD", Loot(other.Food), "NAME", other.Nick);
			object[] counts = GradeCounts(other);
			for (int i = 0; i + 1 < counts.Length; i += 2)
			{
				row[counts[i]] = counts[i + 1].ToString();
			}
			return row;
		}

		private bool Attackable(Account a, Account other)
		{
			return other != a && other.Floors.Count > 0 && !other.Shielded && !other.Peace && other.Tutorial != 0 && GameSession(other) == null;
		}

		/// <summary>Costs FIND_GOLD and FIND_FOOD, then lists up to five towers that can be attacked.</summary>
		private void CS_ATTACK_OTHER(Session s, Hashtable p)
		{
			Account a = s.Account;
			if (a.Gold < FIND_GOLD || a.Food < FIND_FOOD)
			{
				Send(s, "SC_ATTACK_OTHER", "GOLD", a.Gold, "FOOD", a.Food, "REASON", "NOMONEY");
				return;
			}
			ArrayList targets = new ArrayList();
			List<Account> others = new List<Account>(m_accounts.Values);
			while (others.Count > 0 && targets.Count < TARGET_COUNT)
			{
				Account other = others[Roll(others.Count)];
				others.Remove(other);
				if (Attackable(a, other) && !a.Friends.Contains(other.Key))
				{
					targets.Add(TargetRow(other));
				}
			}
			if (targets.Count == 0)
			{
				Send(s, "SC_ATTACK_OTHER", "GOLD", a.Gold, "FOOD", a.Food, "REASON", "NOLIST");
				return;
			}
			a.Gold -= FIND_GOLD;
			a.Food -= FIND_FOOD;
			Send(s, "SC_ATTACK_OTHER", "GOLD", a.Gold, "FOOD", a.Food, "REASON", string.Empty);
			Send(s, "SC_DEFENDER", "DINFO", targets);
		}

		private int SquadCost(Account a)
		{
			int cost = 0;
			foreach (Hero hero in a.Heroes.Values)
			{
				Row row = m_tables.Hero(hero.Id);
				if (hero.ASlot != -1 && row != null)
				{
					cost += row.Int("Cost");
				}
			}
			return cost;
		}

		/// <summary>The squad's stamina (the Herotable Cost of each hero in it) pays for the attack; it drops the shield.</summary>
		private void CS_ABLE_ATTACK(Session s, Hashtable p)
		{
			Account a = s.Account;
			Account other = GetAccount(I(p, "KEY"));
			if (other == null || !Attackable(a, other))
			{
				Send(s, "SC_CANT_ATTACK");
				return;
			}
			int cost = SquadCost(a);
			if (cost == 0 || a.Stamina < cost)
			{
				Send(s, "SC_ABLE_ATTACK", "SUCC", false, "MODE", S(p, "MODE"));
				return;
			}
			a.Stamina -= cost;
			a.ShieldEnd = DateTime.MinValue;
			s.Target = other;
			Send(s, "SC_ABLE_ATTACK", "SUCC", true, "Stamina", cost, "MODE", S(p, "MODE"));
		}

		/// <summary>
		/// Loads the defender's tower: SC_DHEROINFOS (its floor heroes) and its mastery; the client
		/// then asks for its floors and gears. KEY = own key is the practice attack (SELF_ATTACK_CR).
		/// </summary>
		private void CS_ATTACK_START(Session s, Hashtable p)
		{
			Account a = s.Account;
			s.SelfAttack = I(p, "KEY") == a.Key;
			s.RevengeKey = 0;
			if (s.SelfAttack)
			{
				if (a.CR < SELF_ATTACK_CR)
				{
					Send(s, "SC_SELF_ATTACK", "SUCC", false);
					return;
				}
				a.CR -= SELF_ATTACK_CR;
				s.Target = a;
				Send(s, "SC_SELF_ATTACK", "SUCC", true, "CR", a.CR);
			}
			else if (s.Target == null || s.Target.Key != I(p, "KEY"))
			{
				return;
			}
			StartBattle(s, I(p, "FKEY"));
		}

		private void CS_REVENGE_START(Session s, Hashtable p)
		{
			if (s.Target == null || s.Target.Key != I(p, "KEY"))
			{
				return;
			}
			s.SelfAttack = false;
			s.RevengeKey = I(p, "RKEY");
			StartBattle(s, I(p, "FKEY"));
		}

		private void StartBattle(Session s, int helper)
		{
			Account a = s.Account;
			Account target = s.Target;
			s.TargetGold = s.SelfAttack ? 0 : Loot(target.Gold);
			s.TargetFood = s.SelfAttack ? 0 : Loot(target.Food);
			s.ResultSent = false;
			if (helper != 0 && helper == s.Helper)
			{
				a.HelperUsed[helper] = DateTime.Now;
			}
			s.Helper = 0;
			Send(s, "SC_DEFENDER_MASTERY", "MASTERYS", MasteryList(target.Mastery));
			Send(s, "SC_DHEROINFOS", "HEROS", HeroList(target, true), "FINISH", true);
		}

		/// <summary>
		/// A win takes the loot on offer (times RATE) from the defender, with WIN_RP and WIN_BP; a loss
		/// costs LOSE_RP. The defender gets a revenge entry and a shield.
		/// </summary>
		private void CS_ATTACK_RESULT(Session s, Hashtable p)
		{
			Account a = s.Account;
			Account target = s.Target;
			bool win = S(p, "RESULT") == "WIN";
			if (target == null || s.ResultSent || s.SelfAttack)
			{
				Send(s, "SC_ATTACK_RESULT", "WIN", win, "GOLD", 0, "FOOD", 0, "BP", 0, "RP", 0, "RRP", a.RP);
				return;
			}
			s.ResultSent = true;
			double rate;
			if (!double.TryParse(S(p, "RATE").Replace(',', '.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out rate))
			{
				rate = 1;
			}
			rate = Math.Max(0, Math.Min(1, rate));
			int gold = 0, food = 0, bp = 0, rp;
			if (win)
			{
				gold = Math.Min(target.Gold, (int)(s.TargetGold * rate));
				food = Math.Min(target.Food, (int)(s.TargetFood * rate));
				target.Gold -= gold;
				target.Food -= food;
				gold = AddGold(a, gold);
				food = AddFood(a, food);
				bp = Math.Min(WIN_BP, BP_MAX - a.BP);
				a.BP += bp;
				rp = WIN_RP;
				a.AttackWins++;
			}
			else
			{
				rp = Math.Min(LOSE_RP, a.RP);
			}
			a.AttackTotal++;
			a.RP += win ? rp : -rp;
			target.RP = Math.Max(0, target.RP + (win ? -rp : rp));
			target.ShieldEnd = DateTime.Now.AddSeconds(SHIELD_SECONDS);
			if (s.RevengeKey != 0)
			{
				foreach (Revenge old in a.Revenges)
				{
					if (old.RKey == s.RevengeKey)
					{
						old.Done = true;
					}
				}
			}
			Revenge revenge = new Revenge();
			revenge.RKey = m_nextGift++;
			revenge.Attacker = a.Key;
			revenge.Time = NewTicks();
			revenge.Gold = gold;
			revenge.Food = food;
			revenge.RP = rp;
			revenge.Succ = win;
			target.Revenges.Add(revenge);
			Send(s, "SC_ATTACK_RESULT", "WIN", win, "GOLD", gold, "FOOD", food, "BP", bp, "RP", win ? rp : -rp, "RRP", a.RP);
		}

		private void CS_ATTACK_END(Session s, Hashtable p)
		{
			s.Target = null;
		}

		// ---- revenge ----

		private void CS_REVENGE(Session s, Hashtable p)
		{
			ArrayList list = new ArrayList();
			foreach (Revenge revenge in s.Account.Revenges)
			{
				Account attacker = GetAccount(revenge.Attacker);
				if (attacker != null)
				{
					list.Add(Fields("NAME", attacker.Nick, "RKEY", revenge.RKey, "KEY", attacker.Key, "LV", attacker.Level,
						"TIME", revenge.Time, "GOLD", revenge.Gold, "FOOD", revenge.Food, "RP", revenge.RP,
						"SUCC", revenge.Succ, "REVENGE", revenge.Done));
				}
			}
			Send(s, "SC_REVENGE", "RINFO", list);
		}

		/// <summary>Already (taken), LogIn (the attacker is online), SHIELD, or Succ with the attacker's tower.</summary>
		private void CS_GO_REVENGE(Session s, Hashtable p)
		{
			Account a = s.Account;
			Revenge revenge = null;
			foreach (Revenge entry in a.Revenges)
			{
				if (entry.RKey == I(p, "RKEY"))
				{
					revenge = entry;
				}
			}
			Account attacker = revenge == null ? null : GetAccount(revenge.Attacker);
			string reason = "Succ";
			if (revenge == null || attacker == null || revenge.Done)
			{
				reason = "Already";
			}
			else if (GameSession(attacker) != null)
			{
				reason = "LogIn";
			}
			else if (attacker.Shielded)
			{
				reason = "SHIELD";
			}
			Send(s, "SC_GO_REVENGE", "KEY", I(p, "RKEY"), "REASON", reason);
			if (reason == "Succ")
			{
				s.Target = attacker;
				object[] counts = GradeCounts(attacker);
				Hashtable info = Packet("SC_REVENGE_INFO", "RKEY", revenge.RKey, "LV", attacker.Level, "RNAME", attacker.Nick,
					"RP", attacker.RP, "GOLD", Loot(attacker.Gold), "FOOD", Loot(attacker.Food), "KEY", attacker.Key);
				for (int i = 0; i + 1 < counts.Length; i += 2)
				{
					info[counts[i]] = counts[i + 1].ToString();
				}
				Report("game -> SC_REVENGE_INFO");
				s.Send(info);
			}
		}

		// ---- ventures ----

		private Row VentureRow(int id, int mode)
		{
			foreach (Row row in m_tables["Venture"].FindAll("ID", id))
			{
				if (row.Int("Mode") == mode)
				{
					return row;
				}
			}
			return null;
		}

		private bool IsCleared(Account a, int id, int mode)
		{
			int best;
			return a.Cleared.TryGetValue(id, out best) && best >= mode;
		}

		/// <summary>The cleared stages and modes of stages FROM..TO.</summary>
		private void CS_SUCC_VENTURELIST(Session s, Hashtable p)
		{
			ArrayList list = new ArrayList();
			foreach (KeyValuePair<int, int> clear in s.Account.Cleared)
			{
				if (clear.Key >= I(p, "FROM") && clear.Key <= I(p, "TO"))
				{
					for (int mode = 0; mode <= clear.Value; mode++)
					{
						list.Add(Fields("ID", clear.Key, "MODE", mode));
					}
				}
			}
			Send(s, "SC_SUCC_VENTURELIST", "CH1", I(p, "CH1"), "VENTURE", list, "CH2", I(p, "CH2"));
		}

		private void CS_ALL_MIDREWARDS(Session s, Hashtable p)
		{
			ArrayList list = new ArrayList();
			foreach (int reward in s.Account.MidRewards)
			{
				list.Add(Fields("REWARD", reward));
			}
			Send(s, "SC_ALL_MIDREWARDS", "REWARDS", list);
		}

		/// <summary>A MidReward box: its item, once every stage of its range is cleared in extreme mode.</summary>
		private void CS_MIDREWARD(Session s, Hashtable p)
		{
			Account a = s.Account;
			int id = I(p, "RID");
			int start = 1;
			foreach (Row row in m_tables["MidReward"].Rows)
			{
				if (row.Int("ID") == id)
				{
					bool cleared = !a.MidRewards.Contains(id);
					for (int stage = start; stage <= id && cleared; stage++)
					{
						cleared = m_tables["Venture"].Find("ID", stage) == null || IsCleared(a, stage, 2);
					}
					if (cleared)
					{
						a.MidRewards.Add(id);
						AddItem(a, row.Int("ItemID"), 1);
						Send(s, "SC_MREWARD_ITEM", "ITEMID", row.Int("ItemID"), "COUNT", a.ItemCount(row.Int("ItemID")), "RID", id);
					}
					return;
				}
				start = row.Int("ID") + 1;
			}
		}

		/// <summary>
		/// A stage for the acting power its CombatPack Cost asks; hard and extreme open once the mode
		/// below is cleared (REASON STEP), ACT when acting power is short.
		/// </summary>
		private void CS_STARTVENTURE(Session s, Hashtable p)
		{
			Account a = s.Account;
			int id = I(p, "NID");
			int mode = I(p, "MODE");
			Row pack = m_tables["CombatPack"].Find("PackID", id);
			Row venture = VentureRow(id, mode);
			int cost = pack == null ? 0 : pack.Int("Cost");
			string reason = string.Empty;
			if (venture == null || pack == null || (mode > 0 && !IsCleared(a, id, mode - 1)))
			{
				reason = "STEP";
			}
			else if (a.AP < cost)
			{
				reason = "ACT";
			}
			s.VentureKey = NewTicks();
			s.VentureId = id;
			s.VentureMode = mode;
			if (reason.Length == 0)
			{
				a.AP -= cost;
			}
			Send(s, "SC_RESTARTVENTURE", "ActingPower", cost, "MODE", mode, "KEY", s.VentureKey, "bAble", reason.Length == 0, "REASON", reason);
		}

		/// <summary>
		/// The Venture row's Gold, Food and Exp on a win, plus the loot of the monsters picked up
		/// (Mover DropGold by level; GORF 0 gold, 1 food), and three bonus cards to choose from.
		/// </summary>
		private void CS_FINISHVENTURE(Session s, Hashtable p)
		{
			Account a = s.Account;
			int id = I(p, "NID");
			int mode = I(p, "MODE");
			bool succ = B(p, "bSucc") && s.VentureKey != 0 && s.VentureId == id && s.VentureMode == mode;
			s.VentureKey = 0;
			int lootGold = 0, lootFood = 0;
			foreach (object item in A(p, "MONSTERS"))
			{
				Hashtable monster = item as Hashtable;
				Row row = monster == null ? null : m_tables["Mover"].Find("ID", I(monster, "ID"));
				if (row != null)
				{
					int drop = row.Int("DropGold") + (Math.Max(1, I(monster, "LV")) - 1) * row.Int("DropGoldUp");
					if (I(monster, "GORF") == 0)
					{
						lootGold += drop;
					}
					else
					{
						lootFood += drop;
					}
				}
			}
			lootGold = AddGold(a, lootGold);
			lootFood = AddFood(a, lootFood);
			Row venture = VentureRow(id, mode);
			if (!succ || venture == null)
			{
				Send(s, "SC_REFINISHVENTURE", "bSucc", false, "Gold", 0, "Food", 0, "EXP", 0, "BP", 0, "MGOLD", lootGold, "MFOOD", lootFood);
				return;
			}
			int gold = AddGold(a, venture.Int("Gold"));
			int food = AddFood(a, venture.Int("Food"));
			int exp = venture.Int("Exp");
			if (!IsCleared(a, id, mode))
			{
				a.Cleared[id] = mode;
			}
			bool levelUp = AddExp(s, a, exp, false);
			// the cards' order is drawn for each win: the game pays the first, whichever card is picked
			string[] bonus = { "GOLD", "FOOD", "EXP" };
			int[] bonusCount = { venture.Int("Gold"), venture.Int("Food"), exp };
			int first = Roll(3);
			int second = (first + 1 + Roll(2)) % 3;
			s.Bonus = new string[] { bonus[first], bonus[second], bonus[3 - first - second] };
			s.BonusCount = new int[] { bonusCount[first], bonusCount[second], bonusCount[3 - first - second] };
			Send(s, "SC_REFINISHVENTURE", "bSucc", true, "Gold", gold, "Food", food, "EXP", exp, "BP", 0, "ITEM1", 0, "ITEM2", 0,
				"TEXP", a.Exp, "MGOLD", lootGold, "MFOOD", lootFood, "ID", id, "MODE", mode, "LVUP", levelUp,
				"R1", s.Bonus[0], "R1NUm", s.BonusCount[0], "R2", s.Bonus[1], "R2NUm", s.BonusCount[1], "R3", s.Bonus[2], "R3NUm", s.BonusCount[2]);
			if (levelUp)
			{
				Send(s, "SC_LEVELUP", "LV", a.Level, "NExp", a.Exp, "ActingPower", a.MaxAP, "Stamina", a.MaxStamina, "MAtt", MasteryTotal(a));
			}
		}

		/// <summary>The bonus card picked after a win: one of the three offered, given once.</summary>
		private void CS_BONUSREWARD(Session s, Hashtable p)
		{
			Account a = s.Account;
			int index = Array.IndexOf(s.Bonus, S(p, "ITEM"));
			if (index < 0 || s.BonusCount[index] != I(p, "COUNT"))
			{
				return;
			}
			int count = s.BonusCount[index];
			s.Bonus = new string[0];
			switch (S(p, "ITEM"))
			{
			case "GOLD":
				Send(s, "SC_ADD_GOLD", "GOLD", AddGold(a, count));
				break;
			case "FOOD":
				Send(s, "SC_ADD_FOOD", "FOOD", AddFood(a, count));
				break;
			case "BP":
				count = Math.Min(count, BP_MAX - a.BP);
				a.BP += count;
				Send(s, "SC_ADD_BP", "BP", count);
				break;
			case "CP":
				a.CR += count;
				Send(s, "SC_ADD_CR", "CR", count);
				break;
			case "EXP":
				AddExp(s, a, count, true);
				break;
			case "ITEM":
				AddItem(a, count, 1);
				Send(s, "SC_ADD_ITEM", "ITEMID", count, "COUNT", 1);
				break;
			}
		}

		// ---- endless tower ----

		/// <summary>The endless tower of grade n: the n-th CombatPack pack marked Event 1; its Cost is the acting power.</summary>
		private int EndlessCost(int grade)
		{
			List<int> packs = new List<int>();
			foreach (Row row in m_tables["CombatPack"].FindAll("Event", 1))
			{
				if (!packs.Contains(row.Int("PackID")))
				{
					packs.Add(row.Int("PackID"));
					if (packs.Count == grade)
					{
						return row.Int("Cost");
					}
				}
			}
			return -1;
		}

		private void CS_INFINITE_START(Session s, Hashtable p)
		{
			Account a = s.Account;
			int cost = EndlessCost(I(p, "ID"));
			if (cost < 0 || a.AP < cost)
			{
				Send(s, "SC_INFINITE_START", "SUCC", false);
				return;
			}
			a.AP -= cost;
			s.VentureKey = NewTicks();
			s.VentureId = I(p, "ID");
			Send(s, "SC_INFINITE_START", "SUCC", true, "ID", I(p, "ID"), "ActingPower", a.AP, "SH", 0, "SP", "0");
		}

		/// <summary>Keeps the loot; the record is the waves cleared (then the shorter time).</summary>
		private void CS_INFINITE_RESULT(Session s, Hashtable p)
		{
			Account a = s.Account;
			int wave = I(p, "WAVE");
			int gold = 0, food = 0;
			if (s.VentureKey != 0)
			{
				gold = AddGold(a, I(p, "GOLD"));
				food = AddFood(a, I(p, "FOOD"));
			}
			s.VentureKey = 0;
			int old = a.EndlessWave;
			if (wave > a.EndlessWave || (wave == a.EndlessWave && wave > 0 && I(p, "TIME") < a.EndlessTime))
			{
				a.EndlessWave = wave;
				a.EndlessTime = I(p, "TIME");
				a.EndlessGold = gold;
				a.EndlessFood = food;
			}
			Send(s, "SC_INFINITE_RESULT", "EGOLD", gold, "EFOOD", food, "OLD", old, "NEW", wave, "FOOD", a.Food, "GOLD", a.Gold);
		}

		// ---- rankings ----

		private List<Account> Ranked(Comparison<Account> order)
		{
			List<Account> list = new List<Account>(m_accounts.Values);
			list.Sort(order);
			return list;
		}

		private static int ByRP(Account x, Account y)
		{
			return x.RP != y.RP ? y.RP.CompareTo(x.RP) : x.Key.CompareTo(y.Key);
		}

		private static int ByEndless(Account x, Account y)
		{
			if (x.EndlessWave != y.EndlessWave)
			{
				return y.EndlessWave.CompareTo(x.EndlessWave);
			}
			return x.EndlessTime != y.EndlessTime ? x.EndlessTime.CompareTo(y.EndlessTime) : x.Key.CompareTo(y.Key);
		}

		/// <summary>Players by RP; AT attacks, AS wins. RTIME: minutes since the ranking was made (now).</summary>
		private void CS_RANK(Session s, Hashtable p)
		{
			List<Account> list = Ranked(ByRP);
			ArrayList ranks = new ArrayList();
			for (int i = 0; i < list.Count; i++)
			{
				ranks.Add(Fields("RANK", i + 1, "NAME", list[i].Nick, "LV", list[i].Level, "RP", list[i].RP, "AT", list[i].AttackTotal, "AS", list[i].AttackWins));
			}
			Send(s, "SC_RANK", "RANKS", ranks);
			Account a = s.Account;
			Send(s, "SC_RANK_MY", "MYRANK", list.IndexOf(a) + 1, "RTIME", 0, "AS", a.AttackWins, "AT", a.AttackTotal);
		}

		/// <summary>Endless tower records: most waves, then the shorter time.</summary>
		private void CS_PVERANK(Session s, Hashtable p)
		{
			List<Account> list = Ranked(ByEndless);
			ArrayList ranks = new ArrayList();
			foreach (Account other in list)
			{
				if (other.EndlessWave > 0)
				{
					ranks.Add(Fields("KEY", other.Key, "NAME", other.Nick, "TIME", other.EndlessTime, "GOLD", other.EndlessGold, "FOOD", other.EndlessFood));
				}
			}
			Send(s, "SC_PVERANK", "RANKS", ranks);
			Account a = s.Account;
			Send(s, "SC_PVERANK_MY", "MYRANK", a.EndlessWave > 0 ? list.IndexOf(a) + 1 : 0, "TIME", a.EndlessTime, "GOLD", a.EndlessGold, "FOOD", a.EndlessFood, "RTIME", 0);
		}
	}
}
