/*
 * Builds named message objects that all follow one pattern. Each class derives from PacketWorker,
 * and its constructor fills the inherited _ht Hashtable with a NAME entry equal to the class name,
 * followed by its payload. Numbers and flags are stored as strings, and lists are stored as the
 * ArrayList object itself. The constructors do nothing else, so code that sends or reads a message
 * works only through _ht and learns the message type from NAME. GEAREXP and DEFENDER differ: they
 * fill their own _ht2 field and add no NAME entry. Keys are case-sensitive and not uniform across
 * classes, so readers must use each class's exact spelling.
 */
using System.Collections;

[System.Serializable]
public class SC_EARNINFO : PacketWorker
{
	/// <summary>
	/// Gold and Food are stored as plain decimal strings, so 1500 becomes "1500". The id argument
	/// is accepted but never placed in _ht.
	/// </summary>
	public SC_EARNINFO(int s1, int s2, byte id)
	{
		_ht.Add ("NAME", "SC_EARNINFO");
		_ht.Add ("Gold", s1.ToString());
		_ht.Add ("Food", s2.ToString());
	}
}

[System.Serializable]
public class SC_REVENGE : PacketWorker
{
	/// <summary>
	/// RINFO holds the caller's ArrayList object itself, so later changes to that list show up in
	/// this message.
	/// </summary>
	public SC_REVENGE(ArrayList s1)
	{
		_ht.Add ("NAME", "SC_REVENGE");
		_ht.Add ("RINFO", s1);
	}
}

[System.Serializable]
public class CS_REVENGE : PacketWorker
{
	public CS_REVENGE()
	{
		_ht.Add ("NAME", "CS_REVENGE");
	}
}

[System.Serializable]
public class CS_GO_REVENGE : PacketWorker
{
	/// <summary>
	/// RKEY and KEY are two separate integers turned into strings, and they are kept under distinct
	/// keys so neither one overwrites the other.
	/// </summary>
	public CS_GO_REVENGE(int _REVENGEkey,int _key)
	{
		_ht.Add ("NAME", "CS_GO_REVENGE");
		_ht.Add ("RKEY", _REVENGEkey.ToString());
		_ht.Add ("KEY", _key.ToString());
		
	}
}

[System.Serializable]
public class CS_MAKEGEAR : PacketWorker
{	
	/// <summary>
	/// The arguments map in order to FloorID, GearID, GearHandle and GearPos. Callers must keep
	/// that order, because all four are ints and the compiler cannot catch a swap.
	/// </summary>
	public CS_MAKEGEAR(int s1,int s2, int s3, int s4)
	{
		_ht.Add ("NAME", "CS_MAKEGEAR");
		_ht.Add("FloorID", s1.ToString ());
		_ht.Add("GearID", s2.ToString());
		_ht.Add("GearHandle", s3.ToString());
		_ht.Add("GearPos", s4.ToString());
	}
}

[System.Serializable]
public class GEAREXP : PacketWorker
{
	/// <summary>
	/// Separate table owned by this object; the inherited _ht stays without a NAME entry for
	/// GEAREXP.
	/// </summary>
	public Hashtable _ht2 = new Hashtable();
	
	/// <summary>
	/// Fills only _ht2, with floor, gear handle and experience as strings; for example (2, 17, 300)
	/// gives FloorID "2", GearHandle "17", EXP "300".
	/// </summary>
	public GEAREXP(int s1, int s2, int s3)
	{
		_ht2.Add("FloorID", s1.ToString());
		_ht2.Add("GearHandle", s2.ToString());
		_ht2.Add("EXP", s3.ToString());
	}
}

[System.Serializable]
public class CS_CONNECT : PacketWorker
{
	public CS_CONNECT()
	{
		_ht.Add ("NAME", "CS_CONNECT");
	}
}

[System.Serializable]
public class CS_DESTROYGEAR : PacketWorker
{
	/// <summary>
	/// Identifies a gear by floor and handle only; no position is sent.
	/// </summary>
	public CS_DESTROYGEAR (int s1, int s2)
	{
		_ht.Add ("NAME", "CS_DESTROYGEAR");
		_ht.Add("FloorID", s1.ToString ());
		_ht.Add("GearHandle", s2.ToString());
	}
}

