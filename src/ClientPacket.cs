// Packets the client builds whose classes the tree lacked (and SC_BUY_CR, whose name the client
// takes from its type). Each one stores its class name under NAME and then its arguments.

[System.Serializable]
public class CL_CLOSE : PacketWorker
{
	/// <summary>
	/// CL_CLOSE has no arguments. The NAME entry is its only content, so the receiver can identify
	/// it by name alone.
	/// </summary>
	public CL_CLOSE()
	{
		_ht.Add ("NAME", "CL_CLOSE");
	}
}

[System.Serializable]
public class CS_ABLE_ATTACK : PacketWorker
{
	/// <summary>
	/// The mode text is stored as given. The key is stored as its decimal text, so a key of 42 is
	/// sent as "42". The same ToString conversion applies to every int argument in these packets.
	/// </summary>
	public CS_ABLE_ATTACK(string _mode, int _key)
	{
		_ht.Add ("NAME", "CS_ABLE_ATTACK");
		_ht.Add ("MODE", _mode);
		_ht.Add ("KEY", _key.ToString());
	}
}

[System.Serializable]
public class CS_ALL_HEROINFOS : PacketWorker
{
	public CS_ALL_HEROINFOS()
	{
		_ht.Add ("NAME", "CS_ALL_HEROINFOS");
	}
}

[System.Serializable]
public class CS_ALL_ITEMS : PacketWorker
{
	public CS_ALL_ITEMS()
	{
		_ht.Add ("NAME", "CS_ALL_ITEMS");
	}
}

[System.Serializable]
public class CS_ALL_MIDREWARDS : PacketWorker
{
	public CS_ALL_MIDREWARDS()
	{
		_ht.Add ("NAME", "CS_ALL_MIDREWARDS");
	}
}

[System.Serializable]
public class CS_ATK_INSERT : PacketWorker
{
	/// <summary>
	/// CS_ATK_INSERT and CS_ATK_POP store the same HANDLE and POS keys from the same two arguments.
	/// Only the NAME entry tells an insert from a pop.
	/// </summary>
	public CS_ATK_INSERT(int _handle, int _pos)
	{
		_ht.Add ("NAME", "CS_ATK_INSERT");
		_ht.Add ("HANDLE", _handle.ToString());
		_ht.Add ("POS", _pos.ToString());
	}
}

[System.Serializable]
public class CS_ATK_POP : PacketWorker
{
	public CS_ATK_POP(int _handle, int _pos)
	{
		_ht.Add ("NAME", "CS_ATK_POP");
		_ht.Add ("HANDLE", _handle.ToString());
		_ht.Add ("POS", _pos.ToString());
	}
}

[System.Serializable]
public class CS_BONUSREWARD : PacketWorker
{
	/// <summary>
	/// The item is stored as the text it is given. COUNT is the decimal form of _count.
	/// </summary>
	public CS_BONUSREWARD(string _item, int _count)
	{
		_ht.Add ("NAME", "CS_BONUSREWARD");
		_ht.Add ("ITEM", _item);
		_ht.Add ("COUNT", _count.ToString());
	}
}

[System.Serializable]
public class CS_BUY_CR : PacketWorker
{
	/// <summary>
	/// The receipt data and signature strings go in unchanged under the short keys DATA and SIGN.
	/// The product id goes under PID. CR, MONEY and MARKET are converted to decimal text.
	/// </summary>
	public CS_BUY_CR(int _cr, int _money, string _appID, string _productID, string _data, string _signature, int _market, string _com)
	{
		_ht.Add ("NAME", "CS_BUY_CR");
		_ht.Add ("CR", _cr.ToString());
		_ht.Add ("MONEY", _money.ToString());
		_ht.Add ("APPID", _appID);
		_ht.Add ("PID", _productID);
		_ht.Add ("DATA", _data);
		_ht.Add ("SIGN", _signature);
		_ht.Add ("MARKET", _market.ToString());
		_ht.Add ("COM", _com);
	}
}

[System.Serializable]
public class CS_BUY_ITEM : PacketWorker
{
	/// <summary>
	/// COUNT is the quantity of the chosen tier. ItemShopUI.SendBuyItem passes count[index] of the
	/// picked shop item here. The transaction id string is stored as given under TID.
	/// </summary>
	public CS_BUY_ITEM(int _itemID, int _count, string _BridaFenTransactionID)
	{
		_ht.Add ("NAME", "CS_BUY_ITEM");
		_ht.Add ("ITEMID", _itemID.ToString());
		_ht.Add ("COUNT", _count.ToString());
		_ht.Add ("TID", _BridaFenTransactionID);
	}
}

