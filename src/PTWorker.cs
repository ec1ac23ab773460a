/*
 * Defines message payloads as hash tables. Each class deriving from PacketWorker fills the
 * inherited _ht in its constructor, first with a NAME entry equal to its own class name, then with
 * its fields under short string keys. Numbers and booleans are stored as their ToString text, so
 * 42 becomes "42" and true becomes "True", while strings and ArrayList arguments are stored as
 * given. REQ_FRIEND, MAIL, GIFT, MONSTER and RANK do not derive from PacketWorker; each fills a
 * public _ht2 of its own instead. An ArrayList goes in as the same object, so later changes to
 * that list still show through the table, and Hashtable.Add throws on a duplicate key, so a
 * constructor may add each key only once.
 */
using System.Collections;
using System;
using LitJson;

//----------------------------------------------------------------------
// 친구 관련 패킷
//----------------------------------------------------------------------
[Serializable]
public class REQ_FRIEND
{
    /// <summary>
    /// The field initializer creates this table before the constructor body runs, so the Add calls
    /// always have a table to fill; it is separate from any PacketWorker _ht because REQ_FRIEND has
    /// no base class here.
    /// </summary>
    public System.Collections.Hashtable _ht2 = new System.Collections.Hashtable();

    /// <summary>
    /// Every number is stored as its decimal text, so a level of 15 becomes "15". The name is
    /// stored as given: a null name leaves a null value under FNAME, because Hashtable accepts null
    /// values but not null keys.
    /// </summary>
    public REQ_FRIEND(int _dbKey, int _nFriendKey,  string _sName, int _nLv, int _nHeroHandle, int nHeroID)
    {
        _ht2.Add("DBKEY", _dbKey.ToString());
        _ht2.Add("FKEY", _nFriendKey.ToString());
        _ht2.Add("FNAME", _sName);
        _ht2.Add("LV", _nLv.ToString());
        _ht2.Add("HHANDLE", _nHeroHandle.ToString());
        _ht2.Add("HID", nHeroID.ToString());

    }
}

[Serializable]
public class SC_REQ_FRIEND_LIST : PacketWorker
{
    /// <summary>
    /// The list is stored as one value and not copied item by item, so an empty ArrayList gives an
    /// empty list and a null argument gives a null value under FRIEND.
    /// </summary>
    public SC_REQ_FRIEND_LIST( ArrayList _FRIENDS)
    {
        _ht.Add("NAME", "SC_REQ_FRIEND_LIST");
        _ht.Add("FRIEND", _FRIENDS);
    }
}

[Serializable]
public class CS_MAIL_FRIEND_LIST : PacketWorker
{
    /// <summary>
    /// The request has no parameters, so NAME is its only entry.
    /// </summary>
    public CS_MAIL_FRIEND_LIST()
    {
        _ht.Add("NAME", "CS_MAIL_FRIEND_LIST");
    }
}

[Serializable]
public class MAIL
{
    public System.Collections.Hashtable _ht2 = new System.Collections.Hashtable();

    /// <summary>
    /// KEY, SKEY, JOB and ITEM become decimal text, and SNAME keeps the string as passed.
    /// </summary>
    public MAIL(int _MailKey, int _SendKey, string _SendName, int _Job, int _item, string _MailText, int _nLv, int _nHeroHandle, int _nHeroID)
    {
        _ht2.Add("KEY", _MailKey.ToString());
        _ht2.Add("SKEY", _SendKey.ToString());
        _ht2.Add("SNAME", _SendName);
        _ht2.Add("JOB", _Job.ToString());
        _ht2.Add("ITEM", _item.ToString());
        // ToString on a string returns that same string, but a null mail text throws
        // NullReferenceException here, whereas a null SNAME is simply stored.
        _ht2.Add("MAIL", _MailText.ToString());

        // LV, HHANDLE and HID are the same key names that REQ_FRIEND uses for its last three
        // values.
        _ht2.Add("LV", _nLv.ToString());
        _ht2.Add("HHANDLE", _nHeroHandle.ToString());
        _ht2.Add("HID", _nHeroID.ToString());
    }
}

[Serializable]
public class SC_MAIL_FRIEND_LIST : PacketWorker
{
    /// <summary>
    /// The caller's ArrayList is kept itself under MAIL, with no conversion of its items.
    /// </summary>
    public SC_MAIL_FRIEND_LIST( ArrayList _Mail)
    {
        _ht.Add("NAME", "SC_MAIL_FRIEND_LIST");
        _ht.Add("MAIL", _Mail);
    }
}

[Serializable]
public class CS_FRIEND_OK_NO : PacketWorker
{
    /// <summary>
    /// _nKey goes under KEY and _nFriendKey under TOKEY. BOK holds bool.ToString output, "True" or
    /// "False" with a capital first letter.
    /// </summary>
    public CS_FRIEND_OK_NO(int _nKey, int _nFriendKey, string _sFriendName, bool _bOk)
    {
        _ht.Add("NAME", "CS_FRIEND_OK_NO");
        _ht.Add("KEY", _nKey.ToString());
        _ht.Add("TOKEY", _nFriendKey.ToString());
        _ht.Add("TONAME", _sFriendName);
        _ht.Add("BOK", _bOk.ToString());
    }
}