[System.Serializable]
public class SC_DESTROYGEARFINISH : PacketWorker
{
	public SC_DESTROYGEARFINISH(int s1, int s2)
	{
		_ht.Add ("NAME", "SC_DESTROYGEARFINISH");
		_ht.Add("FloorID", s1.ToString());
		_ht.Add("GearHandle", s2.ToString());
	}
}

[System.Serializable]
public class CS_REPOSTIONGEAR : PacketWorker
{
	/// <summary>
	/// Same key set as SC_REPOSTIONGEARFINISH, so a reader can parse both messages with the same
	/// lookups.
	/// </summary>
	public CS_REPOSTIONGEAR (int s1, int s2, int s3)
	{
		_ht.Add ("NAME", "CS_REPOSTIONGEAR");
		_ht.Add("FloorID", s1.ToString());
		_ht.Add("GearHandle", s2.ToString());
		_ht.Add("GearPos", s3.ToString());
	}
}

[System.Serializable]
public class SC_REPOSTIONGEARFINISH : PacketWorker
{
	public SC_REPOSTIONGEARFINISH(int s1, int s2, int s3)
	{
		_ht.Add ("NAME", "SC_REPOSTIONGEARFINISH");
		_ht.Add("FloorID", s1.ToString());
		_ht.Add("GearHandle", s2.ToString());
		_ht.Add("GearPos", s3.ToString());
	}
}

[System.Serializable]
public class CS_SETGEARFROMBAG : PacketWorker
{
	/// <summary>
	/// Time is a long, so values beyond the int range still come out as an exact decimal string.
	/// This class writes the floor under "Floor", not "FloorID".
	/// </summary>
	public CS_SETGEARFROMBAG(long _time, int _handle, int _floor, int _idx){
		_ht.Add ("NAME",   "CS_SETGEARFROMBAG");
		_ht.Add ("Time",   _time.ToString());
		_ht.Add ("GearHandle",   _handle.ToString());
		_ht.Add ("Floor",   _floor.ToString());
		_ht.Add ("GearPos",   _idx.ToString());
	}
}


[System.Serializable]
public class SC_SETGEARFROMBAG : PacketWorker
{
	/// <summary>
	/// Parameters come in handle-then-floor order, but Floor is added first; key order inside a
	/// Hashtable has no meaning anyway.
	/// </summary>
	public SC_SETGEARFROMBAG(int _handle , int _floor)
	{
		_ht.Add ("NAME", "SC_SETGEARFROMBAG");
		_ht.Add ("Floor", _floor.ToString());
		_ht.Add ("GearHandle", _handle.ToString());
	}
}


[System.Serializable]
public class CS_CLOSECLIENT : PacketWorker
{
	public CS_CLOSECLIENT(int _key)
	{
		_ht.Add ("NAME", "CS_CLOSECLIENT");
		_ht.Add ("KEY", _key.ToString());
	}
}

[System.Serializable]
public class SC_MSG : PacketWorker
{
	/// <summary>
	/// The message text is stored as given, with no conversion. A null string is accepted here,
	/// because Hashtable allows null values.
	/// </summary>
	public SC_MSG(string s1)
	{
		_ht.Add("NAME", "SC_MSG");
		_ht.Add("msg", s1);
	}
}

// 액팅파워 갱신
[System.Serializable]
public class SC_ACTINGPOWER : PacketWorker
{
	public SC_ACTINGPOWER(int s1)
	{
		_ht.Add("NAME", "SC_ACTINGPOWER");
		_ht.Add("ActingPower", s1.ToString());
		
	}
}

