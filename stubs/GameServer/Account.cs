// Stand-in for the game's login and game servers: the accounts it keeps in memory.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public class Hero
	{
		public int Handle;
		public int Id;
		public int Skill;
		public int Floor = -1;
		public int ASlot = -1;
		public int Level = 1;
		public int Limit;
		public long Time;
		public bool Rent;
		public DateTime RentEnd;
	}

	public class Gear
	{
		public int Id;
		public int Handle;
		public int Pos;
		public int Level;
		public int Exp;
	}

	public class GuardFloor
	{
		public int Number;
		public string Idx = "0";
		public Dictionary<int, Gear> Gears = new Dictionary<int, Gear>();
	}

	public class Gift
	{
		public int Key;
		public string From;
		public int Box;
		public string Mail;
		public long Time;
	}

	/// <summary>
	/// An event of the endless tower and of invasions: its dates, the heroes it favours, and the
	/// reward lines (up to three) of the players it ranks.
	/// </summary>
	public class EventInfo
	{
		public string Start = string.Empty;
		public string End = string.Empty;
		public int EndlessHero;
		public int InvadeHero;
		public string[] PvpRewards = new string[0];
		public string[] PveRewards = new string[0];
	}

	public class FriendMail
	{
		public int Key;
		public int From;
	}

	public class Revenge
	{
		public int RKey;
		public int Attacker;
		public long Time;
		public int Gold;
		public int Food;
		public int RP;
		public bool Succ;
		public bool Done;
	}

	public class Account
	{
		public int Key;
		public string UserId;
		public string Nick;
		public bool Guest;
		public bool Npc;
		public string Fuid = "0";

		public int Level = 1;
		public int Exp;
		public int Gold;
		public int Food;
		public int CR;
		public int BP;
		public int RP;
		public int AP;
		public int MaxAP;
		public int Stamina;
		public int MaxStamina;
		public DateTime ApTime = DateTime.Now;
		public DateTime StaminaTime = DateTime.Now;

		public int EarnGold = 1;
		public int MaxGold = 1;
		public int EarnFood = 1;
		public int MaxFood = 1;
		public DateTime GoldTime = DateTime.Now;
		public DateTime FoodTime = DateTime.Now;

		public int GearBag;
		public int Tutorial;
		public bool Peace;
		public DateTime ShieldEnd = DateTime.MinValue;
		public bool PushAttack = true;
		public bool PushFriend = true;
		public bool Background;
		public bool Buying;

		public Dictionary<int, Hero> Heroes = new Dictionary<int, Hero>();
		public int MainHero = -1;
		public List<GuardFloor> Floors = new List<GuardFloor>();
		public Dictionary<long, Gear> Bag = new Dictionary<long, Gear>();
		public Dictionary<int, int> Items = new Dictionary<int, int>();
		public List<Gift> Gifts = new List<Gift>();
		public List<int> AskedBoxes = new List<int>();

		public Dictionary<int, int> Mastery = new Dictionary<int, int>();
		public int ExtraMastery;

		public List<int> Friends = new List<int>();
		public List<int> Requests = new List<int>();
		public List<FriendMail> Mails = new List<FriendMail>();
		public Dictionary<int, DateTime> Hellos = new Dictionary<int, DateTime>();
		public Dictionary<int, DateTime> HelperUsed = new Dictionary<int, DateTime>();
		public List<Revenge> Revenges = new List<Revenge>();

		public Dictionary<int, int> Cleared = new Dictionary<int, int>();
		public List<int> MidRewards = new List<int>();
		public int EndlessWave;
		public int EndlessTime;
		public int EndlessGold;
		public int EndlessFood;

		public int DailyDays;
		public DateTime DailyLast = DateTime.MinValue;
		public DateTime FreeGachaLast = DateTime.MinValue;
		public List<string> Coupons = new List<string>();
		public Dictionary<int, int> Achieved = new Dictionary<int, int>();

		public int AttackTotal;
		public int AttackWins;

		public GuardFloor Floor(int number)
		{
			foreach (GuardFloor floor in Floors)
			{
				if (floor.Number == number)
				{
					return floor;
				}
			}
			return null;
		}

		public int ItemCount(int id)
		{
			int count;
			return Items.TryGetValue(id, out count) ? count : 0;
		}

		public int FloorGearCount()
		{
			int count = 0;
			foreach (GuardFloor floor in Floors)
			{
				count += floor.Gears.Count;
			}
			return count;
		}

		public bool Shielded
		{
			get { return ShieldEnd > DateTime.Now; }
		}

		/// <summary>
		/// Acting power and stamina come back one point per five minutes (the client's own count,
		/// CollectionMng.GetRemainStaminaTime).
		/// </summary>
		public void Regenerate()
		{
			DateTime now = DateTime.Now;
			int ap = AP;
			int stamina = Stamina;
			AP = Regen(AP, MaxAP, ref ApTime, now);
			Stamina = Regen(Stamina, MaxStamina, ref StaminaTime, now);
			Regenerated = Regenerated || ap != AP || stamina != Stamina;
		}

		/// <summary>Set when points came back and the client has not been told yet.</summary>
		public bool Regenerated;

		private static int Regen(int value, int max, ref DateTime since, DateTime now)
		{
			if (value >= max)
			{
				since = now;
				return value;
			}
			int points = (int)((now - since).TotalMinutes / 5);
			if (points > 0)
			{
				since = since.AddMinutes(points * 5);
				value = Math.Min(max, value + points);
			}
			return value;
		}
	}
}
