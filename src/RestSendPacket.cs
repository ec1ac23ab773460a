/*
 * Defines message objects that are each built entirely in their constructor. Every class deriving
 * from PacketWorker, except FaceFriend, writes a NAME entry equal to its own class name into the
 * inherited _ht, then one entry per argument under fixed upper-case keys. Numbers and bools become
 * strings through ToString, so an int 1500 is stored as "1500" and true as "True". String
 * arguments are mostly stored as given, and each ArrayList argument is stored as the same list
 * object under one key. Record classes such as PVERANK, DAYGIFT, AR and GROUPUSERINFO keep the
 * same kind of string entries in their own public _ht2 Hashtable, and anything reading these
 * tables must match each key's exact spelling and case.
 */
using UnityEngine;
using TooEncryption;
using System.Collections;
using System.Security.Cryptography;
using System;
using LitJson;


// @PVE
/// <summary>
/// PVE 랭킹 사용.
/// </summary>
[System.Serializable]
public class PVERANK
{
    /// <summary>
    /// Per-rank record: one Hashtable per instance, filled once by the constructor with five
    /// entries; nothing else writes to it here.
    /// </summary>
    public Hashtable _ht2 = new Hashtable();

    /// <summary>
    /// KEY, TIME, GOLD and FOOD are integer text, so a time of 95 is stored as "95". NAME keeps the
    /// given string, so a null name is stored as a null value rather than throwing.
    /// </summary>
    public PVERANK(int _key, string _Name, int _Time, int _Gold, int _Food)
    {
        _ht2.Add("KEY", _key.ToString());
        _ht2.Add("NAME", _Name);
        _ht2.Add("TIME", _Time.ToString());
        _ht2.Add("GOLD", _Gold.ToString());
        _ht2.Add("FOOD", _Food.ToString());
    }
}

/// <summary>
/// Stores the very ArrayList passed in under RANKS, so items the caller adds to it after
/// construction also appear in the packet; a null list is stored as a null value.
/// </summary>
[System.Serializable]
public class SC_PVERANK : PacketWorker
{
    public SC_PVERANK(ArrayList _Rank)
    {
        _ht.Add("NAME", "SC_PVERANK");
        _ht.Add("RANKS", _Rank);
    }
}

/// <summary>
/// All five numbers become decimal strings, and the remaining time goes under the short key RTIME
/// rather than a key named after its parameter.
/// </summary>
[System.Serializable]
public class SC_PVERANK_MY : PacketWorker
{
    public SC_PVERANK_MY(int _MyRank, int _Time, int _Gold, int _Food, int _RemainTime)
    {
        _ht.Add("NAME", "SC_PVERANK_MY");
        _ht.Add("MYRANK", _MyRank.ToString());
        _ht.Add("TIME", _Time.ToString());
        _ht.Add("GOLD", _Gold.ToString());
        _ht.Add("FOOD", _Food.ToString());
        _ht.Add("RTIME", _RemainTime.ToString());
    }
}


// 영웅의 탑
[System.Serializable]
public class CS_HERO_HOLD : PacketWorker
{
    /// <summary>
    /// The index is a float, and float.ToString follows the current culture. Under a comma-decimal
    /// culture 2.5 is written as "2,5" rather than "2.5", while whole values such as 3 come out as
    /// "3" either way.
    /// </summary>
    public CS_HERO_HOLD(int _Floor, float _Idx)
    {
        _ht.Add("NAME", "CS_HERO_HOLD");
        _ht.Add("FLOOR", _Floor.ToString());
        _ht.Add("IDX", _Idx.ToString());
    }
}

[System.Serializable]
public class SC_HERO_HOLD : PacketWorker
{
    /// <summary>
    /// Builds the same FLOOR and IDX entries as CS_HERO_HOLD, with the same float formatting; only
    /// NAME differs.
    /// </summary>
    public SC_HERO_HOLD(int _Floor, float _Idx)
    {
        _ht.Add("NAME", "SC_HERO_HOLD");
        _ht.Add("FLOOR", _Floor.ToString());
        _ht.Add("IDX", _Idx.ToString());
    }
}
// 영웅의 탑

//@ 영웅강화
[System.Serializable]
public class CS_STRONG_SKILL : PacketWorker
{
    /// <summary>
    /// Seven parameters map to seven keys besides NAME. The handles go under THANDLE and MHANDLE,
    /// and the transaction id under TID is stored as given, while every numeric field is converted
    /// to text.
    /// </summary>
    public CS_STRONG_SKILL(int _targetHandle, int _materialHandle, int _Gold, int _Food, int _CR, int _ITEM, string _BridaFenTransactionID)
    {
        _ht.Add("NAME", "CS_STRONG_SKILL");
        _ht.Add("THANDLE", _targetHandle.ToString());
        _ht.Add("MHANDLE", _materialHandle.ToString());
        _ht.Add("GOLD", _Gold.ToString());
        _ht.Add("FOOD", _Food.ToString());
        _ht.Add("CR", _CR.ToString());
        _ht.Add("ITEM", _ITEM.ToString());
        _ht.Add("TID", _BridaFenTransactionID);
    }
}