[System.Serializable]
public class SC_SUCC_VENTURELIST : PacketWorker
{
	/// <summary>
	/// COUNT is taken from s1.Count at construction time, so adding to the list afterwards leaves
	/// COUNT stale. A null list throws before any VENTURE entry is added.
	/// </summary>
	public SC_SUCC_VENTURELIST(ArrayList s1 , int _ch)
	{
		_ht.Add("NAME", "SC_SUCC_VENTURELIST");
		_ht.Add("COUNT", s1.Count.ToString());
		_ht.Add("VENTURE", s1);
		_ht.Add("CH", _ch.ToString());
	}
}

[System.Serializable]
public class SC_STAMINA : PacketWorker
{
	public SC_STAMINA(int s1)
	{
		_ht.Add("NAME", "SC_STAMINA");
		_ht.Add("Stamina", s1.ToString());
	}
}


/// <summary>
/// Fills its own _ht2 rather than _ht, adds no NAME, and does not derive from PacketWorker.
/// </summary>
[System.Serializable]
class DEFENDER
{
	public Hashtable _ht2 = new Hashtable();
	/// <summary>
	/// Calling _name.ToString() throws NullReferenceException when _name is null. The int fields
	/// are formatted as plain decimals.
	/// </summary>
	public DEFENDER (int _key ,int _lv, int _RP, int _Gold, int _Food , string _name
	                 ,int _UR,int _SR,int _R,int _N)
	{
		_ht2.Add("KEY", _key.ToString());
		_ht2.Add("LV", _lv.ToString());
		_ht2.Add("RP", _RP.ToString());
		_ht2.Add("GOLD", _Gold.ToString());
		_ht2.Add("FOOD", _Food.ToString());
		_ht2.Add("NAME", _name.ToString());
		_ht2.Add("UR",_UR.ToString());
		_ht2.Add("SR",_SR.ToString());
		_ht2.Add("R",_R.ToString());
		_ht2.Add("N",_N.ToString());
	}
}
[System.Serializable]
public class SC_DEFENDER : PacketWorker
{
	public SC_DEFENDER(ArrayList _listDinfo)
	{
		_ht.Add ("NAME", "SC_DEFENDER");
		_ht.Add("DINFO", _listDinfo);
	}
}

[System.Serializable]
public class CS_ATTACK_OTHER : PacketWorker
{

	public CS_ATTACK_OTHER()
	{
		_ht.Add ("NAME", "CS_ATTACK_OTHER");
	}

}
// 침략자를 선택했을시
[System.Serializable]
public class SC_ATTACK_OTHER : PacketWorker
{
	/// <summary>
	/// ABLE uses bool.ToString, so readers get "True" or "False" with a capital first letter.
	/// REASON is stored unchanged and may be null.
	/// </summary>
	public SC_ATTACK_OTHER(int _Gold,int _Food, bool _bAble, string _reason)
	{
		_ht.Add ("NAME", "SC_ATTACK_OTHER");
		_ht.Add("GOLD", _Gold.ToString());
		_ht.Add("FOOD", _Food.ToString());
		_ht.Add("ABLE", _bAble.ToString());
		_ht.Add("REASON", _reason);
	}
}

[System.Serializable]
public class CS_ATTACK_START : PacketWorker
{
	/// <summary>
	/// The player name goes under PNAME because NAME already holds the message type; reusing NAME
	/// would make Hashtable.Add throw. TID is stored as given.
	/// </summary>
	public CS_ATTACK_START(int _key , int _lv, int _RP, int _Gold, int _Food,string _name, int _friendKey, string _BridaFenTransactionID)
	{
		_ht.Add ("NAME", "CS_ATTACK_START");
		_ht.Add("KEY", _key.ToString());
		_ht.Add("LV", _lv.ToString());
		_ht.Add("RP", _RP.ToString());
		_ht.Add("GOLD", _Gold.ToString());
		_ht.Add("FOOD", _Food.ToString());
		_ht.Add("PNAME", _name.ToString());
		_ht.Add("FKEY", _friendKey.ToString());
		_ht.Add("TID", _BridaFenTransactionID);
	}
}


[System.Serializable]
public class CS_ATTACK_START_GEAR : PacketWorker
{
	public CS_ATTACK_START_GEAR()
	{
		_ht.Add ("NAME", "CS_ATTACK_START_GEAR");
	}
}