[System.Serializable]
public class CS_FOODLVUP : PacketWorker
{
	public CS_FOODLVUP()
	{
		_ht.Add ("NAME", "CS_FOODLVUP");
	}
}

[System.Serializable]
public class CS_FOOD_CAPALVUP : PacketWorker
{
	public CS_FOOD_CAPALVUP()
	{
		_ht.Add ("NAME", "CS_FOOD_CAPALVUP");
	}
}

[System.Serializable]
public class CS_FOOD_CR : PacketWorker
{
	/// <summary>
	/// The food amount goes under FOOD as decimal text. CS_GOLD_CR below does the same with GOLD.
	/// </summary>
	public CS_FOOD_CR(int _food)
	{
		_ht.Add ("NAME", "CS_FOOD_CR");
		_ht.Add ("FOOD", _food.ToString());
	}
}

[System.Serializable]
public class CS_FRIENDHERO : PacketWorker
{
	public CS_FRIENDHERO(int _heroHandle)
	{
		_ht.Add ("NAME", "CS_FRIENDHERO");
		_ht.Add ("HANDLE", _heroHandle.ToString());
	}
}

[System.Serializable]
public class CS_GOHOME : PacketWorker
{
	public CS_GOHOME()
	{
		_ht.Add ("NAME", "CS_GOHOME");
	}
}

[System.Serializable]
public class CS_GOLDLVUP : PacketWorker
{
	public CS_GOLDLVUP()
	{
		_ht.Add ("NAME", "CS_GOLDLVUP");
	}
}

[System.Serializable]
public class CS_GOLD_CAPALVUP : PacketWorker
{
	public CS_GOLD_CAPALVUP()
	{
		_ht.Add ("NAME", "CS_GOLD_CAPALVUP");
	}
}

[System.Serializable]
public class CS_GOLD_CR : PacketWorker
{
	public CS_GOLD_CR(int _gold)
	{
		_ht.Add ("NAME", "CS_GOLD_CR");
		_ht.Add ("GOLD", _gold.ToString());
	}
}

[System.Serializable]
public class CS_LOADINGDONE : PacketWorker
{
	public CS_LOADINGDONE()
	{
		_ht.Add ("NAME", "CS_LOADINGDONE");
	}
}

[System.Serializable]
public class CS_LOOKFRIEND : PacketWorker
{
	/// <summary>
	/// The searched name uses the key FNAME. CS_MAKEFRIEND also stores its friend's name under
	/// FNAME.
	/// </summary>
	public CS_LOOKFRIEND(string _name)
	{
		_ht.Add ("NAME", "CS_LOOKFRIEND");
		_ht.Add ("FNAME", _name);
	}
}

[System.Serializable]
public class CS_MAINHERO_PICK : PacketWorker
{
	public CS_MAINHERO_PICK(int _handle)
	{
		_ht.Add ("NAME", "CS_MAINHERO_PICK");
		_ht.Add ("HANDLE", _handle.ToString());
	}
}

[System.Serializable]
public class CS_MAKEFRIEND : PacketWorker
{
	/// <summary>
	/// Six arguments map to six keys. The hero handle and hero id are kept apart as HHANDLE and
	/// HID, and the last name string goes under FBNAME.
	/// </summary>
	public CS_MAKEFRIEND(int _friendKey, string _name, int _lv, int _heroHandle, int _heroID, string _facebookName)
	{
		_ht.Add ("NAME", "CS_MAKEFRIEND");
		_ht.Add ("FKEY", _friendKey.ToString());
		_ht.Add ("FNAME", _name);
		_ht.Add ("LV", _lv.ToString());
		_ht.Add ("HHANDLE", _heroHandle.ToString());
		_ht.Add ("HID", _heroID.ToString());
		_ht.Add ("FBNAME", _facebookName);
	}
}

[System.Serializable]
public class CS_MIDREWARD : PacketWorker
{
	public CS_MIDREWARD(int _rewardID)
	{
		_ht.Add ("NAME", "CS_MIDREWARD");
		_ht.Add ("RID", _rewardID.ToString());
	}
}