[System.Serializable]
public class SC_STRONG_SKILL : PacketWorker
{
    /// <summary>
    /// The success flag arrives as an int, so it is stored as digits (1 becomes "1"), not as the
    /// "True"/"False" text that bool flags such as SUCC produce elsewhere in this file.
    /// </summary>
    public SC_STRONG_SKILL(int _targetHandle, int _materialHandle, int _bSkSucc, int _Gold, int _Food, int _CR, int _NewSkill)
    {
        _ht.Add("NAME", "SC_STRONG_SKILL");
        _ht.Add("THANDLE", _targetHandle.ToString());
        _ht.Add("MHANDLE", _materialHandle.ToString());
        _ht.Add("BSKSUCC", _bSkSucc.ToString());
        _ht.Add("GOLD", _Gold.ToString());
        _ht.Add("FOOD", _Food.ToString());
        _ht.Add("CR", _CR.ToString());
        _ht.Add("NEWSKILL", _NewSkill.ToString());
    }
}
//@영웅강화

// @마스터리
[System.Serializable]
public class MASTERRY_INFO
{
    /// <summary>
    /// One entry per mastery holds an ID and a COUNT, both as decimal text; ID 12 with COUNT 3
    /// gives "12" and "3".
    /// </summary>
    public Hashtable _ht2 = new Hashtable();

    public MASTERRY_INFO(int _ID, int _Count)
    {
        _ht2.Add("ID", _ID.ToString());
        _ht2.Add("COUNT", _Count.ToString());
    }
}

[System.Serializable]
public class CS_MASTERY_INFOS : PacketWorker
{
    /// <summary>
    /// The list is stored unchanged under MASTERYS, the same key used by SC_MASTERY_INFOS,
    /// SC_REQ_MASTERY and SC_DEFENDER_MASTERY.
    /// </summary>
    public CS_MASTERY_INFOS(ArrayList _listHero)
    {
        _ht.Add("NAME", "CS_MASTERY_INFOS");
        _ht.Add("MASTERYS", _listHero);
    }
}

[System.Serializable]
public class SC_BRIDAFEN_TEMPORARY : PacketWorker
{
    public SC_BRIDAFEN_TEMPORARY(string _temporary)
    {
        _ht.Add("NAME", "SC_BRIDAFEN_TEMPORARY");
        // The single value goes under the two-letter key TE exactly as passed, so null is kept
        // rather than rejected.
        _ht.Add("TE", _temporary);
    }
}

[System.Serializable]
public class CS_BRIDAFEN_TOKEN : PacketWorker
{
    public CS_BRIDAFEN_TOKEN(string _verifier)
    {
        _ht.Add("NAME", "CS_BRIDAFEN_TOKEN");
        // VERIFIER holds the string with no conversion.
        _ht.Add("VERIFIER", _verifier);
    }
}

[System.Serializable]
public class SC_MASTERY_INFOS : PacketWorker
{
    public SC_MASTERY_INFOS(ArrayList _listHero, int _ToTalPoint, int _SetPoint, bool _BbSucc)
    {
        _ht.Add("NAME", "SC_MASTERY_INFOS");
        _ht.Add("MASTERYS", _listHero);
        _ht.Add("TOTAL", _ToTalPoint.ToString());
        _ht.Add("POINT", _SetPoint.ToString());
        // bool.ToString gives "True" or "False" with a capital first letter; TOTAL and POINT are
        // decimal text.
        _ht.Add("SUCC", _BbSucc.ToString());
    }
}

[System.Serializable]
public class CS_REQ_MASTERY : PacketWorker
{
    public CS_REQ_MASTERY()
    {
        // A request with no payload: the NAME entry alone identifies it.
        _ht.Add("NAME", "CS_REQ_MASTERY");
    }
}

[System.Serializable]
public class SC_REQ_MASTERY : PacketWorker
{
    /// <summary>
    /// Has the same shape as SC_MASTERY_INFOS, except that the number EXTRA replaces the SUCC flag.
    /// </summary>
    public SC_REQ_MASTERY(ArrayList _listHero, int _ToTalPoint, int _SetPoint, int _Extra)
    {
        _ht.Add("NAME", "SC_REQ_MASTERY");
        _ht.Add("MASTERYS", _listHero);
        _ht.Add("TOTAL", _ToTalPoint.ToString());
        _ht.Add("POINT", _SetPoint.ToString());
        _ht.Add("EXTRA", _Extra.ToString());
    }
}
[System.Serializable]
public class CS_RESET_MASTERY : PacketWorker
{
    public CS_RESET_MASTERY(string _BridaFenTransactionID)
    {
        _ht.Add("NAME", "CS_RESET_MASTERY");
        // Only the transaction id is sent. It goes under TID, the key also used by
        // CS_STRONG_SKILL, CS_ENCHANT_ITEM and SC_BRIDAFEN_MAKE_TRANSACTION.
        _ht.Add("TID", _BridaFenTransactionID);
    }
}

[System.Serializable]
public class SC_RESET_MASTERY : PacketWorker
{
    /// <summary>
    /// The two counts are written under COUNT and CRY.
    /// </summary>
    public SC_RESET_MASTERY(int _masteryCount, int _cryCount)
    {
        _ht.Add("NAME", "SC_RESET_MASTERY");
        _ht.Add("COUNT", _masteryCount.ToString());
        _ht.Add("CRY", _cryCount.ToString());
    }
}
// @마스터리