[System.Serializable]
public class CS_DHERO : PacketWorker
{
	public CS_DHERO()
	{
		_ht.Add ("NAME", "CS_DHERO");
	}
}

[System.Serializable]
public class SC_DHEROINFOS : PacketWorker
{
	/// <summary>
	/// HEROS is added before the count is read, so a null list first stores a null entry and then
	/// throws on Count. FINISH is "True" or "False".
	/// </summary>
	public SC_DHEROINFOS(ArrayList _listHero,bool _ISFINISH)
	{
		_ht.Add ("NAME","SC_DHEROINFOS");
		_ht.Add("HEROS",_listHero);
		_ht.Add("COUNT",_listHero.Count.ToString());
		_ht.Add("FINISH",_ISFINISH.ToString());
	}
}

// 전투종료
[System.Serializable]
public class CS_ATTACK_END : PacketWorker
{

	public CS_ATTACK_END(int s1)
	{
		_ht.Add ("NAME", "CS_ATTACK_END");
		_ht.Add("KEY", s1.ToString());
	}

}

// 침략결과 요청
[System.Serializable]
public class CS_ATTACK_RESULT : PacketWorker
{
	
	/// <summary>
	/// RATE comes from float.ToString, which follows the current culture, so 0.5 may appear as
	/// "0,5" on some systems. s1.ToString() throws if s1 is null.
	/// </summary>
	public CS_ATTACK_RESULT(string s1 , float _rate)
	{
		_ht.Add ("NAME", "CS_ATTACK_RESULT");
		_ht.Add("RESULT", s1.ToString());
		_ht.Add("RATE",_rate.ToString());
	}
}

// 내 영웅중 최강의 영웅 (Pvp)
[System.Serializable]
public class SC_PVP_HERO : PacketWorker
{
	/// <summary>
	/// SH is the integer hero value and SP is a float formatted by the current culture, for example
	/// 1.25 as "1.25".
	/// </summary>
	public SC_PVP_HERO(int _strongHero, float _strongRate)
	{
		_ht.Add ("NAME", "SC_PVP_HERO");
		_ht.Add ("SH",_strongHero.ToString());
		_ht.Add ("SP",_strongRate.ToString());
	}
}




[System.Serializable]
public class CS_DFLOORINFOS : PacketWorker
{
	public CS_DFLOORINFOS()
	{
		_ht.Add ("NAME", "CS_DFLOORINFOS");
	}
}

[System.Serializable]
public class SC_DFLOORINFOS : PacketWorker
{
	/// <summary>
	/// COUNT is derived from listFloor, while GEARCOUNT is a separate number passed by the caller
	/// and is not checked against the list.
	/// </summary>
	public SC_DFLOORINFOS(ArrayList listFloor, int s1)
	{
		_ht.Add ("NAME", "SC_DFLOORINFOS");
		_ht.Add("COUNT", listFloor.Count.ToString());
		_ht.Add("GEARCOUNT" , s1.ToString());
		_ht.Add("FLOORINFO", listFloor);
	}
}

[System.Serializable]
public class SC_DGEARINFOS : PacketWorker
{
	/// <summary>
	/// Unlike the other list messages, COUNT here is the caller's s2 and is not computed from s3,
	/// so it can differ from s3.Count.
	/// </summary>
	public SC_DGEARINFOS(int s1, int s2, ArrayList s3)
	{
		_ht.Add ("NAME", "SC_DGEARINFOS");
		_ht.Add("Floor", s1.ToString());
		_ht.Add("COUNT", s2.ToString());
		_ht.Add("GINFO", s3);
	}
}

public class SUCCPACKET : PacketWorker
{
	/// 각 액션 정상처리에 대한 응답
	/// 예) 캐릭터 레벨업 등.
	/// 액션 이름은 pkName으로 전달되고 기타 데이터는 각 액션별로 정의한다.
	public SUCCPACKET(string s1)
	{
		// A failure in either Add is caught and written to the console instead of propagating, so
		// the object can still be constructed with _ht partly filled.
		try{
		_ht.Add("NAME", "SUCCPACKET");
		_ht.Add("pkName", s1);
		}
		catch(System.Exception e)
		{
			System.Console.WriteLine(e.Data);
		}

	}
}