[Serializable]
public class SC_FRIEND_OK_NO : PacketWorker
{
    public SC_FRIEND_OK_NO(int _nFriendKey, string _sReason, bool _bOk)
    {
        _ht.Add("NAME", "SC_FRIEND_OK_NO");
        _ht.Add("TOKEY", _nFriendKey.ToString());
        // For real text the reason is stored unchanged, but a null reason throws
        // NullReferenceException before BOK is added.
        _ht.Add("REASON", _sReason.ToString());
        _ht.Add("BOK", _bOk.ToString());
    }
}

[Serializable]
public class CS_ALL_FRIENDSLIST : PacketWorker
{
    public CS_ALL_FRIENDSLIST()
    {
        _ht.Add("NAME", "CS_ALL_FRIENDSLIST");
    }
}

[Serializable]
public class SC_ALL_FRIENDSLIST : PacketWorker
{
    /// <summary>
    /// This has the same FRIEND key and list handling as SC_REQ_FRIEND_LIST, with a different NAME.
    /// </summary>
    public SC_ALL_FRIENDSLIST(ArrayList _FRIENDS)
    {
        _ht.Add("NAME", "SC_ALL_FRIENDSLIST");
        _ht.Add("FRIEND", _FRIENDS);
    }
}

[Serializable]
public class CS_KICK_FRIEND : PacketWorker
{
    /// <summary>
    /// The friend key goes under FKEY, the same key name that SC_KICK_FRIEND uses.
    /// </summary>
    public CS_KICK_FRIEND(int _nFriendKey)
    {
        _ht.Add("NAME", "CS_KICK_FRIEND");
        _ht.Add("FKEY", _nFriendKey.ToString());
    }
}

[Serializable]
public class SC_KICK_FRIEND : PacketWorker
{
    public SC_KICK_FRIEND( int _nFriendKey)
    {
        _ht.Add("NAME", "SC_KICK_FRIEND");
        _ht.Add("FKEY", _nFriendKey.ToString());
    }
}



//----------------------------------------------------------------------
// 접속 and DB 관련 패킷
//----------------------------------------------------------------------




[Serializable]
public class GC_DUPPLAYER : PacketWorker
{
    public GC_DUPPLAYER()
    {
        _ht.Add("NAME", "GC_DUPPLAYER");
    }
}



[Serializable]
public class CS_GIFTBOX_LIST : PacketWorker
{
    public CS_GIFTBOX_LIST()
    {
        _ht.Add("NAME", "CS_GIFTBOX_LIST");
    }
}

//----------------------------------------------------------------------

#region [선물 정보 리턴]

[Serializable]
public class GIFT
{
    public System.Collections.Hashtable _ht2 = new System.Collections.Hashtable();

    /// <summary>
    /// The gift key goes under GIFT, not under KEY as in SC_GIFT_BOX. TIME is the long passed in,
    /// written as decimal text, so 0 becomes "0".
    /// </summary>
    public GIFT(int _GiftKey, string _From, int _nBoxId, string _Mail, long _GetTime)
    {
        _ht2.Add("GIFT", _GiftKey.ToString());
        _ht2.Add("FROM", _From);
        _ht2.Add("BOX", _nBoxId.ToString());
        _ht2.Add("MAIL", _Mail);
        _ht2.Add("TIME", _GetTime.ToString());
    }
}

[Serializable]
public class SC_GIFTBOX_LIST : PacketWorker
{
	public SC_GIFTBOX_LIST(ArrayList _GIFT)
	{
		_ht.Add("NAME", "SC_GIFTBOX_LIST");

        // The gift list is kept as the caller's ArrayList, unconverted.
        _ht.Add("GIFT", _GIFT);
	}
}
#endregion




#region [선물 요청 받음]
[Serializable]
public class CS_GET_GIFTBOX : PacketWorker
{
    /// <summary>
    /// KEY matches the key name in SC_GET_GIFTBOX, and BOX matches the name in GIFT and
    /// SC_GIFT_BOX.
    /// </summary>
    public CS_GET_GIFTBOX(int _GiftKey, int _nBoxId)
    {
        _ht.Add("NAME", "CS_GET_GIFTBOX");

        _ht.Add("KEY", _GiftKey.ToString());
        _ht.Add("BOX", _nBoxId.ToString());       
    }
}
#endregion

#region [선물 리턴]

[Serializable]
public class SC_GET_GIFTBOX : PacketWorker
{
    /// <summary>
    /// The item id and count are stored next to the gift key, so a count of 3 becomes "3".
    /// </summary>
    public SC_GET_GIFTBOX(int _GiftKey, int _nItemId, int _Count)
    {
        _ht.Add("NAME", "SC_GET_GIFTBOX");


        _ht.Add("KEY", _GiftKey.ToString());
        _ht.Add("ITEM", _nItemId.ToString());
        _ht.Add("COUNT", _Count.ToString());
            
    }
}
#endregion
//----------------------------------------------------------------------
#region [선물 보내기]

[Serializable]
public class CS_GIFT_BOX : PacketWorker   
{
    /// <summary>
    /// FROM and MAIL are stored unchanged, nulls included; only the box id is turned into text.
    /// </summary>
    public CS_GIFT_BOX(string _From, int _nBoxId, string _Mail)
    {
        _ht.Add("NAME", "CS_GIFT_BOX");

        _ht.Add("FROM", _From);
        _ht.Add("BOX", _nBoxId.ToString());
        _ht.Add("MAIL", _Mail);      
    }
}

