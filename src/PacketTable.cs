/*
 * Defines message packets as PacketWorker subclasses whose constructors each write named string
 * fields into the inherited _ht table. Every constructor first stores its own class name under the
 * "NAME" key, so whoever reads the table can tell the packet kind from that entry, and then adds
 * one entry per argument. Numbers and flags are converted with ToString, so bools become "True" or
 * "False" and ints become decimal text, which a receiver must parse back. Nothing here sends,
 * reads or validates the values, and null string arguments go to _ht.Add unchanged.
 */
using System;

[Serializable]
public class CL_CONNECT : PacketWorker
{
    public CL_CONNECT()
    {
        _ht.Add("NAME", "CL_CONNECT");
    }
}

[Serializable]
public class CL_VER_CH : PacketWorker
{
    public CL_VER_CH(string _ver)
    {
        _ht.Add("NAME", "CL_VER_CH");
        // The version string is stored under VER exactly as passed.
        _ht.Add("VER", _ver);
    }    
}

[Serializable]
public class CL_Welvevio_LOGIN : PacketWorker
{
    /// <summary>
    /// s1 goes under NICK and s2 under USERID; both are strings, so swapped arguments would swap
    /// the fields without a compile error.
    /// </summary>
    public CL_Welvevio_LOGIN(string s1, string s2, string _ver)
    {
        _ht.Add("NAME", "CL_Welvevio_LOGIN");
        _ht.Add("NICK", s1);
        _ht.Add("USERID", s2);
        _ht.Add("VER", _ver);
    }
}

[Serializable]
public class CS_REQ_OFFCAILID : PacketWorker
{
    public CS_REQ_OFFCAILID(int _uid)
    {
        _ht.Add("NAME", "CS_REQ_OFFCAILID");
        
        // The integer id is sent as text under USERID, the same key that CL_Welvevio_LOGIN fills
        // directly with a string.
        _ht.Add("USERID", _uid.ToString());
    }
}
[Serializable]
public class SC_REQ_OFFCAILID : PacketWorker
{
    public SC_REQ_OFFCAILID(bool succ, string Nick)
    {
        _ht.Add("NAME", "SC_REQ_OFFCAILID");
        // The flag arrives as "True" or "False", not as a bool.
        _ht.Add("SUCCESS", succ.ToString());
        _ht.Add("NICK", Nick);
    }
}

[Serializable]
public class CL_MAKE_ID : PacketWorker
{
    public CL_MAKE_ID(string _NICK, string _pNum, int _market, string _com, string _OS, string _device)
    {
        _ht.Add("NAME", "CL_MAKE_ID");
        _ht.Add("NICK", _NICK);
        _ht.Add("NUM", _pNum);
        // The market number becomes decimal text, so 3 is stored as "3".
        _ht.Add("MARKET", _market.ToString());
        _ht.Add("COM", _com);
        _ht.Add("OS", _OS);
        _ht.Add("DEVICE", _device);
    }
}

[Serializable]
public class CL_Welvevio_MAKE_ID : PacketWorker
{
    public CL_Welvevio_MAKE_ID(string _NICK, string _uid, string _pNum, int _market, string _com, string _OS, string _device, string _ver, bool _isGuest, long _fuid)
    {
        _ht.Add("NAME", "CL_Welvevio_MAKE_ID");
        _ht.Add("NICK", _NICK);
        _ht.Add("USERID", _uid); 
        _ht.Add("NUM", _pNum);
        _ht.Add("MARKET", _market.ToString());
        _ht.Add("COM", _com);
        _ht.Add("OS", _OS);
        _ht.Add("DEVICE", _device);
        _ht.Add("VER", _ver);
        // GUEST holds bool text, and FUID below holds the long id as decimal text.
        _ht.Add("GUEST", _isGuest.ToString());
        _ht.Add("FUID", _fuid.ToString());
    }
}

[Serializable]
public class CS_Welvevio_LOGIN : PacketWorker
{
    public CS_Welvevio_LOGIN(int _Key, string _pNum, string _pModel, int _market, string _com, string _cVer, string _cType, string _OS, string _device, bool _isGuest)
    {
        _ht.Add("NAME", "CS_Welvevio_LOGIN");
        _ht.Add("KEY", _Key.ToString());
        _ht.Add("NUM", _pNum);
        _ht.Add("MODEL", _pModel);
        _ht.Add("MARKET", _market.ToString());
        _ht.Add("COM", _com);
        _ht.Add("VER", _cVer);
        _ht.Add("TYPE", _cType);
        _ht.Add("OS", _OS);
        _ht.Add("DEVICE", _device);
        // IOS is the literal lowercase "false", unlike the other flags, which come from
        // bool.ToString and read "True" or "False".
        _ht.Add("IOS", "false");
        _ht.Add("GUEST", _isGuest.ToString());
    }
}



