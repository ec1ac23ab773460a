/*
 * Displays one hero as a card. Awake caches the child labels, sprites and Back button by child
 * name. Init turns input on or off according to CARD_TYPE, and SetCardData (or SetSkillFunc, which
 * also routes the Back button) fills the card from a HeroTable. The card's GameObject name is set
 * to the hero handle, and the selection handlers parse it back to pick the hero. SetCardEffect and
 * ClearCardEffect add and remove a replaying sprite animation on the Back child.
 */
using UnityEngine;

public class HeroCard : MonoBehaviour {

	CARD_TYPE		m_cardType;

	UISpriteAnimation m_uiAnim;

	//	Label
	UILabel			Label_Attribute;
	UILabel			Label_Cost;
	UILabel			Label_Grade;
	UILabel			Label_Level;
	UILabel			Label_Using;

	//	SpriteCharacter
	UISprite		Sprite_Hero;
	UISprite		Sprite_Enchant;
	UISprite		Sprite_Main;
	UISprite		Sprite_Rent;
	UISprite		Sprite_Roll;
	UISprite		Sprite_Back;

	UIButtonMessage	Btn_Back;

	Vector3 vScale;

	void Awake() {
		vScale.x = 22;
		vScale.y = 22;
		vScale.z = 1;

		Label_Attribute = transform.FindChild("Label_Attribute").GetComponent<UILabel>();
		Label_Cost		= transform.FindChild("Label_Cost").GetComponent<UILabel>();
		Label_Grade 	= transform.FindChild("Label_Grade").GetComponent<UILabel>();
		Label_Level 	= transform.FindChild("Label_Level").GetComponent<UILabel>();
		Label_Using		= transform.FindChild("Using").GetComponent<UILabel>();
		Label_Using.text	= string.Empty;

		Sprite_Hero		= transform.FindChild("Sprite").GetComponent<UISprite>();
		Sprite_Enchant	= transform.FindChild("Sprite_Enchant").GetComponent<UISprite>();
		Sprite_Main		= transform.FindChild("Sprite_Main").GetComponent<UISprite>();
		Sprite_Rent		= transform.FindChild("Sprite_Rent").GetComponent<UISprite>();
		Sprite_Roll		= transform.FindChild("Sprite_Roll").GetComponent<UISprite>();
		Sprite_Back		= transform.FindChild("Back").GetComponent<UISprite>();

		Btn_Back		= transform.FindChild("Back").GetComponent<UIButtonMessage>();
	}

	//------------------------------------------------------------------------------	
	public void	Init(CARD_TYPE type)
	{	
		m_cardType = type;

		// Every type except BUTTON starts with input off and the Using label hidden. TWEEN and
		// EVOLUTION then turn input back on, so types other than BUTTON, TWEEN and EVOLUTION stay
		// non-interactive.
		if(m_cardType != CARD_TYPE.BUTTON)
		{
			GetComponentInChildren<UIButtonMessage>().enabled = false;
			GetComponentInChildren<BoxCollider>().enabled = false;
			transform.FindChild("Using").gameObject.SetActive(false);
		}
		if(m_cardType == CARD_TYPE.TWEEN)
		{
			GetComponentInChildren<UIButtonMessage>().enabled = true;
			GetComponentInChildren<BoxCollider>().enabled = true;
			
			// The tween starts from a scale of 2.5 on every axis and runs for 0.15 seconds; its
			// end scale is left at the component's default.
			TweenScale tw = (TweenScale)(this.gameObject.AddComponent("TweenScale"));
			tw.duration = 0.15f;
			tw.from.x = 2.5f;
			tw.from.y = 2.5f;
			tw.from.z = 2.5f;
		}
		if(m_cardType == CARD_TYPE.EVOLUTION)
		{
			GetComponentInChildren<UIButtonMessage>().enabled = true;
			GetComponentInChildren<BoxCollider>().enabled = true;
			transform.FindChild("Using").gameObject.SetActive(false);
		}
		
		transform.FindChild("Label_Attribute").localScale = vScale ;

		CalcBound();
	}

	/// <summary>
	/// Points the Back button's UIButtonMessage at this card with funcName as the message, so a
	/// click calls that method on the card, then fills the card.
	/// </summary>
	public void SetSkillFunc(string funcName, string strUsing, HeroMng.HeroTable hero, CARD_TYPE cType){
		Btn_Back.target = this.gameObject;
		Btn_Back.functionName = funcName;

		SetCardData(hero, cType, strUsing);
	}