#endregion

#region [선물 리턴]
[Serializable]
public class SC_GIFT_BOX : PacketWorker
{
    /// <summary>
    /// Unlike GIFT, which takes a ready long, this takes a DateTime and writes its Ticks, the
    /// number of 100-nanosecond intervals since DateTime.MinValue; one second after MinValue gives
    /// "10000000". The DateTime's Kind is not written, so local and UTC values with the same clock
    /// reading give the same text.
    /// </summary>
    public SC_GIFT_BOX(int _GiftKey, string _From, int _nBoxId, string _Mail, System.DateTime _dt )
    {
        _ht.Add("NAME", "SC_GIFT_BOX");


        _ht.Add("KEY", _GiftKey.ToString());
        _ht.Add("FROM", _From);
        _ht.Add("BOX", _nBoxId.ToString());
        _ht.Add("MAIL", _Mail);
        _ht.Add("TIME", _dt.Ticks.ToString());    
    }
}
#endregion

#region [서버 연결시 게임서버 번호를 알려줌]
[Serializable]
public class SC_CONNECT : PacketWorker
{
	public SC_CONNECT(int _serverID)
	{
		_ht.Add("NAME", "SC_CONNECT");
        // The server id is written as decimal text under SERVERID.
        _ht.Add("SERVERID", _serverID.ToString());
	}
}

[Serializable]
public class SC_HERATBEAT : PacketWorker
{
	/// <summary>
	/// Both heartbeat packets carry only their NAME, so they differ by that string alone.
	/// </summary>
	public SC_HERATBEAT()
	{
		_ht.Add("NAME", "SC_HERATBEAT");        
	}
}

[Serializable]
public class CS_HERATBEAT : PacketWorker
{
    public CS_HERATBEAT()
    {
        _ht.Add("NAME", "CS_HERATBEAT");
    }
}


[Serializable]
public class CS_BACKGROUND : PacketWorker
{
    public CS_BACKGROUND(bool _bBack)
    {
        _ht.Add("NAME", "CS_BACKGROUND");

        // BACK is "True" or "False" from bool.ToString.
        _ht.Add("BACK", _bBack.ToString());

    }
}

#endregion

#region [골드, 식량 업데이트]
[Serializable]
public class SC_ASYNCGF : PacketWorker
{
	/// <summary>
	/// The four ints map by position: s1 to GOLD, s2 to FOOD, s3 to Stamina and s4 to ActingPower,
	/// so SC_ASYNCGF(100, 50, 3, 7) stores "100", "50", "3" and "7".
	/// </summary>
	public SC_ASYNCGF(int s1, int s2, int s3, int s4)
	{
		_ht.Add("NAME", "SC_ASYNCGF");

		_ht.Add("GOLD", s1.ToString());
		_ht.Add("FOOD", s2.ToString());
	
		// Hashtable keys are case-sensitive by default, so these two mixed-case keys can only be
		// read back with exactly this casing, for example STAMINA would not find Stamina.
		_ht.Add("Stamina", s3.ToString());
		_ht.Add("ActingPower", s4.ToString());
	}
}
#endregion


#region [동일한 모험심이 있으니 공격하지 못한다]
[Serializable]
public class SC_CANT_ATTACK : PacketWorker
{
	/// <summary>
	/// _ATkey goes under ATKEY and _key under KEY, in parameter order.
	/// </summary>
	public SC_CANT_ATTACK(int _ATkey, int _key)
	{
		_ht.Add("NAME", "SC_CANT_ATTACK");

		// 유저 키
		_ht.Add("ATKEY", _ATkey.ToString());
        _ht.Add("KEY", _key.ToString());		
	}
}
#endregion
#region [Push]
[Serializable]
public class CS_PUSH_STATE : PacketWorker
{
	public CS_PUSH_STATE( bool bATKRecv, bool bFriendRecv, bool bEventRecv)
	{
		_ht.Add("NAME", "CS_PUSH_STATE");

		// ATK and FRI carry bool.ToString output, "True" or "False", while IOS holds the fixed
		// lowercase text "false", so the two forms differ in case.
		_ht.Add("ATK", bATKRecv.ToString());
		_ht.Add("IOS", "false");
		_ht.Add("FRI", bFriendRecv.ToString());
	}
}
#endregion

#region [접속을 강제로 종료]
[Serializable]
public class SC_FORCEDIS : PacketWorker
{
	public SC_FORCEDIS()
	{
		_ht.Add("NAME", "SC_FORCEDIS");
	}
}
#endregion
#region [다시 연결 완료]
[Serializable]
public class RESUCCPACKET : PacketWorker
{
    /// <summary>
    /// pkName holds the string s1 unchanged and is kept apart from this packet's own NAME entry.
    /// </summary>
    public RESUCCPACKET(string s1)
    {
        _ht.Add("NAME", "RESUCCPACKET");
        _ht.Add("pkName", s1);
    
       
    }
}
#endregion

#region [몬스터 정보]
[Serializable]
public class MONSTER
{
    public System.Collections.Hashtable _ht2 = new System.Collections.Hashtable();

