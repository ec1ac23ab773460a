/*
 * Runs one skill button for a master object that carries either an IMover or an IGear. InitSkill
 * loads the skill row, sets the icon and starts a repeating CoolTime invoke every 0.1 s; CoolTime
 * is an empty virtual hook here, and UseSkill refuses to fire until m_bReadySkill is true. When it
 * fires, UseSkill derives the cooldown and effect duration from the row, the level and the mastery
 * bonus. Then, for each of up to two refer rows, it collects targets into the shared m_TargetObj
 * list, attaches timed effect components through AddComponentSkill and schedules damage through
 * ExceptSkill. StopSkill, ReturnPool and OnDestroy cancel the invoke.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GearMng;
using GAMETYPE;


public class ISkillButton : MonoBehaviour 
{
    //===============================================
    // 변수 (protected)
    //===============================================
    protected GameObject			m_MasterGO;
    /// <summary>
    /// Gate for UseSkill, which exits at once while this is false; this class only ever clears it
    /// (in InitSkill, StopSkill and UseSkill) and never sets it.
    /// </summary>
    protected bool					m_bReadySkill		= false;
    protected int					m_nSkillID			= -1;
    /// <summary>
    /// Cooldown length that UseSkill copies from the skill row and then adjusts; InitSkill,
    /// ResumeSkill and ForceReady reset it to zero.
    /// </summary>
    protected int 					m_nSkillCoolTime;
    /// <summary>
    /// Time.time at InitSkill and again at each successful use.
    /// </summary>
    protected float					dStart;
    protected Vector3				vScale;

    protected tk2dTextMesh 			m_timeText			= null;
    protected SkillTable.SkillDB	m_skillDB			= null;
    /// <summary>
    /// Scratch list shared by both refer passes in UseSkill, so it is cleared before each
    /// FindTarget call.
    /// </summary>
    protected List<GameObject>		m_TargetObj			= new List<GameObject>();

    protected float					fAccumPause;

    //===============================================
    // 함수 (protected)
    //===============================================
    protected virtual void Awake()
    {
    }
    protected virtual void Start()
    {
        // Init has to run before any use, because HookUseSkill reads m_timeText, which Init looks
        // up.
        Init();
    }
    protected virtual void LateUpdate()
    {
    }
    void OnDestroy()
    {
		// Stops the repeating invoke so CoolTime is not scheduled on a destroyed button.
		CancelInvoke( "CoolTime" );		// 스킬 공용 쿨타임 카운터 Stop		
    }
    protected virtual void Init()
    {
        fAccumPause         = 0f;
        // Requires a child named "TimeText" with a tk2dTextMesh on it; the text stays hidden until
        // HookUseSkill shows it.
        m_timeText			= transform.FindChild( "TimeText" ).GetComponent<tk2dTextMesh>();
        m_timeText.gameObject.SetActive( false );
    }

    public void ReturnPool()
    {
        CancelInvoke("CoolTime");
        // Besides stopping the counter, disables the UIButton, so the button can no longer be
        // pressed.
        GetComponent<UIButton>().isEnabled = false;
    }
public void ForceReady()
{
    // Only zeroes the count; it neither sets m_bReadySkill nor starts the CoolTime invoke.
    m_nSkillCoolTime = 0;
}



    //===============================================
    // 함수 (public)
    //===============================================
    public void SetMasterGO( GameObject go )
    {
        m_MasterGO = go;
    }

    /// <summary>
    /// The master and m_skillDB must be assigned before SetSkillIconImage runs, because the icon
    /// choice reads both.
    /// </summary>
    public void InitSkill( GameObject go, int nSkillID )
    {
		m_MasterGO			= go;
		m_nSkillID			= nSkillID;					// 스킬 ID
		m_bReadySkill		= false;					// 스킬 쿨타임이 끝났나..
        m_skillDB           = SkillTable.GetInstance().GetData( m_nSkillID );
		dStart				= Time.time;

		m_nSkillCoolTime		= 0;

		// The first CoolTime call comes 0.1 s from now and then repeats every 0.1 s until it is
		// cancelled.
		InvokeRepeating( "CoolTime", 0.1f, 0.1f );		// 스킬 공용 쿨타임 카운터..
        SetSkillIconImage();
    }

    public void StopSkill()
    {
        CancelInvoke("CoolTime");
        m_bReadySkill = false;
    }

    public void ResumeSkill()
    {
        // Restarts the counter with a zero cooldown but leaves m_bReadySkill as it is; StopSkill
        // cleared it.
        m_nSkillCoolTime = 0;
        InvokeRepeating( "CoolTime", 0.1f, 0.1f );		// 스킬 공용 쿨타임 카운터..
    }

    void SetSkillIconImage()
    {
        // 스킬 아이콘 이미지 교체
        UISlicedSprite sliceIcon = transform.GetComponentInChildren<UISlicedSprite>();
        // Movers take the icon from the skill row and gears take a fixed sprite; any other master
        // leaves the sprite unchanged.
        if( m_MasterGO.GetComponent<IMover>() )
        {
            sliceIcon.spriteName = m_skillDB.m_strIcon;
        }
        else if( m_MasterGO.GetComponent<IGear>() )
        {
            sliceIcon.spriteName = "gearskill_icon";
        }
    }

    /// <summary>
    /// 스킬의 공용 쿨타임을 말해주는 카운터..
    /// </summary>
    protected virtual void CoolTime()
    {
    }

    /// <summary>
    /// With the default level of 1, every (level - 1) term in UseSkill is zero, so no level scaling
    /// applies.
    /// </summary>
    protected virtual int GetLevel() { return 1; }


    public IEnumerator UseSkill()
    {
        // While the tutorial runs, every skill except 110011 is blocked until tutorial step 14.
        if ((NewTutorialMng.bRunning && m_nSkillID != 110011) && NewTutorialMng.m_nTutorialStep < 14)
        {
            yield break;
        }

        if( m_bReadySkill == false )
            yield break;

        // Nothing fires while CBaseTree.bLive is false.
        if (!CBaseTree.bLive)
            yield break;

        // A master carrying a SkillSilence component cannot cast.
        if (IsApplySilence() == true)
            yield break;

        // In ATTACK mode, a friendly mover or a gear whose floor has no enemies does not cast; the
        // ready flag is cleared and the counter restarted, with m_nSkillCoolTime left as it was.
        if (GameMng.GAME_TYPE == GameType.ATTACK)
        {
            // 아이언 마린이 죽어있는데 마린 스킬을 쓰려고 한다면 쿨타임만 돌리고 리턴..
            if( m_MasterGO.GetComponent<IMover>() && m_MasterGO.GetComponent<IMover>().IsFriendly() )
            {
                List<GameObject> enemy = m_MasterGO.GetComponent<IMover>().GetFloor().GetEnemyList();
                if ( enemy.Count <= 0 )
                {
                    m_bReadySkill = false;
                    InvokeRepeating("CoolTime", 0.1f, 0.1f);		// 스킬 공용 쿨타임 카운터..
                    yield break;
                }
            }
            else if( m_MasterGO.GetComponent<IGear>() )
            {
                List<GameObject> enemy = m_MasterGO.GetComponent<IGear>().GetFloor().GetEnemyList();
                if ( enemy.Count <= 0 )
                {
                    m_bReadySkill = false;
                    InvokeRepeating("CoolTime", 0.1f, 0.1f);		// 스킬 공용 쿨타임 카운터..
                    yield break;
                }
            }
        }

	    // The hook runs before the cooldown is set, so an override sees the state from before this
	    // use.
	    HookUseSkill();		// 훅형 함수.. 자식이 원하는 기능을 상속읋받아 구현하여 원하면 사용..		
	    dStart = Time.time;

	    // 스킬 사용..
	    m_bReadySkill 	= false;							// 사용 했으니까 쿨타임 시작..
        // With no skill row, the ready flag is still cleared, but no effect applies and the
        // counter is not restarted.
        if (m_skillDB != null)
	    {
        int nSkillLevel = GetLevel();
		m_nSkillCoolTime	= m_skillDB.m_iCollTime;		// 쿨타임 초
		float fTime			= m_skillDB.m_fTime;			// 타겟을 찾았을 때의 시간 지정

			float newValue = m_nSkillCoolTime;
			MasteryMng.Ablilty addData = MasteryMng.GetInstance().GetMasteryAblilty( GameMng.GAME_TYPE != GameType.ATTACK );
			// Example: a row cooldown of 10 with a mastery u_SkillCoolTime of 0.1 gives 10 - 1 =
			// 9, minus 0.5 gives 8.5, and the int cast makes it 8.
			newValue -= (m_nSkillCoolTime * addData.u_SkillCoolTime );

			// 모든 스킬 쿨타임 연출 딜레이 감소
			newValue -= 0.5f;
			m_nSkillCoolTime = (int)newValue;

        // Example: at level 3 with m_iCollTimeChange = -1, the 8 from above becomes 8 + 2 * -1 =
        // 6; level 1 skips this.
        if (m_skillDB.m_iCollTimeChange != 0 && nSkillLevel > 1)
            m_nSkillCoolTime = m_nSkillCoolTime +((nSkillLevel - 1) * m_skillDB.m_iCollTimeChange);

        // The duration scales the same way: with m_fTime 5, level 3 and m_fTimeChange 0.5, it
        // becomes 5 + 2 * 0.5 = 6.
        if(m_skillDB.m_fTimeChange != 0 && nSkillLevel > 1)
            fTime += ((nSkillLevel -1) * m_skillDB.m_fTimeChange);

        // 스킬 시전 대상 정보 DB 정보 얻기
        ReferSkill.ReferSkillDB referskill1, referskill2;
        // Either refer row may come back null; FindTarget then adds nothing, and the null checks
        // below skip the effects.
        SkillTable.GetInstance().GetReferSkillData( m_nSkillID, out referskill1, out referskill2 );

        // 참조 스킬1 - 타겟팅중인 유아 또는 타겟 찾기
        int nTargetCount = 0;

	    m_TargetObj.Clear();
	    FindTarget( referskill1, m_TargetObj );
	    int nNewValue = 0;
        // Example: at level 3 with m_iReferValue1 = 5, each target gets referskill1.m_iValue + 10.
        nNewValue += ((nSkillLevel - 1) * m_skillDB.m_iReferValue1);        // 1레벨 당 참조 스킬 증가량
	    foreach(GameObject go in m_TargetObj)
	    {
	        if ( referskill1 != null )
            {
                // The false flag means DEF, ATK_SPD, WIDEN and STUN effects stack here instead of
                // replacing older copies.
                AddComponentSkill(go, referskill1.m_iDest, referskill1.m_iValue + nNewValue, fTime, this, m_skillDB.m_InvokeRating, false);
            }
	    }
        nTargetCount += m_TargetObj.Count;
        if ( referskill1 != null )
        {
            // Damage dests (MULTI_STRIKE3, MULTI_STRIKE5, DAMAGE) match no case in
            // AddComponentSkill, so their effect comes only from this call, which rolls no invoke
            // chance.
            ExceptSkill(m_TargetObj, referskill1.m_iDest, referskill1.m_iValue + nNewValue, fTime);
        }

        // 참조 스킬2
        m_TargetObj.Clear();
        FindTarget( referskill2, m_TargetObj );
            nNewValue = 0;
            nNewValue += ((nSkillLevel - 1) * m_skillDB.m_iReferValue2);      // 1레벨 당 참조 스킬 증가량
        foreach (GameObject go in m_TargetObj)
        {
            if (referskill2 != null)
                AddComponentSkill(go, referskill2.m_iDest, referskill2.m_iValue + nNewValue, fTime, this, m_skillDB.m_InvokeRating, false);
        }
        nTargetCount += m_TargetObj.Count;
        if ( referskill2 != null )
        {
            ExceptSkill(m_TargetObj, referskill2.m_iDest, referskill2.m_iValue + nNewValue, fTime);
        }

	    // 스킬 발동 이펙트 생성..
        CreateSFX();

        // 스킬 공용 쿨타임 카운터 시작!!
        InvokeRepeating("CoolTime", 0.1f, 0.1f);
        }

        // The coroutine ends one frame later; all effects were already started synchronously.
        yield return (null);
    }

    /// <summary>
    /// Plays the skill sound at the master's position; gear masters also get an effect object
    /// created on them.
    /// </summary>
    protected virtual void CreateSFX()
    {
		// sfx 사운드
		SoundMng.GetInstance().PlaySound( "hero_skill", m_MasterGO.transform.position );

        // 스킬 SFX
        if (m_MasterGO.GetComponent<IMover>())
        {
            HeroMng.HeroTable heroTable = m_MasterGO.GetComponent<IMover>().GetHeroTable();
        }
        // 기어 SFX
        else if(m_MasterGO.GetComponent<IGear>())
        {
            ObjectMng.GetInstance().CreateSfx(80039, m_MasterGO.gameObject, false, true);
        }
    }

    /// <summary>
    /// An override that replaces this must show m_timeText itself if it wants the timer visible.
    /// </summary>
    protected virtual void HookUseSkill()
    {
        // 스킬 사용중 시간..
        m_timeText.gameObject.SetActive( true );
    }

    /// <summary>
    /// True when the master carries any SkillSilence component.
    /// </summary>
    protected bool IsApplySilence()
    {
        if( m_MasterGO.GetComponent<SkillSilence>() )
            return true;

        return false;
    }

    /// <summary>
    /// Appends to targetObj without clearing it; a null refer adds nothing.
    /// </summary>
    private void FindTarget( ReferSkill.ReferSkillDB refer, List<GameObject> targetObj )
    {
        if ( refer == null )
            return;

        // 대상 얻기
        switch ( refer.m_iTarget )
        {
            // Only a mover master has a current target; a gear master adds nothing here.
            case REFERSKILL.TARGET.TARGET_E: // 타겟 적
                if( m_MasterGO.GetComponent<IMover>() )
			    {
				    targetObj.Add( m_MasterGO.GetComponent<IMover>().GetTargetObject() );
			    }
                break;

            case REFERSKILL.TARGET.SELF: //자신..
                targetObj.Add( m_MasterGO.gameObject );
                break;

			// 요정..
            case REFERSKILL.TARGET.FAIRY_H: GetHeros( HeroMng.HERO_TYPE.Fairy, targetObj );
                break;
            case REFERSKILL.TARGET.FAIRY_E:
                GetEnemyHeros(HeroMng.HERO_TYPE.Fairy, targetObj);
                break;

			// 골렘..
            case REFERSKILL.TARGET.GOLEM_H:
                GetHeros(HeroMng.HERO_TYPE.Golem, targetObj);
                break;
            case REFERSKILL.TARGET.GOLEM_E:
                GetEnemyHeros(HeroMng.HERO_TYPE.Golem, targetObj);
                break;

			// 반신..
            case REFERSKILL.TARGET.DEMIGOD_H:
                GetHeros(HeroMng.HERO_TYPE.Demigod, targetObj);
                break;
            case REFERSKILL.TARGET.DEMIGOD_E:
                GetEnemyHeros(HeroMng.HERO_TYPE.Demigod, targetObj);
                break;

			// 인간..
            case REFERSKILL.TARGET.HUMAN_H:
                GetHeros(HeroMng.HERO_TYPE.Human, targetObj);
                break;
            case REFERSKILL.TARGET.HUMAN_E:
                GetEnemyHeros(HeroMng.HERO_TYPE.Human, targetObj);
                break;

			// 용인..
            case REFERSKILL.TARGET.DRAGON_H:
                GetHeros(HeroMng.HERO_TYPE.Dragon, targetObj);
                break;
            case REFERSKILL.TARGET.DRAGON_E:
                GetEnemyHeros(HeroMng.HERO_TYPE.Dragon, targetObj);
                break;

            // The friendly check goes through IMover: a non-friendly mover targets every deck
            // hero, and a friendly one targets its floor's summoned hero.
            case REFERSKILL.TARGET.ALL_HEROS:
                if ( m_MasterGO.GetComponent<IMover>().IsFriendly() == false )
                {
                    // 기어 스킬이고 타겟이 적이었다면 Deck를 이용..
                    List<GameObject> playerHeros = Deck.GetInstance().GetHeroList();
                    foreach ( GameObject go in playerHeros )
                    {
                        targetObj.Add( go );
                    }
                }
                else
                {
                    // 기어가 캐릭터..
                    targetObj.Add( m_MasterGO.GetComponent<IMover>().GetFloor().GetSummonHero() );
                }
                break;

            // 현재 있는 층의 적을 찾는다..
            case REFERSKILL.TARGET.FLOOR_E:
	            // A friendly mover gets every enemy on its floor, a non-friendly mover gets the
	            // floor's summoned hero, and a gear master gets nothing.
	            if(  m_MasterGO.GetComponent<IMover>() )
	            {
                    if ( m_MasterGO.GetComponent<IMover>().IsFriendly() )
                    {
                        List<GameObject> enemy = m_MasterGO.GetComponent<IMover>().GetFloor().GetEnemyList();
                        foreach ( GameObject go in enemy )
                        {
                            targetObj.Add( go );
                        }
                    }
                    else
                    {
                        // 기어가 캐릭터..
                        targetObj.Add( m_MasterGO.GetComponent<IMover>().GetFloor().GetSummonHero() );
                    }
	            }

                break;
        }
    }


    /// <summary>
    /// Gear masters and friendly movers collect the floor enemies that are CHero of the given type;
    /// a non-friendly mover adds the summoned hero without any type check.
    /// </summary>
    private void GetEnemyHeros(HeroMng.HERO_TYPE type, List<GameObject> go)
    {
        if ( m_MasterGO.GetComponent<IGear>() )
        {
            List<GameObject> floorheros = m_MasterGO.GetComponent<IGear>().GetFloor().GetEnemyList();
            foreach (GameObject floorgo in floorheros)
            {
                // Both paths skip non-hero enemies.
                if ( floorgo.GetComponent<CHero>() )
                {
                    if (type == floorgo.GetComponent<CHero>().GetHeroTable().m_HeroXML.Hero_Type)
                    {
                        go.Add(floorgo);
                    }
                }
            }
        }
        else
        {
            if ( m_MasterGO.GetComponent<IMover>().IsFriendly() )
            {
                List<GameObject> floorheros = m_MasterGO.GetComponent<IMover>().GetFloor().GetEnemyList();
                foreach (GameObject floorgo in floorheros)
                {
                    if (floorgo.GetComponent<CHero>() && type == floorgo.GetComponent<CHero>().GetHeroTable().m_HeroXML.Hero_Type)
                    {
                        go.Add(floorgo);
                    }
                }
            }
            else
            {
                // 기어가 캐릭터..
                go.Add( m_MasterGO.GetComponent<IMover>().GetFloor().GetSummonHero() );
            }
        }
    }

    /// <summary>
    /// A gear master adds its floor's summoned hero only if one exists and matches the type;
    /// otherwise every deck hero of that type is added.
    /// </summary>
    private void GetHeros(HeroMng.HERO_TYPE type, List<GameObject> go)
    {
        if ( m_MasterGO.GetComponent<IGear>() )
        {
            GameObject heroGo = m_MasterGO.GetComponent<IGear>().GetFloor().GetSummonHero();
            if ( heroGo )
            {
                if (type == heroGo.GetComponent<CHero>().GetHeroTable().m_HeroXML.Hero_Type)
                {
                    go.Add(heroGo);
                }
            }
        }
        else
        {
            List<GameObject> playerHeros = Deck.GetInstance().GetHeroList();
            foreach (GameObject go2 in playerHeros)
            {
                if (type == go2.GetComponent<CHero>().GetHeroTable().m_HeroXML.Hero_Type)
                {
                    go.Add(go2);
                }
            }
        }
    }


    /// <summary>
    /// Example: a physical attack power of 200 with nValue 50 gives a rate of 0.5 and an addition
    /// of 100, so 300; spell power is used for other damage types.
    /// </summary>
    private int GetExceptSkillAttackPower( int nValue )
    {
        // 스킬 1001 : 연속공격 3타 계산 방식.. (공식 참조)
        int nPower = 0;
        if ( m_MasterGO.GetComponent<IMover>().GetDmgType() == HeroMng.HERO_DMG_TYPE.Physical)
        {
            nPower = (int)m_MasterGO.GetComponent<IMover>().GetAttackPower();
        }
        else
        {
            nPower = (int)m_MasterGO.GetComponent<IMover>().GetSpellPower();
        }

        float fRate = nValue * 0.01f;
        float fAddPower = nPower * fRate;
        nPower = nPower + (int)fAddPower;

        return nPower;
    }


    /// <summary>
    /// Deals nCount hits with 0.2 s after each one; a hit is skipped when the target has no IMover,
    /// but the wait still happens.
    /// </summary>
    IEnumerator MultiTargetDamage(GameObject go, int nCount, int nAttackPower )
    {
        for (int i = 0; i < nCount; ++i )
        {
			if( go.GetComponent<IMover>() )
			{
				// 한 타당 0.2s의 딜레이.
	            StartCoroutine( go.GetComponent<IMover>().AddDamage( nAttackPower, m_MasterGO.gameObject, false, false, true ) );
			}
            yield return new WaitForSeconds(0.2f);            
        }
    }

    /// <summary>
    /// The three damage dests differ only in hit count (3, 5 or 1); the power is computed once and
    /// shared by all targets, and null targets are skipped.
    /// </summary>
    private void ExceptSkill( List<GameObject> TargetObj, REFERSKILL.DEST dest, int nValue, float fTime )
    {
        if (dest == REFERSKILL.DEST.MULTI_STRIKE3)
        {
            // 스킬 1001 : 연속공격 3타 계산 방식.. (공식 참조)
            int nPower = GetExceptSkillAttackPower( nValue );

            // 타겟 찾기!!   멀티 타겟일 것으로 만듬..
            foreach (GameObject go in TargetObj)
            {
                if (go == null)
                    continue;
                StartCoroutine(MultiTargetDamage(go, 3, nPower));
            }
        }
        else if (dest == REFERSKILL.DEST.MULTI_STRIKE5)
        {
            // 스킬 1002 : 연속공격 5타 계산 방식.. (공식 참조)
            int nPower = GetExceptSkillAttackPower( nValue );

            // 타겟 찾기!!   멀티 타겟일 것으로 만듬..
            foreach (GameObject go in TargetObj)
            {
                if (go == null)
                    continue;
                StartCoroutine(MultiTargetDamage(go, 5, nPower));
            }
        }
		else if (dest == REFERSKILL.DEST.DAMAGE)
        {
            int nPower = GetExceptSkillAttackPower( nValue );

            // 타겟 찾기!!   멀티 타겟일 것으로 만듬..
            foreach (GameObject go in TargetObj)
            {
                if (go == null)
                    continue;
                StartCoroutine(MultiTargetDamage(go, 1, nPower));
            }
        }
    }

    //===============================================
    // 함수 (static public)
    //===============================================
    static public void AddComponentSkill(GameObject go, REFERSKILL.DEST dest, int nValue, float fTime, ISkillButton skillbutton, int invokeRating, bool isGearSkill )
    {
        // Null targets, dead targets and failed invoke-chance rolls all leave the target
        // untouched.
        if (go == null)
            return;

        if (go.GetComponent<IMover>().IsDeath() == true)
            return;

        // Invoke Rating..
        if (Util.GetInstance().DoHaveChance(invokeRating) == false)
            return;

        // Each case adds a new component and calls Apply, which takes a fresh handle; cases
        // without a removal loop stack a new copy on every cast.
        switch (dest)
        {
            case REFERSKILL.DEST.HIT:            SkillBase script = (SkillBase)go.AddComponent("SkillHit");
                                                 script.Apply(nValue, fTime, skillbutton); break;
            case REFERSKILL.DEST.STATUS_CHANGE:  script = (SkillBase)go.AddComponent("SkillStatusChange");
                                                 script.Apply(nValue, fTime, skillbutton); break;
            case REFERSKILL.DEST.TRANS:          script = (SkillBase)go.AddComponent("SkillTransform");
                                                 script.Apply(nValue, fTime, skillbutton); break;
            case REFERSKILL.DEST.DEF_TYPE:       script = (SkillBase)go.AddComponent("SkillDefType");
                                                 script.Apply(nValue, fTime, skillbutton); break;
            case REFERSKILL.DEST.ATK_S:          script = (SkillBase)go.AddComponent("SkillAttackSpell");
                                                 script.Apply(nValue, fTime, skillbutton); break;
            case REFERSKILL.DEST.ATK:            script = (SkillBase)go.AddComponent("SkillAttackPower");
                                                 script.Apply(nValue, fTime, skillbutton); break;
            case REFERSKILL.DEST.DEF:
                // Only gear skills clear older SkillDefence components first; Destroy takes effect
                // later in the frame, and each removal uses its own handle, so the new entry is
                // not affected.
                if ( isGearSkill )
                {
                    SkillDefence[] defences = go.GetComponentsInChildren<SkillDefence>();
                    foreach ( SkillDefence defence in defences )
                        Destroy( defence );
                }
                script = (SkillBase)go.AddComponent("SkillDefence");
                script.Apply(nValue, fTime, skillbutton); break;
            case REFERSKILL.DEST.SPD:
                // Speed and silence always replace existing copies on the target and its children,
                // whether or not the skill is a gear skill.
                SkillSpeed[] speeds = go.GetComponentsInChildren<SkillSpeed>();
                foreach ( SkillSpeed speed in speeds )
                    Destroy( speed );
                script = (SkillBase)go.AddComponent("SkillSpeed");
                script.Apply(nValue, fTime, skillbutton); break;
            case REFERSKILL.DEST.DEF_S:          script = (SkillBase)go.AddComponent("SkillDefenceSpell");
                                                 script.Apply(nValue, fTime, skillbutton); break;
            case REFERSKILL.DEST.ATK_SPD:
                if ( isGearSkill )
                {
                    SkillAtkSpeed[] atkSpeeds = go.GetComponentsInChildren<SkillAtkSpeed>();
                    foreach ( SkillAtkSpeed atkSpeed in atkSpeeds )
                        Destroy( atkSpeed );
                }
                script = (SkillBase)go.AddComponent("SkillAtkSpeed");
                script.Apply(nValue, fTime, skillbutton); break;
            case REFERSKILL.DEST.HP:             script = (SkillBase)go.AddComponent("SkillHP");
                                                 script.Apply(nValue, fTime, skillbutton); break;
            case REFERSKILL.DEST.DEF_GEAR:       script = (SkillBase)go.AddComponent("SkillDefenceGear");
                                                 script.Apply(nValue, fTime, skillbutton); break;
            case REFERSKILL.DEST.DEF_HERO:       script = (SkillBase)go.AddComponent("SkillDefenceHero");
                                                 script.Apply(nValue, fTime, skillbutton); break;
            case REFERSKILL.DEST.ATK_HP:         script = (SkillBase)go.AddComponent("SkillAtkHp");
                                                 script.Apply(nValue, fTime, skillbutton); break;

            case REFERSKILL.DEST.SHILED:         script = (SkillBase)go.AddComponent("SkillShiled");
                                                 script.Apply(nValue, fTime, skillbutton); break;
            case REFERSKILL.DEST.RETURN:         script = (SkillBase)go.AddComponent("SkillReturn");
                                                 script.Apply(nValue, fTime, skillbutton); break;
            case REFERSKILL.DEST.CRIT:           script = (SkillBase)go.AddComponent("SkillCritical");
                                                 script.Apply(nValue, fTime, skillbutton); break;
            case REFERSKILL.DEST.SILENCE:
                SkillSilence[] silences = go.GetComponentsInChildren<SkillSilence>();
                foreach ( SkillSilence silence in silences )
                    Destroy( silence );
                script = (SkillBase)go.AddComponent("SkillSilence");
                script.Apply(nValue, fTime, skillbutton); break;
            case REFERSKILL.DEST.WIDEN:
                if ( isGearSkill )
                {
                    SkillWiden[] widens = go.GetComponentsInChildren<SkillWiden>();
                    foreach ( SkillWiden widen in widens )
                        Destroy( widen );
                }
                script = (SkillBase)go.AddComponent("SkillWiden");
                script.Apply(nValue, fTime, skillbutton); break;
            case REFERSKILL.DEST.STUN:
                if ( isGearSkill )
                {
                    SkillStun[] stuns = go.GetComponentsInChildren<SkillStun>();
                    foreach ( SkillStun stun in stuns )
                        Destroy( stun );
                }
                script = (SkillBase)go.AddComponent("SkillStun");
                script.Apply(nValue, fTime, skillbutton); break;
            // FEAR falls through and applies the SkillIceWall component.
            case REFERSKILL.DEST.FEAR:
            case REFERSKILL.DEST.ICEWALL:        script = (SkillBase)go.AddComponent("SkillIceWall");
                                                 script.Apply(nValue, fTime, skillbutton); break;
            case REFERSKILL.DEST.DODGE:          script = (SkillBase)go.AddComponent("SkillDodge");
                                                 script.Apply(nValue, fTime, skillbutton); break;
        }
    }

    public bool IsCoolTimeRunning()
    {
        // True while the CoolTime invoke is scheduled on this button.
        return IsInvoking("CoolTime");
    }
}
