/*
 * Builds packet payloads for the gear and venture features as Hashtables with string keys. Each
 * constructor first writes a NAME entry holding its own class name, then one entry per argument,
 * mostly converted to text with ToString. Packet classes fill the _ht table they inherit from
 * PacketWorker, while GEARINFO and REVENGE_INFO are not PacketWorkers and keep their own _ht2
 * tables. All filling happens in constructors, so argument order decides which key gets which
 * value.
 */
using System.Collections;

[System.Serializable]
public class CS_STARTVENTURE : PacketWorker
{
	/// <summary>
	/// Numbers are stored as decimal text, so s1 = 12 and _mode = 2 give NID "12" and MODE "2".
	/// Hashtable.Add throws on a repeated key, so each key is written once here.
	/// </summary>
	public CS_STARTVENTURE(int s1, int _mode)
	{
		_ht.Add("NAME", "CS_STARTVENTURE");
		_ht.Add("NID", s1.ToString());
		_ht.Add("MODE", _mode.ToString());
	}
}

[System.Serializable]
public class SC_RESTARTVENTURE : PacketWorker
{
	/// <summary>
	/// Booleans become "True" or "False". A null _reason throws NullReferenceException at its
	/// ToString call, after the earlier keys have already been added.
	/// </summary>
	public SC_RESTARTVENTURE(int s1, bool s2, int _mode, long _Key, string _reason)
	{
		_ht.Add("NAME", "SC_RESTARTVENTURE");
		_ht.Add("ActingPower", s1.ToString());
		_ht.Add("bAble", s2.ToString());
		_ht.Add("MODE", _mode.ToString());
		_ht.Add("KEY", _Key.ToString());
		_ht.Add("REASON", _reason.ToString());
	}
}

[System.Serializable]
public class SC_REFINISHVENTURE : PacketWorker
{
	/// <summary>
	/// Values map to keys by position, not by name: s1 to s6 fill Gold, Food, EXP, bSucc, ID and
	/// LVUP in that order, so callers must keep this order. Hashtable keys are case-sensitive, and
	/// readers must use R1NUm, R2NUm and R3NUm exactly as spelled. A null R1, R2 or R3 string
	/// throws at its ToString call.
	/// </summary>
	public SC_REFINISHVENTURE(int s1, int s2, int s3, bool s4, int s5, bool s6, int _bp, int _item1, int _item2, int _mode, string _R1, int _R1Num, string _R2, int _R2Num, string _R3, int _R3Num, int _EXPTOTAL, int _MonsterGold, int _MonsterFood)
	{
		_ht.Add("NAME", "SC_REFINISHVENTURE");
		_ht.Add("Gold", s1.ToString());
		_ht.Add("Food", s2.ToString());
		_ht.Add("EXP", s3.ToString());
		_ht.Add("bSucc", s4.ToString());
		_ht.Add("ID", s5.ToString());
		_ht.Add("LVUP", s6.ToString());
		_ht.Add("BP", _bp.ToString());
		_ht.Add("ITEM1", _item1.ToString());
		_ht.Add("ITEM2", _item2.ToString());
		_ht.Add("MODE", _mode.ToString());
		_ht.Add("R1", _R1.ToString());
		_ht.Add("R1NUm", _R1Num.ToString());
		_ht.Add("R2", _R2.ToString());
		_ht.Add("R2NUm", _R2Num.ToString());
		_ht.Add("R3", _R3.ToString());
		_ht.Add("R3NUm", _R3Num.ToString());
		_ht.Add("TEXP", _EXPTOTAL.ToString());
		_ht.Add("MGOLD", _MonsterGold.ToString());
		_ht.Add("MFOOD", _MonsterFood.ToString());
	}
}


[System.Serializable]
public class CS_RESTARTGEARINFOS : PacketWorker
{
	/// <summary>
	/// The packet carries only its NAME entry and takes no arguments.
	/// </summary>
	public CS_RESTARTGEARINFOS()
	{
		_ht.Add("NAME", "CS_RESTARTGEARINFOS");
	}
}


[System.Serializable]
internal class REVENGE_INFO
{
	/// <summary>
	/// _ht2 is created by its field initializer, which runs before this constructor body, so the
	/// Add calls here always have a table. TIME comes from a long and keeps its full range as text.
	/// </summary>
	public REVENGE_INFO(string _name, int _REVENGEkey, int _key, int _lv, long _time, int _gold, int _food, int _rp, bool _bsucc, int _Agold, int _Afood, int _UR, int _SR, int _R, int _N, bool _bRevenge)
	{
		_ht2.Add("NAME", _name.ToString());
		_ht2.Add("RKEY", _REVENGEkey.ToString());
		_ht2.Add("KEY", _key.ToString());
		_ht2.Add("LV", _lv.ToString());
		_ht2.Add("TIME", _time.ToString());
		_ht2.Add("GOLD", _gold.ToString());
		_ht2.Add("FOOD", _food.ToString());
		_ht2.Add("RP", _rp.ToString());
		_ht2.Add("SUCC", _bsucc.ToString());
		_ht2.Add("AGOLD", _Agold.ToString());
		_ht2.Add("AFOOD", _Afood.ToString());
		_ht2.Add("UR", _UR.ToString());
		_ht2.Add("SR", _SR.ToString());
		_ht2.Add("R", _R.ToString());
		_ht2.Add("N", _N.ToString());
		_ht2.Add("REVENGE", _bRevenge.ToString());
	}
	public Hashtable _ht2 = new Hashtable();
}

