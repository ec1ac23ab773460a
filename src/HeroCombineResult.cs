/*
 * Shows the result screen after a hero combine of type level, grow, skill or enchant. InitControls
 * caches the panels, spawns a hero card and sets the static text. One of the SetHeroInfo methods
 * then fills the panel for the combine type and starts a chain of effects. nShowSfxCount is set to
 * the number of effects the chain will play, each effect's callback lowers it, and Update shows
 * the OK button once it reaches zero. HidePanel cancels running effects and, unless the tutorial
 * is running, returns to the screen matching the combine type.
 */
using UnityEngine;

/// <summary>
/// 히어로 합성한 결과창
/// 수치
/// </summary>


public class HeroCombineResult : MonoBehaviour {
	
	HeroMng.CombineType m_CombineType;
	bool m_bSucc;
	
	/// <summary>
	/// -1 when no hero is shown; HidePanel resets it.
	/// </summary>
	int m_HeroHandle = -1;
	
	Transform	m_PanelSkill;
	Transform	m_PanelLevel;
	Transform	m_Panel_Enchant;
	
	Transform	m_OKButton;
	
	GameObject	m_Hero;
	
	public GameObject m_HeroSlotBasePrefab;
	
	Vector3	m_FxPos;

	GameObject	m_SkipLimit;
	GameObject	m_SkipLevelSkill;
	
	bool	m_bSkipLimit;
	bool	m_bSkipLevelSkill;

	/// <summary>
	/// Effects still to finish before OK appears. CalcShowSfxCount sets it, SetSkipLimit and
	/// SetSkipSkillLevel decrement it, and Update reads it.
	/// </summary>
	int		nShowSfxCount;
	
	/// <summary>
	/// Level gained in a LEVEL combine; zero means no level-up effect.
	/// </summary>
	int m_UpLevel = -1;

	int m_growLevel;

	// Use this for initialization
	public void		InitControls () {
		
		// Must run once before any SetHeroInfo call, since those use the cached panels, card and
		// effect position.
		transform.FindChild("Button-OK").GetComponentInChildren<UIButtonMessage>().target = UIMng.GetInstance().gameObject;
		
		m_OKButton = transform.FindChild("Button-OK");
		
		m_PanelLevel = transform.FindChild("Panel_Level");
		m_PanelSkill = transform.FindChild("Panel_Skill");
		m_Panel_Enchant = transform.FindChild("Panel_Enchant");
		
		m_FxPos = transform.FindChild("FxPos").position;
		
		// The card is created as NORMAL, so it takes no input, and it is placed where
		// HeroBasePanel sat, which is then hidden.
		m_Hero = NGUITools.AddChild( transform.FindChild("HeroCardRoot").gameObject , m_HeroSlotBasePrefab );
		m_Hero.GetComponent<HeroCard>().Init(CARD_TYPE.NORMAL);
		m_Hero.transform.localPosition = transform.FindChild("Panel").FindChild("HeroBasePanel").localPosition;
		
		transform.FindChild("Panel").FindChild("HeroBasePanel").gameObject.SetActive(false);
		
		SetStaticLabel();
	}
	