    /// <summary>
    /// The three ints become decimal text under ID, LV and GORF, with no check on their range.
    /// </summary>
    public MONSTER(int mID, int mLV, int _GorF)
    {
        _ht2.Add("ID", mID.ToString());
        _ht2.Add("LV", mLV.ToString());
        _ht2.Add("GORF", _GorF.ToString());
    }
}
#endregion
#region [모험장 퇴장 보상받기]
[Serializable]
public class CS_FINISHVENTURE : PacketWorker
{
    /// <summary>
    /// s1 goes under NID, and s2 goes under bSucc as "True" or "False".
    /// </summary>
    public CS_FINISHVENTURE(int s1, bool s2, int _mode, ArrayList _Monster, int _KillCount, int _BossKill)
    {
        _ht.Add("NAME", "CS_FINISHVENTURE");

        _ht.Add("NID", s1.ToString());
        _ht.Add("bSucc", s2.ToString());
        _ht.Add("MODE", _mode.ToString());

        // MONSTERS keeps the ArrayList itself rather than text, so its items are whatever the
        // caller put in it.
        _ht.Add("MONSTERS", _Monster);

        // KC and BKC are the same key names that CS_INFINITE_RESULT uses for its last two values.
        _ht.Add("KC", _KillCount.ToString());
		_ht.Add("BKC", _BossKill.ToString());
    }
}
#endregion
#region [랭킹 정보 요청]

[Serializable]
public class CS_RANK : PacketWorker
{
    public CS_RANK()
    {
        _ht.Add("NAME", "CS_RANK");
    }
}

#endregion

#region [랭킹]
[Serializable]
public class RANK
{
    public System.Collections.Hashtable _ht2 = new System.Collections.Hashtable();

    /// <summary>
    /// NAME in this _ht2 is the entry's own name string, which RANK keeps apart from any
    /// PacketWorker _ht. AS and AT are the key names that SC_RANK_MY also uses.
    /// </summary>
    public RANK(int _rank, string _Name, int _Lv, int _RP, int _AttackSucc, int _Attack)
    {
        _ht2.Add("RANK", _rank.ToString());
        _ht2.Add("NAME", _Name);
        _ht2.Add("LV", _Lv.ToString());

        _ht2.Add("RP", _RP.ToString());

        _ht2.Add("AS", _AttackSucc.ToString());
        _ht2.Add("AT", _Attack.ToString());    
    }
}

[Serializable]
public class SC_RANK : PacketWorker
{
    public SC_RANK( ArrayList _Rank)
    {
        _ht.Add("NAME", "SC_RANK");
        // The rank list goes in under RANKS as the caller's ArrayList.
        _ht.Add("RANKS", _Rank);
    }
}
#endregion

#region [자신의 랭킹]
[Serializable]
public class SC_RANK_MY : PacketWorker
{
    /// <summary>
    /// RTIME holds _RemainTime as a plain int turned into text, so a value of -1 would be written
    /// as "-1".
    /// </summary>
    public SC_RANK_MY(int _MyRank, int _AttackSucc, int _Attack, int _RemainTime)
    {
        _ht.Add("NAME", "SC_RANK_MY");

        _ht.Add("MYRANK", _MyRank.ToString());
        _ht.Add("AS", _AttackSucc.ToString());
        _ht.Add("AT", _Attack.ToString());
        _ht.Add("RTIME", _RemainTime.ToString());
    
    }
}
#endregion

#region [도우미 친구목록 요청]
[Serializable]
public class CS_ALL_HELPERS : PacketWorker
{
	public CS_ALL_HELPERS()
	{
		_ht.Add("NAME", "CS_ALL_HELPERS");
	}
}
#endregion
#region [도우미 친구 전체 정보]
[Serializable]
public class SC_ALL_HELPERS : PacketWorker
{
	/// <summary>
	/// Two separate lists go under FRIEND and HELPER; either one may be empty or null and is stored
	/// as it is.
	/// </summary>
	public SC_ALL_HELPERS( ArrayList _FRIENDS, ArrayList _HELPERFRIENDS)
	{
		_ht.Add("NAME", "SC_ALL_HELPERS");
		_ht.Add("FRIEND", _FRIENDS);
		_ht.Add("HELPER", _HELPERFRIENDS);
	}
}
#endregion
#region [도우미 정보 받기]
[Serializable]
public class CS_HELPERHERO : PacketWorker
{
	/// <summary>
	/// This packet has the same shape as CS_PICKHELPER: one handle under HANDLE, with a different
	/// NAME.
	/// </summary>
	public CS_HELPERHERO(int _HeroHandle)
	{
		_ht.Add("NAME", "CS_HELPERHERO");
		_ht.Add("HANDLE", _HeroHandle.ToString());
	}
}

[Serializable]
public class SC_HELPERHERO : PacketWorker
{
	/// <summary>
	/// The parameters arrive as id, grade, skill, LV, Limit and sklv but are added in another
	/// order. Hashtable enumeration does not follow insertion order, so the order of these calls
	/// has no effect on the table. Grade and Limit are mixed case and must be read with that exact
	/// case.
	/// </summary>
	public SC_HELPERHERO(int _id, int _grade, int _skill, int _LV, int _Limit, int _sklv)
	{
		_ht.Add("NAME", "SC_HELPERHERO");
		_ht.Add("ID", _id.ToString());
		_ht.Add("LV", _LV.ToString());
		_ht.Add("SKLV", _sklv.ToString());
		_ht.Add("Limit", _Limit.ToString());
		_ht.Add("SKILL", _skill.ToString());
		
		_ht.Add("Grade", _grade.ToString());	//추가된 변수
	}
}
#endregion

