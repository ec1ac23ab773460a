// Stand-in for the game's login and game servers: friends, gifts, the calendar, events, coupons, achievements, mastery, the shops and the tutorial's end.
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>No table gives these: friend list size, requests a player may have out, BP a "hello" brings, calendar length.</summary>
		public const int FRIEND_MAX = 30;
		public const int REQUEST_MAX = 10;
		public const int HELLO_BP = 10;
		public const int CALENDAR_DAYS = 28;
		/// <summary>Crystal packs of the shop (the counts ShopCristal knows) and their prices.</summary>
		public static int[] CRYSTAL_COUNTS = new int[] { 20, 120, 240, 640, 1280, 1920, 3000 };
		public static int[] CRYSTAL_PRICES = new int[] { 1000, 5000, 10000, 25000, 50000, 75000, 110000 };

		// ---- friends ----

		private ArrayList PlayerRows(IEnumerable<int> keys)
		{
			ArrayList list = new ArrayList();
			foreach (int key in keys)
			{
				Account other = GetAccount(key);
				if (other != null)
				{
					list.Add(PlayerRow(other, "FKEY", "FNAME"));
				}
			}
			return list;
		}

		private void CS_LOOKFRIEND(Session s, Hashtable p)
		{
			List<int> found = new List<int>();
			string nick = S(p, "FNAME");
			foreach (Account other in m_accounts.Values)
			{
				if (other != s.Account && nick.Length > 0 && other.Nick.IndexOf(nick, StringComparison.OrdinalIgnoreCase) >= 0)
				{
					found.Add(other.Key);
				}
			}
			Send(s, "SC_LOOKFRIEND", "FRIENDS", PlayerRows(found));
		}

		/// <summary>Players who are not yet friends nor asked, in random order.</summary>
		private void CS_RANDOMFRIENDS(Session s, Hashtable p)
		{
			Account a = s.Account;
			List<int> found = new List<int>();
			foreach (Account other in m_accounts.Values)
			{
				if (other != a && !a.Friends.Contains(other.Key) && !a.Requests.Contains(other.Key))
				{
					found.Insert(Roll(found.Count + 1), other.Key);
				}
			}
			Send(s, "SC_RANDOMFRIENDS", "FRIEND", PlayerRows(found));
		}

		private void CS_REQ_FRIEND_LIST(Session s, Hashtable p)
		{
			Send(s, "SC_REQ_FRIEND_LIST", "FRIEND", PlayerRows(s.Account.Requests));
		}

		private void CS_MAIL_FRIEND_LIST(Session s, Hashtable p)
		{
			ArrayList list = new ArrayList();
			foreach (FriendMail mail in s.Account.Mails)
			{
				Account from = GetAccount(mail.From);
				if (from != null)
				{
					Hashtable row = PlayerRow(from, "SKEY", "SNAME");
					row["KEY"] = mail.Key.ToString();
					list.Add(row);
				}
			}
			Send(s, "SC_MAIL_FRIEND_LIST", "MAIL", list);
		}

		/// <summary>already (friends), Ralready (asked before), Over (my list full), fOver (theirs), ten (too many out).</summary>
		private void CS_MAKEFRIEND(Session s, Hashtable p)
		{
			Account a = s.Account;
			Account other = GetAccount(I(p, "FKEY"));
			string reason = string.Empty;
			if (other == null || other == a || a.Friends.Contains(other.Key))
			{
				reason = "already";
			}
			else if (a.Requests.Contains(other.Key))
			{
				reason = "Ralready";
			}
			else if (a.Friends.Count >= FRIEND_MAX)
			{
				reason = "Over";
			}
			else if (other.Friends.Count >= FRIEND_MAX)
			{
				reason = "fOver";
			}
			else if (a.Requests.Count >= REQUEST_MAX)
			{
				reason = "ten";
			}
			if (reason.Length == 0)
			{
				a.Requests.Add(other.Key);
				FriendMail mail = new FriendMail();
				mail.Key = m_nextGift++;
				mail.From = a.Key;
				other.Mails.Add(mail);
			}
			Send(s, "SC_MAKEFRIEND", "FKEY", I(p, "FKEY"), "BABLE", reason.Length == 0, "REASON", reason);
		}

		private void CS_DELETE_FREQ(Session s, Hashtable p)
		{
			Account a = s.Account;
			Account other = GetAccount(I(p, "FRIEND"));
			a.Requests.Remove(I(p, "FRIEND"));
			if (other != null)
			{
				other.Mails.RemoveAll(delegate(FriendMail mail) { return mail.From == a.Key; });
			}
			Send(s, "SC_REMOVE_REQFRIEND", "FKEY", I(p, "FRIEND"));
		}

		/// <summary>Answers a request: accepted, both become friends (Over/fOver when a list is full, DELETE when it is gone).</summary>
		private void CS_FRIEND_OK_NO(Session s, Hashtable p)
		{
			Account a = s.Account;
			Account other = GetAccount(I(p, "TOKEY"));
			bool ok = B(p, "BOK");
			FriendMail mail = a.Mails.Find(delegate(FriendMail m) { return m.Key == I(p, "KEY"); });
			string reason = string.Empty;
			if (mail == null || other == null || !other.Requests.Contains(a.Key))
			{
				reason = "DELETE";
			}
			else if (ok && a.Friends.Count >= FRIEND_MAX)
			{
				reason = "Over";
			}
			else if (ok && other.Friends.Count >= FRIEND_MAX)
			{
				reason = "fOver";
			}
			if (mail != null && reason != "Over" && reason != "fOver")
			{
				a.Mails.Remove(mail);
			}
			if (other != null && reason.Length == 0)
			{
				other.Requests.Remove(a.Key);
				if (ok)
				{
					a.Friends.Add(other.Key);
					other.Friends.Add(a.Key);
				}
				Push(other, "SC_REJECT_REQFRIEND", "BOOL", ok, "FNAME", a.Nick, "FKEY", a.Key);
			}
			Send(s, "SC_FRIEND_OK_NO", "TOKEY", I(p, "TOKEY"), "REASON", reason, "BOK", ok && reason.Length == 0);
		}

		private void CS_ALL_FRIENDSLIST(Session s, Hashtable p)
		{
			Account a = s.Account;
			ArrayList list = new ArrayList();
			foreach (int key in a.Friends)
			{
				Account other = GetAccount(key);
				if (other == null)
				{
					continue;
				}
				DateTime hello;
				bool said = a.Hellos.TryGetValue(key, out hello);
				Hashtable row = PlayerRow(other, "FKEY", "FNAME");
				row["MONTH"] = said ? hello.Month.ToString() : "0";
				row["DAY"] = said ? hello.Day.ToString() : "0";
				row["FUID"] = other.Fuid;
				list.Add(row);
			}
			Send(s, "SC_ALL_FRIENDSLIST", "FRIEND", list);
		}

		private void CS_KICK_FRIEND(Session s, Hashtable p)
		{
			Account other = GetAccount(I(p, "FKEY"));
			s.Account.Friends.Remove(I(p, "FKEY"));
			if (other != null)
			{
				other.Friends.Remove(s.Account.Key);
			}
			Send(s, "SC_KICK_FRIEND", "FKEY", I(p, "FKEY"));
		}

		/// <summary>Once a day per friend: the friend gets HELLO_BP.</summary>
		private void CS_BPSENDFRIEND(Session s, Hashtable p)
		{
			Account a = s.Account;
			int key = I(p, "FKEY");
			Account other = GetAccount(key);
			DateTime last;
			bool succ = other != null && a.Friends.Contains(key) && (!a.Hellos.TryGetValue(key, out last) || last.Date != DateTime.Today);
			if (succ)
			{
				a.Hellos[key] = DateTime.Now;
				int bp = Math.Min(HELLO_BP, BP_MAX - other.BP);
				other.BP += bp;
				Push(other, "SC_ADD_BP", "BP", bp);
			}
			a.Hellos.TryGetValue(key, out last);
			Send(s, "SC_BPSENDFRIEND", "FKEY", key, "SUCC", succ, "MONTH", last.Month, "DAY", last.Day);
		}

		/// <summary>The players among the Facebook friends sent (by FUID).</summary>
		private void CS_FACEBOOK_FRIEND(Session s, Hashtable p)
		{
			ArrayList list = new ArrayList();
			foreach (object item in A(p, "FACEFRIEND"))
			{
				Hashtable friend = item as Hashtable;
				if (friend == null)
				{
					continue;
				}
				Account other = null;
				foreach (Account account in m_accounts.Values)
				{
					if (account.Fuid != "0" && account.Fuid == S(friend, "FUID"))
					{
						other = account;
					}
				}
				Hashtable row = other == null ? Fields("KEYID", 0, "NICK", string.Empty, "LV", 0, "HHANDLE", 0, "HID", 0) : PlayerRow(other, "KEYID", "NICK");
				row["FUID"] = S(friend, "FUID");
				list.Add(row);
			}
			Send(s, "SC_FACEBOOK_FRIEND", "FACEFRIEND", list);
		}

		// ---- gifts ----

		/// <summary>
		/// Opens a gift: its Giftboxtable item and count. Inventory items are kept; the others are
		/// used at once by their UseType (gold, food, BP, acting power, stamina).
		/// </summary>
		private void CS_GET_GIFTBOX(Session s, Hashtable p)
		{
			Account a = s.Account;
			Gift gift = a.Gifts.Find(delegate(Gift g) { return g.Key == I(p, "KEY"); });
			Row box = gift == null ? null : m_tables["Giftboxtable"].Find("GiftID", gift.Box);
			if (box == null)
			{
				return;
			}
			int id = box.Int("ItemID");
			int count = box.Int("Count");
			Row item = m_tables.ShopItem(id);
			string use = item == null ? "NONE" : item.Str("UseType");
			bool inventory = item == null || item.Str("InventoryType") != "FALSE";
			if (!inventory && use == "GOLD" && a.Gold + count > GoldCap(a))
			{
				Send(s, "SC_ADD_GOLD_FAIL");
				return;
			}
			if (!inventory && use == "FOOD" && a.Food + count > FoodCap(a))
			{
				Send(s, "SC_ADD_FOOD_FAIL");
				return;
			}
			if (!inventory && use == "BP" && a.BP + count > BP_MAX)
			{
				Send(s, "SC_OVER_BP", "BP", a.BP);
				return;
			}
			a.Gifts.Remove(gift);
			if (inventory)
			{
				AddItem(a, id, count);
			}
			else if (use == "GOLD")
			{
				Send(s, "SC_ADD_GOLD", "GOLD", AddGold(a, count));
			}
			else if (use == "FOOD")
			{
				Send(s, "SC_ADD_FOOD", "FOOD", AddFood(a, count));
			}
			else if (use == "BP")
			{
				a.BP += count;
				Send(s, "SC_ADD_BP", "BP", count);
			}
			else if (use == "ACTINGPOINT")
			{
				a.AP += count;
				Send(s, "SC_ACTINGPOWER", "ActingPower", a.AP);
			}
			else if (use == "STAMINA")
			{
				a.Stamina += count;
				Send(s, "SC_STAMINA", "Stamina", a.Stamina);
			}
			Send(s, "SC_GET_GIFTBOX", "ITEM", id, "COUNT", count, "KEY", gift.Key);
		}

		/// <summary>A gift the client asks for (tutorial end, links): once per Giftboxtable box.</summary>
		private void CS_GIFT_BOX(Session s, Hashtable p)
		{
			Account a = s.Account;
			int box = I(p, "BOX");
			if (m_tables["Giftboxtable"].Find("GiftID", box) == null || a.AskedBoxes.Contains(box))
			{
				return;
			}
			a.AskedBoxes.Add(box);
			SendGift(s, NewGift(a, S(p, "FROM"), box, S(p, "MAIL")));
		}

		// ---- calendar ----

		/// <summary>The calendar's gifts: the Giftboxtable boxes in order, one a day.</summary>
		private int DayGift(int day)
		{
			List<Row> rows = m_tables["Giftboxtable"].Rows;
			return rows.Count == 0 ? 0 : rows[(day - 1) % rows.Count].Int("GiftID");
		}

		private void CS_GETDAY(Session s, Hashtable p)
		{
			Account a = s.Account;
			if (a.DailyDays >= CALENDAR_DAYS && a.DailyLast.Date != DateTime.Today)
			{
				a.DailyDays = 0;
			}
			Send(s, "SC_GETDAY", "GETDAYS", a.DailyDays);
		}

		private void CS_DAILYEVENT_GIFTS(Session s, Hashtable p)
		{
			ArrayList list = new ArrayList();
			for (int day = 1; day <= CALENDAR_DAYS && DayGift(day) != 0; day++)
			{
				list.Add(Fields("DAY", day, "GIFT", DayGift(day)));
			}
			Send(s, "SC_DAILYEVENT_GIFTS", "DAYGIFTS", list);
		}

		/// <summary>Today's box, once a day, into the gift box.</summary>
		private void CS_REQ_DAILYGIFT(Session s, Hashtable p)
		{
			Account a = s.Account;
			bool get = a.DailyLast.Date != DateTime.Today && a.DailyDays < CALENDAR_DAYS && DayGift(a.DailyDays + 1) != 0;
			Send(s, "SC_REQ_DAILYGIFT", "GET", get);
			if (get)
			{
				a.DailyDays++;
				a.DailyLast = DateTime.Now;
				SendGift(s, NewGift(a, "Daily", DayGift(a.DailyDays), "event"));
			}
		}

		// ---- events ----

		private static string Line(string[] lines, int index)
		{
			return index < lines.Length ? lines[index] : string.Empty;
		}

		/// <summary>
		/// The last event's result (the player's places in the invasion and endless rankings, 0 =
		/// unranked, with the reward lines) and the event under way with the heroes it favours.
		/// </summary>
		private void SendEvents(Session s)
		{
			Account a = s.Account;
			EventInfo last = LastEvent;
			if (last != null)
			{
				int pve = a.EndlessWave > 0 ? Ranked(ByEndless).IndexOf(a) + 1 : 0;
				Send(s, "SC_LAST_EVENT_INFO", "START", last.Start, "END", last.End, "PVP", Ranked(ByRP).IndexOf(a) + 1, "PVE", pve,
					"PVP1", Line(last.PvpRewards, 0), "PVP2", Line(last.PvpRewards, 1), "PVP3", Line(last.PvpRewards, 2),
					"PVE1", Line(last.PveRewards, 0), "PVE2", Line(last.PveRewards, 1), "PVE3", Line(last.PveRewards, 2));
			}
			EventInfo now = Event;
			if (now != null)
			{
				Send(s, "SC_STRONG_HERO_INFO", "EHERO", now.EndlessHero, "PHERO", now.InvadeHero, "START", now.Start, "END", now.End);
			}
		}

		// ---- coupons ----

		/// <summary>A code of CouponItems gives its item once per account (USE after); others are unknown.</summary>
		private void CS_COUPON(Session s, Hashtable p)
		{
			Account a = s.Account;
			string code = S(p, "ID");
			int[] item;
			if (!CouponItems.TryGetValue(code, out item))
			{
				Send(s, "SC_COUPON", "ITEMID", 0, "MSG", string.Empty);
				return;
			}
			if (a.Coupons.Contains(code))
			{
				Send(s, "SC_COUPON", "ITEMID", 0, "MSG", "USE");
				return;
			}
			a.Coupons.Add(code);
			AddItem(a, item[0], item[1]);
			Send(s, "SC_COUPON", "ITEMID", item[0], "COUNT", item[1], "TCOUNT", a.ItemCount(item[0]), "MSG", string.Empty);
		}

		// ---- achievements ----

		/// <summary>
		/// The measure an achievement type counts: 0 (grade) the player's level, 1 (PvE) the ventures
		/// cleared, 2 (PvP) the attacks won, 3 (special) the floors built.
		/// </summary>
		private int AchieveValue(Account a, int type)
		{
			switch (type)
			{
			case 0:
				return a.Level;
			case 1:
				return a.Cleared.Count;
			case 2:
				return a.AttackWins;
			default:
				return a.Floors.Count;
			}
		}

		private List<int> AchieveGroups()
		{
			List<int> groups = new List<int>();
			foreach (Row row in m_tables["Archievement"].Rows)
			{
				if (!groups.Contains(row.Int("Group")))
				{
					groups.Add(row.Int("Group"));
				}
			}
			return groups;
		}

		private Row Achievement(int group, int priority)
		{
			foreach (Row row in m_tables["Archievement"].FindAll("Group", group))
			{
				if (row.Int("Priority") == priority)
				{
					return row;
				}
			}
			return null;
		}

		private int Priority(Account a, int group)
		{
			int priority;
			return a.Achieved.TryGetValue(group, out priority) ? priority : 1;
		}

		private void CS_AR_INFO(Session s, Hashtable p)
		{
			Account a = s.Account;
			ArrayList list = new ArrayList();
			foreach (int group in AchieveGroups())
			{
				Row first = m_tables["Archievement"].Find("Group", group);
				list.Add(Fields("G", group, "P", Priority(a, group), "V", AchieveValue(a, first.Int("Type"))));
			}
			Send(s, "SC_AR_INFO", "AR", list);
		}

		/// <summary>Claims the group's current step once its Value is reached; RewardType 0 gold … 5 a gift (GiftboxString).</summary>
		private void CS_AR_GET(Session s, Hashtable p)
		{
			Account a = s.Account;
			int group = I(p, "G");
			Row row = Achievement(group, Priority(a, group));
			if (row == null || row.Int("Priority") != I(p, "P") || AchieveValue(a, row.Int("Type")) < row.Int("Value"))
			{
				Send(s, "SC_AR_GET", "SUCC", false);
				return;
			}
			a.Achieved[group] = Priority(a, group) + 1;
			int value = row.Int("RewardValue");
			switch (row.Int("RewardType"))
			{
			case 0:
				Send(s, "SC_ADD_GOLD", "GOLD", AddGold(a, value));
				break;
			case 1:
				Send(s, "SC_ADD_FOOD", "FOOD", AddFood(a, value));
				break;
			case 2:
				Send(s, "SC_ADD_GOLD", "GOLD", AddGold(a, value));
				Send(s, "SC_ADD_FOOD", "FOOD", AddFood(a, value));
				break;
			case 3:
				value = Math.Min(value, BP_MAX - a.BP);
				a.BP += value;
				Send(s, "SC_ADD_BP", "BP", value);
				break;
			case 4:
				a.CR += value;
				Send(s, "SC_ADD_CR", "CR", value);
				break;
			case 5:
				Row gift = m_tables["GiftboxString"].Find("ID", value);
				if (gift != null)
				{
					SendGift(s, NewGift(a, "Achievement", gift.Int("GiftBoxID"), string.Empty));
				}
				break;
			}
			Send(s, "SC_AR_GET", "SUCC", true, "G", group);
		}

		// ---- mastery ----

		private static ArrayList MasteryList(Dictionary<int, int> mastery)
		{
			ArrayList list = new ArrayList();
			foreach (KeyValuePair<int, int> pair in mastery)
			{
				list.Add(Fields("ID", pair.Key, "COUNT", pair.Value));
			}
			return list;
		}

		private static int MasteryUsed(Account a)
		{
			int used = 0;
			foreach (int count in a.Mastery.Values)
			{
				used += count;
			}
			return used;
		}

		/// <summary>
		/// A new set of points: each mastery up to its Point, its tier open once ConsumePoint points
		/// are in its type, all within the player's total.
		/// </summary>
		private void CS_MASTERY_INFOS(Session s, Hashtable p)
		{
			Account a = s.Account;
			Dictionary<int, int> mastery = new Dictionary<int, int>();
			Dictionary<string, int> byType = new Dictionary<string, int>();
			bool succ = true;
			int used = 0;
			foreach (object item in A(p, "MASTERYS"))
			{
				Hashtable entry = item as Hashtable;
				Row row = entry == null ? null : m_tables["Mastery"].Find("MasteryID", I(entry, "ID"));
				int count = entry == null ? 0 : I(entry, "COUNT");
				if (row == null || count < 0 || count > row.Int("Point") || mastery.ContainsKey(row.Int("MasteryID")))
				{
					succ = false;
					break;
				}
				if (count > 0)
				{
					mastery[row.Int("MasteryID")] = count;
					string type = row.Str("MasteryType");
					byType[type] = (byType.ContainsKey(type) ? byType[type] : 0) + count;
					used += count;
				}
			}
			foreach (KeyValuePair<int, int> pair in mastery)
			{
				Row row = m_tables["Mastery"].Find("MasteryID", pair.Key);
				succ = succ && byType[row.Str("MasteryType")] - pair.Value >= row.Int("ConsumePoint");
			}
			if (succ && used <= MasteryTotal(a))
			{
				a.Mastery = mastery;
			}
			else
			{
				succ = false;
			}
			Send(s, "SC_MASTERY_INFOS", "SUCC", succ, "MASTERYS", MasteryList(a.Mastery), "TOTAL", MasteryTotal(a), "POINT", MasteryUsed(a));
		}

		/// <summary>One more point for the Masterycost ExtraMastery row numbered by the points bought.</summary>
		private void CS_EXTRAMASTERY(Session s, Hashtable p)
		{
			Account a = s.Account;
			Row cost = null;
			foreach (Row row in m_tables["Masterycost"].FindAll("Number", a.ExtraMastery + 1))
			{
				if (row.Str("Type") == "ExtraMastery")
				{
					cost = row;
				}
			}
			if (cost != null && a.CR >= cost.Int("CrystalCost"))
			{
				a.CR -= cost.Int("CrystalCost");
				a.ExtraMastery++;
			}
			Send(s, "SC_EXTRAMASTERY", "CRY", a.CR, "EXTRA", MasteryTotal(a));
		}

		/// <summary>Clears every point for the Masterycost Reset price; COUNT -1 when crystals are short.</summary>
		private void CS_RESET_MASTERY(Session s, Hashtable p)
		{
			Account a = s.Account;
			Row cost = m_tables["Masterycost"].Find("Type", "Reset");
			int price = cost == null ? 0 : cost.Int("CrystalCost");
			if (a.CR < price)
			{
				Send(s, "SC_RESET_MASTERY", "COUNT", -1, "CRY", a.CR);
				return;
			}
			a.CR -= price;
			a.Mastery.Clear();
			Send(s, "SC_RESET_MASTERY", "COUNT", MasteryTotal(a), "CRY", a.CR);
		}

		// ---- shops ----

		private void CS_REQ_CRINFOS(Session s, Hashtable p)
		{
			ArrayList list = new ArrayList();
			for (int i = 0; i < CRYSTAL_COUNTS.Length; i++)
			{
				list.Add(Fields("COUTN", CRYSTAL_COUNTS[i], "COST", CRYSTAL_PRICES[i], "RATE", 0, "BCP", 0, "BITEM1", 0, "BITEM2", 0));
			}
			Send(s, "SC_REQ_CRINFOS", "CRINFO", list);
		}

		/// <summary>A store purchase is never paid here: no crystals are ever credited for one.</summary>
		private void CS_BUY_CR(Session s, Hashtable p)
		{
			Send(s, "SC_BUY_CR", "SUCC", false, "CR", s.Account.CR, "ADDCR", 0);
		}

		private void CS_CH_CREATE(Session s, Hashtable p)
		{
			Send(s, "SC_CH_CREATE", "ORDERID", NewTicks());
		}

		private void CS_CH_QUERY(Session s, Hashtable p)
		{
			CS_BUY_CR(s, p);
		}

		/// <summary>COUNT of an item at the Shoptable price of the tier holding that many (Stack), in crystals.</summary>
		private void CS_BUY_ITEM(Session s, Hashtable p)
		{
			Account a = s.Account;
			int id = I(p, "ITEMID");
			int count = I(p, "COUNT");
			Row tier = null;
			foreach (Row row in m_tables["Shoptable"].FindAll("ItemID", id))
			{
				if (row.Int("Stack") == count)
				{
					tier = row;
				}
			}
			Row first = m_tables.ShopItem(id);
			if (tier == null || first == null || first.Str("ItemType") == "NOT_BUY" || a.CR < tier.Int("Buyprice"))
			{
				count = 0;
			}
			else
			{
				a.CR -= tier.Int("Buyprice");
				AddItem(a, id, count);
			}
			Send(s, "SC_BUY_ITEM", "ITEMID", id, "COUNT", count, "TCOUNT", a.ItemCount(id), "CR", a.CR);
		}

		/// <summary>
		/// Uses one item of the inventory by its Shoptable UseType: acting power and stamina refill,
		/// gold and food fill the storage (SC_USE_ITEM_FAIL when full), a hero ticket draws a hero,
		/// a gear box a shop gear into the bag.
		/// </summary>
		private void CS_USE_ITEM(Session s, Hashtable p)
		{
			Account a = s.Account;
			int id = I(p, "ITEMID");
			Row item = m_tables.ShopItem(id);
			string use = item == null ? "NONE" : item.Str("UseType");
			if (a.ItemCount(id) <= 0 || (use == "GOLD" && a.Gold >= GoldCap(a)) || (use == "FOOD" && a.Food >= FoodCap(a))
				|| (use != "ACTINGPOINT" && use != "STAMINA" && use != "GOLD" && use != "FOOD" && use != "HEROGATCHA" && use != "GEARRANDOMBOX"))
			{
				Send(s, "SC_USE_ITEM_FAIL", "ITEMID", id);
				return;
			}
			if (use == "HEROGATCHA" || use == "GEARRANDOMBOX")
			{
				List<Row> gears = new List<Row>();
				foreach (Row row in m_tables["Gears"].FindAll("SellType", 0))
				{
					gears.Add(row);
				}
				int hero = DrawHero();
				if (use == "HEROGATCHA" ? (hero == 0 || a.Heroes.Count >= HERO_MAX) : (gears.Count == 0 || a.Bag.Count >= a.GearBag))
				{
					Send(s, "SC_RANDOMBOX", "REASON", use == "HEROGATCHA" ? "HERO" : "INVEN");
					return;
				}
				AddItem(a, id, -1);
				Send(s, "SC_ADD_ITEM", "ITEMID", id, "COUNT", -1);
				if (use == "HEROGATCHA")
				{
					ArrayList list = new ArrayList();
					list.Add(HeroEntry(a, NewHero(a, hero)));
					Send(s, "SC_HERO_ITEM", "HINFO", list);
					return;
				}
				Gear gear = new Gear();
				gear.Id = gears[Roll(gears.Count)].Int("ID");
				gear.Level = 1;
				long key = NewTicks();
				a.Bag[key] = gear;
				Send(s, "SC_RANDOMBOX", "REASON", string.Empty, "GearID", gear.Id, "Time", key);
				return;
			}
			AddItem(a, id, -1);
			if (use == "ACTINGPOINT")
			{
				a.AP = Math.Max(a.AP, a.MaxAP);
				Send(s, "SC_ACTINGPOWER", "ActingPower", a.AP);
			}
			else if (use == "STAMINA")
			{
				a.Stamina = Math.Max(a.Stamina, a.MaxStamina);
				Send(s, "SC_STAMINA", "Stamina", a.Stamina);
			}
			else if (use == "GOLD")
			{
				Send(s, "SC_ADD_GOLD", "GOLD", AddGold(a, GoldCap(a)));
			}
			else
			{
				Send(s, "SC_ADD_FOOD", "FOOD", AddFood(a, FoodCap(a)));
			}
			Send(s, "SC_USE_ITEM", "ITEMID", id, "TCOUNT", a.ItemCount(id));
		}

		// ---- tutorial ----

		/// <summary>The tutorial's end: its step is kept and the balances go back to the client.</summary>
		private void CS_TUTORIAL(Session s, Hashtable p)
		{
			Account a = s.Account;
			a.Tutorial = I(p, "STEP");
			Send(s, "SC_TUTORIAL_END", "GOLD", a.Gold, "FOOD", a.Food, "STAMINA", a.Stamina, "AP", a.AP, "BP", a.BP, "CRY", a.CR);
		}
	}
}
