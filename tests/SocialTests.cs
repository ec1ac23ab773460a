// Jobs H1–H12 (friends, Facebook friends, gifts) and J1–J6 (achievements, mastery, calendar, coupon, events, notice).
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SocialTests
{
	const string UI = "GameRoot/UI Root (2D)";
	const string Friend = "GameRoot/GameUI/Game/m_FriendPrefab(Clone)";
	const string Search = Friend + "/PanelSearch";
	const string Gift = "GameRoot/GameUI/Game/m_GiftUIPrefab(Clone)";
	const string Coupon = "GameRoot/GameUI/Game/m_PanelCouponPrefab(Clone)";
	const string Achieve = "GameRoot/GameUI/Game/m_AchievementPrefab(Clone)";
	const string Mastery = "GameRoot/GameUI/Game/m_MasteryUIPrefab(Clone)";
	const string Calendar = UI + "/m_CalenderPrefab(Clone)";
	const string BoxOK = "GameRoot/GameMng/m_MessageBox_OK/Panel/Label_Message";
	const string Yes = UI + "/m_MessageBoxYesNoPrefab(Clone)/Panel/Button_YES";

	/// <summary>
	/// Signs in to an account past the tutorial, set up first as setup says, and closes the day's calendar.
	/// </summary>
	static GameServer.Account LogIn(GameRun run, Action<GameServer.Account> setup)
	{
		return LogIn(run, setup, true);
	}

	/// <summary>
	/// Signs in as "Me" and waits up to 10 s for the calendar only when the server has no event and
	/// no notice; the notice test shows the calendar staying away while a notice is up, so waiting
	/// then would fail. setup may be null, as several tests pass, and closeCalendar false leaves
	/// the calendar open for the calendar tests.
	/// </summary>
	static GameServer.Account LogIn(GameRun run, Action<GameServer.Account> setup, bool closeCalendar)
	{
		GameServer.Account me = run.LogIn("Me", setup);
		if (closeCalendar && run.Server.Event == null && run.Server.GameNotice.Length == 0)
		{
			Assert.True(run.Until(delegate() { return run.Find(Calendar) != null; }, 10), run.Output.ToString());
			run.Do("click \"" + Calendar + "/Back/Button\" OnClose");
		}
		return me;
	}

	/// <summary>
	/// Links each named account with me in both directions, so either side's friend list holds the
	/// other's key; the order of nicks does not set the shown order, as the sorted-list test passes
	/// Player3, Player1, Player2 and expects them by level.
	/// </summary>
	static void MakeFriends(GameServer.Server server, GameServer.Account me, params string[] nicks)
	{
		foreach (string nick in nicks)
		{
			GameServer.Account other = server.FindAccount(nick);
			me.Friends.Add(other.Key);
			other.Friends.Add(me.Key);
		}
	}

	/// <summary>
	/// The request from one player to another, as the server keeps it.
	/// </summary>
	static void Ask(GameServer.Account from, GameServer.Account to)
	{
		// Adds the key of to to from's sent requests and puts a request mail in to's mails keyed
		// 700 plus the sender's key; Player2, row 1002, asking gives mail key 1702.
		from.Requests.Add(to.Key);
		GameServer.FriendMail mail = new GameServer.FriendMail();
		mail.Key = 700 + from.Key;
		mail.From = from.Key;
		to.Mails.Add(mail);
	}

	/// <summary>
	/// Opens the menu list through SceneMng.ShowMenuList, then clicks the named button of the list
	/// with function as the handler to call.
	/// </summary>
	static void Menu(GameRun run, string button, string function)
	{
		run.Do("click GameRoot/SceneMng ShowMenuList GameRoot/SceneMng",
			"click \"" + UI + "/m_MenuListPrefab(Clone)/Panel_Buttons/" + button + "\" " + function);
	}

	static void OpenFriends(GameRun run)
	{
		Menu(run, "Button_Friend", "ShowFriend");
		// The friend screen counts as loaded once its count label is active and not empty, which
		// the row lookups below rely on.
		Assert.True(run.Until(delegate() { return Active(run, Friend + "/Label_Count") && run.Label(Friend + "/Label_Count").Length > 0; }, 5), run.Output.ToString());
	}

	/// <summary>
	/// Clicks the button of a list row; its function goes to the row, as the row's prefab has it.
	/// </summary>
	static void Row(GameRun run, string row, string button, string function)
	{
		// An empty button clicks the row itself: Row(run, ".../Grid/1001", "", "OnFriendInfo")
		// becomes click ".../Grid/1001" OnFriendInfo ".../Grid/1001", while "Button_Hello" clicks
		// ".../Grid/1001/Button_Hello" but still sends OnHello to the row.
		run.Do("click \"" + row + (button.Length > 0 ? "/" + button : "") + "\" " + function + " \"" + row + "\"");
	}

	/// <summary>
	/// The names shown by the rows of a list, top first; null while the list has none.
	/// </summary>
	static List<string> Names(GameRun run, string grid)
	{
		GameObject go = run.Find(grid);
		List<string> names = new List<string>();
		if (go != null)
		{
			foreach (Transform row in go.transform)
			{
				// Inactive rows are skipped, so rows hidden after a claim or a kick drop out of
				// the list.
				if (row.gameObject.activeSelf)
					names.Add(row.Find("Label_Name").GetComponent<UILabel>().text);
			}
		}
		// An empty list and a missing grid both give null, which the waits test with != null and
		// == null.
		return names.Count == 0 ? null : names;
	}

	/// <summary>
	/// True once a passing message box shows text.
	/// </summary>
	static bool Says(GameRun run, string text)
	{
		// Polls for up to 5 s for a m_MessageBoxNone(Clone) straight under the UI root whose Label
		// text equals text exactly, so a box that passes before the poll sees it is missed.
		return run.Until(delegate()
		{
			foreach (Transform box in run.Find(UI).transform)
			{
				if (box.name == "m_MessageBoxNone(Clone)" && box.Find("Label").GetComponent<UILabel>().text == text)
					return true;
			}
			return false;
		}, 5);
	}

	static bool Active(GameRun run, string path)
	{
		GameObject go = run.Find(path);
		return go != null && go.activeInHierarchy;
	}

	// ---- friends ----

	[Fact]
	public void FriendsOpenOnTheFriendTab()
	{
		using (GameRun run = new GameRun())
		{
			LogIn(run, delegate(GameServer.Account me) { MakeFriends(run.Server, me, "Player1"); });
			OpenFriends(run);
			// The friend tab's button carries the enabled tab sprite, and the menu list is gone
			// once a menu entry is chosen.
			Assert.Equal(UiString.TabEnable_s, run.Find(Friend + "/Button_Friend/Background").GetComponent<UISprite>().spriteName);
			Assert.True(Active(run, Friend + "/PanelFriend"));
			Assert.False(Active(run, Search));
			Assert.Null(run.Find(UI + "/m_MenuListPrefab(Clone)"));
		}
	}

	[Fact]
	public void FriendListIsSortedByLevelEitherWay()
	{
		using (GameRun run = new GameRun())
		{
			LogIn(run, delegate(GameServer.Account me) { MakeFriends(run.Server, me, "Player3", "Player1", "Player2"); });
			OpenFriends(run);
			// Rows are named by account key (Player1 is 1001); by default the lowest level comes
			// first, and the sort button reverses it.
			Assert.Equal(new string[] { "Player1", "Player2", "Player3" }, Names(run, Friend + "/PanelFriend/PanelItems/Grid"));
			Assert.Equal("Lv30", run.Label(Friend + "/PanelFriend/PanelItems/Grid/1001/Label_Level"));
			run.Do("click \"" + Friend + "/PanelFriend/Button_SortCending\" OnSortCending");
			Assert.Equal(new string[] { "Player3", "Player2", "Player1" }, Names(run, Friend + "/PanelFriend/PanelItems/Grid"));
		}
	}

	[Fact]
	public void FriendsHeroIsShown()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account friend = null;
			// The friend is captured inside setup, where the server's accounts are already
			// reachable, for the check on its main hero's name.
			LogIn(run, delegate(GameServer.Account me) { MakeFriends(run.Server, me, "Player1"); friend = run.Server.FindAccount("Player1"); });
			OpenFriends(run);
			Row(run, Friend + "/PanelFriend/PanelItems/Grid/1001", "", "OnFriendInfo");
			Assert.True(run.Until(delegate() { return Active(run, Friend + "/PanelInfo"); }, 5), run.Output.ToString());
			Assert.Equal(HeroMng.GetInstance().GetHeroName(friend.Heroes[friend.MainHero].Id), run.Label(Friend + "/PanelInfo/HeroBaseInfo/Label_Name"));
		}
	}

	[Fact]
	public void HelloGivesTheFriendBP()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account friend = null;
			LogIn(run, delegate(GameServer.Account me) { MakeFriends(run.Server, me, "Player1"); friend = run.Server.FindAccount("Player1"); });
			// BP is read after sign-in, so only the hello can change it.
			int bp = friend.BP;
			OpenFriends(run);
			Row(run, Friend + "/PanelFriend/PanelItems/Grid/1001", "Button_Hello", "OnHello");
			Assert.True(Says(run, "Player1"), run.Output.ToString());
			// The friend gains the server's HELLO_BP, and the row's button is disabled so a second
			// hello can't be sent from the screen.
			Assert.Equal(bp + GameServer.Server.HELLO_BP, friend.BP);
			Assert.False(run.Find(Friend + "/PanelFriend/PanelItems/Grid/1001/Button_Hello").GetComponent<UIButton>().isEnabled);
		}
	}

	[Fact]
	public void HelloIsOncePerDay()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account friend = null;
			LogIn(run, delegate(GameServer.Account me)
			{
				MakeFriends(run.Server, me, "Player1", "Player2");
				friend = run.Server.FindAccount("Player1");
				// A hello stamped now marks Player1 as greeted today, so its button starts
				// disabled while Player2's stays enabled.
				me.Hellos[friend.Key] = DateTime.Now;
			});
			int bp = friend.BP;
			OpenFriends(run);
			Assert.False(run.Find(Friend + "/PanelFriend/PanelItems/Grid/1001/Button_Hello").GetComponent<UIButton>().isEnabled);
			Assert.True(run.Find(Friend + "/PanelFriend/PanelItems/Grid/1002/Button_Hello").GetComponent<UIButton>().isEnabled);
			Row(run, Friend + "/PanelFriend/PanelItems/Grid/1001", "Button_Hello", "OnHello");
			// The click on the disabled button is given half a second to reach the server if it
			// would; the BP must not move.
			run.Do("wait 0.5");
			Assert.Equal(bp, friend.BP);
		}
	}

	[Fact]
	public void FriendIsRemovedAfterYes()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account me = LogIn(run, delegate(GameServer.Account a) { MakeFriends(run.Server, a, "Player1", "Player2"); });
			OpenFriends(run);
			Row(run, Friend + "/PanelFriend/PanelItems/Grid/1001", "Button_Kick", "OnFriendKick");
			// The kick asks first; only OnYes on the yes/no box removes the friend.
			run.Do("click \"" + Yes + "\" OnYes");
			Assert.True(run.Until(delegate() { return Names(run, Friend + "/PanelFriend/PanelItems/Grid").Count == 1; }, 5), run.Output.ToString());
			Assert.Equal("Player2", Names(run, Friend + "/PanelFriend/PanelItems/Grid")[0]);
			// Both sides lose the link, on the server's accounts, not only on screen.
			Assert.DoesNotContain(1001, me.Friends);
			Assert.DoesNotContain(me.Key, run.Server.FindAccount("Player1").Friends);
		}
	}

	[Fact]
	public void PlayerIsFoundByName()
	{
		using (GameRun run = new GameRun())
		{
			LogIn(run, null);
			OpenFriends(run);
			run.Do("click \"" + Friend + "/Button_Search\" OnSearch",
				"type \"" + Search + "/Input/Label\" Player4",
				"click \"" + Search + "/Button_Find\" OnFind");
			Assert.True(run.Until(delegate() { return Names(run, Search + "/PanelItems/Grid") != null; }, 5), run.Output.ToString());
			Assert.Equal(new string[] { "Player4" }, Names(run, Search + "/PanelItems/Grid"));
		}
	}

	[Fact]
	public void SearchRefusesBadNamesAndSaysWhenNobodyIsFound()
	{
		using (GameRun run = new GameRun())
		{
			LogIn(run, null);
			OpenFriends(run);
			// The doubled name is refused with string 1177 in the OK box; a well-formed name that
			// matches nobody gives a passing message with the typed name and leaves the grid
			// empty.
			run.Do("click \"" + Friend + "/Button_Search\" OnSearch",
				"type \"" + Search + "/Input/Label\" Player4Player4",
				"click \"" + Search + "/Button_Find\" OnFind");
			Assert.Equal(StringMng.GetInstance().Get(1177), run.Label(BoxOK));
			run.Do("type \"" + Search + "/Input/Label\" Nobody",
				"click \"" + Search + "/Button_Find\" OnFind");
			Assert.True(Says(run, "Nobody"), run.Output.ToString());
			Assert.Null(Names(run, Search + "/PanelItems/Grid"));
		}
	}

	[Fact]
	public void RecommendedPlayersAreThoseNotYetFriends()
	{
		using (GameRun run = new GameRun())
		{
			LogIn(run, delegate(GameServer.Account me) { MakeFriends(run.Server, me, "Player1"); });
			OpenFriends(run);
			// The recommend button lists accounts not already friends; with Player1 a friend,
			// Player2 to Player5 remain, and they are sorted here because the shown order is not
			// checked.
			run.Do("click \"" + Friend + "/Button_Search\" OnSearch", "click \"" + Search + "/Button_Search\" OnSearch");
			Assert.True(run.Until(delegate() { return Names(run, Search + "/PanelItems/Grid") != null; }, 5), run.Output.ToString());
			List<string> names = Names(run, Search + "/PanelItems/Grid");
			names.Sort();
			Assert.Equal(new string[] { "Player2", "Player3", "Player4", "Player5" }, names);
		}
	}

	[Fact]
	public void FriendRequestReachesThePlayer()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account me = LogIn(run, null);
			OpenFriends(run);
			run.Do("click \"" + Friend + "/Button_Search\" OnSearch", "click \"" + Search + "/Button_Search\" OnSearch");
			Assert.True(run.Until(delegate() { return Names(run, Search + "/PanelItems/Grid") != null; }, 5), run.Output.ToString());
			Row(run, Search + "/PanelItems/Grid/1003", "Button_Request", "OnSearchRequest");
			Assert.True(Says(run, "Player3"), run.Output.ToString());
			// A requested player drops out of the recommendations, the key joins my sent requests
			// and Player3's first mail comes from me.
			Assert.DoesNotContain("Player3", Names(run, Search + "/PanelItems/Grid"));
			Assert.Contains(1003, me.Requests);
			Assert.Equal(me.Key, run.Server.FindAccount("Player3").Mails[0].From);
		}
	}

	[Fact]
	public void SentRequestIsCancelled()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account player3 = null;
			GameServer.Account me = LogIn(run, delegate(GameServer.Account a) { player3 = run.Server.FindAccount("Player3"); Ask(a, player3); });
			OpenFriends(run);
			// The panel's request button lists sent requests, which here hold the one Ask made in
			// setup.
			run.Do("click \"" + Friend + "/Button_Search\" OnSearch", "click \"" + Search + "/Button_Request\" OnRequest");
			Assert.True(run.Until(delegate() { return Names(run, Search + "/PanelItems/Grid") != null; }, 5), run.Output.ToString());
			Assert.Equal(new string[] { "Player3" }, Names(run, Search + "/PanelItems/Grid"));
			Row(run, Search + "/PanelItems/Grid/1003", "Button_Cancle", "OnCancleReq");
			Assert.True(run.Until(delegate() { return Names(run, Search + "/PanelItems/Grid") == null; }, 5), run.Output.ToString());
			Assert.Empty(me.Requests);
			Assert.Empty(player3.Mails);
		}
	}

	[Fact]
	public void ReceivedRequestIsAccepted()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account player2 = null;
			GameServer.Account me = LogIn(run, delegate(GameServer.Account a) { player2 = run.Server.FindAccount("Player2"); Ask(player2, a); });
			OpenFriends(run);
			run.Do("wait 2", "click \"" + Friend + "/Button_Request\" OnRequest");
			Assert.True(run.Until(delegate() { return Names(run, Friend + "/PanelRequest/PanelItems/Grid") != null; }, 5), run.Output.ToString());
			Row(run, Friend + "/PanelRequest/PanelItems/Grid/1002", "Button_Agree", "OnRequestAgree");
			Assert.True(Says(run, "Player2"), run.Output.ToString());
			Assert.Null(Names(run, Friend + "/PanelRequest/PanelItems/Grid"));
			Assert.Contains(player2.Key, me.Friends);
			Assert.Contains(me.Key, player2.Friends);
		}
	}

	/// <summary>
	/// H11: a Facebook sign-in sends its FUID; of its Facebook friends, the one who plays is listed and asked to be a friend.
	/// </summary>
	[Fact]
	public void FacebookFriendWhoPlaysIsAsked()
	{
		// The extra arguments sign in through Facebook with FUID 222 and report two Facebook
		// friends, 111 and 333; only 111 is given to an account, Player3, so only that friend is
		// listed, under its Facebook name but in Player3's row 1003.
		using (GameRun run = new GameRun("--facebook", "222:Me", "--facebook-friends", "111:Alice,333:Carol"))
		{
			GameServer.Account player3 = null;
			GameServer.Account me = LogIn(run, delegate(GameServer.Account a) { player3 = run.Server.FindAccount("Player3"); player3.Fuid = "111"; });
			// The sign-in stores the FUID on the server account.
			Assert.Equal("222", me.Fuid);
			OpenFriends(run);
			run.Do("click \"" + Friend + "/Button_Search\" OnSearch", "click \"" + Search + "/Button_Facebooks\" RequestFacebooks");
			Assert.Equal(new string[] { "Alice" }, Names(run, Search + "/PanelItems/Grid"));
			Row(run, Search + "/PanelItems/Grid/1003", "Button_Request", "OnFacebookFriendRequest");
			Assert.True(Says(run, "Alice"), run.Output.ToString());
			Assert.Contains(1003, me.Requests);
			Assert.Equal(me.Key, player3.Mails[0].From);
		}
	}

	// ---- gifts ----

	[Fact]
	public void GiftIsClaimedIntoTheInventory()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account me = LogIn(run, delegate(GameServer.Account a)
			{
				GameServer.Gift gift = new GameServer.Gift();
				// The gift's key names its row (900) and box 10009 shows as five AP Potions.
				gift.Key = 900;
				gift.From = "Friend";
				gift.Box = 10009;
				gift.Mail = string.Empty;
				gift.Time = DateTime.Now.Ticks;
				a.Gifts.Add(gift);
				// Today's calendar stamp is already set so the daily gift adds nothing to the gift
				// list during this test.
				a.DailyDays = 1;
				a.DailyLast = DateTime.Now;
			});
			Menu(run, "Button_Gift", "ShowGiftBox");
			// The label keeps its NGUI colour markup, while the passing message after the claim is
			// plain text.
			Assert.Equal("AP Potion[ffff00] x5", run.Label(Gift + "/PanelCategory/PanelItems/Grid/900/Label_Title"));
			Row(run, Gift + "/PanelCategory/PanelItems/Grid/900", "Button", "OnReciveGiftBox");
			Assert.True(Says(run, "AP Potion 5"), run.Output.ToString());
			// The claim lands both on the server account and in the client's shop table, and the
			// gift row disappears.
			Assert.Equal(5, me.ItemCount(50003));
			Assert.Equal(5, ShopTable.GetInstance().GetItemCount(50003));
			Assert.Null(Names(run, Gift + "/PanelCategory/PanelItems/Grid"));
		}
	}

	// ---- achievements, mastery, calendar, coupon, events, notice ----

	[Fact]
	public void AchievementRewardIsClaimed()
	{
		using (GameRun run = new GameRun())
		{
			// At level 3 the first achievement's reward can be taken: 1,000 gold, shown in the
			// passing message and added on the server.
			GameServer.Account me = LogIn(run, delegate(GameServer.Account a) { a.Level = 3; });
			int gold = me.Gold;
			Menu(run, "Button_Achievement", "ShowAchievement");
			Assert.True(run.Until(delegate() { return run.Find(Achieve + "/PanelItems/Grid/100001") != null; }, 5), run.Output.ToString());
			Row(run, Achieve + "/PanelItems/Grid/100001", "Button_Get", "OnAchieveGet");
			Assert.True(Says(run, "1,000"), run.Output.ToString());
			Assert.Equal(gold + 1000, me.Gold);
			// Another achievement shows progress 3 of 5 at this level, and a third is already
			// marked completed.
			Assert.Equal("3/5", run.Label(Achieve + "/PanelItems/Grid/200002/InProgress/Slider/Label"));
			Assert.True(Active(run, Achieve + "/PanelItems/Grid/300001/Label_Completed"));
		}
	}

	[Fact]
	public void MasteryPointsAreAppliedThenReset()
	{
		using (GameRun run = new GameRun())
		{
			// Level 5 with 100 CR shows 4 mastery points; two adds on slot 0's first mastery then
			// apply give Mastery[1] = 2 and leave 2 points.
			GameServer.Account me = LogIn(run, delegate(GameServer.Account a) { a.Level = 5; a.CR = 100; });
			Menu(run, "Button_Mastery", "ShowMastery");
			Assert.Equal("4", run.Label(Mastery + "/Label_Point"));
			run.Do("click \"" + Mastery + "/Panel_Hero/Slot0/1\"",
				"click \"" + Mastery + "/Panel_Desc/Button_Add\" OnAddPoint",
				"click \"" + Mastery + "/Panel_Desc/Button_Add\" OnAddPoint",
				"click \"" + Mastery + "/Button_Apply\" OnApply");
			Assert.True(run.Until(delegate() { return me.Mastery.ContainsKey(1); }, 5), run.Output.ToString());
			Assert.Equal(2, me.Mastery[1]);
			Assert.Equal("2/5", run.Label(Mastery + "/Panel_Hero/Slot0/Label_Point"));
			Assert.Equal("2", run.Label(Mastery + "/Label_Point"));
			// Reset needs the yes/no box; it clears the server's mastery, takes 10 CR (100 to 90)
			// and gives back all 4 points.
			run.Do("click \"" + Mastery + "/Button_Reset\" OnReset", "click \"" + Yes + "\" OnYes");
			Assert.True(run.Until(delegate() { return run.Label(Mastery + "/Label_Point") == "4"; }, 5), run.Output.ToString());
			Assert.Empty(me.Mastery);
			Assert.Equal(90, me.CR);
			Assert.Equal("0/5", run.Label(Mastery + "/Panel_Hero/Slot0/Label_Point"));
		}
	}

	[Fact]
	public void CalendarStampsTodaysGift()
	{
		using (GameRun run = new GameRun())
		{
			// The calendar is left open so the test can watch day 1 get its stamp.
			GameServer.Account me = LogIn(run, null, false);
			Assert.True(run.Until(delegate() { return Active(run, Calendar + "/Date/1/Sprite_Result"); }, 10), run.Output.ToString());
			Assert.Equal(UiString.Yes, run.Find(Calendar + "/Date/1/Sprite_Result").GetComponent<UISprite>().spriteName);
			// The calendar has 28 day cells; the first day's gift is a Hammer, stored as a gift
			// with box 1 and counted in DailyDays.
			Assert.Equal(28, run.Find(Calendar + "/Date").transform.childCount);
			Assert.True(Says(run, "Hammer"), run.Output.ToString());
			Assert.Equal(1, me.DailyDays);
			Assert.Equal(1, me.Gifts[0].Box);
			run.Do("click \"" + Calendar + "/Back/Button\" OnClose");
			Assert.Null(run.Find(Calendar));
		}
	}

	[Fact]
	public void CalendarGiftIsOncePerDay()
	{
		using (GameRun run = new GameRun())
		{
			// Stamped today already, the calendar shows string 1836 instead and no gift is added.
			GameServer.Account me = LogIn(run, delegate(GameServer.Account a) { a.DailyDays = 1; a.DailyLast = DateTime.Now; });
			Assert.True(Says(run, StringMng.GetInstance().Get(1836)), run.Output.ToString());
			Assert.Equal(1, me.DailyDays);
			Assert.Empty(me.Gifts);
		}
	}

	/// <summary>
	/// Types one part of the code into each input box, Input_0 first, then presses Send; the tests
	/// pass four parts.
	/// </summary>
	static void TypeCoupon(GameRun run, params string[] boxes)
	{
		for (int i = 0; i < boxes.Length; i++)
			run.Do("type \"" + Coupon + "/Input_" + i + "/Label\" " + boxes[i]);
		run.Do("click \"" + Coupon + "/Panel/Btn_Send\" OnSend");
	}

	[Fact]
	public void CouponGivesItsItem()
	{
		using (GameRun run = new GameRun())
		{
			// The server matches the whole 16-character code, the four parts joined, and gives
			// item 50003 five times.
			run.Server.CouponItems["ABCD1234EFGH5678"] = new int[] { 50003, 5 };
			GameServer.Account me = LogIn(run, null);
			Menu(run, "Button_Gift", "ShowGiftBox");
			run.Do("click \"" + Gift + "/Button_Coupon\" OnCoupon");
			TypeCoupon(run, "ABCD", "1234", "EFGH", "5678");
			// A good code closes the coupon panel and the OK box names the item and count.
			Assert.True(run.Until(delegate() { return run.Find(Coupon) == null; }, 5), run.Output.ToString());
			Assert.EndsWith("AP Potion 5", run.Label(BoxOK));
			Assert.Equal(5, me.ItemCount(50003));
			Assert.Equal(5, ShopTable.GetInstance().GetItemCount(50003));
		}
	}

	[Fact]
	public void CouponRefusesShortUsedAndUnknownCodes()
	{
		using (GameRun run = new GameRun())
		{
			run.Server.CouponItems["ABCD1234EFGH5678"] = new int[] { 50003, 5 };
			// The code is already on the account's used list, which is what makes the second try
			// fail.
			GameServer.Account me = LogIn(run, delegate(GameServer.Account a) { a.Coupons.Add("ABCD1234EFGH5678"); });
			Menu(run, "Button_Gift", "ShowGiftBox");
			run.Do("click \"" + Gift + "/Button_Coupon\" OnCoupon");
			// The last part has three characters, refused with 1922; the full used code then gets
			// 1925 and an unknown first part 1924.
			TypeCoupon(run, "ABCD", "1234", "EFGH", "567");
			Assert.Equal(StringMng.GetInstance().Get(1922), run.Label(BoxOK));
			TypeCoupon(run, "ABCD", "1234", "EFGH", "5678");
			Assert.True(run.Until(delegate() { return run.Label(BoxOK) == StringMng.GetInstance().Get(1925); }, 5), run.Output.ToString());
			TypeCoupon(run, "ZZZZ", "1234", "EFGH", "5678");
			Assert.True(run.Until(delegate() { return run.Label(BoxOK) == StringMng.GetInstance().Get(1924); }, 5), run.Output.ToString());
			Assert.Equal(0, me.ItemCount(50003));
			// No try gives the item, and the input boxes are emptied after a try.
			Assert.Equal(string.Empty, run.Label(Coupon + "/Input_0/Label"));
		}
	}

	[Fact]
	public void EventPopupsShowAndOneIsHiddenForToday()
	{
		using (GameRun run = new GameRun())
		{
			// A current event makes the event popups show; LogIn then doesn't wait for the
			// calendar.
			GameServer.EventInfo now = new GameServer.EventInfo();
			now.Start = "2024/01/01";
			now.End = "2024/01/07";
			now.EndlessHero = 60150;
			now.InvadeHero = 60160;
			run.Server.Event = now;
			GameServer.EventInfo last = new GameServer.EventInfo();
			// The last event's PvP rewards are shown one per line on the result popup, and its PvE
			// part says there is no record.
			last.PvpRewards = new string[] { "100 CR", "50 BP" };
			run.Server.LastEvent = last;
			LogIn(run, null);
			Assert.True(run.Until(delegate() { return run.Find("GameRoot/GameUI/Game/m_PanelEventPrefab(Clone)") != null; }, 5), run.Output.ToString());
			const string Result = "GameRoot/GameUI/Game/m_PanelEventResultPrefab(Clone)";
			Assert.Equal("100 CR\n50 BP", run.Label(Result + "/Panel_Pvp/Label_Reward"));
			Assert.Equal(StringMng.GetInstance().Get(Language.EVENT_RESULT_NO_RECORD), run.Label(Result + "/Panel_Pve/Label_Rank"));
			run.Do("click \"" + Result + "/Panel/Button-Close\" Quit");
			Assert.Null(run.Find(Result));
			GameObject endless = run.Find("GameRoot/GameUI/Game/m_PanelEventPrefab(Clone)");
			// The event popup shows the start date, " ~", a line break and the end date.
			Assert.Equal("2024/01/01 ~\n2024/01/07", endless.transform.Find("Panel/Label_Message2").GetComponent<UILabel>().text);
			// Ticking the box removes this popup for today: the held reference then compares equal
			// to null through Unity's == on destroyed objects, another event popup takes its
			// place, and a PlayerPrefs key of today's date plus the type INFINITE is set.
			run.Do("click \"GameRoot/GameUI/Game/m_PanelEventPrefab(Clone)/Panel/CheckBox\"", "wait 0.1");
			Assert.True(endless == null);
			Assert.NotNull(run.Find("GameRoot/GameUI/Game/m_PanelEventPrefab(Clone)"));
			Assert.True(PlayerPrefs.HasKey(DateTime.Now.Date.ToString() + PanelEvent.TYPE.INFINITE));
		}
	}

	[Fact]
	public void NoticeIsShownThenTheDayGoesOn()
	{
		using (GameRun run = new GameRun())
		{
			// A notice also keeps LogIn from waiting for the calendar.
			run.Server.GameNotice = "Maintenance at 5";
			LogIn(run, null);
			const string Notice = UI + "/m_NoticePrefab(Clone)";
			Assert.True(run.Until(delegate() { return run.Find(Notice) != null; }, 5), run.Output.ToString());
			// The notice text is shown after a leading line break.
			Assert.Equal("\nMaintenance at 5", run.Label(Notice + "/Panel/Quest Log/SubPanel/Table/Quest 1/Label - Description"));
			Assert.Null(run.Find(Calendar));
			// The calendar waits behind the notice and opens only once the notice is hidden.
			run.Do("wait 0.5", "click \"" + Notice + "/Button\" HideNotice");
			Assert.Null(run.Find(Notice));
			Assert.True(run.Until(delegate() { return run.Find(Calendar) != null; }, 5), run.Output.ToString());
		}
	}
}
