/*
 * Runs the shop menu panel, whose buttons lead to the crystal shop, a free hero summon request,
 * the item shop or closing. InitControl must run before the buttons send their messages to this
 * object; each choice opens its target or sends its request first and then hides this menu.
 */
using UnityEngine;

public class ShopSelectUI : MonoBehaviour {
	
	void Awake()
	{
		// Registers OnShowDone as the tween's callback; Start also calls it once, and it currently
		// does nothing.
		UIMng.AddTweenScaleCallback(gameObject, 0.2f, gameObject, "OnShowDone");
	}

	void Start()
	{
		OnShowDone();
	}

	void OnShowDone()
	{
		
	}

	/// 문자열 초기화
	public void InitControl()
	{
		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Cristal").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Hero").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Item").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Label-Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1209);
		transform.FindChild("Button_Hero").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1210);
		transform.FindChild("Button_Item").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1211);
		transform.FindChild("Button_Cristal").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1212);
	}

	/// 클릭 애니메이션 초기화
	public void Init()
	{
		UIMng.TweenScaleReset(gameObject);
	}

	/// 닫기 버튼 클릭
	public void OnHidePanel()
	{
		UIMng.GetInstance().HideShopSelect();
	}	

	/// 영웅소환 클릭
	public void OnHero()
	{
		// Sends the free summon request and closes the menu right away, without waiting for the
		// SC_REQ_FREEGACHA reply.
		CS_REQ_FREEGACHA packet = new CS_REQ_FREEGACHA();
		
		ConnectMng.GetInstance().SendPacket(packet, new string[]{"SC_REQ_FREEGACHA"});
		
		UIMng.GetInstance().HideShopSelect();
	}

	/// 크리스탈 클릭
	public void OnCristal()
	{
		UIMng.GetInstance().ShowShopCristal();
		UIMng.GetInstance().HideShopSelect();
	}
	
	/// 아이템 버튼 
	public void OnItem()
	{
		// Opens the item shop with CALL_TYPE.NONE, so closing it does not return to any caller
		// screen.
		UIMng.GetInstance().ShowItemShopUI(ItemShopUI.CALL_TYPE.NONE);
		UIMng.GetInstance().HideShopSelect();
	}	
} // end public class ShopSelectUI : MonoBehaviour