// @용병장터
[System.Serializable]
public class SC_DEFENDER_MASTERY : PacketWorker
{
	public SC_DEFENDER_MASTERY(ArrayList _listMastery)
	{
		_ht.Add("NAME", "SC_DEFENDER_MASTERY");
		// Stores the list under MASTERYS, the same key as the mastery packets above.
		_ht.Add("MASTERYS", _listMastery);
	}
}
// @용병장터

// @데나 트랜젝션
[System.Serializable]
public class SC_BRIDAFEN_MAKE_TRANSACTION : PacketWorker
{
    /// <summary>
    /// The id is stored as given, so a null id becomes a null value, whereas
    /// CS_BRIDAFEN_MAKE_TRANSACTION calls ToString on every string and throws instead.
    /// </summary>
    public SC_BRIDAFEN_MAKE_TRANSACTION(string _TRANSACTIONID)
    {
        _ht.Add("NAME", "SC_BRIDAFEN_MAKE_TRANSACTION");
        _ht.Add("TID", _TRANSACTIONID);
    }
}

[System.Serializable]
public class CS_BRIDAFEN_MAKE_TRANSACTION : PacketWorker
{
    /// <summary>
    /// ToString on a string returns that same string, so it changes no value, but it throws
    /// NullReferenceException for any null argument. The constructor then fails and no packet
    /// reaches the caller. VALUE1 through VALUE5 keep argument order.
    /// </summary>
    public CS_BRIDAFEN_MAKE_TRANSACTION(string _PacketID, string _VALUE1, string _VALUE2, string _VALUE3, string _VALUE4, string _VALUE5)
    {
        _ht.Add("NAME", "CS_BRIDAFEN_MAKE_TRANSACTION");
        _ht.Add("ID", _PacketID.ToString());
        _ht.Add("VALUE1", _VALUE1.ToString());
        _ht.Add("VALUE2", _VALUE2.ToString());
        _ht.Add("VALUE3", _VALUE3.ToString());
        _ht.Add("VALUE4", _VALUE4.ToString());
        _ht.Add("VALUE5", _VALUE5.ToString());
    }
}
// @데나 트랜젝션

// @리셋용병
[System.Serializable]
public class CS_RESET_HELPER : PacketWorker
{
    /// <summary>
    /// The friend key is written under HELPER rather than a key named after the parameter; ITEMID
    /// is the item number as text.
    /// </summary>
    public CS_RESET_HELPER(int _Itemid, int _friendKey)
    {
        _ht.Add("NAME", "CS_RESET_HELPER");
        _ht.Add("ITEMID", _Itemid.ToString());
        _ht.Add("HELPER", _friendKey.ToString());
    }
}

[System.Serializable]
public class SC_RESET_HELPER : PacketWorker
{
    /// <summary>
    /// HELPER is the same key name CS_RESET_HELPER uses; SUCC is "True" or "False".
    /// </summary>
    public SC_RESET_HELPER(int _friendKey, bool _succ)
    {
        _ht.Add("NAME", "SC_RESET_HELPER");
        _ht.Add("HELPER", _friendKey.ToString());
        _ht.Add("SUCC", _succ.ToString());
    }
}
// @리셋용병

// @충전 --> 기존 모바 코인 충전!
[System.Serializable]
public class SC_UPDATE_MOBA_COIN : PacketWorker
{
    // 모바 코인이 CR로 변경됨.
    public SC_UPDATE_MOBA_COIN()
    {
        // Only the NAME entry is written; this packet carries no amount.
        _ht.Add("NAME", "SC_UPDATE_MOBA_COIN");
    }
}
// @ 충전

[System.Serializable]
public class SC_ITEMTOCR : PacketWorker
{
    /// <summary>
    /// All four values are integer text, and TOTALCR is stored under a key spelled like its
    /// parameter.
    /// </summary>
    public SC_ITEMTOCR(int _ID, int _Count, int _INCR, int TOTALCR)    // ID = 아이템 ID, Count = 아이템 수, INCR = 연금 수치 (루비)
    {
        _ht.Add("NAME", "SC_ITEMTOCR");
        _ht.Add("ID", _ID.ToString());
        _ht.Add("COUNT", _Count.ToString());
        _ht.Add("INCR", _INCR.ToString());
        _ht.Add("TOTALCR", TOTALCR.ToString());
    }
}
// @추방
[System.Serializable]
public class CS_BPSENDFRIEND : PacketWorker
{
	/// <summary>
	/// Only the friend key is sent, as decimal text under FKEY.
	/// </summary>
	public CS_BPSENDFRIEND( int _Key )
	{
		_ht.Add( "NAME", "CS_BPSENDFRIEND" );
		_ht.Add( "FKEY", _Key.ToString() );
	}
}

[System.Serializable]
public class SC_BPSENDFRIEND : PacketWorker
{
	/// <summary>
	/// Month and day are separate ints with no zero padding, so month 3 and day 7 give MONTH "3"
	/// and DAY "7".
	/// </summary>
	public SC_BPSENDFRIEND( int _Key , int _Month , int _Day , bool _Succ )
	{
		_ht.Add( "NAME", "SC_BPSENDFRIEND" );
		_ht.Add( "FKEY", _Key.ToString() );
		_ht.Add( "MONTH", _Month.ToString() );
		_ht.Add( "DAY" , _Day.ToString());
		_ht.Add( "SUCC" , _Succ.ToString());
	}
}
// @추방

