/*
 * Hero mover that sets its stats from a hero table and walks its floor, choosing targets through
 * triggers, ranged scans and counterattacks. Enemy heroes walk from floor to floor and recover HP
 * at each new floor. Friendly heroes turn back at the floor edges and get a skill button.
 * SetHeroTable fills the stats, SetFloor places the hero, and LateUpdate then drives visibility,
 * movement, floor changes and the level label each frame. Spawn repositions a hero through a short
 * teleport: it shrinks the hero, restores the scale saved by BackupScale, and resumes movement.
 * m_bTele blocks targeting and floor changes while the teleport runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CHero : IMover
{
    /// <summary>
    /// True from Spawn until ContinueMoveWait finishes; while set, triggers, ranged targeting and
    /// the enemy floor change are skipped.
    /// </summary>
    private bool		m_bTele = false;
    private HeroMng.HeroTable	
    m_HeroTable;

    /// <summary>
    /// Weak reference to the skill button created in Start; each use checks Target, because the
    /// button object may already be gone.
    /// </summary>
    private System.WeakReference	m_skillButton = null;
    
    private GameObject m_plusEffect;
    
    /// <summary>
    /// Last visibility applied by SetVisible, so renderers and attachments are toggled only when
    /// the state changes.
    /// </summary>
    bool bShow = true;


    /// <summary>
    /// Returns the plus effect to the pool and clears the field, so later visibility and position
    /// updates skip it.
    /// </summary>
    protected override void ReturnPool_Plus_Object()
    {
        if (m_plusEffect)
        {
            ObjectMng.PoolDespawn(m_plusEffect.transform);
            m_plusEffect = null;
        }
    }

    public override bool IsHero()
    {
        return true;
    }

    /// <summary>
    /// Base attack speed plus a mastery fraction of it; 1.0 with a bonus of 0.1 gives 1.1.
    /// </summary>
    protected override float GetAtkSpeed()
    {
        float result = m_HeroTable.fAtSpeed;
        MasteryMng.Ablilty a = MasteryMng.GetInstance().GetMasteryAblilty(m_bFriendly);
		result += m_HeroTable.fAtSpeed * a.h_AttakSpeed;
        return result;
    }

    public override int GetHandle()
    {
        return m_HeroTable.iHandle;
    }

    public override HeroMng.HeroTable GetHeroTable()
    {
        return m_HeroTable;
    }

    public override HeroMng.HERO_DMG_TYPE GetDmgType()
    {
        return m_HeroTable.m_HeroXML.Hero_DmgType;
    }

    /// <summary>
    /// Copies every stat from the table, replacing whatever Awake set; current HP starts full.
    /// </summary>
    public override void SetHeroTable(HeroMng.HeroTable table)
    {
        m_HeroTable = table;

        m_nMoverID = m_HeroTable.iMoverId;

        m_MaxHP = m_HeroTable.fMAXHP;
        m_HP = m_HeroTable.fMAXHP;
        m_Speed = m_HeroTable.fSpeed;
        m_SkillID = m_HeroTable.iSkillID;
        m_AttackPower = m_HeroTable.fAP;
        m_Defence = m_HeroTable.fDF;
        m_nLevel = m_HeroTable.iLV;
        m_fCriticalRate = m_HeroTable.fCriticalrating;
        m_fSpellPower = m_HeroTable.fSpellPower;
        m_fSpellDefense= m_HeroTable.fSpellDefense;
        m_fHitRate = m_HeroTable.fHitRate;
        m_fDodgeRate= m_HeroTable.fDodgeRate;
        m_fHpRecovery= m_HeroTable.fHpRecovery;

        // Enemy heroes get extra HP from the buff for the current total floor count, weighted by
        // grade: an SR with hpRate 2 gets 0.8 × 2 = 1.6, so 1000 max HP becomes 1600. A grade not
        // listed keeps rate 1.
        if(m_bFriendly == false)
        {
            HeroMng.OdinBuff buf = HeroMng.GetInstance().GetOdinBuff(Floor.GetTotalFloor(false));

            if(buf != null)
            {
                float rate = 1f;
                switch(table.m_HeroXML.Hero_Grade)
                {
                    case HeroMng.HERO_GRADE.HUR:
                        rate = 1.2f * buf.hpRate;
                        break;
                    case HeroMng.HERO_GRADE.UR:
                        rate = 1.0f * buf.hpRate;
                        break;
                    case HeroMng.HERO_GRADE.HSR:
                        rate = 0.9f * buf.hpRate;
                        break;
                    case HeroMng.HERO_GRADE.SR:
                        rate = 0.8f * buf.hpRate;
                        break;
                    case HeroMng.HERO_GRADE.R:
                        rate = 0.7f * buf.hpRate;
                        break;
                    case HeroMng.HERO_GRADE.N:
                        rate = 0.6f * buf.hpRate;
                        break;
                }

                // Max and current HP are scaled together, so the hero still starts at full health.
                m_MaxHP *= rate;
                m_HP *= rate;
            }
        }

        if(m_LV)
        {
            string pSrc = string.Format("Lv{0}", table.iLV);
            
            tk2dTextMesh txtMesh = m_LV.GetComponent<tk2dTextMesh>();
            txtMesh.text = pSrc;
            
            // In ATTACK mode, friendly heroes get gradient 6 and enemy heroes get 4; every other
            // mode uses 4.
            if(GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK)
            {
                if(m_bFriendly)
                    txtMesh.textureGradient = 6;
                else
                    txtMesh.textureGradient = 4;
            }
            else
                txtMesh.textureGradient = 4;
                
            // tk2dTextMesh only rebuilds its mesh on Commit, so the text and gradient changes show
            // only after this call.
            txtMesh.Commit();
        }
    }

    //공격 애니메이션의 어택 프레임
    public void onANIAttack()
    {
        onAttack();
    }


    protected override void Awake()
    {
        base.Awake();

        m_type = OType.MoverType.HERO;

		// Placeholder values until SetHeroTable overwrites them.
		m_MaxHP = m_HP;
        m_fX = 0f;
		m_nLevel = 1;		

        // m_vSmallScale is static, so every hero writes and shares the same near-zero scale used
        // to shrink during the teleport.
        m_vSmallScale.x = 0.001f;
        m_vSmallScale.y = 0.001f;
        m_vSmallScale.z = 0.001f;
    }

    public int GetSkillLevel()
    {
        return m_HeroTable.m_HeroXML.iSklv;
    }

    //새로운 플레이어가 왔을 때 ICon의 Update를 실행하기 위해 딜레이 없이 스킬을 바로 체워준다
    //Duration과 CostTime을 건너 뜀
    public void SkillForceReady()
    {
        // Friendly heroes get a button in Start; enemy heroes and heroes without a skill entry
        // never do.
        if(m_skillButton == null)
            return;

        GameObject go = m_skillButton.Target as GameObject;
        if(go)
        {
            go.GetComponent<HeroSkillButton>().ForceReady();
        }
    }

    Vector3 m_vScale;
    /// <summary>
    /// Saves the scale that Teleport restores after the shrink, so it should be called while the
    /// hero has its normal size.
    /// </summary>
    public void BackupScale()
    {
        m_vScale = myTransform.localScale;
    }


    protected override void Start()
    {
        base.Start();

        // Only friendly heroes whose skill ID has a table entry get a button; it is held weakly so
        // the hero does not own its lifetime.
        if(IsFriendly())
        {
            SkillTable.SkillDB skillTable = SkillTable.GetInstance().GetData(m_SkillID);
            if(skillTable != null)
            {
                GameObject go = ObjectMng.GetInstance().CreateHeroSkillButton();
                go.GetComponent<HeroSkillButton>().InitSkill(this.gameObject, m_SkillID);
                go.GetComponent<HeroSkillButton>().Enable(true);
                m_skillButton = new System.WeakReference(go);
            }
        }
        
        // The texture name is the current texture name plus the grade name, for example "hero01"
        // with SR gives "hero01SR". A non-empty strTexture replaces it, and the texture is loaded
        // from Resources under Movers/Texture.
        if(m_HeroTable != null && m_HeroTable.m_HeroXML.Hero_Grade != HeroMng.HERO_GRADE.NONE)
        {
            string strTemp = model.renderer.material.mainTexture.name + m_HeroTable.m_HeroXML.Hero_Grade.ToString();
            
            if(string.Compare(m_HeroTable.m_HeroXML.strTexture, string.Empty) != 0)
                strTemp = m_HeroTable.m_HeroXML.strTexture;
            
            model.renderer.material.mainTexture = Resources.Load("Movers/Texture/" + strTemp) as Texture;
        }

        // Set after base.Start and before SetFloor, which reads m_fZ when it builds the position.
        m_fZ = -1f;

    }



    /// <summary>
    /// Applies damage through the base coroutine and may make this hero fight back; a turned-off
    /// hero ignores the hit entirely.
    /// </summary>
    public override IEnumerator AddDamage(float fAttackPower, GameObject goAttacker, bool bCritical, bool bWithoutDefence, bool bExceptSkillDamage)
    {
        if(IsTurnOff())
            yield break;

        // The base damage runs as its own coroutine, so this method goes on without waiting for it
        // to finish.
        StartCoroutine(base.AddDamage(fAttackPower, goAttacker, bCritical, bWithoutDefence, bExceptSkillDamage));

        // An enemy hero taking a hit raises an alert on the deck.
        if(!IsFriendly())
            Deck.GetInstance().StartAlert(this.gameObject);

        // Only a hero that is not already attacking reacts, and only to monsters and heroes. When
        // bExceptSkillDamage is true it does not switch to attacking, but it still targets and
        // faces the attacker.
        if(IsAttack() == false)
        {
            if(goAttacker.GetComponent<CMonster>() || goAttacker.GetComponent<CHero>())
            {
                if(!bExceptSkillDamage)
                {
                    // Melee heroes fight back only when their collider overlaps the attacker's;
                    // ranged heroes fight back at any distance.
                    if(m_HeroTable.m_HeroXML.AtkType != HeroMng.HERO_ATK_TYPE.ranged)
                    {
                        if(GetComponent<BoxCollider>().bounds.Intersects(goAttacker.GetComponent<BoxCollider>().bounds))
                        {
                            SetAction(Action.ActionType.ACTION_ATTACK);
                        }
                    }
                    else
                    {
                        SetAction(Action.ActionType.ACTION_ATTACK);
                    }
                }

                SetTargetObj(goAttacker.gameObject);
                TargetDirection(goAttacker.gameObject);
            }
        }
        
        yield return null;
    }

    /// <summary>
    /// Shows or hides the hero with its HP bar, skill button, plus effect and level label.
    /// </summary>
    void SetVisible(bool bVisible)
    {
        // The HP bar sprites are set on every call, before the early return, so they follow the
        // requested state even when nothing else changes.
        if(m_HpBar != null)
        {
            UISprite[]  us = m_HpBar.gameObject.GetComponentsInChildren<UISprite>();
            for(int i = 0; i < us.Length; ++i)
                us[i].enabled = bVisible;
        }

        // Avoids walking every renderer each frame while the state is unchanged.
        if(bShow == bVisible)
            return;
        
        SkinnedMeshRenderer[] smr = this.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        for(int i  = 0; i < smr.Length; ++i)
            smr[i].enabled = bVisible;
        
        Renderer[] rr = this.gameObject.GetComponentsInChildren<Renderer>();
        for(int i = 0; i < rr.Length; ++i)
            rr[i].enabled = bVisible;
        
        if(m_skillButton != null)
        {
            GameObject go = m_skillButton.Target as GameObject;
            if(go)
                go.GetComponent<HeroSkillButton>().Enable(bVisible);
        }
        
        if(m_plusEffect)
        {
            m_plusEffect.SetActive(bVisible);
        }
        
        if(m_LV != null)
        {
            m_LV.SetActive(bVisible);
        }
        
        bShow = bVisible;
    }
    
    /// <summary>
    /// Per-frame driver: culls distant heroes, then handles the plus effect, hold position, ranged
    /// targeting, movement with edge or floor handling, and the level label, in that order.
    /// </summary>
    void LateUpdate()
    {
        if(m_currentFloor == null)
            return;
            
        //먼 곳에 있는 히어로를 visible설정을 false로 해준다
        if(GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK)
        {
            float distance = Vector3.Distance(SceneMng.m_ScrollCamera.transform.position, myTransform.position);
            if(distance > 2.5f)
            {
                SetVisible(false);
                return;
            }
        }
        else if(m_bFriendly)
        {
            float distance = Vector3.Distance(SceneMng.m_ScrollCamera.transform.position, myTransform.position);
            if(distance > 2.5f)
            {
                SetVisible(false);
                return;
            }
        }

        SetVisible(true);
        
        // Keeps the plus effect just above the hero; enemy heroes in ATTACK mode have no
        // horizontal shift, the rest are moved 0.07 to the left.
        if(m_plusEffect != null && m_plusEffect.activeSelf == true)
        {
            Vector3     pos = myTransform.position;

            if(!IsFriendly() && GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK)
            {
                pos.y += 0.02f;
                pos.z += 0.01f;
            }
            else
            {
                pos.x -= 0.07f;
                pos.y += 0.02f;
                pos.z += 0.01f;
            }

            m_plusEffect.transform.position = pos;
        }
        
        ProcessShake();

        // Once the floor has enemies, the hero holds position; in ATTACK mode this applies only to
        // friendly heroes.
        if(!m_bHoldPosition)
        {
            if(GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK)
            {
                if(m_bFriendly && m_currentFloor.GetComponent<Floor>().IsInEnemy())
                    SetHoldPosition(true);
            }
            else
            {
                if(m_currentFloor.GetComponent<Floor>().IsInEnemy())
                    SetHoldPosition(true);
            }
        }
        
        ProcessRanged();
        
        // The edge and floor checks below run only when ProcessMove returns true.
        if(ProcessMove())
        {
            if(m_bFriendly)
            {                
                // A friendly hero that is not attacking turns around at a floor edge, so it
                // patrols back and forth inside its floor.
                if(IsAttack() == false)
                {
                    if(m_currentFloor.GetComponent<Floor>().IsOverFloorRight(myTransform.position.x, boxCollider.bounds.size.x))
                    {
                        SetAction(Action.ActionType.ACTION_MOVE_LEFT);
                        TurnLeft();
                    }

                    else if(m_currentFloor.GetComponent<Floor>().IsOverFloorLeft(myTransform.position.x, boxCollider.bounds.size.x))
                    {
                        SetAction(Action.ActionType.ACTION_MOVE_RIGHT);
                        TurnRight();
                    }
                }        
            }
            else
            {
                // An enemy hero that leaves its floor moves to the next one; if there is none, it
                // is destroyed and the rest of LateUpdate is skipped.
                if(m_bTele == false)
                {
                    if(m_currentFloor.GetComponent<Floor>().IsInFloor(myTransform.position.x, boxCollider.bounds.size.x, true) == false)
                    {
                        //NextFloor로 변경해야함
                        m_currentFloor = Floor.GetNextFloor(m_currentFloor, true);

                        if(m_currentFloor == null)
                        {
                            Destroy(this.gameObject);
                            return;
                        }
                        
                        // Each floor change heals the hero by its recovery value, cut to an int.
                        AddHP((int)GetHpRecovery());
                        SyncFloorDirection(m_currentFloor);
                    }
                }
            }
        }

        // The level label follows the hero with z lowered by 0.05.
        if(m_LV)
        {
            Vector3 pos = myTransform.position;
            pos.z -= 0.05f;
            m_LV.transform.position = pos;
        }
    }

    /// <summary>
    /// Base HP recovery plus a mastery fraction of it; 10 with 0.5 gives 15.
    /// </summary>
    float GetHpRecovery()
    {
        float result = m_HeroTable.fHpRecovery;
        MasteryMng.Ablilty a = MasteryMng.GetInstance().GetMasteryAblilty (m_bFriendly);
		result += m_HeroTable.fHpRecovery * a.h_HpRecovery;
        return result;
    }

    /// <summary>
    /// Moves the hero 3 units along x through a shrink and grow effect that takes about 1.5 seconds
    /// before it walks again.
    /// </summary>
    public override void Spawn()
    {
        // Ends the engagement on both sides: a living target has its own target cleared before
        // this hero drops it.
        if(m_TargetObj)
        {
            if(m_TargetObj.GetComponent<IMover>().IsDeath() == false)
                m_TargetObj.GetComponent<IMover>().RemoveTargetObj();

            RemoveTargetObj();
        }

        if(gameObject.activeSelf == false)
        {
            gameObject.SetActive(true);
        }
        
        // Moves 3 units forward on a floor whose direction is left and 3 units back otherwise;
        // Floor.Calc then adjusts that x using the collider width.
        Vector3 pos = myTransform.position;
        if(m_currentFloor.IsDirectionLeft())
        {
            pos.x += 3f;
        }
        else
        {
            pos.x -= 3f;
        }
        
        Vector3 spawnpos = myTransform.position;
        spawnpos.y += GetComponent<BoxCollider>().bounds.size.y * 0.5f;
        ObjectMng.GetInstance().CreateSfx(80016, spawnpos);
        
        // Stops movement and leaves the floor enemy list, so nothing targets the hero during the
        // teleport; m_bTele then blocks this hero's own targeting.
        SetAction(Action.ActionType.ACTION_MOVE_STOP);
        GetFloor().RemoveFloorEnemyList(this.gameObject);
        m_bTele = true;

        float 	x = m_currentFloor.GetComponent<Floor>().Calc(pos.x, GetBoxCollider().size.x);

        Vector3 posTemp = myTransform.position;
        m_fX = posTemp.x = x;
        myTransform.position = posTemp;

        // The hero shrinks to near-zero scale for the first half second, then Teleport restores
        // the scale saved by BackupScale.
        myTransform.localScale = m_vSmallScale;
        StartCoroutine(Teleport(0.5f));
    }

    static Vector3 m_vSmallScale;
    /// <summary>
    /// After the delay, restores the saved scale and plays the arrival effect centred on the
    /// collider, then waits one more second in ContinueMoveWait.
    /// </summary>
    protected IEnumerator Teleport(float fShowTime)
    {
        yield return new WaitForSeconds(fShowTime);
        
        myTransform.localScale = m_vScale;

        Vector3 vTelePos = myTransform.position;
        vTelePos.y += GetComponent<BoxCollider>().bounds.size.y * 0.5f;
        ObjectMng.GetInstance().CreateSfx(80016, vTelePos);
        
        StartCoroutine(ContinueMoveWait(1f));
    }

    /// <summary>
    /// Faces the floor direction at once, waits, then resumes moving and clears m_bTele. If
    /// CBaseTree.bLive is false after the wait, it stops early and m_bTele stays set.
    /// </summary>
    protected IEnumerator ContinueMoveWait(float fShowTime)
    {
        if(m_currentFloor.IsDirectionLeft() == false)
            TurnRight();
        else
            TurnLeft();

        yield return new WaitForSeconds(fShowTime);
        
        if(CBaseTree.bLive == false)
            yield break;

        ContinueMove();
        m_bTele = false;
    }

    /// <summary>
    /// Places the hero on the floor. Enemy heroes start at the floor's start position and friendly
    /// heroes at its position, lifted by half the collider height.
    /// </summary>
    public override void SetFloor(Floor floor)
    {
        base.SetFloor(floor);
        
        m_currentFloor = floor;

        Vector3 vFloorPos;

        if(m_bFriendly == false)
            vFloorPos = m_currentFloor.GetStartPos();
        else
            vFloorPos = m_currentFloor.GetPos();

        float	fHalfX = boxCollider.bounds.size.x * 0.5f;
        float	fHalfY = boxCollider.bounds.size.y * 0.5f;

        //적 영웅소환에 대한 오류를 보정해준다.... -.-;;; 캐릭터가 옆으로 소환되는 오류가 있었음..
        float	x = (vFloorPos.x) * 1.2f;
        float 	y = vFloorPos.y + fHalfY;

        // Enemy heroes move half a width further along the floor direction; with floor x 2, x
        // becomes 2.4, and a half width of 0.1 on a left floor gives 2.5.
        if(m_bFriendly == false)
        {
            if(m_currentFloor.IsDirectionLeft())
            {
                x += fHalfX;
            }
            else
            {
                x -= fHalfX;
            }
        }

        Vector3 vPos = new Vector3(x, y, m_fZ);
        myTransform.position = vPos;
        m_fX = x;

        // A friendly hero first turns against the floor direction. The SyncFloorDirection call
        // below then turns every living hero to match the floor and starts moving it.
        if(m_bFriendly)
        {
            if(floor.IsDirectionLeft())
            {
                TurnRight();
            }
            else
            {
                TurnLeft();
            }
        }

        SyncFloorDirection(m_currentFloor);        
    }

    /// <summary>
    /// A friendly hero picks its direction from the sign of localScale.x: positive turns and moves
    /// left, otherwise right. An enemy hero follows the floor direction.
    /// </summary>
    public override void ContinueMove()
    {
        if(m_bFriendly)
        {
            if(myTransform.localScale.x > 0f)
            {
                TurnLeft();
                SetAction(Action.ActionType.ACTION_MOVE_LEFT);
            }
            else
            {
                TurnRight();
                SetAction(Action.ActionType.ACTION_MOVE_RIGHT);
            }
        }
        else
        {
            SyncFloorDirection(m_currentFloor);
        }
    }
    
    /// <summary>
    /// A dead hero keeps its facing and action; otherwise it turns and walks in the floor's
    /// direction.
    /// </summary>
    protected override void SyncFloorDirection(Floor floor)
    {
        if(IsDeath())
            return;
        
        if(floor.IsDirectionLeft())
        {
            TurnLeft();
            SetAction(Action.ActionType.ACTION_MOVE_LEFT);
        }
        else
        {
            TurnRight();
            SetAction(Action.ActionType.ACTION_MOVE_RIGHT);
        }
    }

    /// <summary>
    /// Lets a ranged hero pick a target at a distance without waiting for a trigger; it does
    /// nothing if a target is set or the hero is busy, dead, teleporting or CBaseTree.bLive is
    /// false.
    /// </summary>
    void ProcessRanged()
    {
        if(m_HeroTable.m_HeroXML.AtkType != HeroMng.HERO_ATK_TYPE.ranged)
            return;
                
        if(m_TargetObj != null)
            return;
        
        if(IsAttack() || IsDeath() || CBaseTree.bLive == false || m_bTele)
            return;

        OType.MoverType myType;
        if(m_bFriendly)
            myType = OType.MoverType.HERO;
        else
            myType = OType.MoverType.MONSTER;
        
        // A friendly hero picks the nearest enemy on the same floor that is alive, not attacking
        // and ahead of it. On a left-direction floor only enemies at or right of the hero count,
        // on other floors only those at or left.
        if(m_bFriendly)
        {
            float			distance = 999999f;
            GameObject      goMonster = null;
            
            List<GameObject> listEnemy = m_currentFloor.GetComponent<Floor>().GetEnemyList();
            foreach(GameObject monster in listEnemy)
            {
                if(monster == null)
                    continue;

                if(monster.GetComponent<IMover>().IsDeath())
                    continue;
                    
                if(monster.GetComponent<IMover>().IsAttack() == true)
                    continue;

                if(monster.GetComponent<IMover>().GetFloor() != GetFloor())
                    continue;

                if(m_currentFloor.IsDirectionLeft())
                {
                    if(this.transform.position.x > monster.transform.position.x)
                        continue;
                }
                else
                {
                    if(this.transform.position.x < monster.transform.position.x)
                        continue;
                }

                float	distTemp = Vector3.Distance(this.transform.position, monster.transform.position);
                
                distTemp = Mathf.Abs(distTemp);
                
                if(distTemp < distance)
                {
                    distance = distTemp;
                    goMonster = monster;
                }
            }
            
            // A target is taken only if its tag is an attack type for this side.
            if(goMonster && IMover.IsAttackType(goMonster.tag, myType))
            {
                SetAction(Action.ActionType.ACTION_ATTACK);
                
                SetTargetObj(goMonster.gameObject);
                TargetDirection(goMonster.gameObject);
            }
        }
        else
        {
            // An enemy ranged hero inside the floor bounds targets the floor's summoned hero, if
            // that hero is alive and has an attackable tag.
            if(m_currentFloor.GetComponent<Floor>().IsInFloor(myTransform.position.x, boxCollider.bounds.size.x) == true)
            {
                GameObject goHero = m_currentFloor.GetComponent<Floor>().GetSummonHero();
                
                if(goHero != null && !goHero.GetComponent<IMover>().IsDeath() && IMover.IsAttackType(goHero.tag, myType))
                {
                   SetAction(Action.ActionType.ACTION_ATTACK);
                    
                    SetTargetObj(goHero.gameObject);

                    
                    TargetDirection(goHero.gameObject);
                }
            }
        }
    }
    
    /// <summary>
    /// While touching an attackable mover of the other side, keeps choosing it as the target each
    /// physics step.
    /// </summary>
    void OnTriggerStay(Collider collider)
    {
        // Triggers only count in ATTACK mode or while UIMng.RunningPack() is true.
        if(GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK && !UIMng.RunningPack())
            return;

        if(collider.tag.CompareTo("Untagged") == 0)
            return;
                
        if(IsDeath() || IsAttack() || m_bTele)
            return;
        
        OType.MoverType myType;
        if(m_bFriendly)
            myType = OType.MoverType.HERO;
        else
            myType = OType.MoverType.MONSTER;
        
        if(IMover.IsAttackType(collider.tag, myType))
        {
            if(!IMover.IsAttackable(collider.gameObject))
                return;

            // A collider on another floor ends the engagement, and the hero walks on.
            if(GetFloor() != collider.gameObject.GetComponent<IMover>().GetFloor())
            {
                RemoveTargetObj();
                ContinueMove();
                return;
            }
            
            // Monsters must also pass FindHoldTarget before this hero attacks them.
            if(collider.gameObject.GetComponent<CMonster>() && !FindHoldTarget(collider.gameObject))
                return;
            
            SetAction(Action.ActionType.ACTION_ATTACK);
            SetTargetObj(collider.gameObject);
            
            TargetDirection(collider.gameObject);
        }
    }
    
    /// <summary>
    /// Starts an attack on first contact. Unlike OnTriggerStay it also checks CBaseTree.bLive and
    /// ignores the collider that is already the target.
    /// </summary>
    void OnTriggerEnter(Collider collider)
    {
        if(GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK && !UIMng.RunningPack())
            return;
            
        if(collider.tag.CompareTo("Untagged") == 0)
            return;
        
        if(IsAttack() || IsDeath() || CBaseTree.bLive == false || m_bTele)
            return;
        
        OType.MoverType myType;
        if(m_bFriendly)
            myType = OType.MoverType.HERO;
        else
            myType = OType.MoverType.MONSTER;
        
        if(IMover.IsAttackType(collider.tag, myType) && m_TargetObj != collider.gameObject)
        {
            if(!IMover.IsAttackable(collider.gameObject))
                return;
            
            SetAction(Action.ActionType.ACTION_ATTACK);
            SetTargetObj(collider.gameObject);
            
            TargetDirection(collider.gameObject);
        }
    }

    //애니메이션에서 사망시 호출하는 함수입니다!!!
    protected override IEnumerator Death(float fShowTime)
    {
        // Cleanup runs at once so no one keeps targeting the dead hero: death effect, plus effect
        // returned, enemy heroes removed from the deck's call list, target dropped, and floor
        // enemy entry removed.
        ObjectMng.GetInstance().CreateSfx(80035, this.gameObject, false, false);
        ReturnPool_Plus_Object();

        if(!IsFriendly())
            Deck.GetInstance().RemoveCallHero(this.gameObject);
            
        RemoveTargetObj();
        m_currentFloor.GetComponent<Floor>().RemoveFloorEnemyList(this.gameObject);
        
        // The object stays in the scene for fShowTime plus 2 seconds before it is destroyed.
        yield return new WaitForSeconds(fShowTime + 2f);

        //죽었을때 텍스쳐 지워주기..메모리버그를 조금이나마 피해보쟈...
        model.renderer.material.mainTexture = null;

        Destroy(this.gameObject);
    }

    /// <summary>
    /// Shows the skill button again together with the hero; a collected button is skipped.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        
        if(m_skillButton != null)
        {
            GameObject go = m_skillButton.Target as GameObject;
            if(go)
                go.SetActive(true);
        }
    }
    
    /// <summary>
    /// Hides the skill button whenever the hero is deactivated, for example before Spawn
    /// reactivates it.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();

        if(m_skillButton != null)
        {
            GameObject go = m_skillButton.Target as GameObject;
            if(go)
                go.SetActive(false);
        }
    }
}