// CS_GETMONEY

[System.Serializable]
public class CS_GETMONEY : PacketWorker
{
	/// 고유 스테이지 아이디와 SC_EARN으로 받은 골드량
	/// 예) {NAME: CS_GETMONEY, NID: 스테이지 아이디, GOLD: 골드량, LV: 레벨}
	public CS_GETMONEY(int s1, int s2 , int _lv)
	{
		// Following the example above, NID is the stage id, GOLD the amount and LV the level, each
		// stored as a decimal string.
		_ht.Add ("NAME", "CS_GETMONEY");
		_ht.Add("NID", s1.ToString());
		_ht.Add("GOLD", s2.ToString());
		_ht.Add("LV", _lv.ToString());
	}
}

// SC_FAILPACKET

[System.Serializable]
public class SC_FAILPACKET : PacketWorker
{
	/// 클라이언트가 잘못 보낸 패킷 요청에 대한 응답으로 에러 메시지가 담긴다.
	/// 예) {NAME: SC_FAILPACKET, pkName:CS_EARN, reason: This data is already sent.}
	public SC_FAILPACKET(string s1, string s2)
	{
		// pkName and reason are stored unchanged, so the reader sees exactly the strings the
		// caller passed.
		_ht.Add ("NAME", "SC_FAILPACKET");
		_ht.Add("pkName", s1);
		_ht.Add("reason", s2);
	}
}

[System.Serializable]
public class CS_FOOD_EXP: PacketWorker
{
	/// <summary>
	/// The _exp argument is stored under FOOD, not under an EXP key, so readers must look up FOOD.
	/// </summary>
	public CS_FOOD_EXP( int _Handle, int _exp ,int _tolv)
	{
		_ht.Add ("NAME", "CS_FOOD_EXP");
		_ht.Add("HANDLE" , _Handle.ToString());
		_ht.Add("FOOD", _exp.ToString ());
		_ht.Add("TOLV", _tolv.ToString());
	}
}

//SC_HERO_EXP
// {NAME : SC_HERO_EXP, HANDLE : 영웃핸들  SUCC: true/false , BLV: off LV, ALV: after LV , FOOD: 이번에 상승한 식량 }
[System.Serializable]
public class SC_HERO_EXP : PacketWorker
{
	/// <summary>
	/// SUCC is "True" or "False", and BLV/ALV are level strings; for example, a hero going from 4
	/// to 6 gives BLV "4" and ALV "6".
	/// </summary>
	public SC_HERO_EXP( int _HANDEL, bool _succ , int _HLV , int _ALV , int _FOOD)
	{
		_ht.Add ("NAME", "SC_HERO_EXP");
		_ht.Add("HANDLE", _HANDEL.ToString());
		_ht.Add("SUCC", _succ.ToString ());
		_ht.Add("BLV", _HLV.ToString());
		_ht.Add("ALV", _ALV.ToString());
		_ht.Add("FOOD", _FOOD.ToString());
	}
}