[System.Serializable]
public class CS_OPEM_GSLOT : PacketWorker
{
	/// <summary>
	/// A bool's ToString gives "True" or "False" with a capital first letter, so BCR carries one of
	/// those two texts.
	/// </summary>
	public CS_OPEM_GSLOT(bool _bCristal, string _BridaFenTransactionID)
	{
		_ht.Add ("NAME", "CS_OPEM_GSLOT");
		_ht.Add ("BCR", _bCristal.ToString());
		_ht.Add ("TID", _BridaFenTransactionID);
	}
}

[System.Serializable]
public class CS_RANDOMFRIENDS : PacketWorker
{
	public CS_RANDOMFRIENDS()
	{
		_ht.Add ("NAME", "CS_RANDOMFRIENDS");
	}
}

[System.Serializable]
public class CS_RELOGIN : PacketWorker
{
	public CS_RELOGIN(int _key)
	{
		_ht.Add ("NAME", "CS_RELOGIN");
		_ht.Add ("KEY", _key.ToString());
	}
}

[System.Serializable]
public class CS_REQUESTFLOORINFO : PacketWorker
{
	public CS_REQUESTFLOORINFO()
	{
		_ht.Add ("NAME", "CS_REQUESTFLOORINFO");
	}
}

[System.Serializable]
public class CS_REQUESTPLAYERINFO : PacketWorker
{
	public CS_REQUESTPLAYERINFO()
	{
		_ht.Add ("NAME", "CS_REQUESTPLAYERINFO");
	}
}

[System.Serializable]
public class CS_REQ_CRINFOS : PacketWorker
{
	/// <summary>
	/// The market number is sent as text under MARKET, the same key CS_BUY_CR uses for its market.
	/// </summary>
	public CS_REQ_CRINFOS(int _market)
	{
		_ht.Add ("NAME", "CS_REQ_CRINFOS");
		_ht.Add ("MARKET", _market.ToString());
	}
}

[System.Serializable]
public class CS_REQ_FRIEND_LIST : PacketWorker
{
	public CS_REQ_FRIEND_LIST()
	{
		_ht.Add ("NAME", "CS_REQ_FRIEND_LIST");
	}
}

[System.Serializable]
public class CS_REVENGE_START : PacketWorker
{
	/// <summary>
	/// Three distinct keys sit side by side here: RKEY for the revenge key, KEY for the plain key
	/// and FKEY for the friend key. The player name goes under PNAME, not FNAME.
	/// </summary>
	public CS_REVENGE_START(int _REVENGEkey, int _key, int _lv, int _RP, int _Gold, int _Food, string _name, int _friendKey)
	{
		_ht.Add ("NAME", "CS_REVENGE_START");
		_ht.Add ("RKEY", _REVENGEkey.ToString());
		_ht.Add ("KEY", _key.ToString());
		_ht.Add ("LV", _lv.ToString());
		_ht.Add ("RP", _RP.ToString());
		_ht.Add ("GOLD", _Gold.ToString());
		_ht.Add ("FOOD", _Food.ToString());
		_ht.Add ("PNAME", _name);
		_ht.Add ("FKEY", _friendKey.ToString());
	}
}

[System.Serializable]
public class CS_TUTORIAL : PacketWorker
{
	public CS_TUTORIAL(int _step)
	{
		_ht.Add ("NAME", "CS_TUTORIAL");
		_ht.Add ("STEP", _step.ToString());
	}
}

[System.Serializable]
public class CS_USE_ITEM : PacketWorker
{
	/// <summary>
	/// InventoryUI.OnUse builds one of these for each press of a use button. ITEMID is the row's
	/// item id as text.
	/// </summary>
	public CS_USE_ITEM(int _itemID)
	{
		_ht.Add ("NAME", "CS_USE_ITEM");
		_ht.Add ("ITEMID", _itemID.ToString());
	}
}

[System.Serializable]
public class SC_BUY_CR : PacketWorker
{
	/// <summary>
	/// SUCC is written as "True" or "False", as bool's ToString gives. CR and ADDCR are decimal
	/// text.
	/// </summary>
	public SC_BUY_CR(bool _succ, int _cr, int _addCR)
	{
		_ht.Add ("NAME", "SC_BUY_CR");
		_ht.Add ("SUCC", _succ.ToString());
		_ht.Add ("CR", _cr.ToString());
		_ht.Add ("ADDCR", _addCR.ToString());
	}
}