#region [도우미 정보 받기]
[Serializable]
public class CS_PICKHELPER : PacketWorker
{
	public CS_PICKHELPER(int _HeroHandle)
	{
		_ht.Add("NAME", "CS_PICKHELPER");
		_ht.Add("HANDLE", _HeroHandle.ToString());
	}
}

[Serializable]
public class SC_PICKHELPER : PacketWorker
{
	/// <summary>
	/// Of the ten values only _mMaketime is a long, and it goes under TIME; _Atkslot is stored
	/// under ASLOT and _NextExp under NExp.
	/// </summary>
	public SC_PICKHELPER(int _Handle, int _id, int _skill, int _Floor, int _Atkslot, int _LV, int _Exp, int _NextExp, int _mLimit, long _mMaketime)
	{
		_ht.Add("NAME", "SC_PICKHELPER");

		_ht.Add("HANDLE", _Handle.ToString());
		_ht.Add("ID", _id.ToString());
		_ht.Add("SKILL", _skill.ToString());
		
		_ht.Add("FLOOR", _Floor.ToString());
		_ht.Add("ASLOT", _Atkslot.ToString());
		_ht.Add("LV", _LV.ToString());
		_ht.Add("Exp", _Exp.ToString());
		
		_ht.Add("NExp", _NextExp.ToString());
		_ht.Add("Limit", _mLimit.ToString());
		_ht.Add("TIME", _mMaketime.ToString());
	}
}
#endregion



#region [진화 등급업 요청]
[Serializable]
public class CS_EVOLUTION : PacketWorker
{
	/// <summary>
	/// _H1_Handle becomes BASE and _H2_Handle becomes MATERIAL. The transaction id string goes
	/// under TID unchanged, the same TID key that CS_GEARMIX and CS_CR_LVUP use.
	/// </summary>
	public CS_EVOLUTION(int _H1_Handle, int _H2_Handle, int _ItemId, int _Gold, int _Food, int _Crystal, string _BridaFenTransactionID)
	{
		_ht.Add("NAME", "CS_EVOLUTION");

		_ht.Add("BASE", _H1_Handle.ToString());
		_ht.Add("MATERIAL", _H2_Handle.ToString());
		_ht.Add("ITEM", _ItemId.ToString());

		_ht.Add("GOLD", _Gold.ToString());
		_ht.Add("FOOD", _Food.ToString());
		_ht.Add("CR", _Crystal.ToString());
		_ht.Add("TID", _BridaFenTransactionID);
	}
}




#region [진화 등급업 성공시..]
[Serializable]
public class SC_EVOLUTION : PacketWorker
{
	/// <summary>
	/// BASE and MATERIAL repeat the key names from CS_EVOLUTION, and so do GOLD, FOOD and CR. HINFO
	/// holds the caller's ArrayList itself.
	/// </summary>
	public SC_EVOLUTION(ArrayList hNewInfo, int _H1_Handle, int _H2_Handle, int _nGold, int _nFood , int _Crystal)
	{
		_ht.Add("NAME", "SC_EVOLUTION");

		_ht.Add("HINFO", hNewInfo);
		_ht.Add("BASE", _H1_Handle.ToString());
		_ht.Add("MATERIAL", _H2_Handle.ToString());

		_ht.Add("GOLD", _nGold.ToString());
		_ht.Add("FOOD", _nFood.ToString());
		_ht.Add("CR", _Crystal.ToString());
	}
}
#endregion

#region [진화 등급업 실패시..]
[Serializable]
public class SC_EVOLUTION_FAIL : PacketWorker
{
	/// <summary>
	/// This uses the same BASE, MATERIAL, GOLD, FOOD and CR keys as SC_EVOLUTION, without HINFO.
	/// REASON comes from the last parameter, nreason, even though the amounts come before it in the
	/// parameter list.
	/// </summary>
	public SC_EVOLUTION_FAIL(int _H1_Handle, int _H2_Handle, int _nGold, int _nFood, int _Crystal, int nreason)
	{
		_ht.Add("NAME", "SC_EVOLUTION_FAIL");

		_ht.Add("BASE", _H1_Handle.ToString());
		_ht.Add("MATERIAL", _H2_Handle.ToString());
		_ht.Add("REASON", nreason.ToString());

		_ht.Add("GOLD", _nGold.ToString());
		_ht.Add("FOOD", _nFood.ToString());
		_ht.Add("CR", _Crystal.ToString());
		
	}
}
#endregion
#endregion

#region [장비합성]
[Serializable]
public class CS_GEARMIX : PacketWorker
{
	/// <summary>
	/// The two longs go under Time1 and Time2, and BCR is "True" or "False".
	/// </summary>
	public CS_GEARMIX(long _time1, long _time2, bool BCrystal, string _BridaFenTransactionID)
	{
		_ht.Add("NAME", "CS_GEARMIX");

		_ht.Add("Time1", _time1.ToString());
		_ht.Add("Time2", _time2.ToString());

		_ht.Add("BCR", BCrystal.ToString());
		_ht.Add("TID", _BridaFenTransactionID);
	}
}