// @영웅삭제
[System.Serializable]
public class SC_DELETE_HERO : PacketWorker
{
    /// <summary>
    /// SUCCESS is spelled out in full here, unlike the SUCC key in most other replies; BP and
    /// HEROHANDLE are decimal text.
    /// </summary>
    public SC_DELETE_HERO( bool _succ , int _bp , int _HeroHandle )
    {
        _ht.Add( "NAME", "SC_DELETE_HERO" );
        _ht.Add("SUCCESS", _succ.ToString());
        _ht.Add("BP", _bp.ToString());
        _ht.Add("HEROHANDLE", _HeroHandle.ToString());
    }
}

[System.Serializable]
public class CS_DELETE_HERO : PacketWorker
{
    public CS_DELETE_HERO( int _HeroHandle )
    {
        _ht.Add( "NAME" , "CS_DELETE_HERO" );
        // The key is the exact string HEROHANDEL, which differs from HEROHANDLE in SC_DELETE_HERO.
        // Hashtable lookups compare strings exactly, so a reader of this packet must use this
        // spelling.
        _ht.Add( "HEROHANDEL", _HeroHandle.ToString() );
    }
}
// @영웅삭제

// @영웅장비강화
[System.Serializable]
public class CS_ENCHANT_ITEM : PacketWorker
{
    /// <summary>
    /// THANDLE, GOLD, FOOD, CR and TID match the CS_STRONG_SKILL keys; the item id goes under
    /// MITEMID and the extra item value under ITEM.
    /// </summary>
    public CS_ENCHANT_ITEM(int _targetHandle, int _itemID, int _item, int _nGold, int _nFood, int _Crystal, string _BridaFenTransactionID)
    {
        _ht.Add("NAME", "CS_ENCHANT_ITEM");
        _ht.Add("THANDLE", _targetHandle.ToString());
        _ht.Add("MITEMID", _itemID.ToString());
        _ht.Add("ITEM", _item.ToString());
        _ht.Add("GOLD", _nGold.ToString());
        _ht.Add("FOOD", _nFood.ToString());
        _ht.Add("CR", _Crystal.ToString());
        _ht.Add("TID", _BridaFenTransactionID);
    }
}
// @영웅장비강화

// @튜토리얼
[System.Serializable]
public class SC_TUTORIAL_END : PacketWorker
{
    /// <summary>
    /// Six resource amounts are written as decimal text, each under an upper-case form of its
    /// parameter name.
    /// </summary>
    public SC_TUTORIAL_END( int _gold , int _food , int _stamina , int _ap , int _cry , int _bp )
    {
        _ht.Add("NAME", "SC_TUTORIAL_END");
        _ht.Add("GOLD", _gold.ToString());
        _ht.Add("FOOD", _food.ToString());
        _ht.Add("STAMINA", _stamina.ToString());
        _ht.Add("AP", _ap.ToString());
        _ht.Add("CRY", _cry.ToString());
        _ht.Add("BP" , _bp.ToString());
    }
}
// @튜토리얼

// @공지
[System.Serializable]
public class LC_NOTICE : PacketWorker
{
    /// <summary>
    /// LC_NOTICE and SC_NOTICE build identical tables apart from NAME, each holding the notice text
    /// as given under NOTICE.
    /// </summary>
    public LC_NOTICE( string _Notice )
    {
        _ht.Add("NAME", "LC_NOTICE");
        _ht.Add("NOTICE" , _Notice );
    }
}

[System.Serializable]
public class SC_NOTICE : PacketWorker
{
    public SC_NOTICE(string _Notice)
    {
        _ht.Add("NAME", "SC_NOTICE");
        _ht.Add("NOTICE", _Notice);
    }
}
// @공지

// @데나푸시
[System.Serializable]
public class SC_BRIDAFEN_PUSH : PacketWorker
{
    /// <summary>
    /// ID and TEXT are stored without conversion, so null values pass through.
    /// </summary>
    public SC_BRIDAFEN_PUSH(string _DENAID , string _text)
    {
        _ht.Add("NAME", "SC_BRIDAFEN_PUSH");
        _ht.Add("ID", _DENAID);
        _ht.Add("TEXT", _text);
    }
}
// @데나푸시

// @일일이벤트 (일일출석부)
[System.Serializable]
public class DAYGIFT
{
    /// <summary>
    /// Day-gift record with both values as decimal text; day 5 with gift 2001 gives DAY "5" and
    /// GIFT "2001".
    /// </summary>
    public Hashtable _ht2 = new Hashtable();

    public DAYGIFT(int _Day, int _GIFT)
    {
        _ht2.Add("DAY", _Day.ToString());
        _ht2.Add("GIFT", _GIFT.ToString());
    }
}

[System.Serializable]
public class CS_DAILYEVENT_GIFTS : PacketWorker
{
    public CS_DAILYEVENT_GIFTS()
    {
        // An empty request, like CS_GETDAY and CS_REQ_DAILYGIFT.
        _ht.Add("NAME", "CS_DAILYEVENT_GIFTS");
    }
}

