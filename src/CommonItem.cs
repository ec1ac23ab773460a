/*
 * Reusable list-item component whose id is stored as its GameObject name. SetItemData sets that
 * name and, for some call types, the sprite and the button's target function; SetInvenType lays
 * out the description by item type. Each click handler reads the name and forwards it to a panel
 * component found a fixed number of parent levels up. The shop, inventory, attack, gift and
 * support handlers go four levels up, and the friend and enchant handlers go three. If the
 * hierarchy differs, GetComponent returns null and the forwarded call throws.
 */
using UnityEngine;

public class CommonItem : MonoBehaviour {
	public enum CALL_TYPE{SHOP,INVENTORY,GIFT};
	
	/// <summary>
	/// Renames the object to the id and, for SHOP, INVENTORY and GIFT, sets the function that the
	/// button's UIButtonMessage calls: OnShopItem, OnReciveInventoryItem or OnReciveGiftBox. GIFT
	/// sets no sprite.
	/// </summary>
	public void SetItemData(CALL_TYPE cType, int id, int count)
	{
		if(cType == CALL_TYPE.SHOP)
		{
			transform.FindChild("Sprite_Item").GetComponent<UISprite>().spriteName = ShopTable.GetInstance().GetSpriteName(id);
			name = id.ToString();
			transform.FindChild("Sprite_Back").GetComponent<UIButtonMessage>().functionName = "OnShopItem";
		}
		else if(cType == CALL_TYPE.INVENTORY)
		{
			transform.FindChild("Sprite_Item").GetComponent<UISprite>().spriteName = ShopTable.GetInstance().GetSpriteName(id);
			name = id.ToString();
			transform.FindChild("Button").FindChild("Label_Count").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1181);
			transform.FindChild("Button").GetComponent<UIButtonMessage>().functionName = "OnReciveInventoryItem";
		}
		else if(cType == CALL_TYPE.GIFT)
		{
			name = id.ToString();
			transform.FindChild("Button").GetComponent<UIButtonMessage>().functionName = "OnReciveGiftBox";
			
		}
	}
	/// <summary>
	/// USE_INVENTORY and NOT_BUY keep width 350 and show the button; every other type widens the
	/// line and label to 515 and hides the button. Several types also append a red NGUI
	/// colour-tagged line; for USE_MIX the text becomes str + "\n[ff0000]" + string 1184.
	/// </summary>
	public void SetInvenType(ShopTable.ITEM_TYPE type,string str)
	{
		// localScale is copied out as a Vector3 struct, so vLine only takes effect when it is
		// written back at the end.
		Vector3 vLine = transform.FindChild("Sprite_Line").localScale;
		vLine.x = 350;
		
		string strSumString = str;
		
		if(type == ShopTable.ITEM_TYPE.USE_INVENTORY)
		{
			transform.FindChild("Button").gameObject.SetActive(true);
		}
		else if(type == ShopTable.ITEM_TYPE.USE_MIX)
		{
			vLine.x = 515;
			transform.FindChild("Label_Desc").GetComponent<UILabel>().lineWidth = 515;
			transform.FindChild("Button").gameObject.SetActive(false);
			strSumString = StringMng.GetInstance().SumString(str,"\n[ff0000]",StringMng.GetInstance().Get(1184));
		}
		else if(type == ShopTable.ITEM_TYPE.NOT_BUY)
		{
			transform.FindChild("Button").gameObject.SetActive(true);
		}
		else if(type == ShopTable.ITEM_TYPE.USE_FRIEND)
		{
			vLine.x = 515;
			transform.FindChild("Label_Desc").GetComponent<UILabel>().lineWidth = 515;
			transform.FindChild("Button").gameObject.SetActive(false);
			strSumString = StringMng.GetInstance().SumString(str,"\n[ff0000]",StringMng.GetInstance().Get(1714));
		}
		else if(type == ShopTable.ITEM_TYPE.USE_GEAR)
		{
			vLine.x = 515;
			transform.FindChild("Label_Desc").GetComponent<UILabel>().lineWidth = 515;
			transform.FindChild("Button").gameObject.SetActive(false);
			strSumString = StringMng.GetInstance().SumString(str,"\n[ff0000]",StringMng.GetInstance().Get(1715));
		}
		else if(type == ShopTable.ITEM_TYPE.USE_ENCHANT || type == ShopTable.ITEM_TYPE.TEMP_50033)
		{
			vLine.x = 515;
			transform.FindChild("Label_Desc").GetComponent<UILabel>().lineWidth = 515;
			transform.FindChild("Button").gameObject.SetActive(false);
			strSumString = StringMng.GetInstance().SumString(str,"\n[ff0000]",StringMng.GetInstance().Get(1712));
		}
		else if(type == ShopTable.ITEM_TYPE.USE_SKILLENCHANT)
		{
			vLine.x = 515;
			transform.FindChild("Label_Desc").GetComponent<UILabel>().lineWidth = 515;
			transform.FindChild("Button").gameObject.SetActive(false);
			strSumString = StringMng.GetInstance().SumString(str,"\n[ff0000]",StringMng.GetInstance().Get(1713));
		}
		else
		{
			vLine.x = 515;
			transform.FindChild("Label_Desc").GetComponent<UILabel>().lineWidth = 515;
			transform.FindChild("Button").gameObject.SetActive(false);
		}
		
		
		transform.FindChild("Label_Desc").GetComponent<UILabel>().text = strSumString;
		transform.FindChild("Sprite_Line").localScale = vLine;
	}
	
	public void OnRevange()
	{
		transform.parent.parent.parent.parent.GetComponent<RevangeUI>().RunRevange(int.Parse(gameObject.name));
	}
	
	public void OnShopItem()
	{
		// ItemShopUI gets the raw name string; most other handlers parse it to int, and int.Parse
		// throws on a non-numeric name.
		transform.parent.parent.parent.parent.GetComponent<ItemShopUI>().SelectItem(name);
	}
	
	public void OnReciveInventoryItem()
	{
		transform.parent.parent.parent.parent.GetComponent<InventoryUI>().OnUse(int.Parse(name));
	}
	
	public void AttackSelect()
	{
		// Passes the row name, such as "2", to SelectItem, which parses it.
		transform.parent.parent.parent.parent.GetComponent<AttackSelectUI>().SelectItem(name);
	}
	
	public void OnFriendKick()
	{
		transform.parent.parent.parent.GetComponent<FriendList>().OnKick(int.Parse(name));
	}
	
	public void OnFriendInfo()
	{
		transform.parent.parent.parent.GetComponent<FriendList>().OnInfo(int.Parse(name));
	}
	
	public void OnHello()
	{
		transform.parent.parent.parent.GetComponent<FriendList>().OnHello(int.Parse(name));
	}
	
	public void OnSearchInfo()
	{
		transform.parent.parent.parent.GetComponent<FriendSearch>().ShowInfo(int.Parse(name));
	}
	
	public void OnSearchRequest()
	{
		transform.parent.parent.parent.GetComponent<FriendSearch>().RequestFriend(int.Parse(name));
	}
	
	public void OnCancleReq()
	{
		transform.parent.parent.parent.GetComponent<FriendSearch>().CancleReqFriend(int.Parse(name));
	}
	
	public void OnRequestInfo()
	{
		transform.parent.parent.parent.GetComponent<FriendRequest>().ShowInfo(int.Parse(name));
	}
	
	public void OnRequestAgree()
	{
		transform.parent.parent.parent.GetComponent<FriendRequest>().AgreeFriend(int.Parse(name),true);
	}
	
	public void OnRequestKick()
	{
		transform.parent.parent.parent.GetComponent<FriendRequest>().AgreeFriend(int.Parse(name),false);
	}
	
	public void OnFacebookFriendRequest()
	{
		transform.parent.parent.parent.GetComponent<FriendSearch>().RequestFriend_Facebook(int.Parse(name));
	}
	
	public void OnReciveGiftBox()
	{
		transform.parent.parent.parent.parent.GetComponent<GiftUI>().OnGetGift(int.Parse(name));
	}
	
	public void OnHeroInfo()
	{
		transform.parent.parent.parent.parent.GetComponent<AttackSupportUI>().OnHeroInfo(int.Parse(name));
	}
	
	public void OnSelectSupport()
	{
		transform.parent.parent.parent.parent.GetComponent<AttackSupportUI>().OnSelectSupport(int.Parse(name));
	}
	
	public void OnSelectTimeReset()
	{
		transform.parent.parent.parent.parent.GetComponent<AttackSupportUI>().OnTimeReset(int.Parse(name));
	}
	
	/// <summary>
	/// Private, but UIButtonMessage reaches it through Unity's SendMessage, which also calls
	/// private methods.
	/// </summary>
	private void OnSelectEnchant()
	{
		transform.parent.parent.parent.GetComponent<HeroEnchant>().OnSelectSlot(int.Parse(name));
	}
}
