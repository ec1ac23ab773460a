// Stand-in for the game's login and game servers: the login socket, the game session and the loading chain.
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameServer
{
	public partial class Server
	{
		public const int NICK_MAX = 10;

		// ---- login socket ----

		private void CL_CONNECT(Session s, Hashtable p)
		{
			Send(s, "LC_NOTICE", "NOTICE", LoginNotice);
		}

		private void CL_VER_CH(Session s, Hashtable p)
		{
			string version = Version == null ? S(p, "VER") : Version;
			Send(s, "LC_VER_CH", "VER", version, "SUCC", version == S(p, "VER"));
		}

		private void CL_Welvevio_LOGIN(Session s, Hashtable p)
		{
			string userId = S(p, "USERID");
			Account account = userId.Length == 0 ? null : FindAccount(userId);
			if (account == null || account.Npc || account.UserId != userId)
			{
				Send(s, "LC_FAILPACKET", "reason", "NOID");
				return;
			}
			Send(s, "LC_LOGIN", "SUCC", true, "IP", "127.0.0.1", "PORT", GamePort, "KEY", account.Key);
		}

		private void CL_Welvevio_MAKE_ID(Session s, Hashtable p)
		{
			string nick = S(p, "NICK");
			string id = MakeId(nick, S(p, "USERID"), B(p, "GUEST"), S(p, "FUID"));
			Send(s, "LC_MAKE_ID", "NICK", nick, "ID", id);
		}

		private void CL_MAKE_ID(Session s, Hashtable p)
		{
			string nick = S(p, "NICK");
			Send(s, "LC_MAKE_ID", "NICK", nick, "ID", MakeId(nick, string.Empty, true, "0"));
		}

		/// <summary>
		/// Makes the account and returns its login id, or the reason it was refused: "Short",
		/// "TOOLONG" or "already" (the nick, or the sign-in uid, is taken).
		/// </summary>
		private string MakeId(string nick, string userId, bool guest, string fuid)
		{
			if (nick.Trim().Length == 0)
			{
				return "Short";
			}
			if (nick.Length > NICK_MAX)
			{
				return "TOOLONG";
			}
			if (FindAccount(nick) != null || (userId.Length > 0 && FindAccount(userId) != null))
			{
				return "already";
			}
			Account account = NewAccount(nick, userId, guest);
			if (userId.Length == 0)
			{
				account.UserId = "G" + account.Key;
			}
			account.Fuid = fuid.Length == 0 ? "0" : fuid;
			return account.UserId;
		}

		private void CL_CLOSE(Session s, Hashtable p)
		{
			s.Close();
		}

		// ---- game session ----

		private void CS_Welvevio_LOGIN(Session s, Hashtable p)
		{
			Account account = GetAccount(I(p, "KEY"));
			if (account == null || account.Npc)
			{
				Send(s, "SC_FORCEDIS");
				return;
			}
			Bind(s, account, true);
			if (GameNotice.Length > 0)
			{
				Send(s, "SC_NOTICE", "NOTICE", GameNotice);
			}
			Send(s, "SUCCPACKET", "pkName", "CS_Welvevio_LOGIN");
		}

		private void CS_CH_LOGIN(Session s, Hashtable p)
		{
			Account account = GetAccount(I(p, "KEY"));
			if (account == null || account.Npc)
			{
				Send(s, "SC_CH_LOGIN_FAIL", "REASON", "A");
				return;
			}
			CS_Welvevio_LOGIN(s, p);
		}

		private void CS_MAKE_ID(Session s, Hashtable p)
		{
			string nick = S(p, "NICK");
			string id = MakeId(nick, S(p, "UID"), false, "0");
			Account account = FindAccount(id);
			Send(s, "SC_MAKE_ID", "NICK", nick, "UID", id, "KEY", account == null ? 0 : account.Key);
		}

		private void CS_DEFENDING(Session s, Hashtable p)
		{
			Send(s, "SC_DEFENDING", "DEF", false);
		}

		private void CS_RELOGIN(Session s, Hashtable p)
		{
			Account account = GetAccount(I(p, "KEY"));
			if (account == null || account.Npc)
			{
				Send(s, "SC_FORCEDIS");
				return;
			}
			Bind(s, account, false);
			Send(s, "RESUCCPACKET", "pkName", "CS_RELOGIN");
		}

		/// <summary>
		/// The account's game session is now s; an older one is told it was logged in elsewhere
		/// (GC_DUPPLAYER), or, on a reconnect, just let go.
		/// </summary>
		private void Bind(Session s, Account account, bool duplicate)
		{
			Session old = GameSession(account);
			while (old != null && old != s)
			{
				if (duplicate)
				{
					Send(old, "GC_DUPPLAYER");
				}
				old.Account = null;
				old = GameSession(account);
			}
			s.Account = account;
		}

		/// <summary>The heartbeat (once loading is done) also brings back regenerated acting power and stamina.</summary>
		private void CS_HERATBEAT(Session s, Hashtable p)
		{
			Send(s, "SC_HERATBEAT");
			if (s.Account != null && s.Account.Regenerated)
			{
				s.Account.Regenerated = false;
				Send(s, "SC_ACTINGPOWER", "ActingPower", s.Account.AP);
				Send(s, "SC_STAMINA", "Stamina", s.Account.Stamina);
			}
		}

		private void CS_BACKGROUND(Session s, Hashtable p)
		{
			s.Account.Background = B(p, "BACK");
		}

		private void CS_BUYING_STATE(Session s, Hashtable p)
		{
			s.Account.Buying = B(p, "BUY");
		}

		private void CS_PUSH_STATE(Session s, Hashtable p)
		{
			s.Account.PushAttack = B(p, "ATK");
			s.Account.PushFriend = B(p, "FRI");
		}

		private void CS_UPDATE_FUID(Session s, Hashtable p)
		{
			s.Account.Fuid = S(p, "FUID");
		}

		private void CS_CLOSECLIENT(Session s, Hashtable p)
		{
			s.Target = null;
		}

		/// <summary>A guest asks to become the signed-in account USERID: allowed if no account has it.</summary>
		private void CS_REQ_OFFCAILID(Session s, Hashtable p)
		{
			bool free = FindAccount(S(p, "USERID")) == null;
			Send(s, "SC_REQ_OFFCAILID", "SUCCESS", free, "NICK", s.Account.Nick);
		}

		private void CS_TW_CHANGE_GUEST(Session s, Hashtable p)
		{
			if (FindAccount(S(p, "UID")) == null)
			{
				s.Account.UserId = S(p, "UID");
				s.Account.Guest = false;
			}
			Send(s, "SC_TW_CHANGE_GUEST");
		}

		// ---- loading chain ----

		private void CS_REQUESTPLAYERINFO(Session s, Hashtable p)
		{
			Account a = s.Account;
			a.Regenerated = false;
			int shield = a.Shielded ? (int)(a.ShieldEnd - DateTime.Now).TotalSeconds : 0;
			Send(s, "SC_PLAYERINFO", "KEY", a.Key, "EARNGOLD", a.EarnGold, "MAXGOLD", a.MaxGold,
				"EARNFOOD", a.EarnFood, "MAXFOOD", a.MaxFood, "Gold", a.Gold, "Food", a.Food,
				"LV", a.Level, "EXP", a.Exp, "ActingPower", a.AP, "MaxActingPower", a.MaxAP,
				"BP", a.BP, "CR", a.CR, "RP", a.RP, "Stamina", a.Stamina, "MaxStamina", a.MaxStamina,
				"NICK", a.Nick, "LASTATTACKTIME", shield, "GEARBAG", a.GearBag, "TUTORIAL", a.Tutorial,
				"PEACE", a.Peace);
		}

		private void CS_GIFTBOX_LIST(Session s, Hashtable p)
		{
			ArrayList gifts = new ArrayList();
			foreach (Gift gift in s.Account.Gifts)
			{
				gifts.Add(Fields("GIFT", gift.Key, "FROM", gift.From, "BOX", gift.Box, "MAIL", gift.Mail, "TIME", gift.Time));
			}
			Send(s, "SC_GIFTBOX_LIST", "GIFT", gifts);
		}

		private void CS_REQ_MASTERY(Session s, Hashtable p)
		{
			Account a = s.Account;
			Send(s, "SC_REQ_MASTERY", "MASTERYS", MasteryList(a.Mastery), "TOTAL", MasteryTotal(a),
				"POINT", MasteryUsed(a), "EXTRA", a.ExtraMastery);
		}

		/// <summary>The home load's heroes; rented heroes whose time is up are gone.</summary>
		private void CS_ALL_HEROINFOS(Session s, Hashtable p)
		{
			s.Target = null;
			foreach (Hero hero in new List<Hero>(s.Account.Heroes.Values))
			{
				if (hero.Rent && hero.RentEnd <= DateTime.Now)
				{
					s.Account.Heroes.Remove(hero.Handle);
				}
			}
			Send(s, "SC_ALL_HEROINFOS", "HEROS", HeroList(s.Account, false), "FINISH", true);
		}

		private void CS_REQUESTFLOORINFO(Session s, Hashtable p)
		{
			SendFloors(s, s.Account, "SC_FLOORINFOS", true);
		}

		private void CS_DFLOORINFOS(Session s, Hashtable p)
		{
			SendFloors(s, Defender(s), "SC_DFLOORINFOS", false);
		}

		private void CS_ALL_ITEMS(Session s, Hashtable p)
		{
			ArrayList items = new ArrayList();
			foreach (KeyValuePair<int, int> item in s.Account.Items)
			{
				items.Add(Fields("ID", item.Key, "COUNT", item.Value));
			}
			Send(s, "SC_ALL_ITEMS", "ITEMS", items);
		}

		private void CS_RESTARTGEARINFOS(Session s, Hashtable p)
		{
			SendGears(s, s.Account, "SC_GEARINFOS", true);
		}

		private void CS_ATTACK_START_GEAR(Session s, Hashtable p)
		{
			SendGears(s, Defender(s), "SC_DGEARINFOS", false);
		}

		private void CS_LOADINGDONE(Session s, Hashtable p)
		{
			SendEvents(s);
		}

		/// <summary>Back home after a battle or the tutorial: the home load chain starts again.</summary>
		private void CS_GOHOME(Session s, Hashtable p)
		{
			CS_ALL_HEROINFOS(s, p);
		}

		private Account Defender(Session s)
		{
			return s.Target == null ? s.Account : s.Target;
		}

		/// <summary>
		/// COUNT must match the rows and GEARCOUNT the gears the gear packets will carry, or the
		/// client's loading never ends.
		/// </summary>
		private void SendFloors(Session s, Account a, string name, bool withBag)
		{
			ArrayList floors = new ArrayList();
			foreach (GuardFloor floor in a.Floors)
			{
				floors.Add(Fields("Floor", floor.Number, "IDX", floor.Idx));
			}
			int gears = a.FloorGearCount() + (withBag ? a.Bag.Count : 0);
			Send(s, name, "COUNT", floors.Count, "GEARCOUNT", gears, "FLOORINFO", floors);
		}

		/// <summary>One packet per floor with gears, then the bag as floor 255.</summary>
		private void SendGears(Session s, Account a, string name, bool withBag)
		{
			foreach (GuardFloor floor in a.Floors)
			{
				if (floor.Gears.Count == 0)
				{
					continue;
				}
				ArrayList list = new ArrayList();
				foreach (Gear gear in floor.Gears.Values)
				{
					list.Add(Fields("GearID", gear.Id, "GearHandle", gear.Handle, "GearPos", gear.Pos, "GearLV", gear.Level, "GearEXP", gear.Exp));
				}
				Send(s, name, "COUNT", list.Count, "Floor", floor.Number, "GINFO", list);
			}
			if (withBag && a.Bag.Count > 0)
			{
				ArrayList list = new ArrayList();
				foreach (KeyValuePair<long, Gear> pair in a.Bag)
				{
					list.Add(Fields("Time", pair.Key, "GearID", pair.Value.Id, "GearLV", pair.Value.Level, "GearEXP", pair.Value.Exp));
				}
				Send(s, name, "COUNT", list.Count, "Floor", FLOOR_BAG, "GINFO", list);
			}
		}
	}
}