[System.Serializable]
public class SC_DAILYEVENT_GIFTS : PacketWorker
{
    /// <summary>
    /// Stores the list under DAYGIFTS. SC_GETDAY takes a parameter with the same name but stores it
    /// under GETDAYS instead.
    /// </summary>
    public SC_DAILYEVENT_GIFTS(ArrayList _DAYGIFT)
    {
        _ht.Add("NAME", "SC_DAILYEVENT_GIFTS");
        _ht.Add("DAYGIFTS", _DAYGIFT);
    }
}

[System.Serializable]
public class GETDAY
{
    public Hashtable _ht2 = new Hashtable();

    /// <summary>
    /// Holds only a DAY entry, with the same key and format as DAYGIFT.
    /// </summary>
    public GETDAY(int _Day)
    {
        _ht2.Add("DAY", _Day.ToString());
    }
}

[System.Serializable]
public class CS_GETDAY : PacketWorker
{
    public CS_GETDAY()
    {
        _ht.Add("NAME", "CS_GETDAY");
    }
}

[System.Serializable]
public class SC_GETDAY : PacketWorker
{
    public SC_GETDAY(ArrayList _DAYGIFT)
    {
        _ht.Add("NAME", "SC_GETDAY");
        _ht.Add("GETDAYS", _DAYGIFT);
    }
}

[System.Serializable]
public class CS_REQ_DAILYGIFT : PacketWorker
{
    public CS_REQ_DAILYGIFT()
    {
        _ht.Add("NAME", "CS_REQ_DAILYGIFT");
    }
}

[System.Serializable]
public class SC_REQ_DAILYGIFT : PacketWorker
{
    public SC_REQ_DAILYGIFT(bool _bGet)
    {
        _ht.Add("NAME", "SC_REQ_DAILYGIFT");
        // GET comes from bool.ToString and is therefore "True" or "False".
        _ht.Add("GET", _bGet.ToString());
    }
}
// @일일이벤트 (일일출석부)

// @로그인

[System.Serializable]
public class CS_REQ_EARNINFOGOLD : PacketWorker
{
    /// <summary>
    /// The gold and food requests differ only in NAME, and neither carries any other entry.
    /// </summary>
    public CS_REQ_EARNINFOGOLD()
    {
        _ht.Add("NAME", "CS_REQ_EARNINFOGOLD");
    }
    
}
[System.Serializable]
public class CS_REQ_EARNINFOFOOD : PacketWorker
{
    public CS_REQ_EARNINFOFOOD()
    {
        _ht.Add("NAME", "CS_REQ_EARNINFOFOOD");
    }

}

[System.Serializable]
public class CS_ACCOUNT_LOGIN : PacketWorker
{
	/// <summary>
	/// ToString throws for a null UID or version, so both must be set before this packet is built.
	/// </summary>
	public CS_ACCOUNT_LOGIN( string _UID , string _Ver)
	{
		_ht.Add("NAME", "CS_ACCOUNT_LOGIN");
		_ht.Add("UID",_UID.ToString());
		_ht.Add("VER",_Ver.ToString());
	}
}

[System.Serializable]
public class GROUPUSERINFO
{
	public Hashtable _ht2 = new Hashtable();
	
	/// <summary>
	/// Eleven fields per server group. STATE goes through ToString and throws on null, while NAME,
	/// IP, VER, KEYID and NICK are stored as given and may be null. Here NAME is the group's own
	/// name, not a packet name, and LOGOUTTIME is a long, so values beyond the int range keep all
	/// their digits.
	/// </summary>
	public GROUPUSERINFO(int _ServerGroup, string _State , string _sName, string _IP, int _Port, int _UserCount, string _VER , string _Keyid , string _NICK , int _LV , long _LogoutTime )
	{
		_ht2.Add("GROUP", _ServerGroup.ToString());
		_ht2.Add("STATE", _State.ToString());
		_ht2.Add("NAME", _sName);
		_ht2.Add("IP", _IP);
		_ht2.Add("PORT", _Port.ToString());
		_ht2.Add("USERCOUNT", _UserCount.ToString());
		_ht2.Add("VER" ,_VER);
		_ht2.Add("KEYID" ,_Keyid);
		_ht2.Add("NICK" ,_NICK);
		_ht2.Add("LV" ,_LV.ToString());
		_ht2.Add("LOGOUTTIME" , _LogoutTime.ToString());
	}
}

[System.Serializable]
public class SC_ACCOUNT_LOGIN : PacketWorker
{
	/// <summary>
	/// The ToString call fails on a null UID; the group list goes under GINFO unchanged.
	/// </summary>
	public SC_ACCOUNT_LOGIN( string _UID , ArrayList _ar_GROUPUSERINFO)
	{
		_ht.Add("NAME", "SC_ACCOUNT_LOGIN");
		_ht.Add("UID",_UID.ToString());
		_ht.Add("GINFO", _ar_GROUPUSERINFO);
	}
}
// @로그인