[System.Serializable]
public class SC_GO_REVENGE : PacketWorker
{
	public SC_GO_REVENGE(int _key, string _reason)
	{
		_ht.Add("NAME", "SC_GO_REVENGE");
		_ht.Add("KEY", _key.ToString());
		_ht.Add("REASON", _reason.ToString());
	}
}


[System.Serializable]
public class SC_GEARINFOS : PacketWorker
{
	/// <summary>
	/// GINFO holds the ArrayList object itself rather than text, so items added to or removed from
	/// s3 later still show in this packet. COUNT is stored as given and is not checked against
	/// s3.Count.
	/// </summary>
	public SC_GEARINFOS(int s1, int s2, ArrayList s3)
	{
		_ht.Add("NAME", "SC_GEARINFOS");
		_ht.Add("Floor", s1.ToString());
		_ht.Add("COUNT", s2.ToString());
		_ht.Add("GINFO", s3);
	}
}
[System.Serializable]
public class GEARINFO
{
	/// <summary>
	/// Describes one gear entry. _bagTime is stored under Time as long text.
	/// </summary>
	public GEARINFO(int s1, int s2, int s3, int s4, int s5 ,long _bagTime)
	{
		_ht2.Add("GearID", s1.ToString());
		_ht2.Add("GearHandle", s2.ToString());
		_ht2.Add("GearPos", s3.ToString());
		_ht2.Add("GearLV", s4.ToString());
		_ht2.Add("GearEXP", s5.ToString());
		_ht2.Add("Time", _bagTime.ToString());
	}
	public Hashtable _ht2 = new Hashtable();
}


[System.Serializable]
public class CS_GEAREXPS : PacketWorker
{
	/// <summary>
	/// The list is stored by reference under GINFO, as in SC_GEARINFOS, while KEY is stored as
	/// text.
	/// </summary>
	public CS_GEAREXPS(ArrayList _list, long _Key)
	{
		_ht.Add("NAME", "CS_GEAREXPS");
		_ht.Add("GINFO", _list);
		_ht.Add("KEY", _Key.ToString());
	}
}

[System.Serializable]
public class SC_GEAREXPS : PacketWorker
{
	public SC_GEAREXPS(ArrayList _list)
	{
		_ht.Add("NAME", "SC_GEAREXPS");
		_ht.Add("GINFO", _list);
	}
}

[System.Serializable]
public class SC_MAKEGEARFINISH : PacketWorker
{
	public SC_MAKEGEARFINISH(int s1, int s2, int s3, int _LV, bool _BSucc)
	{
		_ht.Add("NAME", "SC_MAKEGEARFINISH");
		_ht.Add("FloorID", s1.ToString());
		_ht.Add("GearHandle", s2.ToString());
		_ht.Add("GOLD", s3.ToString());
		_ht.Add("LV", _LV.ToString());
		_ht.Add("SUCC", _BSucc.ToString());
	}
}

[System.Serializable]
public class CS_GEARBAG : PacketWorker
{
	public CS_GEARBAG(int _handle , int _floor)
	{
		_ht.Add("NAME", "CS_GEARBAG");
		_ht.Add("GearHandle", _handle.ToString());
		_ht.Add("Floor", _floor.ToString());
	}
}

[System.Serializable]
public class SC_GEARBAG : PacketWorker
{
	/// <summary>
	/// The time comes first here, then floor, then handle, while CS_GEARBAG takes handle before
	/// floor. The keys match, but callers must follow each constructor's own order.
	/// </summary>
	public SC_GEARBAG(long _time,int _floor , int _handle)
	{
		_ht.Add("NAME", "SC_GEARBAG");
		_ht.Add("Floor", _floor.ToString());
		_ht.Add("GearHandle", _handle.ToString());
		_ht.Add("Time", _time.ToString());
	}
}

[System.Serializable]
public class CS_GEARLV : PacketWorker
{
	/// <summary>
	/// TID stores the string as it is, without ToString, so a null transaction ID becomes a null
	/// value instead of throwing.
	/// </summary>
	public CS_GEARLV(int s1, int s2, int s3, bool bCR, string _BridaFenTransactionID)
	{
		_ht.Add("NAME", "CS_GEARLV");
		_ht.Add("FloorID", s1.ToString());
		_ht.Add("GearHandle", s2.ToString());
		_ht.Add("LV", s3.ToString());
		_ht.Add("BCR", bCR.ToString());
		_ht.Add("TID", _BridaFenTransactionID );
	}
}


[System.Serializable]
public class SC_GEARLV : PacketWorker
{
	/// <summary>
	/// The flag s4 is stored under bAble, and Gold and CP are stored under GOLD and CP.
	/// </summary>
	public SC_GEARLV(int s1, int s2 , int s3, int Gold , int CP , bool s4)
	{
		_ht.Add("NAME", "SC_GEARLV");
		_ht.Add("FloorID", s1.ToString());
		_ht.Add("GearHandle", s2.ToString());
		_ht.Add("LV",s3.ToString());
		_ht.Add("GOLD", Gold.ToString());
		_ht.Add("CP", CP.ToString());
		_ht.Add("bAble", s4.ToString());
	}
}


[System.Serializable]
public class CS_SUCC_VENTURELIST : PacketWorker
{
	/// <summary>
	/// The four integers are stored as text under FROM, TO, CH1 and CH2. Nothing checks that _from
	/// is at most _to.
	/// </summary>
	public CS_SUCC_VENTURELIST(int _from, int _to, int _ch1, int _ch2)
	{
		_ht.Add("NAME", "CS_SUCC_VENTURELIST");
		_ht.Add("FROM", _from.ToString());
		_ht.Add("TO", _to.ToString());
		_ht.Add("CH1", _ch1.ToString());
		_ht.Add("CH2", _ch2.ToString());
	}
}