[System.Serializable]
public class CS_LIMITBREAK : PacketWorker
{
	/// <summary>
	/// Seven entries besides NAME; CR carries the crystal amount and TID the transaction string
	/// unchanged.
	/// </summary>
	public CS_LIMITBREAK(int _targetHandle , int _materialHandle, int _item , int _nGold , int _nFood ,int _Crystal, string _BridaFenTransactionID)
	{
		_ht.Add ("NAME", "CS_LIMITBREAK");
		_ht.Add("THANDLE", _targetHandle.ToString ());
		_ht.Add("MHANDLE", _materialHandle.ToString ());
		_ht.Add("ITEM", _item.ToString ());
		_ht.Add("GOLD", _nGold.ToString ());
		_ht.Add("FOOD", _nFood.ToString());
		_ht.Add("CR", _Crystal.ToString());
		_ht.Add("TID", _BridaFenTransactionID);
	}
}
//SC_LIMITBREAK
//THANDLE: TARGTHANDLE , MHANDLE: MATERIALHANDEL , LIMIT: 타겟의 리미트수치 , GOLD,FOOD: 차감
[System.Serializable]
public class SC_LIMITBREAK : PacketWorker
{
	public SC_LIMITBREAK(int _targetHandle , int _materialHandle , int _Limit , int _nGold , int _nFood ,int _Crystal)
	{
		_ht.Add ("NAME", "SC_LIMITBREAK");
		_ht.Add("THANDLE", _targetHandle.ToString ());
		_ht.Add("MHANDLE", _materialHandle.ToString ());
		_ht.Add("LIMIT",_Limit.ToString());
		_ht.Add("GOLD", _nGold.ToString ());
		_ht.Add("FOOD", _nFood.ToString());
		_ht.Add("CR", _Crystal.ToString());
	}
}

//SC_LIMITBREAK_FAIL
//THANDLE: TARGTHANDLE , MHANDLE: MATERIALHANDEL , LIMIT: 타겟의 리미트수치 , GOLD,FOOD: 차감
[System.Serializable]
public class SC_LIMITBREAK_FAIL : PacketWorker
{
	/// <summary>
	/// Same keys as SC_LIMITBREAK plus REASON, the numeric fail code as a string, so a reader can
	/// share parsing with the success message.
	/// </summary>
	public SC_LIMITBREAK_FAIL(int _targetHandle , int _materialHandle , int _Limit , int _nGold , int _nFood ,int _Crystal,int nFailReason)
	{
		_ht.Add ("NAME", "SC_LIMITBREAK_FAIL");
		_ht.Add("THANDLE", _targetHandle.ToString ());
		_ht.Add("MHANDLE", _materialHandle.ToString ());
		_ht.Add("LIMIT",_Limit.ToString());
		_ht.Add("GOLD", _nGold.ToString ());
		_ht.Add("FOOD", _nFood.ToString());
		_ht.Add("CR", _Crystal.ToString());
		_ht.Add("REASON", nFailReason.ToString());
	}
}


//CS_HEROSKILLUP
//THANDLE: TARGTHANDLE , MHANDLE: MATERIALHANDEL
[System.Serializable]
public class CS_HEROSKILLUP : PacketWorker
{
	public CS_HEROSKILLUP(int _targetHandle , int _materialHandle)
	{
		_ht.Add ("NAME", "CS_HEROSKILLUP");
		_ht.Add("THANDLE", _targetHandle.ToString ());
		_ht.Add("MHANDLE", _materialHandle.ToString ());
	}
}

//THANDLE: TARGTHANDLE , SKLV : 스킬레벨, MHANDLE: MATERIALHANDEL , BSKSUCC : 마테리얼 영웅의 스킬이 성공 했는지 여부 , FOOD : 차감된 식량 
public class SC_HEROSKILLUP : PacketWorker
{
	/// <summary>
	/// BSKSUCC is a bool rendered as "True" or "False", and SKLV holds the resulting skill level.
	/// </summary>
	public SC_HEROSKILLUP(int _targetHandle, int _Sklv,int _materialHandle , bool _bSkSucc ,int _Food)
	{
		_ht.Add ("NAME", "SC_HEROSKILLUP");
		_ht.Add("THANDLE", _targetHandle.ToString ());
		_ht.Add("SKLV", _Sklv.ToString ());
		_ht.Add("MHANDLE", _materialHandle.ToString ());
		_ht.Add("BSKSUCC", _bSkSucc.ToString ());
		_ht.Add("FOOD", _Food.ToString ());
	}
}

[System.Serializable]
public class CS_REQ_FREEGACHA : PacketWorker
{
	public CS_REQ_FREEGACHA()
	{
		_ht.Add ("NAME", "CS_REQ_FREEGACHA");
	}
}