[System.Serializable]
public class CS_MAKE_ID : PacketWorker
{
	/// <summary>
	/// Every string field is stored as given, so none of them throws on null; only MARKET is
	/// converted from int.
	/// </summary>
	public CS_MAKE_ID( string _NICK , string _UID, string _pNum, int _market, string _com, string _OS, string _device)
	{
		_ht.Add("NAME", "CS_MAKE_ID");
		_ht.Add("NICK" , _NICK );
		_ht.Add("UID", _UID);
		_ht.Add("NUM", _pNum);
		_ht.Add("MARKET", _market.ToString());
		_ht.Add("COM", _com);
		_ht.Add("OS", _OS);
		_ht.Add("DEVICE", _device);
	}		
}

[System.Serializable]
public class SC_MAKE_ID : PacketWorker
{
	/// <summary>
	/// The id argument is written under UID, the same key CS_MAKE_ID uses for its UID.
	/// </summary>
	public SC_MAKE_ID( string _NICK , string _ID , int _Key )
	{
		_ht.Add("NAME", "SC_MAKE_ID");
		_ht.Add("NICK" , _NICK );
		_ht.Add("UID", _ID );
		_ht.Add("KEY", _Key.ToString());
	}	
}

[System.Serializable]
public class CS_DEFENDING : PacketWorker
{
    /// <summary>
    /// CS_DEFENDING and LM_DEFENDING carry the same single KEY entry and differ only in NAME.
    /// </summary>
    public CS_DEFENDING(int _key)
    {
        _ht.Add("NAME", "CS_DEFENDING");
        _ht.Add("KEY", _key.ToString());
    }
}

[System.Serializable]
public class LM_DEFENDING : PacketWorker
{
    public LM_DEFENDING(int _key)
    {
        _ht.Add("NAME", "LM_DEFENDING");
        _ht.Add("KEY", _key.ToString());
    }
}

[System.Serializable]
public class ML_DEFENDING : PacketWorker
{
    /// <summary>
    /// Adds the DEF flag, "True" or "False", next to the key.
    /// </summary>
    public ML_DEFENDING(int _key , bool _bDefending)
    {
        _ht.Add("NAME", "ML_DEFENDING");
        _ht.Add("KEY", _key.ToString());
        _ht.Add("DEF", _bDefending.ToString());
    }
}

[System.Serializable]
public class SC_DEFENDING : PacketWorker
{
    /// <summary>
    /// Carries only the DEF flag, with no key included.
    /// </summary>
    public SC_DEFENDING(bool _bDefending)
    {
        _ht.Add("NAME", "SC_DEFENDING");
        _ht.Add("DEF", _bDefending.ToString());
    }
}
//@차이나
[System.Serializable]
public class CS_CH_LOGIN : PacketWorker
{
	/// <summary>
	/// Ten arguments map to ten keys, with renamings such as _pNum to NUM, _cVer to VER and _cType
	/// to TYPE. IOS is always the lowercase literal "false", which differs from the "False" that
	/// bool.ToString produces elsewhere, so a case-sensitive comparison must use it as written.
	/// </summary>
	public CS_CH_LOGIN( int _Key , string _UID , string _pNum , string _pModel , int _market, string _com, string _cVer, string _cType , string _OS, string _device )
	{
		_ht.Add("NAME", "CS_CH_LOGIN");
		_ht.Add("KEY" , _Key.ToString() );
		_ht.Add("UID", _UID);
		_ht.Add("NUM", _pNum);
		_ht.Add("MODEL", _pModel );
		_ht.Add("MARKET", _market.ToString());
		_ht.Add("COM", _com);
		_ht.Add("VER", _cVer );
		_ht.Add("TYPE", _cType );
		_ht.Add("OS", _OS );
		_ht.Add("DEVICE" , _device );
		_ht.Add("IOS" , "false");
	}
}

[System.Serializable]
public class SC_CH_LOGIN_FAIL : PacketWorker
{
	public SC_CH_LOGIN_FAIL( int _key, string _reason )
	{
		_ht.Add("NAME", "SC_CH_LOGIN_FAIL");
		_ht.Add("KEY" , _key.ToString() );
		// REASON is kept exactly as given.
		_ht.Add("REASON", _reason );
	}
}

[System.Serializable]
public class CS_CH_CREATE : PacketWorker
{
	/// <summary>
	/// PRICE is a string parameter and is stored as passed, with no numeric formatting applied.
	/// </summary>
	public CS_CH_CREATE( string _Uid , string _nick_name , string _goods_name , string _price , string _pay_method ) 
	{
		_ht.Add("NAME", "CS_CH_CREATE");
		_ht.Add("UID", _Uid );
		_ht.Add("NICK_NAME", _nick_name );
		_ht.Add("GOODS", _goods_name );
		_ht.Add("PRICE", _price );
		_ht.Add("PAY", _pay_method );
	}
}

[System.Serializable]
public class CS_CH_QUERY : PacketWorker
{
	public CS_CH_QUERY( string _order )
	{
		_ht.Add("NAME", "CS_CH_QUERY");
		// The order string goes under ORDER, while SC_CH_CREATE stores its order id under ORDERID.
		_ht.Add("ORDER", _order );
	}
}

[System.Serializable]
public class SC_CH_CREATE : PacketWorker
{
	public SC_CH_CREATE( string _OrderId )
	{
		_ht.Add("NAME", "SC_CH_CREATE");
		_ht.Add("ORDERID", _OrderId );
	}
}