    public void SetCardData(HeroMng.HeroTable hero, CARD_TYPE cType, string strUsing)
    {
		// Init runs on every fill, so the input setup matches cType even when a card object is
		// reused for another type.
		Init(cType);
		
		// The handle string becomes the object name; OnSelect and the other select handlers parse
		// it back with int.Parse, so a non-numeric name makes them throw.
		name = hero.iHandle.ToString();

		Label_Using.text = strUsing;

		Label_Attribute.text =         HeroMng.GetInstance().GetHeroTypeName(hero.m_HeroXML.Hero_Type);
		Label_Cost.text = hero.m_HeroXML.iCost.ToString();
		Label_Level.text = StringMng.GetInstance().SumString("Lv", hero.iLV);
		Label_Grade.text = hero.m_HeroXML.Hero_Grade.ToString();
		
		if(Sprite_Hero != null)
		{
			Sprite_Hero.spriteName = hero.m_HeroXML.strImageName;
		}

		if(Sprite_Back != null)
		{
			Sprite_Back.spriteName = HeroMng.GetInstance().GetGradeSpriteName(hero.m_HeroXML.Hero_Grade);
		}

		if(Sprite_Roll!=null)
		{
			Sprite_Roll.spriteName = HeroMng.GetInstance().GetRoleSpriteName(hero.m_HeroXML.Hero_Role);
		}

		// iLimit indexes UiString.Enchant directly, so it must be within that array's bounds.
		Sprite_Enchant.spriteName = UiString.Enchant[hero.iLimit];

		Sprite_Main.gameObject.SetActive(hero.bMainHero);

		if(Sprite_Rent != null)
			Sprite_Rent.gameObject.SetActive(hero.bRent);
	}

	public void ClearCardEffect()
	{
		GameObject	Sprite_BG = transform.FindChild("Back").gameObject;
		
		if(Sprite_BG.GetComponent<UISpriteAnimation>())
		{
			CancelInvoke("Loop");
			Destroy(Sprite_BG.GetComponent<UISpriteAnimation>());
		}
	}

	/// <summary>
	/// Returns early if the Back child already has an animation, which keeps Loop from being
	/// scheduled twice. Destroy in ClearCardEffect takes effect at the end of the frame, so a call
	/// in the same frame after clearing still sees the old component and returns.
	/// </summary>
	public void SetCardEffect(string strPrefix)
	{
		GameObject	Sprite_BG = transform.FindChild("Back").gameObject;

		if(Sprite_BG.GetComponent<UISpriteAnimation>())
		{
			return;
		}

		m_uiAnim = (UISpriteAnimation)Sprite_BG.AddComponent("UISpriteAnimation");
		m_uiAnim.framesPerSecond = 12;
		m_uiAnim.namePrefix = strPrefix;
		m_uiAnim.loop = false;	// 칸 수만큼 루프

		// Because the animation does not loop, Loop resets it every 2 seconds, starting 2 seconds
		// from now, to replay it.
		InvokeRepeating("Loop", 2.0f , 2.0f );
	}

	void Loop()
	{
		if(m_uiAnim)
		{
			m_uiAnim.Reset();
		}
	}

	void OnSelect()
	{
		// Each branch reaches its panel through a fixed number of parent steps, so the card must
		// sit at exactly that depth in the hierarchy.
		if(m_cardType == CARD_TYPE.TWEEN)	// 가챠
		{
			transform.parent.parent.GetComponent<HeroGacha>().OnSelectSlot(name);
		}
		else if(m_cardType == CARD_TYPE.EVOLUTION)	// 진화
		{
			transform.parent.parent.parent.GetComponent<HeroEvolutionUI>().OnSelectSlot(int.Parse(name));
		}
		else
		{
			HeroList.GetInstance().OnSelectSlot(int.Parse(gameObject.name)); 
		}
	}

	void OnSelectAtSkillPanel()
	{
		transform.parent.parent.parent.parent.GetComponent<HeroSkillEnchant>().OnSelectSlot(int.Parse(gameObject.name)); 
	}

	void OnSelectAtHeroEnchant()
	{
		transform.parent.parent.parent.GetComponent<HeroEnchant>().OnSelectSlot(int.Parse(gameObject.name)); 
	}

	// Update is called once per frame
		void Update () {
	
	}

	void SetActiveChild(bool bFlag){
		Transform[] children = gameObject.GetComponentsInChildren<Transform>();
		foreach(Transform child in children)
		{
			child.gameObject.SetActive(bFlag);
		}
	}

	void CalcBound()
	{

	}
}