[System.Serializable]
public class SC_REQ_FREEGACHA : PacketWorker
{
	/// <summary>
	/// FREE carries the flag as "True" or "False".
	/// </summary>
	public SC_REQ_FREEGACHA(bool _free)
	{
		_ht.Add ("NAME", "SC_REQ_FREEGACHA");
		_ht.Add ("FREE",_free.ToString());
	}
}

[System.Serializable]
public class CS_HERO_PICK : PacketWorker
{
	/// <summary>
	/// _method.ToString() throws on a null method string, while a null TID is stored without error.
	/// </summary>
	public CS_HERO_PICK(string _method , int _count , string _BridaFenTransactionID)
	{
		_ht.Add ("NAME", "CS_HERO_PICK");
		_ht.Add("METHOD", _method.ToString ());
		_ht.Add("COUNT", _count.ToString ());
		_ht.Add("TID", _BridaFenTransactionID);
	}
}

[System.Serializable]
public class SC_HERO_PICK: PacketWorker
{
	/// <summary>
	/// COUNT is taken from the hero list at construction time, and METHOD repeats the method string
	/// passed in.
	/// </summary>
	public SC_HERO_PICK(ArrayList _listHero , int _BP , int _CR , string _method)
	{
		_ht.Add ("NAME", "SC_HERO_PICK");
		_ht.Add("HEROS", _listHero);
		_ht.Add("COUNT", _listHero.Count.ToString ());
		_ht.Add("BP", _BP.ToString ());
		_ht.Add("CR", _CR.ToString ());
		_ht.Add("METHOD", _method.ToString ());
	}
}

// 영웅 뽑기 실패시
[System.Serializable]
public class SC_PICK_FAIL : PacketWorker
{
	/// <summary>
	/// The reason is stored under FAIL, not REASON, and a null reason throws at ToString.
	/// </summary>
	public SC_PICK_FAIL(string _reason)
	{
		_ht.Add ("NAME", "SC_PICK_FAIL");
		_ht.Add("FAIL", _reason.ToString ());
	}
}

//CS_HERO_FLOOR
// Floor : int  , Handle : int
[System.Serializable]
public class CS_HERO_FLOOR : PacketWorker
{
	/// <summary>
	/// The key here is "Handle", not "GearHandle" or "HANDLE", so lookups must use this exact
	/// casing.
	/// </summary>
	public CS_HERO_FLOOR (int _floor , int _handle)
	{
		_ht.Add ("NAME", "CS_HERO_FLOOR");
		_ht.Add ("Floor", _floor.ToString());
		_ht.Add ("Handle", _handle.ToString());
	}
}

//SC_HERO_FLOOR
// Floor : int  , Handle : int
[System.Serializable]
public class SC_HERO_FLOOR : PacketWorker
{
	public SC_HERO_FLOOR (int _floor , int _handle)
	{
		_ht.Add ("NAME", "SC_HERO_FLOOR");
		_ht.Add ("Floor", _floor.ToString());
		_ht.Add ("Handle", _handle.ToString());
	}
}

//CS_HERO_FLOOR_POP
// Floor : int  , Handle : int
[System.Serializable]
public class CS_HERO_FLOOR_POP : PacketWorker
{
	/// <summary>
	/// Carries the same Floor and Handle pair as CS_HERO_FLOOR; only the NAME value tells the two
	/// messages apart.
	/// </summary>
	public CS_HERO_FLOOR_POP (int _floor , int _handle)
	{
		_ht.Add ("NAME", "CS_HERO_FLOOR_POP");
		_ht.Add ("Floor", _floor.ToString());
		_ht.Add ("Handle", _handle.ToString());
	}
}

//SC_HERO_FLOOR_POP
// Floor : int  , Handle : int
[System.Serializable]
public class SC_HERO_FLOOR_POP : PacketWorker
{
	public SC_HERO_FLOOR_POP (int _floor , int _handle)
	{
		_ht.Add ("NAME", "SC_HERO_FLOOR_POP");
		_ht.Add ("Floor", _floor.ToString());
		_ht.Add ("Handle", _handle.ToString());
	}
}