[Serializable]
public class SC_GEARMIX : PacketWorker
{
	/// <summary>
	/// Time1 and Time2 come back under the same key names as in CS_GEARMIX, with NTime added for
	/// _NewTime. The success flag goes under bSucc, which as a case-sensitive key is distinct from
	/// the SUCC used elsewhere.
	/// </summary>
	public SC_GEARMIX(long _time1, long _time2, long _NewTime, int _Gid, int _Gold, int _Food, int _Cr, bool _bSucc, int _lv)
	{
		_ht.Add("NAME", "SC_GEARMIX");

		_ht.Add("Time1", _time1.ToString());
		_ht.Add("Time2", _time2.ToString());
		_ht.Add("NTime", _NewTime.ToString());

		_ht.Add("GId", _Gid.ToString());
		_ht.Add("GOLD", _Gold.ToString());
		_ht.Add("FOOD", _Food.ToString());
		_ht.Add("CR", _Cr.ToString());
		
		
		_ht.Add("bSucc", _bSucc.ToString());
		_ht.Add("LV", _lv.ToString()); 
	}
}
#endregion

#region [장비 끝까지 성장]


[Serializable]
public class CS_GEARMAXLVUP : PacketWorker
{
	/// <summary>
	/// _time goes under GEARTIME and _Id under ITEMID; SC_GEARMAXLVUP carries only GEARTIME back.
	/// </summary>
	public CS_GEARMAXLVUP(long _time,int _Id)
	{
		_ht.Add("NAME", "CS_GEARMAXLVUP");
        _ht.Add("GEARTIME", _time.ToString());
		_ht.Add("ITEMID", _Id.ToString());		
	}
}

[Serializable]
public class SC_GEARMAXLVUP : PacketWorker
{
	public SC_GEARMAXLVUP(long _gearTime)
	{
		_ht.Add("NAME", "SC_GEARMAXLVUP");
        _ht.Add("GEARTIME", _gearTime.ToString());
    }
}
#endregion

#region [장비 끝까지 성장 패킷2]
[Serializable]
public class CS_GEARMAXLVUP_FLOOR : PacketWorker
{
	/// <summary>
	/// The item id, floor and handle go under ITEMID, FLOOR and HANDLE; SC_GEARMAXLVUP_FLOOR
	/// repeats the FLOOR and HANDLE keys.
	/// </summary>
	public CS_GEARMAXLVUP_FLOOR(int _Id, int _Floor, int _Handle)
	{
		_ht.Add("NAME", "CS_GEARMAXLVUP_FLOOR");
		_ht.Add("ITEMID", _Id.ToString());
		_ht.Add("FLOOR", _Floor.ToString());
		_ht.Add("HANDLE", _Handle.ToString());
	}
}

[Serializable]
public class SC_GEARMAXLVUP_FLOOR : PacketWorker
{
	public SC_GEARMAXLVUP_FLOOR(int _Floor, int _Handle)
	{
		_ht.Add("NAME", "SC_GEARMAXLVUP_FLOOR");
		_ht.Add("FLOOR", _Floor.ToString());
		_ht.Add("HANDLE", _Handle.ToString());
	}
}
#endregion

#region [장비 판매요청]
[Serializable]
public class CS_SELLGEAR : PacketWorker
{
	public CS_SELLGEAR(long _time, int _id)
	{
		_ht.Add("NAME", "CS_SELLGEAR");
		_ht.Add("Time", _time.ToString());
		_ht.Add("GID", _id.ToString());
	}
}
#endregion

#region [장비 판매신청 결과 받기]
[Serializable]
public class SC_SELLGEAR : PacketWorker
{
	/// <summary>
	/// Time and GID use the same key names as in CS_SELLGEAR, and GOLD and bSucc are added to them.
	/// </summary>
	public SC_SELLGEAR(long _time, int _id, int _Gold, bool _bSucc)
	{
		_ht.Add("NAME", "SC_SELLGEAR");

		_ht.Add("Time", _time.ToString());
		_ht.Add("GID", _id.ToString());
		_ht.Add("GOLD", _Gold.ToString());
		_ht.Add("bSucc", _bSucc.ToString());
		
	}
}
#endregion

#region [CR사용 레벨업 요청]
[Serializable]
public class CS_CR_LVUP : PacketWorker
{
	/// <summary>
	/// startLv goes under FLV and EndLv under TLV, so a request from level 5 to 10 holds FLV "5"
	/// and TLV "10"; nothing here checks that EndLv is above startLv.
	/// </summary>
	public CS_CR_LVUP(int Handle , int startLv, int EndLv, int _CR , string _BridaFenTransactionID )
	{
		_ht.Add("NAME", "CS_CR_LVUP");
		_ht.Add("HANDLE", Handle.ToString());
		_ht.Add("FLV", startLv.ToString());
		_ht.Add("TLV", EndLv.ToString());
		_ht.Add("CR", _CR.ToString());
		_ht.Add("TID", _BridaFenTransactionID);
	}
}
#endregion