//@ 차이나

// @대만
[System.Serializable]
public class SC_STRONG_HERO_INFO : PacketWorker
{
	/// <summary>
	/// START and END go through ToString and throw on null; PHERO and EHERO hold the two hero
	/// numbers as text.
	/// </summary>
	public SC_STRONG_HERO_INFO( string _Start, string _End, int PVP_HERO , int PVE_HERO )
	{
		_ht.Add("NAME", "SC_STRONG_HERO_INFO");
		_ht.Add("START", _Start.ToString());
		_ht.Add("END", _End.ToString());
		_ht.Add("PHERO", PVP_HERO.ToString());
		_ht.Add("EHERO", PVE_HERO.ToString());
	}
}

[System.Serializable]
public class SC_LAST_EVENT_INFO : PacketWorker
{
	/// <summary>
	/// The start, end and both rank numbers are converted, so a null start or end throws. The six
	/// gift strings are stored as given under PVP1 to PVP3 and PVE1 to PVE3, in argument order.
	/// </summary>
	public SC_LAST_EVENT_INFO( string _Start , string _End , int PVP_RANK , string PVP_Gift_1 , string PVP_Gift_2 , string PVP_Gift_3 , int PVE_RANK , string PVE_Gift_1 , string PVE_Gift_2 , string PVE_Gift_3 )
	{
		_ht.Add("NAME", "SC_LAST_EVENT_INFO");
		_ht.Add("START" , _Start.ToString() );
		_ht.Add("END" , _End.ToString() );
		_ht.Add("PVP" , PVP_RANK.ToString() );
		_ht.Add("PVP1" , PVP_Gift_1 );
		_ht.Add("PVP2" , PVP_Gift_2 );
		_ht.Add("PVP3" , PVP_Gift_3 );
		_ht.Add("PVE" , PVE_RANK.ToString() );
		_ht.Add("PVE1" , PVE_Gift_1 );
		_ht.Add("PVE2" , PVE_Gift_2 );
		_ht.Add("PVE3" , PVE_Gift_3 );
	}
}
//@ 대만

//ⓑ 페이스북
[System.Serializable]
public class FaceFriend : PacketWorker
{
    /// <summary>
    /// Derives from PacketWorker but writes only to its own _ht2 and adds no NAME entry, so it
    /// behaves as a record in the same style as PVERANK.
    /// </summary>
    public Hashtable _ht2 = new Hashtable();

    /// <summary>
    /// FUID is a long and keeps all its digits; a null nick throws through ToString.
    /// </summary>
    public FaceFriend(int playerkeyid , long _fuid , string _nick , int _LV , int _nHeroHandle , int nHeroID )
    {
        _ht2.Add("KEYID" , playerkeyid.ToString() );
		_ht2.Add("FUID" , _fuid.ToString() );
        _ht2.Add("NICK", _nick.ToString() );
        _ht2.Add("LV", _LV.ToString() );
        _ht2.Add("HHANDLE", _nHeroHandle.ToString());
        _ht2.Add("HID", nHeroID.ToString());
    }
}

[System.Serializable]
public class CS_FACEBOOK_FRIEND : PacketWorker
{
	/// <summary>
	/// CS_FACEBOOK_FRIEND and SC_FACEBOOK_FRIEND both store the list under FACEFRIEND and differ
	/// only in NAME.
	/// </summary>
	public CS_FACEBOOK_FRIEND( ArrayList _ff )
	{
		_ht.Add("NAME" , "CS_FACEBOOK_FRIEND" );
		_ht.Add("FACEFRIEND" , _ff );
	}
}

[System.Serializable]
public class SC_FACEBOOK_FRIEND : PacketWorker
{
	public SC_FACEBOOK_FRIEND( ArrayList _ff )
	{
		_ht.Add("NAME" , "SC_FACEBOOK_FRIEND" );
		_ht.Add("FACEFRIEND" , _ff );
	}
}
//Ⓕ 페이스북

[System.Serializable]
public class CS_TW_CHANGE_GUEST : PacketWorker
{
	/// <summary>
	/// The uid is an int here, stored as decimal text, whereas other packets take UID as a string.
	/// </summary>
	public CS_TW_CHANGE_GUEST( int uid )
	{
		_ht.Add("NAME" , "CS_TW_CHANGE_GUEST" );
		_ht.Add("UID" , uid.ToString() );
	}
}

[System.Serializable]
public class SC_TW_CHANGE_GUEST : PacketWorker
{
	public SC_TW_CHANGE_GUEST()
	{
		// A reply that carries NAME only.
		_ht.Add("NAME" , "SC_TW_CHANGE_GUEST" );
	}
}

[System.Serializable]
public class CS_COUPON : PacketWorker
{
	public CS_COUPON( string _CouponId )
	{
		_ht.Add("NAME" , "CS_COUPON" );
		// The coupon id is stored as given under ID.
		_ht.Add("ID" , _CouponId );
	}
}