	void					SetStaticLabel()
	{
		m_OKButton.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1053);
		transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1133);
		m_PanelLevel.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1134); //"Level";
		m_PanelSkill.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1135); //"Skill Level";
	}
	
	// 히어로 레벨업 요청
	public void		SetHeroInfo(int	handle, bool bSucc, HeroMng.CombineType type, int level, int growedLevel)
	{
		HeroMng.HeroTable hero = HeroMng.GetInstance().GetHeroInfoHandle(handle);
		if(hero == null) {
			Debug.LogError("합성 결과창 히어로 테이블 못찾음" + handle);
			return;
		}

		// Stored before SetLabel, which reads it for GROW results.
		m_growLevel = growedLevel;

		/// close all the label before updating text.
		HideLabel();

		m_CombineType = type;
		
		m_UpLevel = level;
		
		m_bSucc = bSucc;
		
		SetHero(hero);
		
		SetLabel(hero, bSucc);

		m_HeroHandle = hero.iHandle;

		// OK stays hidden until Update sees nShowSfxCount reach zero, so the count must be
		// computed before RunSuccSfx starts the effects.
		m_OKButton.gameObject.SetActive(false);
	
		CalcShowSfxCount();
		
		RunSuccSfx();
	}
	
	// 히어롤 스킬업에서 이 클래스 사용..
	public void		SetHeroInfoSkillUp(int	handle, bool bSucc)
	{
		// Leaves m_UpLevel and m_growLevel as they were; the SKILL path does not read them.
		HeroMng.HeroTable hero = HeroMng.GetInstance().GetHeroInfoHandle(handle);
		if(hero == null) {
			Debug.LogError("합성 결과창 히어로 테이블 못찾음" + handle);
			return;
		}

		/// close all the label before updating text.
		HideLabel();

		m_CombineType = HeroMng.CombineType.SKILL;
		
		m_bSucc = bSucc;
		
		SetHero(hero);
		
		SetLabel(hero, bSucc);
		
		m_HeroHandle = hero.iHandle;
		
		m_OKButton.gameObject.SetActive(false);

		CalcShowSfxCount();
		
		RunSuccSfx();
	}
	
	public void		SetHeroInfoEnchant(int	handle, bool bSucc)
	{
		HeroMng.HeroTable hero = HeroMng.GetInstance().GetHeroInfoHandle(handle);
		if(hero == null) {
			Debug.LogError("합성 결과창 히어로 테이블 못찾음" + handle);
			return;
		}

		/// close all the label before updating text.
		HideLabel();

		m_CombineType = HeroMng.CombineType.ENCHANT;
		
		m_bSucc = bSucc;
		
		SetHero(hero);
		
		SetLabel(hero, bSucc);
		
		m_HeroHandle = hero.iHandle;
		
		m_OKButton.gameObject.SetActive(false);
		
		CalcShowSfxCount();
		
		RunSuccSfx();
	}

	void		RunSuccSfx()
	{
		// Plays the first effect (80036 on success, 80033 otherwise) and after 3 seconds calls
		// RunSfx for the type-specific effects; GROW goes straight to RunSfx. For LEVEL, a
		// promotion or any gained level counts as success, so m_bSucc false with m_UpLevel 2 still
		// plays 80036.
		bool	bSucc = false;

		if(m_CombineType == HeroMng.CombineType.LEVEL)
		{
			if(m_bSucc || m_UpLevel > 0) 
			{
				bSucc = true;
			}
		}
		else if(m_CombineType == HeroMng.CombineType.GROW)
		{
			RunSfx();
			return;
		}
		else if(m_CombineType == HeroMng.CombineType.SKILL)
		{
			bSucc = m_bSucc;
		}
		
		else if(m_CombineType == HeroMng.CombineType.ENCHANT)
		{
			bSucc = m_bSucc;
		}
		
		if(bSucc)
		{
			// Succ !!!
			// 성공 이펙트 추가하기..
			SoundMng.GetInstance().PlaySound( "sys_message" );
			m_SkipLimit = ObjectMng.GetInstance().CreateSfx(80036, m_FxPos, gameObject, "SetSkipLimit");
			m_bSkipLimit = true;
			Invoke("RunSfx",3.0f);
		}
		else
		{
			// Faiil!!!
			// 실패 이펙트 추가..
			m_SkipLimit = ObjectMng.GetInstance().CreateSfx(80033, m_FxPos, gameObject, "SetSkipLimit");
			m_bSkipLimit = true;
			Invoke("RunSfx", 3.0f);
		}
	}
	
	void		CalcShowSfxCount()
	{
		// Counts the effects the chain will create: one from RunSuccSfx, plus one each for a LEVEL
		// promotion, a LEVEL level gain and a SKILL success. LEVEL with m_bSucc true and m_UpLevel
		// 2 gives 3 (80036, 80019, 80034); a SKILL failure, or any ENCHANT or GROW result, gives
		// 1.
		nShowSfxCount = 1;

		if(m_CombineType == HeroMng.CombineType.LEVEL)
		{
			if(m_bSucc) 
			{
				nShowSfxCount ++;
			}
			
			if(m_UpLevel > 0) 
			{
				nShowSfxCount ++;
			}
		}
		else if(m_CombineType == HeroMng.CombineType.SKILL)
		{
			if(m_bSucc) 
			{
				nShowSfxCount ++;
			}
		}
	}

	void		RunSfx()
	{
		// ENCHANT has no follow-up effect, so its single count is cleared by the first effect's
		// callback.
		if(m_CombineType == HeroMng.CombineType.LEVEL)
			RunLimitSfx();
		else if(m_CombineType == HeroMng.CombineType.GROW)
			RunGrowSfx();
		else if(m_CombineType == HeroMng.CombineType.SKILL)
			RunSkillSfx();
		else if(m_CombineType == HeroMng.CombineType.ENCHANT)
		{
		}
		else
			Debug.LogError("HeroCombineResult.RunSfx Error");

	}

	void		RunLimitSfx()
	{
		if(m_bSucc)
		{
			// 승급 이펙트 
			SoundMng.GetInstance().PlaySound( "sys_message" );
			m_SkipLimit = ObjectMng.GetInstance().CreateSfx(80019, m_FxPos, gameObject, "SetSkipLimit");
			m_bSkipLimit = true;
			// The level effect waits until the promotion effect's lifetime has passed.
			Invoke("RunLimitLevelSfx", m_SkipLimit.GetComponent<CSfx>().GetLifeTime());
		}
		else
		{
			RunLimitLevelSfx();
		}
	}
	
	void		RunLimitLevelSfx()
	{
		// m_UpLevel 0 adds no effect; 1 uses 80018 and larger gains use 80034.
		if(m_UpLevel == 0)
		{
			return;
		}
		else if(m_UpLevel == 1)
		{
			// 히어로 레벨업 1 증가
			SoundMng.GetInstance().PlaySound( "sys_message" );
			m_SkipLevelSkill = ObjectMng.GetInstance().CreateSfx(80018, m_FxPos, gameObject, "SetSkipSkillLevel");
			m_bSkipLevelSkill = true;
		}
		else
		{
			// 레벨 업
			SoundMng.GetInstance().PlaySound( "sys_message" );
			m_SkipLevelSkill = ObjectMng.GetInstance().CreateSfx(80034, m_FxPos, gameObject, "SetSkipSkillLevel");
			m_bSkipLevelSkill = true;
		}
	}

	void		RunGrowSfx()
	{
		// 히어로 레벨업 1 증가
		SoundMng.GetInstance().PlaySound( "sys_message" );
		m_SkipLevelSkill = ObjectMng.GetInstance().CreateSfx(80018, m_FxPos, gameObject, "SetSkipSkillLevel");
		m_bSkipLevelSkill = true;
	}

	void		RunSkillSfx()
	{
		if(m_CombineType == HeroMng.CombineType.SKILL && m_bSucc)
		{
			// 스킬업
			SoundMng.GetInstance().PlaySound( "sys_message" );
			m_SkipLevelSkill = ObjectMng.GetInstance().CreateSfx(80020, m_FxPos, gameObject, "SetSkipSkillLevel");
			m_bSkipLevelSkill = true;
		}
	}
	
	void		HideLabel()
	{
		m_PanelLevel.gameObject.SetActive(false);
		m_PanelSkill.gameObject.SetActive(false);
		m_Panel_Enchant.gameObject.SetActive(false);
	}

	/// <summary>
	/// Named as the callback when an effect is created; clearing the flag stops CancelSfx from
	/// force-destroying an effect that has already reported back.
	/// </summary>
	public void		SetSkipLimit()
	{
		nShowSfxCount--;
		m_bSkipLimit = false;
	}

	public void		SetSkipSkillLevel()
	{
		nShowSfxCount--;
		m_bSkipLevelSkill = false;
	}
	
	void		CancelSfx()
	{
		// Only effects whose callback has not run are force-destroyed, then pending RunSfx and
		// RunLimitSfx invokes are cancelled.
		if(m_SkipLevelSkill != null && m_bSkipLevelSkill)
		{
			m_SkipLevelSkill.GetComponent<CSfx>().ForceDestroy();
		}

		if(m_SkipLimit != null && m_bSkipLimit)
		{
			m_SkipLimit.GetComponent<CSfx>().ForceDestroy();
		}
		
		m_SkipLevelSkill = null;
		m_SkipLimit = null;

		m_bSkipLimit = false;
		m_bSkipLevelSkill = false;

		CancelInvoke("RunSfx");
		CancelInvoke("RunLimitSfx");
	}

	// Update is called once per frame
	void Update () {
	
		// Runs every frame but acts only once: when the count is zero and OK is still hidden.
		if(nShowSfxCount == 0 && m_OKButton.gameObject.activeSelf == false)
		{
			m_OKButton.gameObject.SetActive(true);
		}
	}
	
	// 히어로 성장 화면으로 이동
	public void		HidePanel()
	{
		CancelSfx();

		// While the tutorial runs, no screen is opened here. Otherwise GROW, a failed SKILL and
		// ENCHANT reopen their own screen with CALLTYPE.KEEP, and a successful SKILL returns to
		// wherever HeroSkillEnchant was called from.
		if(NewTutorialMng.bRunning == false)
		{
			if(m_CombineType == HeroMng.CombineType.GROW)
			{
				UIMng.GetInstance().ShowHeroGrow( HeroMng.GetInstance().GetHeroIndexHandle(m_HeroHandle), HeroMng.CALLTYPE.KEEP);
			}
			else if(m_CombineType == HeroMng.CombineType.SKILL)
			{
				if(m_bSucc)
				{
					if(HeroSkillEnchant.m_callType == HeroMng.CALLTYPE.INFO)
					{
						UIMng.GetInstance().ShowHerosInfo();
					}
					else if(HeroSkillEnchant.m_callType == HeroMng.CALLTYPE.DETAIL)
					{
						UIMng.GetInstance().ShowHeroDescription(HeroMng.GetInstance().GetHeroIndexHandle(m_HeroHandle), HeroSkillEnchant.m_Floor);
					}
					else if(HeroSkillEnchant.m_callType == HeroMng.CALLTYPE.FLOOR)
					{
						UIMng.GetInstance().ShowHeroFloorBatch(HeroSkillEnchant.m_Floor);
					}
				}
				else
				{
					UIMng.GetInstance().ShowHeroSkillUp( HeroMng.GetInstance().GetHeroIndexHandle(m_HeroHandle), HeroMng.CALLTYPE.KEEP);
				}
			}
			else if(m_CombineType == HeroMng.CombineType.ENCHANT)
			{
				UIMng.GetInstance().ShowHeroEnchant( HeroMng.GetInstance().GetHeroIndexHandle(m_HeroHandle), HeroMng.CALLTYPE.KEEP);
			}
		}
		m_HeroHandle = -1;
	}
	
	void		SetHero(HeroMng.HeroTable hero)
	{
		// Fills the result card through HeroMng rather than HeroCard.SetCardData.
		HeroMng.GetInstance().SetHeroSlot(m_Hero.transform, hero);
		
	}
	
	void		SetLabel(HeroMng.HeroTable hero, bool bSucc)
	{
		switch(m_CombineType)
		{
		case HeroMng.CombineType.LEVEL:
			SetLabel_Level(hero, bSucc);
			break;
		case HeroMng.CombineType.SKILL:
			SetLabel_Skill(hero, bSucc);
			break;
		case HeroMng.CombineType.ENCHANT:
			SetLabel_Enchant(hero, bSucc);
			break;
		default:
			SetLabel_Grow(hero, bSucc);
			break;
		}

		
	}
	
	void		SetLabel_Level(HeroMng.HeroTable hero, bool bSucc)
	{
		m_PanelLevel.gameObject.SetActive(true);
		
		int	beforelevel;
		// On promotion the previous max level is shown as 10 below the current one, so a current
		// 40 shows 30 then 40. The hero level before is iLV minus m_UpLevel, so 25 minus 3 gives
		// 22.
		int curlevel = hero.GetCurMaxLevel();
		if(bSucc)
		{
			beforelevel = curlevel - 10;
		}
		else
		{
			beforelevel = curlevel;
		}
		
		m_PanelLevel.FindChild("Label_MaxLvBefore").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().SumString("Max Lv. " , beforelevel);
		
		m_PanelLevel.FindChild("Label_MaxLvCur").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().SumString("Max Lv. " , curlevel);
		
		int beforeLvl = hero.iLV -m_UpLevel;
		int CurLvl    = hero.iLV;
		
		m_PanelLevel.FindChild("Label_LvBefore").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().SumString("Hero Lv. ",beforeLvl);
		m_PanelLevel.FindChild("Label_LvCur").GetComponentInChildren<UILabel>().text    = StringMng.GetInstance().SumString("Hero Lv. ",CurLvl);
		
	}
	
	void		SetLabel_Grow(HeroMng.HeroTable hero, bool bSucc)
	{
		m_PanelLevel.gameObject.SetActive(true);
		
		int	beforelevel;
		int curlevel = hero.GetCurMaxLevel();
		if(bSucc)
		{
			beforelevel = curlevel - 10;
		}
		else
		{
			beforelevel = curlevel;
		}

		// Only the level labels are written for GROW; the before level is iLV minus m_growLevel.
		int beforeLvl = hero.iLV - m_growLevel;
		int CurLvl    = hero.iLV;
		
		m_PanelLevel.FindChild("Label_LvBefore").GetComponentInChildren<UILabel>().text = StringMng.GetInstance().SumString("Hero Lv. ",beforeLvl);
		m_PanelLevel.FindChild("Label_LvCur").GetComponentInChildren<UILabel>().text    = StringMng.GetInstance().SumString("Hero Lv. ",CurLvl);
		
	}

	void		SetLabel_Skill(HeroMng.HeroTable hero, bool bSucc)
	{
		m_PanelSkill.gameObject.SetActive(true);
		
		// Success shows the previous skill from GetBeforeSkillID beside the current one; failure
		// shows the current skill twice. The fade tween on the current label runs only on success.
		if( bSucc )
		{
			m_PanelSkill.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1673);	//Skill Up Success!
			
			m_PanelSkill.FindChild("Label_SkillLvBefore").GetComponentInChildren<UILabel>().text = SkillTable.GetInstance().GetSkillName(hero.GetBeforeSkillID());
			m_PanelSkill.FindChild("Label_SkillLvCur").GetComponentInChildren<UILabel>().text = SkillTable.GetInstance().GetSkillName(hero.iSkillID);
		}
		else
		{
			m_PanelSkill.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1698);	//"Skill Up Failed!";
			m_PanelSkill.FindChild("Label_SkillLvBefore").GetComponentInChildren<UILabel>().text =  SkillTable.GetInstance().GetSkillName(hero.iSkillID);
			m_PanelSkill.FindChild("Label_SkillLvCur").GetComponentInChildren<UILabel>().text = SkillTable.GetInstance().GetSkillName(hero.iSkillID);
		}
		
		m_PanelSkill.FindChild("Label_SkillLvCur").GetComponent<TweenAlpha>().enabled = bSucc;
	}
	
	void		SetLabel_Enchant(HeroMng.HeroTable hero, bool bSucc)
	{
		m_Panel_Enchant.gameObject.SetActive(true);
		
		// Success shows iLimit minus 1 before and iLimit after, so 3 then 4, with the fade on the
		// after label; failure shows iLimit on both.
		if( bSucc )
		{
			m_Panel_Enchant.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1695); //"Enchant Up Success!";

			m_Panel_Enchant.FindChild("Label_Before").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1697, (hero.iLimit - 1) + "");
			m_Panel_Enchant.FindChild("Label_Cur").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1697, hero.iLimit + "");
			m_Panel_Enchant.FindChild("Label_Cur").GetComponent<TweenAlpha>().enabled = true;
		}
		else
		{
			m_Panel_Enchant.FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1696); // "Enchant Up Failed!";
			m_Panel_Enchant.FindChild("Label_Before").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1697, hero.iLimit + "");
			m_Panel_Enchant.FindChild("Label_Cur").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1697, hero.iLimit + "");

		}
	}
}