#region [CR사용 레벨업 결과]
[Serializable]
public class SC_CR_LVUP : PacketWorker
{
	/// <summary>
	/// The parameter HANDEL fills the HANDLE key. FLV repeats the request's key name, and BUP is
	/// "True" or "False".
	/// </summary>
	public SC_CR_LVUP(int HANDEL, int HEXP, int NEXP, int startLv, int HLV, bool BUP, int _CR)
	{
		_ht.Add("NAME", "SC_CR_LVUP");
	

		_ht.Add("HANDLE", HANDEL.ToString());
		// 영웅 경험치
		_ht.Add("HEXP", HEXP.ToString());
		_ht.Add("NEXP", NEXP.ToString());

		_ht.Add("FLV", startLv.ToString());
		// 영웅 레벨
		_ht.Add("HLV", HLV.ToString());
		_ht.Add("BUP", BUP.ToString());

		_ht.Add("CR", _CR.ToString());
	}
}
#endregion


#region [강한 영웅과 허약한 영웅]
[Serializable]
public class CS_STRONGHERO : PacketWorker
{
	public CS_STRONGHERO()
	{
		_ht.Add("NAME", "CS_STRONGHERO");
	}
}

[Serializable]
public class SC_STRONGHERO : PacketWorker
{
	/// <summary>
	/// The three float rates go through float.ToString, which follows the current culture: 1.5f
	/// becomes "1.5" where the decimal separator is a point and "1,5" where it is a comma.
	/// </summary>
	public SC_STRONGHERO( int _hero1, float _hero1APUP, int _hero2, float _hero2APUP, int _hero3, float _hero3APUP)
	{
		_ht.Add("NAME", "SC_STRONGHERO");
		
		_ht.Add("H1", _hero1.ToString());
		_ht.Add("H1APUP", _hero1APUP.ToString());
		
		_ht.Add("H2", _hero2.ToString());
		_ht.Add("H2APUP", _hero2APUP.ToString());

		_ht.Add("H3", _hero3.ToString());
		_ht.Add("H3APUP", _hero3APUP.ToString());
	}
}
#endregion


#region [임대 영웅 명부 ->  C->]
[Serializable]
public class CS_RENTALHERO : PacketWorker
{
	public CS_RENTALHERO()
	{
		_ht.Add("NAME", "CS_RENTALHERO");
	}
}
#endregion

#region  [임대 영웅 명부 -> C<-]
[Serializable]
public class SC_RENTALHERO : PacketWorker
{
	/// <summary>
	/// The three options are stored as numbered pairs in parameter order, RTIME1 with CR1 through
	/// RTIME3 with CR3, and _time goes under TIME.
	/// </summary>
	public SC_RENTALHERO(int _id, int _skill, int _time, int _RTime1, int _CR1, int _RTime2, int _CR2, int _RTime3, int _CR3)
	{
		_ht.Add("NAME", "SC_RENTALHERO");
		_ht.Add("ID", _id.ToString());
		_ht.Add("SKILL", _skill.ToString());
		_ht.Add("TIME", _time.ToString());

		_ht.Add("RTIME1", _RTime1.ToString());
		_ht.Add("CR1", _CR1.ToString());
		_ht.Add("RTIME2", _RTime2.ToString());
		_ht.Add("CR2", _CR2.ToString());
		_ht.Add("RTIME3", _RTime3.ToString());
		_ht.Add("CR3", _CR3.ToString());
	}
}
#endregion

#region [임대 영웅 구매요청]
[Serializable]
public class CS_BUYRENTHERO : PacketWorker
{
	/// <summary>
	/// _id, _skill, _CR and _HOUR go under ID, SKILL, CR and HOUR as decimal text, so an hour count
	/// of 24 becomes "24".
	/// </summary>
	public CS_BUYRENTHERO(int _id, int _skill, int _CR, int _HOUR)
	{
		_ht.Add("NAME", "CS_BUYRENTHERO");
		_ht.Add("ID", _id.ToString());
		_ht.Add("SKILL", _skill.ToString());

		_ht.Add("CR", _CR.ToString());
		_ht.Add("HOUR", _HOUR.ToString());
		
	}
}
#endregion

#region [임대 영웅 구매요청 결과]
[Serializable]
public class SC_BUYRENTHERO : PacketWorker
{
	/// <summary>
	/// HINFO keeps the caller's ArrayList itself, and the success flag is stored under the
	/// upper-case key SUCC.
	/// </summary>
	public SC_BUYRENTHERO(ArrayList hInfo , int _CR, bool _bSucc)
	{
		_ht.Add("NAME", "SC_BUYRENTHERO");
		_ht.Add("HINFO", hInfo);

		_ht.Add("CR", _CR.ToString());
		_ht.Add("SUCC", _bSucc.ToString());
	}
}

#endregion

#region [친구 삭제]
[Serializable]
public class CS_DELETE_FREQ : PacketWorker
{
	/// <summary>
	/// The friend key goes under FRIEND here, not under FKEY as in CS_KICK_FRIEND.
	/// </summary>
	public CS_DELETE_FREQ(int _nFriendKey)
	{
		_ht.Add("NAME", "CS_DELETE_FREQ");
		_ht.Add("FRIEND", _nFriendKey.ToString());
	}
}
#endregion

