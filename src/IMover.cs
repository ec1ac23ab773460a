/*
 * Base component for combat units that walk along a Floor, fight a target and take damage.
 * SetMoverData fills base stats from a table row through GetLevelData, and each stat getter then
 * combines the base with mastery bonuses (heroes only) and with temporary modifiers kept in
 * handle-keyed dictionaries. Each frame ProcessMove turns the current action into x movement on
 * the floor plus any shake offset, while SetAction and PlayAnimation drive the matching clip. An
 * attack runs onAttack, then HookAttack, then the target's AddDamage, which rolls miss and dodge,
 * subtracts defence, applies level scaling, critical, reflection and life steal, and ends in Die.
 * Die starts the Death coroutine that later deactivates the object. Awake must run before any
 * modifier is added, and Start hooks OnAttackEnd to the end of the Attack clip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Rigidbody))]
public class IMover : MonoBehaviour
{
	/// <summary>
	/// Base animation step. Move speed becomes animation speed as fAni * speed * 500; for example,
	/// speed 0.1 gives 50/60, about 0.83, and the cap of 1 gives about 8.33.
	/// </summary>
	private const float fAni = 1f/60;

	private bool 					  m_bTurnOff = false;
	private int 					  m_nDropResource = 0;
	public string 					  m_moverName;
	
	public static Color DefaultMaterialColor = new Color(0.7f,0.7f,0.7f,1.0f);
	public static Color HideMaterialColor = new Color(0.7f,0.7f,0.7f,0.0f);
	public static Color DisableMaterialColor = new Color(0.35f,0.35f,0.35f,0.8f);

	public static Color MonsterHPColor = new Color(1,0,0,1);
	public static Color HeroHPColor = new Color(0.2f,0.9f,0.2f,1);
	public static Color GearHPColor = new Color(1,1,0,1);
	protected bool 					  m_bHoldPosition = false;
	/// <summary>
	/// Objects registered through AddHoldTarget. Add does not check for duplicates, RecoveryHP
	/// clears the list, and RemoveTargetObj removes this object from its target's list.
	/// </summary>
	private List<GameObject>		  m_HoldTargetList = new List<GameObject>();
	/// <summary>
	/// One-shot flag: set by SetHoldPosition, consumed by the next ProcessMove, which spawns an
	/// effect and clears it.
	/// </summary>
	private bool					  m_bWharfStart = false;

	protected float					  m_HP = 0;
	protected float					  m_MaxHP = 0;
	protected float					  m_AttackPower = 0;
	protected float					  m_Defence = 0f;
	protected int					  m_SkillChance = 0; //0 ~ 100 기술칩
	protected int					  m_EffectChange = 0; //0 ~ 100 특수효과칩

	protected float					  m_fCriticalRate = 0;
	protected float					  m_fSpellPower = 0;
	protected float					  m_fSpellDefense = 0f;
	protected float					  m_fHitRate = 0; 
	protected float					  m_fDodgeRate = 0;

	protected float                   m_fHpRecovery = 0;
	// Drop Gold
	protected int 					  m_nDropGold = 0;
	// Drop Exp
	protected int 					  m_nDropExp = 0;
	
	protected float 				  m_Speed = 0.1f;
	protected int					  m_nDropGoldChance = 0;
	//////////////////////////////////////////////////////////////////////////

	protected OType.MoverType	m_type = OType.MoverType.MONSTER;
	protected int 				m_nLevel = 0;
	protected BoxCollider		boxCollider = null;
	protected MoverTable.TYPE    m_MoverType;
	protected HeroMng.HERO_DMG_TYPE m_MoverDmgType = HeroMng.HERO_DMG_TYPE.None;
	protected int				 m_SkillID = -1;	//스킬번호
	protected int				 m_EffectID = -1;	//특수효과 번호
	protected int				 m_nMoverID = -1;	//몬스터 번호/용병 번호
    
	/// <summary>
	/// Per-frame x step written by ProcessMove. It is zero while stopped, attacking or dead.
	/// </summary>
	protected Vector3			 m_vDelta = Vector3.zero;
	/// <summary>
	/// Logical x position: ProcessMove rebuilds the transform position from this value every frame,
	/// so anything that moves the object must also update it, as SetPosition does.
	/// </summary>
	protected float				 m_fX = 0f;
	protected float				 m_fY = 0f;
	protected float				 m_fZ = 0f;

	protected Action.ActionType m_ActionType = Action.ActionType.ACTION_MOVE_STOP;

	protected GameObject				m_TargetObj = null;

	protected bool						m_startShake = false;
	protected bool						m_startAlert = false;
	protected float						m_startAlertTime = 0f;
	protected float						m_shakeAccumTime = 0f;

	protected Floor m_currentFloor = null;
	protected int m_nSkillID = -1;
	protected Transform myTransform = null;
	protected GameObject model = null;

	private GameObject m_LastAttacker = null;

	protected Bounds					m_ModelBounds;
	
	protected bool						m_bFriendly = true;
	protected GameObject				m_HpBar = null;
	protected string					m_strTextureEx = "";
	
	/// <summary>
	/// Temporary modifiers keyed by a caller-chosen handle. Add uses Dictionary.Add, so reusing a
	/// live handle throws; removing an unknown handle does nothing. Most values are percentages of
	/// the base stat, but critical and hit modifiers are added as flat points.
	/// </summary>
	protected Dictionary<int, float> m_SpeedRate = null;
	protected Dictionary<int, float> m_AtkSpeedRate = null;
	protected Dictionary<int, float> m_CriticalRate = null; 
	protected Dictionary<int, float> m_HitRate = null;
	protected Dictionary<int, float> m_AttackPowerRate = null; 
	protected Dictionary<int, float> m_DefenceRate = null;
	protected Dictionary<int, float> m_SpellPowerRate = null;
	protected Dictionary<int, float> m_SpellDefenceRate = null;
	protected Dictionary<int, float> m_DodgeRate = null;
	
	protected GameObject			 m_LV = null;

	/// <summary>
	/// Filled by ProcessShake and added to the position in ProcessMove.
	/// </summary>
	protected Vector2				m_shakePos = new Vector2(0,0); // 흔들리는 위치 offset

	protected GameObject			m_SfxShoot = null;
	protected GameObject			m_SfxBody = null;
	
	protected virtual void Awake()
	{
		// Caches the transform and creates every modifier dictionary. The Add*Rate methods other
		// than AddSpellDefenceRate use these dictionaries without a null check, so they must not
		// be called before Awake.
		myTransform = transform;
		m_bFriendly = true;
		
		m_SpeedRate = new Dictionary<int, float>();
		m_AtkSpeedRate = new Dictionary<int, float>();
		m_CriticalRate = new Dictionary<int, float>();
		m_HitRate = new Dictionary<int, float>();
		m_DefenceRate = new Dictionary<int, float>();
		m_AttackPowerRate = new Dictionary<int, float>();
		m_DodgeRate = new Dictionary<int, float>();
		m_SpellPowerRate = new Dictionary<int, float>();
		m_SpellDefenceRate = new Dictionary<int, float>();
		
		m_TargetObj = null;
		boxCollider = GetComponent<BoxCollider>();
		m_ActionType = Action.ActionType.ACTION_MOVE_STOP;
		
		// Forces z scale to 1 and collider depth to 10 whatever the prefab holds. SetMoverData
		// later multiplies the whole scale, so z ends up equal to the table scale.
		Vector3 vScale = myTransform.localScale;
		vScale.z = 1f;
		myTransform.localScale = vScale;

		if(GetComponent<BoxCollider>())
		{
			Vector3 vSize = GetComponent<BoxCollider>().size;
			vSize.z = 10f;
			GetComponent<BoxCollider>().size = vSize;
		}
	}

	/// <summary>
	/// Turning hold on with a floor set snaps x to the floor's wharf position, faces away from the
	/// floor's direction, queues the wharf effect and resumes movement. Turning it off only clears
	/// the flag.
	/// </summary>
	public void SetHoldPosition(bool bFlag)
	{
		m_bHoldPosition = bFlag;
		if(m_bHoldPosition && m_currentFloor)
		{
			ObjectMng.GetInstance().CreateSfx(80028, gameObject, false, true); 
			Vector3 pos = m_currentFloor.GetWharfPos();
			m_fX = pos.x;
			m_bWharfStart = true;
			// A floor facing left makes the unit face right, and the other way round.
			if ( m_currentFloor.IsDirectionLeft())
				TurnRight();
			else
				TurnLeft();
			ContinueMove();
		}
	}

	public int GetDropResource()
	{
		return m_nDropResource;
	}
	public void SetDropResource(int nValue)
	{
		m_nDropResource = nValue;
	}

	public MoverTable.TYPE GetMoverType()
	{
		return m_MoverType;
	}

	public void SetTurnOff(bool bFlag)
	{
		m_bTurnOff = bFlag;
	}
	
	public bool IsTurnOff()
	{
		return m_bTurnOff;
	}
	
	public int GetHoldCount()
	{
		return m_HoldTargetList.Count;
	}
	
	/// <summary>
	/// Compares by object reference.
	/// </summary>
	public bool FindHoldTarget(GameObject holdTarget)
	{
		foreach(GameObject go in m_HoldTargetList)
		{
			if(go == holdTarget)
				return true;
		}
		
		return false;
	}
	
	public void AddHoldTarget(GameObject go)
	{
		m_HoldTargetList.Add(go);
	}
	
	public void RemoveHoldTarget(GameObject go)
	{
		m_HoldTargetList.Remove(go);
	}
	
	/// <summary>
	/// Target filter by tag: heroes, gears and guardians may hit "Enemy" and "Hero" tags, monsters
	/// only "Player". Any other mover type gets false.
	/// </summary>
	public static bool IsAttackType(string str, OType.MoverType type)
	{
		switch(type)
		{
		case OType.MoverType.GUARDIAN:
		case OType.MoverType.GEAR:
		case OType.MoverType.HERO:
			if(str.CompareTo("Enemy") == 0 || str.CompareTo("Hero") == 0)
				return true;
				break;
		case OType.MoverType.MONSTER:
			if(str.CompareTo("Player") == 0)
				return true;
			break;
		}
		
		return false;
	}
	
	/// <summary>
	/// Expects go to carry an IMover, since the result is read straight from it.
	/// </summary>
	public static bool IsAttackable(GameObject go)
	{
		if(go.GetComponent<IMover>().IsDeath())
			return false;
		
		return true;
	}

	public BoxCollider GetBoxCollider()
	{
		return boxCollider;
	}
	
	public virtual void SetHeroTable(HeroMng.HeroTable table)
	{
		
	}
	
	public virtual HeroMng.HeroTable GetHeroTable()
	{
		return null;
	}
	
	/// <summary>
	/// Faces the other object by x. Equal x counts as left.
	/// </summary>
	protected void TargetDirection(GameObject colliderGo)
	{
		if(colliderGo.gameObject.transform.position.x > myTransform.position.x )
		{
			TurnRight();
		}
		else
		{
			TurnLeft();
		}
	}
	
	/// <summary>
	/// Unregisters this object from the target's hold list before dropping the reference, so the
	/// target's hold count stays accurate.
	/// </summary>
	public void RemoveTargetObj()
	{
		if(m_TargetObj && m_TargetObj.GetComponent<IMover>())
			m_TargetObj.GetComponent<IMover>().RemoveHoldTarget(this.gameObject);
		
		m_TargetObj = null;
	}
	
	/// <summary>
	/// Returns pooled objects tied to this unit: the level display here, and subclass objects
	/// through ReturnPool_Plus_Object.
	/// </summary>
	void OnDestroy()
	{
		ReturnPool_LV_Object();
		ReturnPool_Plus_Object();
	}
	
	/// <summary>
	/// Heroes get the mastery HP bonus, and the 0.5 added before truncation rounds positive values.
	/// For example, 333 with h_Hp 0.1 gives 366.3 + 0.5, which becomes 366. RecoveryHP and the
	/// AddHP methods clamp against m_MaxHP, not this value.
	/// </summary>
	public int GetMaxHP()
	{
		float fReValue = m_MaxHP;

		if(IsHero())
		{
			MasteryMng.Ablilty masteryAbility = MasteryMng.GetInstance().GetMasteryAblilty(m_bFriendly);
			fReValue += (m_MaxHP * masteryAbility.h_Hp);
			fReValue = fReValue + 0.5f;
		}
		
		
		return (int)fReValue;
	}
	
	public float GetHP()
	{
		return m_HP;
	}

	/// <summary>
	/// Refills HP, refreshes the bar and clears the hold list in one step.
	/// </summary>
	public void RecoveryHP()
	{
		m_HP = m_MaxHP;
		if(m_HpBar)
			m_HpBar.GetComponent<HPBar>().ForceUpdate_HPBar();

		m_HoldTargetList.Clear();
	}
	
	protected virtual void SyncFloorDirection(Floor floor)
	{
		
	}

	public virtual void ContinueMove()
	{
	}

	public void SetTargetObj(GameObject target)
	{
		m_TargetObj = target;
	}
	
	/// <summary>
	/// Runs for 0.2 seconds of accumulated Time.deltaTime after AddDamage sets m_startShake. It
	/// picks a new offset on each call, then zeroes the offset and resets the flag and the timer so
	/// the next hit starts again.
	/// </summary>
	protected void ProcessShake()
	{
		if (m_startShake)
		{
			m_shakeAccumTime += Time.deltaTime;
			if (m_shakeAccumTime < 0.2f)
			{
				m_shakePos.x = Util.GetInstance().xRandomF(0.008f) - 0.004f;
				m_shakePos.y = Util.GetInstance().xRandomF(0.008f) - 0.004f;
				// Only y is checked for NaN and reset to 0.
				if (float.IsNaN(m_shakePos.y))
				{
					m_shakePos.y = 0f;
				}
			}
			else
			{
				m_shakePos = Vector2.zero;
				m_startShake = false;
				m_shakeAccumTime = 0f;
			}
		}
	}

	/// <summary>
	/// Fired by the animation event that Start adds at the end of the Attack clip. It decides
	/// whether to keep attacking or resume walking.
	/// </summary>
	public virtual void OnAttackEnd()
	{
		// While CBaseTree.bLive is false, the unit just stops.
		if ( !CBaseTree.bLive)
		{
			SetAction(Action.ActionType.ACTION_MOVE_STOP);
			return;
		}

		// Hold position lasts only while the floor still reports enemies.
		if(!m_currentFloor.GetComponent<Floor>().IsInEnemy())
			m_bHoldPosition = false;

		// A missing or turned-off target resumes movement. A dead one is first unlinked. Otherwise
		// the unit faces the target, and the looping Attack clip keeps it attacking.
		if(m_TargetObj == null || m_TargetObj.GetComponent<IMover>().IsTurnOff())
			ContinueMove();
		else if(m_TargetObj.GetComponent<IMover>().IsDeath())
		{
			RemoveTargetObj();
			ContinueMove();
		}
		else
			TargetDirection(m_TargetObj.gameObject);
	}
	
	public virtual HeroMng.HERO_DMG_TYPE GetDmgType()
	{
		return m_MoverDmgType;
	}

	/// <summary>
	/// Resolves one hit on target. It picks physical or spell power, applies the siege-mode type
	/// multiplier, rolls a critical and hands the value to the target's AddDamage coroutine.
	/// </summary>
	IEnumerator HookAttack(GameObject target)
	{
		if(target != null)
		{
			bool bCritical = false;
			float fAttackPower = 0;
			
			if(GetDmgType() == HeroMng.HERO_DMG_TYPE.Physical)
				fAttackPower = GetAttackPower();
			else
				fAttackPower = GetSpellPower();
				
			// The type table applies only in ATTACK game mode, to a non-friendly hero hitting
			// another hero. Each listed pairing gives 1.5 or 3, and every other pairing keeps 1.
			// For example, a Golem with power 40 against a Human deals 120.
			if(GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK && IsFriendly() == false && GetComponent<CHero>() && target.GetComponent<CHero>())	//공성전의 몬스터일때
			{
				HeroMng.HERO_TYPE attackerType = GetComponent<CHero>().GetHeroTable().m_HeroXML.Hero_Type;
				HeroMng.HERO_TYPE defenderType = target.GetComponent<CHero>().GetHeroTable().m_HeroXML.Hero_Type;
				float fTypeRate = 1;
				
				if(attackerType == HeroMng.HERO_TYPE.Human && defenderType == HeroMng.HERO_TYPE.Dragon) 	fTypeRate = 1.5f;		//사람의 용제압
				else if(attackerType == HeroMng.HERO_TYPE.Human && defenderType == HeroMng.HERO_TYPE.Demigod) 	fTypeRate = 3;			//사람의 신수제압
				
				else if(attackerType == HeroMng.HERO_TYPE.Golem && defenderType == HeroMng.HERO_TYPE.Demigod) 	fTypeRate = 1.5f;		//거인의 신수제압
				else if(attackerType == HeroMng.HERO_TYPE.Golem && defenderType == HeroMng.HERO_TYPE.Human) 	fTypeRate = 3;			//거인의 사람제압
				
				else if(attackerType == HeroMng.HERO_TYPE.Fairy && defenderType == HeroMng.HERO_TYPE.Human) 	fTypeRate = 1.5f;		//요정의 사람제압
				else if(attackerType == HeroMng.HERO_TYPE.Fairy && defenderType == HeroMng.HERO_TYPE.Golem) 	fTypeRate = 3;			//요정의 거인제압
				
				else if(attackerType == HeroMng.HERO_TYPE.Demigod && defenderType == HeroMng.HERO_TYPE.Fairy) 	fTypeRate = 1.5f;		//신수의 요정제압
				else if(attackerType == HeroMng.HERO_TYPE.Demigod && defenderType == HeroMng.HERO_TYPE.Dragon) 	fTypeRate = 3;			//신수의 용제압
				
				else if(attackerType == HeroMng.HERO_TYPE.Dragon && defenderType == HeroMng.HERO_TYPE.Golem) 	fTypeRate = 1.5f;		//용의 거인제압
				else if(attackerType == HeroMng.HERO_TYPE.Dragon && defenderType == HeroMng.HERO_TYPE.Fairy) 	fTypeRate = 3;			//용의 요정제압
				
				fAttackPower *= fTypeRate;
				
			}
			
			// GetCriticalRate is passed as the chance, and the same value is used for every hit,
			// including splash hits.
			bCritical = Util.GetInstance().DoHaveChance(GetCriticalRate());
			StartCoroutine(target.GetComponent<IMover>().AddDamage(fAttackPower , gameObject, bCritical, false, false));	
			// Only hero attackers spawn a type-specific hit effect on the target, and they play
			// the hit sound only while their own model is visible.
			if(target && m_type == OType.MoverType.HERO )
			{
				HeroMng.HeroTable hTable = GetHeroTable();
				if(hTable != null)
				{
					switch( hTable.m_HeroXML.Hero_Type )
					{ 
					case HeroMng.HERO_TYPE.Human : 
						ObjectMng.GetInstance().CreateSfx(80028, target.gameObject, false, true); 
						break;
					case HeroMng.HERO_TYPE.Golem : 
						ObjectMng.GetInstance().CreateSfx(80026, target.gameObject, false, true); 
						break;
					case HeroMng.HERO_TYPE.Fairy : 
						ObjectMng.GetInstance().CreateSfx(80027, target.gameObject, false, true); 
						break;
					case HeroMng.HERO_TYPE.Demigod : 
						ObjectMng.GetInstance().CreateSfx(80025, target.gameObject, false, true); 
						break;
					case HeroMng.HERO_TYPE.Dragon : 
						ObjectMng.GetInstance().CreateSfx(80029, target.gameObject, false, true); 
						break;
					}
				}
				
				
				if(model.renderer.isVisible)				
				{
					SoundMng.GetInstance().PlaySound("monster_hit", myTransform.position);
				}
			}
		}
        
        yield return null;

	}
	/// <summary>
	/// Does nothing unless the unit is in the attack state with a target. The main target is always
	/// hit; splash hits follow only when the hero table's iSplash is nonzero.
	/// </summary>
	public virtual void onAttack()
	{
		if(m_ActionType != Action.ActionType.ACTION_ATTACK || m_TargetObj == null)
			return;
			
		StartCoroutine(HookAttack(m_TargetObj));	//실제 공격
		
		if(GetHeroTable() != null && GetHeroTable().m_HeroXML.iSplash != 0)	//범위공격이라면 범위의 적에게 데미지 입히기
		{
			//적일때
			OType.MoverType iMoverType;
			
			// The attacker's side decides which tags count as enemies through IsAttackType.
			if(m_bFriendly == true)	//아군이라면
				iMoverType = OType.MoverType.HERO;
			else	//원수라면
				iMoverType = OType.MoverType.MONSTER;
			
			Vector3 targetPos = m_TargetObj.gameObject.transform.position;
			// Candidates come from the main target's floor. Each one must pass the checks below,
			// and each gets its own full HookAttack with its own critical roll.
			List<GameObject> enemyList = m_TargetObj.GetComponent<IMover>().GetFloor().GetEnemyList();
			
			for(int ii = 0; ii < enemyList.Count; ii++)
			{
				if(enemyList[ii] == null)
					continue;
				if(IsAttackType(enemyList[ii].tag, iMoverType) == false)
					continue;
				
				if(enemyList[ii].GetComponent<IMover>().IsDeath())
					continue;
				
				if(enemyList[ii] == m_TargetObj)
					continue;
				
				if(enemyList[ii].GetComponent<IMover>().GetFloor() != m_TargetObj.GetComponent<IMover>().GetFloor())
					continue;
					
				// Skips units behind the attacker. With a left-facing floor only units at or right
				// of the attacker's x remain, and otherwise only those at or left of it.
				if(GetFloor().IsDirectionLeft())	//왼쪽을 보고있다면
				{
					if(enemyList[ii].gameObject.transform.position.x < transform.position.x)
						continue;
				}
				else
				{
					if(enemyList[ii].gameObject.transform.position.x > transform.position.x)
						continue;
				}

				// Splash radius in world units around the main target. SkillWiden multiplies it; a
				// skill value of 2 gives 1.0.
				float fSplashSize = 0.5f;
				if(GetComponent<SkillWiden>())
				{
					SkillWiden widen = GetComponent<SkillWiden>();
					fSplashSize *= widen.GetSkillValue();
				}
				
				Vector3 vEnemyPos = enemyList[ii].gameObject.transform.position;

				if(Vector3.Distance(targetPos, vEnemyPos) < fSplashSize)
				{
					StartCoroutine(HookAttack(enemyList[ii]));	//실제 공격
				}
			}
		}
	}

	/// <summary>
	/// Resets to Idle before the floor changes.
	/// </summary>
	public virtual void SetFloor(Floor floor)
	{
		PlayAnimation("Idle");
		m_currentFloor = floor;
	}

	protected virtual void Start()
	{ 
		// Clears any wharf flag set before Start ran.
		m_bWharfStart = false;
		InitAnimations();
		
		// Requires a SkinnedMeshRenderer among the children. Setting sharedMaterial changes the
		// color for every renderer sharing that material. Bounds are captured once here for
		// GetModelBoundY.
		model = gameObject.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;
		model.renderer.sharedMaterial.color = IMover.DefaultMaterialColor;
		m_ModelBounds = model.renderer.bounds;
	
		// Adds an event at the clip's end so OnAttackEnd runs after each attack cycle.
		if (animation.GetClip("Attack"))
		{
			AnimationEvent evt = new AnimationEvent();
			evt.time = animation["Attack"].length;
			evt.functionName = "OnAttackEnd";
			animation["Attack"].clip.AddEvent(evt);
		}
		
		// Caps the stored base speed at 1 before deriving the Move animation speed.
		if(m_Speed > 1f)
			m_Speed = 1f;
		
		float fAnimationSpeed = IMover.fAni;
	    fAnimationSpeed *= m_Speed * 500;
		SetAnimationSpeed("Move", fAnimationSpeed);
		SetAnimationSpeed("Attack", GetAtkSpeed());
	}
	
	public void AddSpellDefenceRate(int nHandle, float fRate)
	{
		if(m_SpellDefenceRate != null)
		{
			m_SpellDefenceRate.Add(nHandle, fRate);
		}
	}
	
	public void RemoveSpellDefenceRate(int nHandle)
	{
		if(m_SpellDefenceRate != null)
		{
			m_SpellDefenceRate.Remove(nHandle);
		}
	}
	
	/// <summary>
	/// Spell defence: base, plus the hero mastery share, plus each modifier as a percent of the raw
	/// base, clamped at 0. For example, base 20 with modifiers 25 and -10 gives 20 + 5 - 2 = 23.
	/// Modifiers never compound on each other.
	/// </summary>
	float GetSpellDefence()
	{
		float fReValue = m_fSpellDefense;
		
		if(IsHero())
		{
			MasteryMng.Ablilty masteryAbility = MasteryMng.GetInstance().GetMasteryAblilty(m_bFriendly);
			fReValue += m_fSpellDefense * masteryAbility.h_MagicD;
		}
		
		if(m_SpellDefenceRate == null)
			return fReValue;
		
		foreach(KeyValuePair<int, float> pair in m_SpellDefenceRate)
		{
			float rate = pair.Value * 0.01f;
			float value = m_fSpellDefense * rate;
			fReValue += value;
		}
			
		if(fReValue < 0)
			fReValue = 0;

		return fReValue;
	}

	public void AddDefenceRate(int nHandle, float fRate)
	{
		m_DefenceRate.Add(nHandle, fRate);
	}
	
	public void RemoveDefenceRate(int nHandle)
	{
		m_DefenceRate.Remove(nHandle);
	}
	
	/// <summary>
	/// Same sum as GetSpellDefence, using m_Defence and the mastery h_PhsicalD share.
	/// </summary>
	float GetDefence()
	{
		float fReValue = m_Defence;
		
		if(IsHero())
		{
			MasteryMng.Ablilty masteryAbility = MasteryMng.GetInstance().GetMasteryAblilty(m_bFriendly);
			fReValue += m_Defence * masteryAbility.h_PhsicalD;
		}
		
		if(m_DefenceRate == null)
			return fReValue;
			
		foreach(KeyValuePair<int, float> pair in m_DefenceRate)
		{
			float rate = pair.Value * 0.01f;
			float value = m_Defence * rate;
			fReValue += value;
		}
			
		if(fReValue < 0)
			fReValue = 0;

		return fReValue;
	}
	
	public void AddDodgeRate(int nHandle, float fRate)
	{
		m_DodgeRate.Add(nHandle, fRate);
	}
	
	public void RemoveDodgeRate(int nHandle)
	{
		m_DodgeRate.Remove(nHandle);
	}
	
	/// <summary>
	/// Same sum as GetSpellDefence, using the dodge rate and the mastery h_Dodge share. AddDamage
	/// uses the result as a percent chance.
	/// </summary>
	float GetDodgeRate()
	{
		float fReValue = m_fDodgeRate;
		
		if(IsHero())
		{
			MasteryMng.Ablilty masteryAbility = MasteryMng.GetInstance().GetMasteryAblilty(m_bFriendly);
			fReValue += m_fDodgeRate * masteryAbility.h_Dodge;
		}
		
		if(m_DodgeRate == null)
			return fReValue;
			
		foreach(KeyValuePair<int, float> pair in m_DodgeRate)
		{
			float rate = pair.Value * 0.01f;
			float value = m_fDodgeRate * rate;
			fReValue += value;
		}
			
		if(fReValue < 0)
			fReValue = 0;

		return fReValue;
	}

	public void AddSpellPowerRate(int nHandle, float fRate)
	{
		m_SpellPowerRate.Add(nHandle, fRate);
	}
	
	public void RemoveSpellPowerRate(int nHandle)
	{
		m_SpellPowerRate.Remove(nHandle);
	}
	
	/// <summary>
	/// For heroes, the mastery bonus comes first, then the special buff multiplier for the matching
	/// mover id. Modifiers are added afterwards from the raw base, so the buff does not scale them.
	/// For example, base 100, mastery 0.1 and buff 1.2 give 132, and a +20 modifier then adds 20,
	/// for 152.
	/// </summary>
	public virtual float GetSpellPower()
	{
		float fReValue = m_fSpellPower;
		
		if(IsHero())
		{
			MasteryMng.Ablilty masteryAbility = MasteryMng.GetInstance().GetMasteryAblilty(m_bFriendly);
			fReValue += m_fSpellPower * masteryAbility.h_MagicA;
			
			if(GetMoverID() == CBuffMover.PVE_BUFF_HERO )
				fReValue *= CBuffMover.PVE_BUFF_VALUE;
			else if(GetMoverID() == CBuffMover.PVP_BUFF_HERO )
				fReValue *= CBuffMover.PVP_BUFF_VALUE;
		}
		
		if(m_SpellPowerRate == null)
			return fReValue;
		
		foreach(KeyValuePair<int, float> pair in m_SpellPowerRate)
		{
			float rate = pair.Value * 0.01f;
			float value = m_fSpellPower * rate;
			fReValue += value;
		}
			
		if(fReValue < 0)
			fReValue = 0;

		return fReValue;
	}

	public void AddAttackPowerRate(int nHandle, float fRate)
	{
		m_AttackPowerRate.Add(nHandle, fRate);
	}
	
	public void RemoveAttackPowerRate(int nHandle)
	{
		m_AttackPowerRate.Remove(nHandle);
	}

	public virtual bool IsHero()
	{
		return false;	
	}
	/// <summary>
	/// Same order as GetSpellPower: mastery, then buff multiplier, then modifiers taken from the
	/// raw m_AttackPower.
	/// </summary>
	public virtual float GetAttackPower()
	{
		float fReValue = m_AttackPower;
		
		if(IsHero())
		{
			MasteryMng.Ablilty masteryAbility = MasteryMng.GetInstance().GetMasteryAblilty(m_bFriendly);
			fReValue += m_AttackPower * masteryAbility.h_PhsicalA;
			
			if(GetMoverID() == CBuffMover.PVE_BUFF_HERO )
				fReValue *= CBuffMover.PVE_BUFF_VALUE;
			else if(GetMoverID() == CBuffMover.PVP_BUFF_HERO )
				fReValue *= CBuffMover.PVP_BUFF_VALUE;
		}
		
		if(m_AttackPowerRate == null)
			return fReValue;
		
		foreach(KeyValuePair<int, float> pair in m_AttackPowerRate)
		{
			float rate = pair.Value * 0.01f;
			float value = m_AttackPower * rate;
			fReValue += value;
		}
			
		if(fReValue < 0)
			fReValue = 0;

		return fReValue;
	}
	
	public void AddCriticalRate(int nHandle, float fRate)
	{
		m_CriticalRate.Add(nHandle, fRate);
	}
	
	public void RemoveCriticalRate(int nHandle)
	{
		m_CriticalRate.Remove(nHandle);
	}
	
	/// <summary>
	/// Modifiers are added as flat points, not as a percent of the base. For example, base 10 plus
	/// a modifier of 5 gives 15.
	/// </summary>
	public float GetCriticalRate()
	{
		float fReValue = m_fCriticalRate;
		
		if(IsHero())
		{
			MasteryMng.Ablilty masteryAbility = MasteryMng.GetInstance().GetMasteryAblilty(m_bFriendly);
			fReValue += m_fCriticalRate * masteryAbility.h_Critical;
		}
	
		if(m_CriticalRate == null)
			return fReValue;
	
		foreach(KeyValuePair<int, float> pair in m_CriticalRate)
		{
			fReValue += pair.Value;
		}
		
		if(fReValue < 0)
			fReValue = 0;

		return fReValue;
	}

	public void AddHitRate(int nHandle, float fRate)
	{
		m_HitRate.Add(nHandle, fRate);
	}
	
	public void RemoveHitRate(int nHandle)
	{
		m_HitRate.Remove(nHandle);
	}
	
	/// <summary>
	/// Flat-point modifiers as in GetCriticalRate. AddDamage turns this value into a miss chance of
	/// 100 minus the hit rate.
	/// </summary>
	public float GetHitRate()
	{
		float fReValue = m_fHitRate;
		
		if(IsHero())
		{
			MasteryMng.Ablilty masteryAbility = MasteryMng.GetInstance().GetMasteryAblilty(m_bFriendly);
			fReValue += m_fHitRate * masteryAbility.h_Hit;
		}
		
		if(m_HitRate == null)
			return fReValue;
		
		foreach(KeyValuePair<int, float> pair in m_HitRate)
		{
			fReValue += pair.Value;
		}
		
		if(fReValue < 0)
			fReValue = 0;

		return fReValue;
	}
	
	
	/// <summary>
	/// Adds fValue and clamps at the maximum only. The recovery number is shown unless the unit is
	/// turned off.
	/// </summary>
	public void AddHPValue(float fValue)
	{
		m_HP += fValue;
		
		if(m_MaxHP < m_HP)
			m_HP = m_MaxHP;
	
		if(m_HpBar)
			m_HpBar.GetComponent<HPBar>().ForceUpdate_HPBar();

		if(IsTurnOff() == false)
			StartCoroutine(DamageNumberMng.GetInstance().ShowDamage(fValue, gameObject, DAMAGE_TYPE.REC, IsFriendly()));
	}
	
	/// <summary>
	/// Integer HP change that also updates this object's deck entry. A negative nValue starts the
	/// deck alert.
	/// </summary>
	public void AddHP(int nValue)
	{
		int nbackValue = nValue;
		
		m_HP += nValue;
		
		if(m_MaxHP < m_HP)
		{
			nbackValue = (int)(m_HP - m_MaxHP);
			m_HP = m_MaxHP;
		}
	
		Deck.GetInstance().UpdateDeckHP(gameObject);
		
		{
			StartCoroutine(DamageNumberMng.GetInstance().ShowDamage(nbackValue, gameObject, DAMAGE_TYPE.REC, IsFriendly()));
		}
		
		if(nValue < 0)
		{
			Deck.GetInstance().StartAlert(gameObject);
		}
	}
	
	/// <summary>
	/// Changes HP by a percent of m_MaxHP truncated to an int. For example, 15 percent of 1234 adds
	/// 185, while the displayed number uses the untruncated 185.1.
	/// </summary>
	public void SkillAddSHP(float nRate)
	{
		float fRate = nRate * 0.01f;
		float maxHp = m_MaxHP;
		float addHP = maxHp * fRate;
		int nValue = (int)addHP;
		
		m_HP += nValue;
		
		if(m_MaxHP < m_HP)
			m_HP = m_MaxHP;
	
		if(m_HpBar)
			m_HpBar.GetComponent<HPBar>().ForceUpdate_HPBar();
		else
		{
			// The deck alert is started only for units without an HP bar, and only when the rate
			// is negative.
			if(nRate < 0)
				Deck.GetInstance().StartAlert(gameObject);
		}
			

		if(IsTurnOff() == false)
			StartCoroutine(DamageNumberMng.GetInstance().ShowDamage(addHP, gameObject, DAMAGE_TYPE.REC, IsFriendly()));
	}
	
	/// <summary>
	/// Every add or remove recalculates the Attack animation speed at once.
	/// </summary>
	public void AddAtkSpeedRate(int nHandle, float fRate)
	{
		Util.CustomLog(m_nMoverID +  " " + nHandle +  " 적용됨");
		m_AtkSpeedRate.Add(nHandle, fRate);
		CalcAtkSpeed();
	}
	
	public void RemoveAtkSpeedRate(int nHandle)
	{
		Util.CustomLog(m_nMoverID + " " + nHandle + " 삭제됨");
		m_AtkSpeedRate.Remove(nHandle);
		CalcAtkSpeed();
	}
	
	/// <summary>
	/// Base attack animation speed; subclasses override it.
	/// </summary>
	protected virtual float GetAtkSpeed()
	{
		return 1;
	}
	
	/// <summary>
	/// Base speed plus each modifier as a percent of the base, clamped at 0, written to the Attack
	/// clip speed. For example, base 1 with +30 and -10 gives 1.2.
	/// </summary>
	void CalcAtkSpeed()
	{
		float fAttackSpeed = GetAtkSpeed();
		
		foreach(KeyValuePair<int, float> pair in m_AtkSpeedRate)
		{
			float rate = pair.Value * 0.01f;
			float value = GetAtkSpeed() * rate;
			fAttackSpeed += value;
		}
		
		if(fAttackSpeed < 0)
			fAttackSpeed = 0;
		
		SetAnimationSpeed("Attack", fAttackSpeed);
	}


	public void AddSpeedRate(int nHandle, float fRate)
	{
		m_SpeedRate.Add(nHandle, fRate);
		CalcSpeed();
	}
	
	public void RemoveSpeedRate(int nHandle)
	{
		m_SpeedRate.Remove(nHandle);
		CalcSpeed();
	}
	
	/// <summary>
	/// Returns the movement speed in units per second used by ProcessMove, and also refreshes the
	/// Move animation speed to match. The base is permanently capped at 1 first.
	/// </summary>
	protected float CalcSpeed()
	{
		if(m_Speed > 1f)
			m_Speed = 1f;
		
		
		float fSpeed = m_Speed;
		
		if(IsHero())
		{
			MasteryMng.Ablilty masteryAbility = MasteryMng.GetInstance().GetMasteryAblilty(m_bFriendly);
			fSpeed += m_Speed * masteryAbility.h_Speed;
		}
		
		// In LAND mode only non-heroes are slowed, using their own side's u_EnemySpeed. In other
		// modes every unit is slowed by the opposing side's value, because both branches pass the
		// negated flag.
		if(GameMng.GAME_TYPE == GAMETYPE.GameType.LAND)
		{
			if(!IsHero())
			{
				MasteryMng.Ablilty masteryAbility = MasteryMng.GetInstance().GetMasteryAblilty(m_bFriendly);
				fSpeed -= m_Speed * masteryAbility.u_EnemySpeed;
			}
		}
		else
		{
			if(m_bFriendly)
			{
				MasteryMng.Ablilty masteryAbility = MasteryMng.GetInstance().GetMasteryAblilty(!m_bFriendly);
				fSpeed -= m_Speed * masteryAbility.u_EnemySpeed;
			}
			else
			{
				MasteryMng.Ablilty masteryAbility = MasteryMng.GetInstance().GetMasteryAblilty(!m_bFriendly);
				fSpeed -= m_Speed * masteryAbility.u_EnemySpeed;
			}
		}
		
		
		// Modifiers are percentages of the capped base. For example, base 0.2 with a 0.1 slow and
		// a +50 modifier gives 0.2 - 0.02 + 0.1 = 0.28, which drives the Move clip at about 2.33.
		if(m_SpeedRate == null)
			return fSpeed;
		
		foreach(KeyValuePair<int, float> pair in m_SpeedRate)
		{
			float rate = pair.Value * 0.01f;
			float value = m_Speed * rate;
			fSpeed += value;
		}
		
		if(fSpeed < 0)
			fSpeed = 0;
	    float fAnimationSpeed = IMover.fAni;
	    fAnimationSpeed *= fSpeed * 500;
	    
	    if(fAnimationSpeed < 0)
			fAnimationSpeed = 0;
	    
	    SetAnimationSpeed("Move", fAnimationSpeed);
	    
	    return fSpeed;
	}

	/// <summary>
	/// Making a unit friendly creates and attaches an HP bar and moves it to z -1. The bar uses the
	/// monster color in ATTACK mode and the hero color otherwise. Setting false leaves any existing
	/// bar in place, and calling true again creates another bar.
	/// </summary>
	public void SetFriendly(bool bFlag)
	{
		m_bFriendly = bFlag;
		
		if(m_bFriendly)
		{
			GameObject hpBar = null;
			if(GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK)
				hpBar = ObjectMng.GetInstance().CreateHPbar(MonsterHPColor);
			else
				hpBar = ObjectMng.GetInstance().CreateHPbar(HeroHPColor);
			
			this.m_HpBar = hpBar;
			hpBar.GetComponent<HPBar>().SetParentObject(gameObject);
			SetLineUpZ(-1f);
			
		}
		
		// Friendly heroes also get a level display, created only once.
		if(m_bFriendly && this.GetComponent<CHero>() && m_LV == null)
		{
			m_LV = ObjectMng.GetInstance().CreateLevel(false);
		}
	}

	public bool IsFriendly()
	{
		return m_bFriendly;
	}

	/// <summary>
	/// Makes Idle the default clip when the Animation component has one.
	/// </summary>
	void InitAnimations(){
		if(animation && animation.GetClip("Idle"))
		{
			animation.clip = animation.GetClip("Idle");
		}
	}

	/// <summary>
	/// Advances the unit one frame and returns false only when it is dead. Movement is along x
	/// only; y is taken from the floor each frame, so the unit follows floor height changes.
	/// </summary>
	public virtual bool ProcessMove()
	{
		bool actionCheck = true;
		switch(m_ActionType)
		{
		case Action.ActionType.ACTION_DIE:
			m_vDelta = Vector3.zero;
			actionCheck = false;
			break;
		case Action.ActionType.ACTION_MOVE_STOP:
		case Action.ActionType.ACTION_ATTACK:
			m_vDelta = Vector3.zero;
			break;
		case Action.ActionType.ACTION_MOVE_RIGHT:
			// For example, speed 0.28 at a deltaTime of 0.02 moves the unit 0.0056 units this
			// frame.
			m_vDelta.x = CalcSpeed() * Time.deltaTime;
			break;
		case Action.ActionType.ACTION_MOVE_LEFT:
			m_vDelta.x = -CalcSpeed() * Time.deltaTime;
			break;
		}

		m_fX += m_vDelta.x;
		float fY = m_currentFloor.GetComponent<Floor>().GetFloorY();		//switch to walk on floor h1 h2 h3;
		Vector3 vPos;
		vPos.x = m_fX;
		vPos.y = fY;
		vPos.z = m_fZ;
		
		// Shake offsets affect only the drawn position; m_fX is left untouched.
		if(m_shakePos != Vector2.zero)
		{
			vPos.x += m_shakePos.x;
			vPos.y += m_shakePos.y;
		}
			
		myTransform.position = vPos;
		
		if(m_bWharfStart)
		{
			ObjectMng.GetInstance().CreateSfx(80028, gameObject, false, true);
			m_bWharfStart = false;
		}

		return actionCheck;
	}
	
	public void SetLineUpZ(float fZ)
	{
		m_fZ = fZ;
	}
	
	/// <summary>
	/// Level-gap scaling between two heroes, as a percent of damage to remove. It is 0 when either
	/// side is not a hero or the attacker's level is not lower. Otherwise it is the level gap
	/// capped at 50: a level-20 attacker against a level-30 defender gives 10, and a gap of 70
	/// gives 50. The result is never negative.
	/// </summary>
	private int GetDamageDecreaseRate(GameObject Attacker)
	{
		if(this.GetComponent<CHero>() == null || Attacker.GetComponent<CHero>() == null )
			return 0;
		
		int nAttackerLevel = Attacker.GetComponent<CHero>().GetLevel();
		int nDecreaseRate = 0;	//공격자와 피공격자의 차이에 의해 결정됨
		
		if(nAttackerLevel == GetLevel())
		{
			nDecreaseRate = 100;
		}
		else if(nAttackerLevel > GetLevel())
		{
			nDecreaseRate = 100;
		}
		else if(nAttackerLevel < GetLevel())
		{
			nDecreaseRate = 100 - (GetLevel() - nAttackerLevel);
			if(nDecreaseRate < 50)
				nDecreaseRate = 50;
		}
		
		return 100 - nDecreaseRate;
	}

	/// <summary>
	/// Damage pipeline: immunity, miss and dodge checks, then defence, level scaling, the minimum
	/// of 1, attribute labelling, reflection, critical doubling, the siege reduction, the HP loss
	/// with life steal, and finally Die. For example, power 120 against defence 50 gives 70, a
	/// level reduction of 10 gives 63, and a critical makes it 126.
	/// </summary>
	public virtual IEnumerator AddDamage(float fAttackPower, GameObject goAttacker, bool bCritical, bool bWithoutDefence, bool bExceptSkillDamage)
	{
		if(m_ActionType == Action.ActionType.ACTION_DIE)
			yield break;		//현재 컨틴뉴 처리나 죽었느냐에 따른 공격중지 처리가 화면상에는 불가능해, 캐릭터가 죽는모습을 보여줄때까지... yield를 잠시 쉬어준다.
		
		// Any SkillShiled component blocks the whole hit, including miss and dodge display.
		if(this.GetComponent<SkillShiled>())
			yield break;

		float fMissRate;
		HeroMng.HERO_DMG_TYPE AttackerDmgType;
		
		// The attacker must carry either IGear or IMover, because its hit rate and damage type are
		// read from one of them.
		if(goAttacker.GetComponent<IGear>())
		{
			fMissRate = 100f - goAttacker.GetComponent<IGear>().GetGearHitRate();
			AttackerDmgType = goAttacker.GetComponent<IGear>().GetDmgType(); 
		}
		else
		{
			fMissRate = 100f - goAttacker.GetComponent<IMover>().GetHitRate();
			AttackerDmgType = goAttacker.GetComponent<IMover>().GetDmgType();
		}
		
		//MISS 처리
		if(fMissRate != 100)
		{
			if(Util.GetInstance().DoHaveChance( fMissRate ) )
			{
				StartCoroutine(DamageNumberMng.GetInstance().ShowDamage("Miss", gameObject, DAMAGE_TYPE.MISS, IsFriendly()));
				yield break;
			}
		}

		float fDodgeRate = GetDodgeRate();
		//DODGE 처리
		if(fMissRate != 0)
		{
			if(Util.GetInstance().DoHaveChance( fDodgeRate ) )
			{
				StartCoroutine(DamageNumberMng.GetInstance().ShowDamage("Dodge", gameObject, DAMAGE_TYPE.MISS, IsFriendly()));
				yield break;
			}
		}

		// Remembered so Die can credit experience to the attacker.
		m_LastAttacker = goAttacker;

		m_startShake = true;
		
		if ( m_startAlert == false )
		{
			m_startAlert = true;
			m_startAlertTime = Time.time;
		}
		
		float fDefence = 0;
		
		// Reflected damage passes bWithoutDefence and so ignores defence. Otherwise the attacker's
		// damage type picks physical or spell defence, which SkillDefenceHero or SkillDefenceGear
		// can raise by a percent against the matching attacker kind.
		if(bWithoutDefence == false)
		{
			if(AttackerDmgType == HeroMng.HERO_DMG_TYPE.Physical)
				fDefence = GetDefence();
			else
				fDefence = GetSpellDefence();
			
			if(GetComponent<SkillDefenceHero>() && goAttacker.GetComponent<CHero>())
			{
				float fRate = GetComponent<SkillDefenceHero>().GetSkillValue() * 0.01f;
				float fValue = fDefence * fRate;
				fDefence += fValue;
			}
			else if(GetComponent<SkillDefenceGear>() && goAttacker.GetComponent<IGear>())
			{
				float fRate = GetComponent<SkillDefenceGear>().GetSkillValue() * 0.01f;
				float fValue = fDefence * fRate;
				fDefence += fValue;
			}
		}
		{
			//감성석에 의한 데미지 보정(레벨차이에 따른(급이 낮은데 높은놈이 들어오는거 방지))
			int nDecreaseRate = GetDamageDecreaseRate(goAttacker);
			
			float fCalcDamage = fAttackPower - fDefence;
			float fAddDamage = 0;
			
			// A rate of 0 takes the else branch, where negating it still adds nothing.
			if(nDecreaseRate > 0)	//피해 감소
			{
				//피해감소율 만큼 데미지가 줆
				fAddDamage = fCalcDamage * (nDecreaseRate * 0.01f);
				fCalcDamage -= fAddDamage;
			}
			else					//피해 증가
			{
				nDecreaseRate = -nDecreaseRate;
				//피해증가율 만큼 데미지가 많이 아픔
				fAddDamage = fCalcDamage * (nDecreaseRate * 0.01f);
				fCalcDamage += fAddDamage;
			}
			
			if(fCalcDamage < 1)
				fCalcDamage = 1;
				
			// The attribute checks below only change the displayed damage type, not the amount.
			DAMAGE_TYPE dmgType = DAMAGE_TYPE.NOR;
            
				//속성데미지 - 스킬타입1일때 속성물기(속성공격) 처리
				if(GetComponent<SkillDefType>() == null && GetComponent<CHero>())
				{
					if(goAttacker.GetComponent<CCannon>() )
					{
						HeroMng.HERO_TYPE defenderType = GetComponent<CHero>().GetHeroTable().m_HeroXML.Hero_Type;
						switch(goAttacker.GetComponent<CCannon>().GetGearAttribute())
						{
						case GearUpTable.GearAttribute.FIRE:
							if(defenderType == HeroMng.HERO_TYPE.Demigod)
								dmgType = DAMAGE_TYPE.SKILL_DAMAGE;
							break;
							
						case GearUpTable.GearAttribute.ICE:
							if(defenderType == HeroMng.HERO_TYPE.Fairy)
								dmgType = DAMAGE_TYPE.SKILL_DAMAGE;
							break;
							
						case GearUpTable.GearAttribute.POISON:
							if(defenderType == HeroMng.HERO_TYPE.Human)
								dmgType = DAMAGE_TYPE.SKILL_DAMAGE;
							break;
						
						case GearUpTable.GearAttribute.LIGHT:
							if(defenderType == HeroMng.HERO_TYPE.Dragon)
								dmgType = DAMAGE_TYPE.SKILL_DAMAGE;
								
							break;
						
						case GearUpTable.GearAttribute.METAL:
							if(defenderType == HeroMng.HERO_TYPE.Golem)
								dmgType = DAMAGE_TYPE.SKILL_DAMAGE;
							break;
						}
					}
					else if(goAttacker.GetComponent<CHero>())
					{
						HeroMng.HERO_TYPE attackerType = goAttacker.GetComponent<CHero>().GetHeroTable().m_HeroXML.Hero_Type;
						HeroMng.HERO_TYPE defenderType = GetComponent<CHero>().GetHeroTable().m_HeroXML.Hero_Type;
						
						if(attackerType == HeroMng.HERO_TYPE.Human)
						{
							if(defenderType == HeroMng.HERO_TYPE.Demigod)
								dmgType = DAMAGE_TYPE.SKILL_DAMAGE;
						}
						else if(attackerType == HeroMng.HERO_TYPE.Golem)
						{
							if(defenderType == HeroMng.HERO_TYPE.Human)
								dmgType = DAMAGE_TYPE.SKILL_DAMAGE;
						}
						else if(attackerType == HeroMng.HERO_TYPE.Fairy)
						{
							if(defenderType == HeroMng.HERO_TYPE.Golem)
								dmgType = DAMAGE_TYPE.SKILL_DAMAGE;
						}
						else if(attackerType == HeroMng.HERO_TYPE.Demigod)
						{
							if(defenderType == HeroMng.HERO_TYPE.Dragon)
								dmgType = DAMAGE_TYPE.SKILL_DAMAGE;
						}
						else if(attackerType == HeroMng.HERO_TYPE.Dragon)
						{
							if(defenderType == HeroMng.HERO_TYPE.Fairy)
								dmgType = DAMAGE_TYPE.SKILL_DAMAGE;
						}
					}
				}
			
			
			//리턴 무기 처리
			if(GetComponent<SkillReturn>() && goAttacker.GetComponent<IMover>())
			{
				float fRate = GetComponent<SkillReturn>().GetSkillValue() * 0.01f;
				float fReturnDamage = fCalcDamage * fRate;
				
				StartCoroutine(goAttacker.GetComponent<IMover>().AddDamage(fReturnDamage, gameObject, false, true, false));
			}
			
			//크리티컬 처리
			if(bCritical)
			{
				// A critical doubles the damage and replaces any SKILL_DAMAGE label with CRI.
				fCalcDamage *= 2;
				dmgType = DAMAGE_TYPE.CRI;
			}
				
			if(fCalcDamage <= 0)
				fCalcDamage = 1;		//최소 1의 데미지는 들어가도록
			
			//피격자가 영웅이고 공성전 이라면 데미지 감소 처리
			if(goAttacker.GetComponent<CHero>() && GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK && IsFriendly())
			{
				fCalcDamage *= HeroMng.GetInstance().GetOdinBuff(Floor.GetTotalFloor(false)).damagedownRate;
			}

			StartCoroutine(DamageNumberMng.GetInstance().ShowDamage(fCalcDamage, gameObject, dmgType, IsFriendly()));
			m_HP -= Mathf.Abs(fCalcDamage);

			// Life steal: the attacker heals a percent of the final damage, truncated to an int.
			if(goAttacker.GetComponent<IMover>() && goAttacker.GetComponent<SkillAtkHp>())
			{
				float fRate = goAttacker.GetComponent<SkillAtkHp>().GetSkillValue() * 0.01f;
				float fReturnHP = (float)fCalcDamage * fRate;
				
				goAttacker.GetComponent<IMover>().AddHPValue((int)fReturnHP);
			}

			if(m_HP < 0)
				m_HP = 0;
				
			if(m_HpBar)
				m_HpBar.GetComponent<HPBar>().ForceUpdate_HPBar();
		}
		// Called on every hit that gets this far; Die acts only once HP has reached 0.
		Die();

		yield return null;
	}
	
	/// <summary>
	/// Returns the level display to the pool once and clears the reference, so a second call does
	/// nothing.
	/// </summary>
	void ReturnPool_LV_Object()
	{
		if(m_LV)
		{
			ObjectMng.PoolDespawn(m_LV.transform);
			m_LV = null;
		}
	}
	
	protected virtual void ReturnPool_Plus_Object()
	{
	}
	
	/// <summary>
	/// Runs once, because IsDeath blocks repeats. It enters the death state, schedules the Death
	/// coroutine for the clip length plus 1 second, and rolls drops.
	/// </summary>
	protected virtual void Die()
	{
		if( m_HP <= 0 && IsDeath() == false )
        {
			SetAction(Action.ActionType.ACTION_DIE);
			StartCoroutine(Death(GetAnimationTime("Death") + 1f));
			PlayAnimation("Death");
			
			if(gameObject.GetComponent<SkillTransform>())
			{
				gameObject.GetComponent<SkillTransform>().PlayAnimation("Death");
			}
			
			// In endless venture mode, every non-hero drops a resource, and a 50/50 roll picks the
			// boolean passed to AddDropResource. Elsewhere a drop needs m_nDropGoldChance above 0
			// and a successful roll on it first.
			if(EndlessVenture.GetInstance().IsEndlessVenture() == true && this.GetComponent<CHero>() == null)
			{
			
				if(Util.GetInstance().DoHaveChance(50f))
				{
					ObjectMng.GetInstance().AddDropResource(m_currentFloor, gameObject, true);
				}
				else
				{
					ObjectMng.GetInstance().AddDropResource(m_currentFloor, gameObject, false);
				}
			}
			else
			{
				//죽으면 무스번 코인떨어진다.
				if(m_nDropGoldChance > 0 && Util.GetInstance().DoHaveChance( m_nDropGoldChance ) )
				{
					if(Util.GetInstance().DoHaveChance(50f))
					{
						ObjectMng.GetInstance().AddDropResource(m_currentFloor, gameObject, true);
					}
					else
					{
						ObjectMng.GetInstance().AddDropResource(m_currentFloor, gameObject, false);
					}
				}
			}
			
			// Experience goes only to a gear last attacker outside ATTACK mode, only while that
			// gear is not full and below its end level. The reference is cleared afterwards.
			if(m_LastAttacker != null)
			{
				if (GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK && GetDropExp() > 0 
				    && m_LastAttacker.GetComponent<IGear>() && m_LastAttacker.GetComponent<IGear>().IsFullExp() == false 
				    && m_LastAttacker.GetComponent<IGear>().GetLevel() < m_LastAttacker.GetComponent<IGear>().GetEndLevel())
				{
					VenturePack.GetInstance().AddGearExp(m_LastAttacker.GetComponent<IGear>().GetFloorIndex(), m_LastAttacker.GetComponent<IGear>().GetHandle(), GetDropExp());
				}
			
				m_LastAttacker = null;
			}
		}
	}

	/// <summary>
	/// The death state is final: once set, every later call is ignored. Moving states fall through
	/// to the Move clip.
	/// </summary>
	public void SetAction(Action.ActionType actionType)
	{
		if (m_ActionType == Action.ActionType.ACTION_DIE )
			return;

		m_ActionType = actionType;

		switch(actionType)
		{
		case Action.ActionType.ACTION_ATTACK:
			PlayAnimation("Attack");
			break;
		case Action.ActionType.ACTION_MOVE_STOP:
			PlayAnimation("Idle");
			break;
		case Action.ActionType.ACTION_DIE:
			PlayAnimation("Death");
			break;
		default:
			PlayAnimation("Move");
			break;
		}
	}

	protected void TurnRight()
	{
		if(myTransform.localScale.x > 0)
		{
			Vector3 vTemp = myTransform.localScale;
			vTemp.x = vTemp.x * -1;
			myTransform.localScale = vTemp;
		}
	}
	protected void TurnLeft()
	{
		if(myTransform.localScale.x < 0)
		{
			Vector3 vTemp = myTransform.localScale;
			vTemp.x = vTemp.x * -1;
			myTransform.localScale = vTemp;
		}
	}

	public float GetFloorY()
	{
		return m_currentFloor.GetComponent<Floor>().GetFloorY();
	}
	
	public Floor GetFloor()
	{
		return m_currentFloor;
	}

	/// <summary>
	/// Returns 0 when the clip lookup throws, for example for an unknown name. Die then waits only
	/// the extra second.
	/// </summary>
	public float GetAnimationTime(string strAnimationName)
	{
		float fTime = 0;
		try
		{
			fTime = animation[strAnimationName].length;
		}
		catch( System.Exception )
		{
			fTime = 0;
		}
		return fTime;
	}

	public void SetAnimationSpeed(string strAnimationName, float fSpeed)
	{
		if (!animation)
			return;

		animation[strAnimationName].speed = fSpeed;
	}

	/// <summary>
	/// An Attack request always refreshes the attack speed, even when Attack is already playing. A
	/// clip that is already playing is not restarted.
	/// </summary>
	public void PlayAnimation(string strAnimationName){

		if (!animation)
			return;

		if( strAnimationName.Equals("Attack"))
		{
			CalcAtkSpeed();
		}
		
		if (animation.IsPlaying(strAnimationName) == false)
		{
			// Only Attack may ignore culling. AlwaysAnimate keeps it advancing off screen, so its
			// end event still reaches OnAttackEnd unless GameMng.m_bCullMode is set.
			if( strAnimationName.Equals("Attack"))
			{
				if(GameMng.m_bCullMode)
					animation.cullingType = AnimationCullingType.BasedOnRenderers;
				else
					animation.cullingType = AnimationCullingType.AlwaysAnimate;
			}
			else
			{
				animation.cullingType = AnimationCullingType.BasedOnRenderers;
			}

			animation.Play(strAnimationName);

			switch (strAnimationName)
			{
			case "Move":
			case "Idle":
			case "Attack":
				animation.wrapMode = WrapMode.Loop;
				break;
			case "Death":
				animation.wrapMode = WrapMode.Once;
				break;
			}
		}
	}
	public void StopAnimation(string strAnimationName){
		
		if (!animation)
			return;

		animation.Stop(strAnimationName);
	}

	/// <summary>
	/// Keeps m_fX in sync, otherwise the next ProcessMove would move the unit back to the old x.
	/// </summary>
	public void SetPosition(Vector3 vPos)
	{
		
		myTransform.position = vPos;
		m_fX = vPos.x;
	}
	
	public float GetX()
	{
		return m_fX;
	}

	/// <summary>
	/// Unlinks the target and leaves the floor's enemy list at once, so others stop targeting the
	/// unit while the death clip plays. After fShowTime it returns the level display and
	/// deactivates the object, and OnDisable then hides the HP bar.
	/// </summary>
	protected virtual IEnumerator Death(float fShowTime)
	{
		RemoveTargetObj();
		m_currentFloor.GetComponent<Floor>().RemoveFloorEnemyList(gameObject);
		
		yield return new WaitForSeconds(fShowTime);

		ReturnPool_LV_Object();
		
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Immediate removal with no death clip, drop or experience.
	/// </summary>
	public void ForceDie()
	{
		m_TargetObj = null;
		m_currentFloor.GetComponent<Floor>().RemoveFloorEnemyList(gameObject);
		
		ReturnPool_LV_Object();
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Full death path: drops and experience are handled by Die.
	/// </summary>
	public void DoDie()
	{
		m_HP = 0;
		Die();
	}
	
	public GameObject GetTargetObject()
	{
		return m_TargetObj;
	}
	
	/// <summary>
	/// True when this unit and its target are targeting each other.
	/// </summary>
	public bool IsBothAttack()
	{
		if(m_TargetObj == null)
			return false;
			
		if(m_TargetObj.GetComponent<IMover>() && 
		   m_TargetObj.GetComponent<IMover>().GetTargetObject() == gameObject)
			return true;
		
		return false;
		
	}

	public bool IsDeath()
	{
		return m_ActionType == Action.ActionType.ACTION_DIE;
	}

	public bool IsAttack()
	{
		return m_ActionType == Action.ActionType.ACTION_ATTACK;
	}
	
	public int GetMoverID()
	{
		return m_nMoverID;
	}
	
	public int GetDropGold()
	{
		return m_nDropGold;
	}
	public int GetDropExp()
	{
		return m_nDropExp;
	}

	public OType.MoverType GetMoverTypeX()
	{
		return m_type;	
	}
	
	public int GetLevel()
	{
		return m_nLevel;
	}
	
	/// <summary>
	/// Linear level growth plus an enchant bonus. For example, level 5, value 100, up 12, plus 3
	/// and grade 2 give 100 + 48 + 6 = 154.
	/// </summary>
	public static float GetLevelData(int nLevel, float fValue, float fUp, float fPlus, int nEnchantGrade)
	{
		float fReValue = fValue + ((nLevel-1) * fUp);
		fReValue += fPlus * nEnchantGrade;
		return fReValue;
	}
	
	public void SetMoverData(int nID, int nLevel, MoverTable.MoverDB monsterDB, int nEnchantGrade)
	{
		m_nLevel = nLevel;
		m_MoverType = monsterDB.m_Type;
		m_nMoverID = nID;
		// HP is truncated to an int and starts full.
		m_MaxHP = m_HP = (int)GetLevelData(m_nLevel, monsterDB.m_iHP, monsterDB.m_fHPUp, monsterDB.m_fHPUpPlus, nEnchantGrade);
		m_Speed    = monsterDB.m_fSpeed;
		m_AttackPower = GetLevelData(m_nLevel, monsterDB.m_fAttackPower, monsterDB.m_fAttackPowerUp, monsterDB.m_fAttackPowerUpPlus, nEnchantGrade);
		
		m_fSpellPower = GetLevelData(m_nLevel, monsterDB.m_fSpellPower, monsterDB.m_fSpellPowerUp, monsterDB.m_fSpellPowerUpPlus, nEnchantGrade);
		m_fSpellDefense = GetLevelData(m_nLevel, monsterDB.m_fSpellDefense, monsterDB.m_fSpellDefenseUp, monsterDB.m_fSpellDefenseUpPlus, nEnchantGrade);
		
		m_Defence = GetLevelData(m_nLevel, monsterDB.m_fDefensePower, monsterDB.m_fDefensePowerUp, monsterDB.m_fDefensePowerUpPlus, nEnchantGrade);
		
		m_nDropGold = (int)GetLevelData(m_nLevel, monsterDB.m_iDropGold, monsterDB.m_iDropGoldUp, 0f, nEnchantGrade);
		// With up and plus both 0, the chance equals the table's drop rating at any level.
		m_nDropGoldChance = (int)GetLevelData(m_nLevel, monsterDB.m_iDropRating, 0f, 0f, nEnchantGrade);
		m_nDropExp = (int)GetLevelData(m_nLevel, monsterDB.m_iDropExp, monsterDB.m_iDropExpUp, 0f, nEnchantGrade);
		
		m_fCriticalRate = GetLevelData(m_nLevel, monsterDB.m_fCriticalrating, monsterDB.m_fCriticalratingUp, monsterDB.m_fCriticalratingUpPlus, nEnchantGrade);
		
		m_fHitRate = GetLevelData(m_nLevel, monsterDB.m_fHitRate, monsterDB.m_fHitRateUp, monsterDB.m_fHitRateUpPlus, nEnchantGrade);
		m_fDodgeRate = GetLevelData(m_nLevel, monsterDB.m_fDodgeRate, monsterDB.m_fDodgeRateUp, monsterDB.m_fDodgeRateUpPlus, nEnchantGrade);
		
		m_SkillID = monsterDB.m_iSkillID;
        m_SkillChance = monsterDB.m_iSkillChance;
		m_EffectID = monsterDB.m_iEffectID;
		m_EffectChange  = monsterDB.m_EffectChance;
		m_MoverDmgType = monsterDB.m_AttackType;
		
		// Multiplies the current scale, so each call compounds on the previous scale.
		Vector3 vScale = myTransform.localScale;
		vScale *= monsterDB.m_fScale;
		myTransform.localScale = vScale;
		
		m_strTextureEx = monsterDB.m_strTexutre;
	}

	/// <summary>
	/// Uses the collider's bounds width, so a unit counts as outside once its box crosses either
	/// floor edge.
	/// </summary>
	public bool IsInFloor()
	{
		if (m_currentFloor.GetComponent<Floor>().IsOverFloorRight(myTransform.position.x, boxCollider.bounds.size.x))
		{
			return false;
		}
		if (m_currentFloor.GetComponent<Floor>().IsOverFloorLeft(myTransform.position.x, boxCollider.bounds.size.x))
		{
			return false;
		}
		return true;
	}
	
	public virtual void Spawn()
	{
	}
	
	public float GetModelBoundY()
	{
		return m_ModelBounds.size.y;
	}
	
	public virtual int GetHandle()
	{
		return -1;
	}
	
	/// <summary>
	/// Shows and hides the attached level display and HP bar together with the unit.
	/// </summary>
	protected virtual void OnEnable()
	{
		if(m_LV)
			m_LV.SetActive(true);
		if(m_HpBar)
			m_HpBar.SetActive(true);
	}
	
	protected virtual void OnDisable()
	{
		
		if(m_LV)
			m_LV.SetActive(false);
			
		if(m_HpBar)
			m_HpBar.SetActive(false);
	}

	
	/// <summary>
	/// Multiplies the stored base speed. The next CalcSpeed caps it at 1 and refreshes the Move
	/// animation speed.
	/// </summary>
	public void SetUpSpeed(float _speed){
		//speed up process
		m_Speed *= _speed;
	}
	
}