[System.Serializable]
public class SC_COUPON : PacketWorker
{
	/// <summary>
	/// MSG goes through ToString, so a null message throws; the three counts are decimal text.
	/// </summary>
	public SC_COUPON( int _ItemID , int _ItemCount , int _TotalItemCount , string _Msg )
	{
		_ht.Add("NAME", "SC_COUPON");
		_ht.Add("ITEMID", _ItemID.ToString() );
		_ht.Add("COUNT", _ItemCount.ToString() );
		_ht.Add("TCOUNT", _TotalItemCount.ToString() );
		_ht.Add("MSG", _Msg.ToString() );
	}
}

[System.Serializable]
public class SC_USE_ITEM_FAIL : PacketWorker
{
	/// <summary>
	/// Only the failed item id is sent, under ITEMID.
	/// </summary>
	public SC_USE_ITEM_FAIL( int _itemID )
	{
		_ht.Add("NAME", "SC_USE_ITEM_FAIL");
		_ht.Add("ITEMID", _itemID.ToString());
	}
}

[System.Serializable]
public class CS_UPDATE_FUID : PacketWorker
{
	/// <summary>
	/// The long id becomes its full decimal text under FUID, the same key FaceFriend uses.
	/// </summary>
	public CS_UPDATE_FUID( long _fuid )
	{
		_ht.Add("NAME", "CS_UPDATE_FUID");
		_ht.Add("FUID", _fuid.ToString() );
	}
}

[System.Serializable]
public class SC_KICK_PLAYER : PacketWorker
{
    public SC_KICK_PLAYER()
    {
        // Carries NAME only.
        _ht.Add("NAME", "SC_KICK_PLAYER");
    }
}

[System.Serializable]
public class CS_BUYING_STATE : PacketWorker
{
	public CS_BUYING_STATE( bool _bBuying )
	{
		_ht.Add("NAME" , "CS_BUYING_STATE" );
		// BUY is "True" or "False" from bool.ToString.
		_ht.Add("BUY" , _bBuying.ToString() );
	}
}

[System.Serializable]
public class CS_EXTRAMASTERY : PacketWorker
{
    public CS_EXTRAMASTERY()
    {
        _ht.Add("NAME", "CS_EXTRAMASTERY");
    }
}

[System.Serializable]
public class SC_EXTRAMASTERY : PacketWorker
{
    /// <summary>
    /// CRY and EXTRA are decimal text.
    /// </summary>
    public SC_EXTRAMASTERY(int _cry , int _extra)
    {
        _ht.Add("NAME", "SC_EXTRAMASTERY");
        _ht.Add("CRY", _cry.ToString());
        _ht.Add("EXTRA" , _extra.ToString() );
    }
}

//@아레나 맵 히스토리
[System.Serializable]
public class CS_AR_INFO : PacketWorker
{
    public CS_AR_INFO()
    {
        // An empty request; only NAME is set.
        _ht.Add("NAME", "CS_AR_INFO");
    }
}

[System.Serializable]
public class AR
{
    public Hashtable _ht2 = new Hashtable();

    /// <summary>
    /// Keeps three ints under the one-letter keys G, P and V, so 2, 1 and 50 give "2", "1" and
    /// "50".
    /// </summary>
    public AR(int _Group , int _Priority , int _Value )
    {
        _ht2.Add("G", _Group.ToString());
        _ht2.Add("P", _Priority.ToString());
        _ht2.Add("V", _Value.ToString());
    }
}

[System.Serializable]
public class SC_AR_INFO : PacketWorker
{
    public SC_AR_INFO( ArrayList _AR )
    {
        _ht.Add("NAME", "SC_AR_INFO");        
        // The list goes under AR unchanged.
        _ht.Add("AR", _AR);
    }
}


[System.Serializable]
public class CS_AR_GET : PacketWorker
{
    /// <summary>
    /// Uses keys T, G and P; G and P are the same keys AR uses, in the same text format.
    /// </summary>
    public CS_AR_GET( int _Type , int _Group , int _Priority )
    {
        _ht.Add("NAME", "CS_AR_GET");
        _ht.Add("T", _Type.ToString());
        _ht.Add("G", _Group.ToString());
        _ht.Add("P", _Priority.ToString());
    }
}

[System.Serializable]
public class SC_AR_GET : PacketWorker
{
    /// <summary>
    /// Repeats the G key and adds SUCC as "True" or "False".
    /// </summary>
    public SC_AR_GET(int _Group , bool _BSucc )
    {
        _ht.Add("NAME", "SC_AR_GET");
        _ht.Add("G", _Group.ToString());
        _ht.Add("SUCC" , _BSucc.ToString() );
    }
}

[System.Serializable]
public class SC_AR_NEW : PacketWorker
{
    public SC_AR_NEW()
    {
        // Carries NAME only.
        _ht.Add("NAME", "SC_AR_NEW");
    }
}

/// <summary>
/// The nested enums all use explicit values starting at 1 and none defines 0. As a result,
/// default(ROOMINFO), default(ROOMSKILL) or default(SEX) equals no named member.
/// </summary>
public class RULEANDENUM
{
    public RULEANDENUM()
    {
    }

    public enum ROOMINFO : int
    {
        FARM = 1,
        DEFAULT = 2,
    }

    public enum ROOMSKILL : int
    {
        NORMAL = 1,
        ATTACK = 2,
        DEFENSE = 3,
        EFFECT = 4,
        SPEED = 5,
    }

    public enum SEX : int
    {
        MALE = 1,
        FEMALE = 2,
    }
}