#region [친구 삭제 확인]
[Serializable]
public class SC_REMOVE_REQFRIEND : PacketWorker
{
	public SC_REMOVE_REQFRIEND(int _nFriendKey, string _sFriendName)
	{
		_ht.Add("NAME", "SC_REMOVE_REQFRIEND");
		_ht.Add("FKEY", _nFriendKey.ToString());
		_ht.Add("FNAME", _sFriendName);
	}
}
#endregion

#region [친구 거부]
[Serializable]
public class SC_REJECT_REQFRIEND : PacketWorker
{
	/// <summary>
	/// FKEY and FNAME match SC_REMOVE_REQFRIEND, and the flag is added as "True" or "False" under
	/// BOOL.
	/// </summary>
	public SC_REJECT_REQFRIEND(int _nFriendKey, string _sFriendName, bool _bool)
	{
		_ht.Add("NAME", "SC_REJECT_REQFRIEND");
		_ht.Add("FKEY", _nFriendKey.ToString());
		_ht.Add("FNAME", _sFriendName);
		_ht.Add("BOOL", _bool.ToString());
	}
}
#endregion

#region [BP 100 이상]
[Serializable]
public class SC_OVER_BP : PacketWorker
{
	public SC_OVER_BP(int _BP)
	{
		_ht.Add("NAME", "SC_OVER_BP");
		_ht.Add("BP", _BP.ToString());
	}
}
#endregion

#region [BP 배치]
[Serializable]
public class SC_SELF_ATTACK : PacketWorker
{
	/// <summary>
	/// CR holds the int as text, and SUCC holds bool.ToString output.
	/// </summary>
	public SC_SELF_ATTACK(int _CR, bool _bSucc)
	{
		_ht.Add("NAME", "SC_SELF_ATTACK");
		_ht.Add("CR", _CR.ToString());
		_ht.Add("SUCC", _bSucc.ToString());
	}
}
#endregion

#region [무한 모험 게임 시작]
[Serializable]
public class CS_INFINITE_START : PacketWorker
{
	public CS_INFINITE_START(int _ID)
	{
		_ht.Add("NAME", "CS_INFINITE_START");

		_ht.Add("ID", _ID.ToString());
	}
}
#endregion
#region [무한 모험 게임 시작 -- SC]
[Serializable]
public class SC_INFINITE_START : PacketWorker
{
	/// <summary>
	/// _AC goes under ActingPower, the same key SC_ASYNCGF uses. _BAble goes under SUCC,
	/// _strongHero under SH and _strongRate under SP.
	/// </summary>
	public SC_INFINITE_START(int _ID, int _AC, bool _BAble ,int _strongHero, int _strongRate)
	{
		_ht.Add("NAME", "SC_INFINITE_START");

		_ht.Add("ID", _ID.ToString());
		_ht.Add("ActingPower", _AC.ToString());
		_ht.Add("SUCC", _BAble.ToString());

		_ht.Add("SH", _strongHero.ToString());
		_ht.Add("SP", _strongRate.ToString()); 
	}
}
#endregion
#region [무한 모험 게임 결과 요청]

[Serializable]
public class CS_INFINITE_RESULT : PacketWorker
{
	/// <summary>
	/// All seven values are ints turned into text, and TIME keeps _TIME as passed, with no unit
	/// applied.
	/// </summary>
	public CS_INFINITE_RESULT(int _ID , int _Wave, int _TIME, int _GOLD, int _FOOD, int _KillCount, int _BossKill)
	{
		_ht.Add("NAME", "CS_INFINITE_RESULT");

		_ht.Add("ID", _ID.ToString());
		_ht.Add("WAVE", _Wave.ToString());
		_ht.Add("TIME", _TIME.ToString());

		_ht.Add("GOLD", _GOLD.ToString());
		_ht.Add("FOOD", _FOOD.ToString());

		_ht.Add("KC", _KillCount.ToString());
		_ht.Add("BKC", _BossKill.ToString());
		
	}
}
#endregion
#region [무한 모험 결과 받음]

[Serializable]
public class SC_INFINITE_RESULT : PacketWorker
{
	/// <summary>
	/// EGOLD and EFOOD come from _EGOLD and _EFOOD and are kept apart from GOLD and FOOD. OLD and
	/// NEW hold _OLD and _NEW, so 12 and 15 become "12" and "15".
	/// </summary>
	public SC_INFINITE_RESULT(int _ID , int _EGOLD , int _EFOOD, int _GOLD, int _FOOD, int _OLD, int _NEW)
	{
		_ht.Add("NAME", "SC_INFINITE_RESULT");

		_ht.Add("ID", _ID.ToString());
		_ht.Add("EGOLD", _EGOLD.ToString());
		_ht.Add("EFOOD", _EFOOD.ToString());
		
		_ht.Add("GOLD", _GOLD.ToString());
		_ht.Add("FOOD", _FOOD.ToString());

		_ht.Add("OLD", _OLD.ToString());
		_ht.Add("NEW", _NEW.ToString());

	}
}
#endregion

#region [PVE 랭킹 요청]
[Serializable]
public class CS_PVERANK : PacketWorker
{
    /// <summary>
    /// This holds only NAME and has the same shape as CS_RANK under a different name.
    /// </summary>
    public CS_PVERANK()
    {
        _ht.Add("NAME", "CS_PVERANK");
    }
}
#endregion