public class SC_PLAYERINFO : PacketWorker
{
    /// <summary>
    /// Positional ints map to keys in order, s1 to KEY, s2 to LV and so on up to s22 as
    /// GDefendSucc, with _nTutorial taking the thirteenth slot; callers must keep this exact order
    /// because a swap of two ints still compiles.
    /// </summary>
    public SC_PLAYERINFO(string name, int s1, int s2, int s3, int s4, int s5, int s6, int s7, int s8, int s9, int s10, int s11, int _nTutorial, int s13, int s14, int s15, int s16, int s17, int s18, int s19, int s20, int s21, int s22, int _GearBag, int _earngold, int _maxgold, int _earnfood, int _maxfood, bool _peace, int _lasttime, int _pvprank, DateTime _lastearnGold, DateTime _lastearnFood)
    {
        _ht.Add("NAME", "SC_PLAYERINFO");
        _ht.Add("NICK", name);
        _ht.Add("KEY", s1.ToString());
        _ht.Add("LV", s2.ToString());
        _ht.Add("EXP", s3.ToString());
        _ht.Add("Floor", s4.ToString());
        _ht.Add("CR", s5.ToString());
        _ht.Add("Gold", s6.ToString());
        _ht.Add("Food", s7.ToString());
        _ht.Add("Stamina", s8.ToString());
        _ht.Add("MaxStamina", s9.ToString());
        _ht.Add("ActingPower", s10.ToString());
        _ht.Add("MaxActingPower", s11.ToString());
        _ht.Add("TUTORIAL", _nTutorial.ToString());
        _ht.Add("GOnce", s13.ToString());
        _ht.Add("GOnceSucc", s14.ToString());
        _ht.Add("GRepeat", s15.ToString());
        _ht.Add("GRepeatSucc", s16.ToString());
        _ht.Add("GAttack", s17.ToString());
        _ht.Add("GAttackSucc", s18.ToString());
        _ht.Add("BP", s19.ToString());
        _ht.Add("RP", s20.ToString());
        _ht.Add("GDefend", s21.ToString());
        _ht.Add("GDefendSucc", s22.ToString());
        _ht.Add("GEARBAG", _GearBag.ToString());
        _ht.Add("EARNGOLD", _earngold.ToString());
        _ht.Add("MAXGOLD", _maxgold.ToString());
        _ht.Add("EARNFOOD", _earnfood.ToString());
        _ht.Add("MAXFOOD", _maxfood.ToString());
        _ht.Add("PEACE", _peace.ToString());
        _ht.Add("LASTATTACKTIME", _lasttime.ToString());
        _ht.Add("PVPRANK", _pvprank.ToString());
        // Dates are written with a zero-padded month, day, hour, minute and second on a 24-hour
        // clock; the "/" in the pattern becomes the current culture's date separator, so the text
        // can differ between cultures.
        _ht.Add("LASTEARNTIMEGOLD", _lastearnGold.ToString("yyyy/MM/dd HH:mm:ss"));
        _ht.Add("LASTEARNTIMEFOOD", _lastearnFood.ToString("yyyy/MM/dd HH:mm:ss"));
    }
}

[Serializable]
public class CS_MAKEFLOOR : PacketWorker
{
    public CS_MAKEFLOOR(int s1, bool _ISCR, string _BridaFenTransactionID)
    {
        _ht.Add("NAME", "CS_MAKEFLOOR");
        _ht.Add("Floor", s1.ToString());
        // ISCR is stored as bool text, and TID holds the transaction string as passed.
        _ht.Add("ISCR", _ISCR.ToString());
        _ht.Add("TID", _BridaFenTransactionID);
    }
}

[Serializable]
public class SC_MAKEDONEFLOOR : PacketWorker
{
    public SC_MAKEDONEFLOOR(int s1, int s2, int _CR, bool s3, int _Cost, bool _isCR, int _fail)
    {
        _ht.Add("NAME", "SC_MAKEDONEFLOOR");
        _ht.Add("Floor", s1.ToString());
        _ht.Add("Gold", s2.ToString());
        _ht.Add("CR", _CR.ToString());
        // bAble comes from the bool s3, so it reads "True" or "False".
        _ht.Add("bAble", s3.ToString());
        _ht.Add("COST", _Cost.ToString());
        _ht.Add("ISCR", _isCR.ToString());
        _ht.Add("FAIL", _fail.ToString());
    }
}
