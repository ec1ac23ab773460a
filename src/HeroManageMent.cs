/*
 * Hero management hub menu: each button opens another hero screen and closes this menu, except
 * help, which opens on top of it. Awake adds the scale tween, Init replays it, and InitControl
 * wires the buttons and labels.
 */
using UnityEngine;

public class HeroManageMent : MonoBehaviour {

	// Use this for initialization
	void Awake()
	{
		UIMng.AddTweenScale(gameObject, 0.2f);
	}
	
	public void Init()
	{

		UIMng.TweenScaleReset(gameObject);
	}
	
	public void InitControl()
	{	
		// Routes the six buttons' messages to this object so they reach its On* handlers; only the
		// title and four of the buttons get text from the string table.
		transform.FindChild("Button_Info").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Evolution").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Hero").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_AttackBatch").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Help").GetComponent<UIButtonMessage>().target = gameObject;
		
		
		transform.FindChild("Label-Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1156);
		transform.FindChild("Button_Info").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1157);
		transform.FindChild("Button_Evolution").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1368);
		transform.FindChild("Button_Hero").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1165); 
		transform.FindChild("Button_AttackBatch").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1668); 
		
	}
	public void OnEvolution()
	{
		UIMng.GetInstance().ShowEvolutionHero(HeroMng.CALLTYPE.NONE);
		UIMng.GetInstance().HideHeroManagement();
	}
	
	public void OnInfo()
	{
		UIMng.GetInstance().ShowHerosInfo();
		UIMng.GetInstance().HideHeroManagement();
	}
	public void OnAttackBatch()
	{
		UIMng.GetInstance().ShowHeroAttackBatch(HeroMng.CALLTYPE.NONE);
		UIMng.GetInstance().HideHeroManagement();
	}
	
	public void OnHidePanel()
	{	
		UIMng.GetInstance().HideHeroManagement();
	}
	
	/// <summary>
	/// Requests a free hero draw from the server, naming SC_REQ_FREEGACHA as the expected reply,
	/// and closes the menu without waiting for that reply.
	/// </summary>
	public void OnHero()
	{
		// 시장 - 영웅 뽑기 RT
		CS_REQ_FREEGACHA sendData = new CS_REQ_FREEGACHA();
		ConnectMng.GetInstance().SendPacket(sendData , new string[] {"SC_REQ_FREEGACHA"});
		
		UIMng.GetInstance().HideHeroManagement();
	}

	public void OnHelp()
	{
		UIMng.GetInstance().ShowHeroManageHelp();
	}
}
