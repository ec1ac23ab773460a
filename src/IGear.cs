/*
 * Runs one placed gear on a floor. SetData loads its level-based stats from the gear tables, and
 * the component tracks experience and keeps pooled UI next to the gear: a level label, an HP/exp
 * bar, and level-up and evolution buttons. Hit, critical and power values are scaled by mastery
 * abilities each time they are read. After the finish animation or gauge ends, the gear enters
 * READY and onAttack repeats every m_InvokeInterval seconds; subclasses fill in onAttack and
 * OnHitPoint. Awake must run before SetFloor, and SetFloor before InitPostion or a flagged
 * LateUpdate, because those read myTransform and m_currentFloor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
public class IGear : MonoBehaviour
{
	/// <summary>
	/// Stays -1 until SetData copies the table's model id.
	/// </summary>
	protected int m_summonModelIndex = -1;
	
	protected int m_iGridSizeW;
	protected int m_iGridSizeH;
	protected bool m_bIsCeilingType;
	
	/// <summary>
	/// Stays -1 until SetData copies m_fMinDistance from the level table.
	/// </summary>
	protected float m_MinDistance  = -1;
	/// <summary>
	/// Seconds between onAttack calls; StartAttackInvoke uses it for both the first delay and the
	/// repeat.
	/// </summary>
	protected float m_InvokeInterval  = 2.0f;
	protected float m_fGearAttackPower;
	protected float m_fGearSpellPower;
	protected int m_Enchantstone;
	protected float m_HitRate;
	protected float m_CriticalRate;
	
	/// <summary>
	/// -1 means no skill. DoUseSkill reads only m_SkillID2 and returns early when it is -1.
	/// </summary>
	protected int m_SkillID = -1;
	protected int m_SkillID2 = -1;
	
	protected GType.GEAR_STATE m_gearState;

	protected int m_nLevel = 1;
	protected int m_nExp;
	protected int m_nExpMax;
	protected int m_nEndLevel;
	protected XmlLoader.GearType m_GearType;
	protected bool m_bStringType;
	
	/// <summary>
	/// World-space size of the BoxCollider, captured in Awake before the collider depth is changed
	/// to 3.
	/// </summary>
	protected Vector3 boxCollider;

	/// <summary>
	/// Pooled text mesh that shows the level; CreateLevel creates it once and DestroyGear returns
	/// it.
	/// </summary>
	private GameObject LV;
	
	/// <summary>
	/// Set by OnceLateUpdate and cleared by the next LateUpdate, which snaps the gear to its floor
	/// once.
	/// </summary>
	private bool m_bOnceLateUpdate;
	/// <summary>
	/// Sent with level-up requests and used for the name lookup in GetGearItemName.
	/// </summary>
	private int m_nHandle;
	private GameObject m_GearLevelUpButton  = null;
	private GameObject m_GearEvolutionButton = null;
	protected GameObject m_skillButton = null;
	protected Vector2 m_shakePos = Vector2.zero;
	protected Bounds 	m_ModelBounds;
	protected int m_nModelIndex = -1;
	protected GameObject m_HpBar;
	protected float m_fX;
	/// <summary>
	/// Base depth captured in Awake. SetGearState starts from this value each time, so repeated
	/// EDIT switches do not keep adding offsets.
	/// </summary>
	protected float m_fZ;
	private bool bMoveEnable = true;
	protected int m_iLvupcost;
	protected Transform myTransform;
	protected Floor m_currentFloor;
	protected GameObject m_shootGO;
	private float m_fAttackSpeed = 1.0f;
	/// <summary>
	/// Movers that are inside the trigger. OnTriggerEnter and OnTriggerExit fill and empty it.
	/// </summary>
	protected List<GameObject> m_TargetObj;
	protected GameObject model;
	private int m_iEvolutionID;
	protected XmlLoader.GearAddDmgType m_AddDmgType;
	private XmlLoader.GEARGRADE m_GearGrade;
	protected GearUpTable.GearAttribute m_Attribute;
	protected HeroMng.HERO_DMG_TYPE dmgType;
	/// <summary>
	/// Last visibility applied to the renderers. It starts true, so the first out-of-range
	/// LateUpdate does hide them.
	/// </summary>
	private bool bShow = true;
	/// <summary>
	/// True while a skill cooldown runs; DoUseSkill does nothing while it is set.
	/// </summary>
	private bool m_bUseSkill = false;
	
	private static Dictionary<string, int> ff = null;
	
	/// <summary>
	/// Returns the world position of the "#shoot" child found in Awake, or Vector3.zero when there
	/// is none.
	/// </summary>
	public Vector3 GetShootPos()
	{
		if(m_shootGO != null)
		{
			return m_shootGO.transform.position;
		}
		
		return Vector3.zero;
	}
	
	public void SetLevel(int level)
	{
		m_nLevel = level;
	}
	
	public void SetHandle(int handle)
	{
		m_nHandle = handle;
	}

	/// <summary>
	/// Returns at once if the button already exists. Otherwise it creates the button only when the
	/// gear is at its end level and has a nonzero evolution id.
	/// </summary>
	public void CreateGearEvolutionButton()
	{
		if(m_GearEvolutionButton)
		{
			return;
		}
		
		if(GetEndLevel() == GetLevel() && m_iEvolutionID != 0)
		{
			m_GearEvolutionButton = ObjectMng.GetInstance().CreateEvolutionButton();
			SetEvolutionButtonPos();
		}
		else
		{
			ReturnPoolEvolutionButton();
			m_GearEvolutionButton = null;
		}
	}
	
	private void SetEvolutionButtonPos()
	{
		if(m_GearEvolutionButton)
		{
			Vector3 pos = myTransform.position;
			// Fixed offset: the button sits 0.035 below the gear pivot, at 0.1 smaller z.
			pos.y -= 0.035f;
			pos.z += -0.1f;
			m_GearEvolutionButton.transform.position = pos;
			m_GearEvolutionButton.GetComponent<UIDragCamera>().draggableCamera = SceneMng.m_ScrollCamera.GetComponent<UIDraggableCamera>();
		}		
	}	
	
	/// <summary>
	/// Creates the button only once. nGold is shown formatted in the "RepairGold" child.
	/// </summary>
	public void CreateGearLevelUpButton(int nGold)
	{
		if(m_GearLevelUpButton)
		{
			return;
		}
		
		m_GearLevelUpButton = ObjectMng.GetInstance().CreateGearLevelUpButton();
		tk2dTextMesh text = m_GearLevelUpButton.transform.FindChild("RepairGold").GetComponent<tk2dTextMesh>();
		text.text = Util.GetInstance().GetNumberFormat(nGold);
		text.Commit();
		SetRepariButtonPos();
	}
	
	private void SetRepariButtonPos()
	{
		if(m_GearLevelUpButton)
		{
			Vector3 pos = myTransform.position;
			// The "#LevelUP" child acts as the anchor when present. Otherwise the button goes 1.5
			// collider heights above the pivot; a collider 0.4 high gives +0.6.
			Transform tran = this.transform.FindChild("#LevelUP");
			
			if(tran != null)
			{
				pos = tran.transform.position;
			}
			else
			{
				float disY = 0.0f;		
				disY = GetBoxCollider().y * 1.5f;
				pos.y += disY;	
			}
			
			m_GearLevelUpButton.transform.position = pos;
			// Routes the button's message to this gear's GameObject.
			m_GearLevelUpButton.GetComponent<UIButtonMessage>().target = gameObject;
			m_GearLevelUpButton.GetComponent<UIDragCamera>().draggableCamera = SceneMng.m_ScrollCamera.GetComponent<UIDraggableCamera>();		
		}
	}
	
	/// <summary>
	/// Ignored while a pack runs. If the player lacks gold, the crystal level-up UI opens outside
	/// attack mode and nothing is sent. Otherwise it sends CS_GEARLV with the current level and
	/// waits for SC_GEARLV. Gold is deducted in OnLevelUp, not here.
	/// </summary>
	public void OnGearLevelUpClick()
	{
		if(UIMng.RunningPack())
		{
			return;
		}
		
		if(CollectionMng.GetInstance().GetGold() < m_iLvupcost)
		{
			if(GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK)
			{
				UIMng.GetInstance().ShowGearCrystalLvUp(GetFloorIndex(), GetHandle(), m_nLevel, (int)m_GearGrade);
			}
			return;
		}
		
		CS_GEARLV pktGearLevelup = new CS_GEARLV(GetFloorIndex(), GetHandle(), m_nLevel, false, string.Empty);
		ConnectMng.GetInstance().SendPacket(pktGearLevelup, new string[]{"SC_GEARLV"});			
	}
	
	private void MoveResourceUI()
	{
		UIMng.GetInstance().ShowResourceUp(ResourceUp.CallType.NONE);
	}	
	
	private void ReturnPoolRepairButton()
	{
		if(m_GearLevelUpButton)
		{
			ObjectMng.PoolDespawn(m_GearLevelUpButton.transform);
			m_GearLevelUpButton = null;
		}
	}
	
	private void ReturnPoolEvolutionButton()
	{
		if(m_GearEvolutionButton)
		{
			ObjectMng.PoolDespawn(m_GearEvolutionButton.transform);
			m_GearEvolutionButton = null;
		}
	}
	
	public Vector3 GetBoxCollider()
	{
		return boxCollider;
	}
	
	public int GetMaxExp()
	{
		return m_nExpMax;
	}
	
	/// <summary>
	/// Uses exact equality, so exp above the maximum counts as not full.
	/// </summary>
	public bool IsFullExp()
	{
		if(m_nExpMax == m_nExp)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// After storing exp, it offers a level-up button when exp is full and the gear is below its
	/// end level. It then re-checks evolution and refreshes the bar.
	/// </summary>
	public void SetGearExp(int nExp)
	{
		m_nExp = nExp;
		
		if(IsLevelUpAble())
		{
			CreateGearLevelUpButton(GetLevelupCost());
		}
		
		CreateGearEvolutionButton();
		
		if(m_HpBar && SystemOption.IsShowGearExpBar)
		{
			m_HpBar.GetComponent<HPBar>().ForceUpdate_HPBar();
		}
	}
	
	private void CalcAttackSpeed()
	{
		// Result is base × (1 + g_AttackSpeed). A base of 1.0 and a mastery of 0.2 give an Attack
		// clip speed of 1.2.
		float speed = m_fAttackSpeed;
		// The mastery argument is true in every mode except ATTACK; the same pattern repeats in
		// the other stat getters.
		MasteryMng.Ablilty ability = MasteryMng.GetInstance().GetMasteryAblilty(!(GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK));
		speed += m_fAttackSpeed * ability.g_AttackSpeed;
		animation["Attack"].speed = speed;
	}
	
	public int GetLevelupCost()
	{
		return m_iLvupcost;
	}
	
	/// <summary>
	/// Picks attack or spell power by damage type, then adds mastery and gear-type bonuses, each a
	/// fraction of the unmodified base. Physical power 100 with g_PhsicalA 0.1 on a LINE gear with
	/// g_LineGear 0.05 gives 100 + 10 + 5 = 115. Gear types other than LINE and SPEC get no type
	/// bonus.
	/// </summary>
	public float GetGearPower()
	{
		float fPower;
		
		if(dmgType == HeroMng.HERO_DMG_TYPE.Physical)
		{
			fPower = m_fGearAttackPower;
		}
		else
		{
			fPower = m_fGearSpellPower;
		}
		
		float fPower2 = fPower;
		MasteryMng.Ablilty ability = MasteryMng.GetInstance().GetMasteryAblilty(!(GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK));
		
		if(dmgType == HeroMng.HERO_DMG_TYPE.Physical)
		{
			fPower2 += fPower * ability.g_PhsicalA;
		}
		else
		{
			fPower2 += fPower * ability.g_MagicA;
		}

		if(m_GearType == XmlLoader.GearType.LINE)
		{
			fPower2 += fPower * ability.g_LineGear;
		}
		else if(m_GearType == XmlLoader.GearType.SPEC)
		{
			fPower2 += fPower * ability.g_SpecialGear;
		}
				
		return fPower2;
	}
	
	/// <summary>
	/// Same additive scheme as GetGearPower: hit rate 50 with g_Hit 0.2 on a SPEC gear with
	/// g_SpecialGear 0.1 gives 50 + 10 + 5 = 65.
	/// </summary>
	public float GetGearHitRate()
	{
		float fPower2 = m_HitRate;
		MasteryMng.Ablilty ability = MasteryMng.GetInstance().GetMasteryAblilty(!(GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK));	
		fPower2 += m_HitRate * ability.g_Hit;
		
		if(m_GearType == XmlLoader.GearType.LINE)
		{
			fPower2 += m_HitRate * ability.g_LineGear;
		}
		else if(m_GearType == XmlLoader.GearType.SPEC)
		{
			fPower2 += m_HitRate * ability.g_SpecialGear;
		}
		
		return fPower2;
	}
	
	/// <summary>
	/// Same additive scheme, using g_Critical for the mastery part.
	/// </summary>
	public float GetGearCriticalRate()
	{
		float fPower2 = m_CriticalRate;
		MasteryMng.Ablilty ability = MasteryMng.GetInstance().GetMasteryAblilty(!(GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK));
		fPower2 += m_CriticalRate * ability.g_Critical;
		
		if(m_GearType == XmlLoader.GearType.LINE)
		{
			fPower2 += m_CriticalRate * ability.g_LineGear;
		}
		else if(m_GearType == XmlLoader.GearType.SPEC)
		{
			fPower2 += m_CriticalRate * ability.g_SpecialGear;
		}
		
		return fPower2;
	}
	
	/// <summary>
	/// Loads all stats for table id at the given level. m_nLevel is assigned first because
	/// GetLevelData, GetMaxExp and GetGearLevelUpCost all read it. Ends by refreshing the level
	/// label.
	/// </summary>
	public void SetData(int id, int level, int nGearExp)
	{
		m_nExp = nGearExp;
		m_nLevel = level;
		
		GearUpTable.LevelTable dbGearLevel = GearUpTable.GetInstance().GetData(id);
		m_nEndLevel = XmlLoader.GetInstance().GetGear(id).iEndLevel;
		
		m_InvokeInterval = dbGearLevel.m_fInterval;
		m_MinDistance = dbGearLevel.m_fMinDistance;
		m_fGearAttackPower = IMover.GetLevelData(m_nLevel, dbGearLevel.m_fDamage, dbGearLevel.m_fDamageUp, 0, 0);
		m_Enchantstone = dbGearLevel.m_EnchantStone;
		m_summonModelIndex = dbGearLevel.m_ModelID;
		m_fGearSpellPower = IMover.GetLevelData(m_nLevel, dbGearLevel.m_fSpellDamage, dbGearLevel.m_fSpellDamageUp, 0, 0);
		m_HitRate = IMover.GetLevelData(m_nLevel, dbGearLevel.m_fHitRate, dbGearLevel.m_fHitRateUp, 0, 0);
		m_CriticalRate = IMover.GetLevelData(m_nLevel, dbGearLevel.m_fCriticalrate, dbGearLevel.m_fCriticalrateUp, 0, 0);
		m_nExpMax = GearUpTable.GetInstance().GetMaxExp(m_nLevel, dbGearLevel.m_iExpGroup);
		m_SkillID = dbGearLevel.m_nSkillID;
		m_SkillID2 = dbGearLevel.m_nSkillID2;
		
		m_Attribute = dbGearLevel.m_attribute;
		
		m_bStringType = XmlLoader.GetInstance().GetGearforID(id).bStrongType;
		
		// When the gear entry is missing, grid size, grade, type and level-up cost keep their
		// previous values. The evolution id becomes 0, so the label and button logic treat the
		// gear as non-evolving.
		XmlLoader.Gears dbKindsOfGear = XmlLoader.GetInstance().GetGearforID(id);
		if(dbKindsOfGear != null)
		{
			m_GearGrade = dbKindsOfGear.GearGrade;
			m_iGridSizeH = dbKindsOfGear.iSizeH;
			m_iGridSizeW = dbKindsOfGear.iSizeV;		
			m_AddDmgType = dbKindsOfGear.AddDamageType;
			m_iEvolutionID = dbKindsOfGear.iEvolutionID;
			dmgType = dbKindsOfGear.dmgType;
			m_GearType = dbKindsOfGear.nType;
			m_iLvupcost = XmlLoader.GetInstance().GetGearLevelUpCost(m_nLevel, m_GearGrade);
		}
		else
		{
			m_iEvolutionID = 0;
			UnityEngine.Debug.LogError("기어의 그리드를 얻을수 없습니다.");
		}
		CreateLevel(level);
	}
	
	public HeroMng.HERO_DMG_TYPE GetDmgType()
	{
		return dmgType;
	}
	
	public XmlLoader.GearType GetGearType()
	{
		return m_GearType;
	}	
	
	/// <summary>
	/// At the end level with no evolution, the label reads "Lv{n} MAX" with gradient 6. Otherwise
	/// it reads "Lv{n}" with gradient 2, so level 5 shows "Lv5".
	/// </summary>
	protected virtual void CreateLevel(int level)
	{
		if(LV == null)
		{
			LV = ObjectMng.GetInstance().CreateLevel(m_bStringType);
		}
		
		if(LV)
		{
			tk2dTextMesh text = LV.GetComponent<tk2dTextMesh>();
			
			if(GetEndLevel() == GetLevel() && m_iEvolutionID == 0)
			{
				string str = string.Format("Lv{0} MAX",level);
				text.text = str;
				text.textureGradient = 6;
			}
			else
			{
				string str = string.Format("Lv{0}",level);
				text.text = str;
				text.textureGradient = 2;
			}
			text.Commit();
		}
	}
	
	/// <summary>
	/// Reloads stats using m_nModelIndex as the table id and resets exp to 0.
	/// </summary>
	private void SetCompleteData(int level)
	{
		SetData(m_nModelIndex, level, 0);
	}
	
	public int GetEndLevel()
	{
		return m_nEndLevel;
	}
	
	/// <summary>
	/// Returns false at the end level even when exp is full.
	/// </summary>
	public bool IsLevelUpAble()
	{
		if(m_nEndLevel == m_nLevel)
		{
			return false;		
		}
		
		if( m_nExp== m_nExpMax)
		{
			return true;
		}
		return false;
	}
	
	public int GetLevel()
	{
		return m_nLevel;
	}
	
	public int GetGridWidth()
	{
		return m_iGridSizeW;
	}
	
	public int GetGridHeight()
	{
		return m_iGridSizeH;
	}
	
	public bool GetGridCeilingType()
	{
		return m_bIsCeilingType;
	}
	
	public void RemoveTargetObj(GameObject go)
	{
		m_TargetObj.Remove(go);
	}
	
	/// <summary>
	/// Clears the list; a list never created is left as is.
	/// </summary>
	public void RemoveAllTargetObj()
	{
		if(m_TargetObj == null)
		{
			return;
		}
		
		for(int i=0; i<m_TargetObj.Count; i++)
		{
			m_TargetObj[i] = null;
		}
		
		m_TargetObj.Clear();
	}
	
	public float GetModelBoundY()
	{
		return m_ModelBounds.size.y;
	}
	
	public int GetGearModelIndex()
	{
		return m_nModelIndex;
	}
	
	public GearUpTable.GearAttribute GetGearAttribute()
	{
		return m_Attribute;
	}
	
	protected virtual void Start()
	{
		InitAnimations();
	}
	
	/// <summary>
	/// Prefers a SkinnedMeshRenderer child and falls back to a MeshRenderer. Setting
	/// sharedMaterial.color changes every object that uses that material. The bounds are taken at
	/// this moment.
	/// </summary>
	private void InitModel()
	{
		if(gameObject.GetComponentInChildren<SkinnedMeshRenderer>()==null)
		{
			model = gameObject.GetComponentInChildren<MeshRenderer>().gameObject;
		}
		else
		{
			model = gameObject.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;
		}
		model.renderer.sharedMaterial.color = IMover.DefaultMaterialColor;
		m_ModelBounds = model.renderer.bounds;
	}
	
	/// <summary>
	/// Sets wrap modes per clip. It adds an OnAttackEnd event at the very end of Attack, makes Idle
	/// the default clip, then plays Idle.
	/// </summary>
	private void InitAnimations()
	{
		if(animation)
		{
			if(animation.GetClip("Attack"))
			{
				animation.GetClip("Attack").wrapMode = WrapMode.Once;

				AnimationEvent animationEvent = new AnimationEvent();
				animationEvent.time = animation["Attack"].length;
				animationEvent.functionName = "OnAttackEnd";
				animation["Attack"].clip.AddEvent(animationEvent);
			}
			
			if(animation.GetClip("Idle"))
			{
				animation.GetClip("Idle").wrapMode = WrapMode.Loop;
			}
			
			if(animation.GetClip("Finish"))
			{
				animation.GetClip("Finish").wrapMode = WrapMode.Once;
			}
			
			if(animation.GetClip("Upgrade"))
			{
				animation.GetClip("Upgrade").wrapMode = WrapMode.Loop;
			}
			
			if(animation.GetClip("Idle"))
			{
				animation.clip = animation.GetClip("Idle");
			}
			
			PlayAnimation("Idle");
		}
	}
	
	public void SetGearEdit()
	{
		SetGearState(GType.GEAR_STATE.EDIT);
	}
	
	/// <summary>
	/// z is reset to m_fZ first; EDIT then lowers it by 0.05, so the result does not depend on
	/// earlier states. Movement is enabled only in EDIT.
	/// </summary>
	private void SetGearState(GType.GEAR_STATE state)
	{
		m_gearState = state;
		
		Vector3 pos = myTransform.position;
		pos.z = m_fZ;
		
		if(m_gearState == GType.GEAR_STATE.EDIT)
		{
			pos.z -= 0.05f;
			SetEnable(true);
		}
		else
		{
			SetEnable(false);
		}
		
		myTransform.position = pos;
	}
	
	public bool IsGearStateReady()
	{
		if(m_gearState == GType.GEAR_STATE.READY)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Waits fShowTime seconds, then marks the gear READY and starts the attack repeat.
	/// </summary>
	private IEnumerator ShowCompleteAni(float fShowTime)
	{
		yield return new WaitForSeconds(fShowTime);

		SetGearState(GType.GEAR_STATE.READY);
		StartAttackInvoke();
	}
	
	public void OnAttackEnd()
	{
		
	}
	
	public void OnAttackStart()
	{
		OnHitPoint();
	}
	
	public virtual void OnHitPoint()
	{
	}
	
	/// <summary>
	/// Adds the mastery share and rounds half up. 30 with 0.1 gives 33.5, which becomes 33; 25 with
	/// 0.1 gives 28.
	/// </summary>
	private int GetInvokeRating(float OrgValue)
	{
		float fValue = OrgValue;
		MasteryMng.Ablilty ability = MasteryMng.GetInstance().GetMasteryAblilty(!(GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK));
		fValue += OrgValue * ability.u_GearSkillInvokeRate;
		fValue += 0.5f;
		
		return (int)fValue;
	}
	
	/// <summary>
	/// Rolls the invoke chance for the second skill. If it succeeds, it scales cooldown, duration
	/// and buff values by grade and applies up to two buffs to the mover.
	/// </summary>
	public void DoUseSkill(IMover mover)
	{
		if(m_bUseSkill )
		{
			return;
		}
		
		if(m_SkillID2 == -1)
		{
			return ;
		}
		
		SkillTable.SkillDB skilldata = SkillTable.GetInstance().GetData(m_SkillID2);
		if(skilldata == null)
		{
			return;
		}
		
		if(Util.GetInstance().DoHaveChance( GetInvokeRating(skilldata.m_InvokeRating) ) )
		{
			int iSkillSlotCount = 0;
			
			// Grades I–IV map to 1–4 slots, V to 6 and VI to 8; any other grade leaves 0.
			if(m_GearGrade == XmlLoader.GEARGRADE.I)
			{
				iSkillSlotCount = 1;	
			}
			else if(m_GearGrade == XmlLoader.GEARGRADE.II)	
			{
				iSkillSlotCount = 2;					
			}
			else if(m_GearGrade == XmlLoader.GEARGRADE.III)	
			{
				iSkillSlotCount = 3;	
			}
			else if(m_GearGrade == XmlLoader.GEARGRADE.IV)	
			{
				iSkillSlotCount = 4;	
			}
			else if(m_GearGrade == XmlLoader.GEARGRADE.V)	
			{
				iSkillSlotCount = 6;	
			}
			else if(m_GearGrade == XmlLoader.GEARGRADE.VI)	
			{
				iSkillSlotCount = 8;	
			}
			
			int iCool = skilldata.m_iCollTime;
			float iDur = skilldata.m_fTime;
			
			// The change applies once per slot beyond the first. Grade III with cooldown 10 and
			// change -2 gives 10 + 2 × (-2) = 6.
			if(skilldata.m_iCollTimeChange != 0 && iSkillSlotCount > 1)
			{
				iCool += (iSkillSlotCount -1) * skilldata.m_iCollTimeChange;			
			}
			
			if(skilldata.m_fTimeChange != 0.0f && iSkillSlotCount > 1)
			{
				iDur += (iSkillSlotCount -1) * skilldata.m_fTimeChange;							
			}
			
			ReferSkill.ReferSkillDB buff1;
			ReferSkill.ReferSkillDB buff2;
			SkillTable.GetInstance().GetReferSkillData(m_SkillID2, out buff1, out buff2);
			
			if(buff1 != null)
			{
				int ex = 0;
				ex += (iSkillSlotCount-1) * skilldata.m_iReferValue1;
				ISkillButton.AddComponentSkill(mover.gameObject, buff1.m_iDest, buff1.m_iValue+ex, iDur, null, GetInvokeRating(skilldata.m_InvokeRating), true);
			}
			if(buff2 != null)
			{
				int ex = 0;				
				ex += (iSkillSlotCount-1) * skilldata.m_iReferValue2;				
				ISkillButton.AddComponentSkill(mover.gameObject, buff2.m_iDest, buff2.m_iValue+ex, iDur, null, GetInvokeRating(skilldata.m_InvokeRating), true);
			}	

			// A cooldown starts only if a buff was applied, and it blocks further uses until it
			// ends.
			if(buff1 != null || buff2 != null)
			{
				StartCoroutine(StartSkillCoolTime(iCool));
			}	
		}
	}
	
	private IEnumerator StartSkillCoolTime(float fShowTime)
	{
		m_bUseSkill = true;
		yield return new WaitForSeconds(fShowTime);
		m_bUseSkill = false;
	}
	
	protected virtual void Update()
	{
	}

	/// <summary>
	/// Removes the level-up button, spends gold or crystal points (CP) equal to nCost, and reloads
	/// stats at nLevel with exp reset to 0. It then plays Finish; READY follows after Finish's
	/// length.
	/// </summary>
	public void OnLevelUp(int nLevel, bool bUseCrystal, int nCost)
	{
		ReturnPoolRepairButton( );	
		
		if(bUseCrystal == false)
		{
			CollectionMng.GetInstance().UseGold(nCost);
		}
		else
		{
			CollectionMng.GetInstance().UseCP(nCost);			
		}
		
		SoundMng.GetInstance().PlaySound("gear_levelup", this.transform.position);
		SetCompleteData(nLevel);
		
		ObjectMng.GetInstance().CreateSfx(80014, gameObject, false, true);
		// With no Finish clip, GetAnimationTime returns 0, so READY follows almost at once.
		StartCoroutine(ShowCompleteAni(GetAnimationTime("Finish")));		
		PlayAnimation("Finish");
	
		if(m_HpBar && SystemOption.IsShowGearExpBar)
		{
			m_HpBar.GetComponent<HPBar>().ForceUpdate_HPBar();
		}
		
		CreateGearEvolutionButton();
	}
	
	public virtual void OnCreateFinish()
	{
		ObjectMng.GetInstance().CreateSfx(80007, gameObject, false, true);
		SoundMng.GetInstance().PlaySound("set_ok");
		
		// If anything throws, READY is scheduled after a fixed 0.5 seconds instead.
		try
		{
			StartCoroutine(ShowCompleteAni(GetAnimationTime("Finish")));
			PlayAnimation("Finish");			
		}
		catch(System.Exception)
		{
			StartCoroutine(ShowCompleteAni(0.5f));
		}
	}
	
	public void OnHPBarActive(bool bFlag)
	{
	}
	
	/// <summary>
	/// Uses 3D distance from the scroll camera with a strict less-than.
	/// </summary>
	private bool IsInCamera(float fDistance)
	{
		float fDis = Vector3.Distance(SceneMng.m_ScrollCamera.transform.position, myTransform.position);

		if(fDis < fDistance)
		{
			return true;
		}
		return false;
	}
	
	public void SkillForceReady()
	{
		if(m_skillButton == null)
		{
			return;
		}
		
		m_skillButton.GetComponent<GearSkillButton>().ForceReady();
	}

	public string GetGearItemName()
	{
		return XmlLoader.GetInstance().GetGearName(m_nHandle);		
	}
	
	protected virtual void Awake()
	{
		myTransform = this.transform;
		// Every gear starts in EDIT; READY is reached only through the completion paths.
		m_gearState = GType.GEAR_STATE.EDIT;
		m_fX = 0;
		m_fZ = myTransform.position.z;
		
		m_TargetObj = new List<GameObject>();
		boxCollider = GetComponent<BoxCollider>().bounds.size;
		// Runs before SetData, so with the base fields at their defaults the level (1) differs
		// from the end level (0), and a bar is created.
		CreateHPBar();
		
		Transform tran = Util.GetInstance().FindTransform(myTransform, "#shoot");
		if(tran !=null)
		{
			m_shootGO = tran.gameObject;
		}
		
		// Forces z scale to 1 and makes the collider 3 deep; the bounds were already read above.
		Vector3 scl = myTransform.localScale;
		scl.z = 1.0f;
		myTransform.localScale = scl;
		
		if(GetComponent<BoxCollider>())
		{
			Vector3 vSize = GetComponent<BoxCollider>().size;
			vSize.z = 3.0f;
			GetComponent<BoxCollider>().size = vSize;
		}
	}
	
	/// <summary>
	/// Skips the bar only for a gear at its end level with a nonzero evolution id.
	/// </summary>
	protected virtual void CreateHPBar()
	{
		if(GetEndLevel() == GetLevel() && m_iEvolutionID != 0)
		{
			return ;
		}
		
		GameObject hpBar  = ObjectMng.GetInstance().CreateHPbar(IMover.GearHPColor);
		m_HpBar = hpBar;
		hpBar.GetComponent<HPBar>().SetParentObject(this.gameObject);
	}
	
	public void ColliderEnable(bool bEnable)
	{
		GetComponent<BoxCollider>().enabled = bEnable;
	}
	
	public virtual void onAttack()
	{
	}
	
	public Floor GetFloor()
	{
		return m_currentFloor;
	}
	
	public void OnceLateUpdate()
	{
		m_bOnceLateUpdate = true;
	}
	
	/// <summary>
	/// Renderers and the level label change only when visibility differs from bShow. The bar and
	/// buttons are re-evaluated on every call.
	/// </summary>
	private void SetVisible(bool bVisible)
	{
		if(bShow != bVisible)
		{
			SkinnedMeshRenderer[] arrMeshs = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
			for(int i = 0 ; i < arrMeshs.Length; ++i)
			{
				SkinnedMeshRenderer mesh = arrMeshs[i];
				mesh.enabled = bVisible;
			}
			
			Renderer[] arrMesh2s = gameObject.GetComponentsInChildren<Renderer>();
			for(int i = 0 ; i < arrMesh2s.Length; ++i)
			{
				Renderer mesh = arrMesh2s[i];
				mesh.enabled = bVisible;
			}
			
			if(LV)
			{
				LV.SetActive(bVisible);
			}
		
			bShow = bVisible;
		}
		
		if(m_HpBar)
		{
			// The bar stays hidden when the option is off, a pack runs, the gear is at its end
			// level, or the mode is ATTACK.
			if(!SystemOption.IsShowGearExpBar || UIMng.RunningPack() || GetEndLevel() == GetLevel() 
				|| GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK)
			{
				m_HpBar.SetActive(false);
			}
			else
			{
				m_HpBar.SetActive(bVisible);
			}
		}
		
		if(m_GearLevelUpButton)
		{
			if(UIMng.RunningPack() || GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK)
			{
				m_GearLevelUpButton.SetActive(false);
			}
			else
			{
				m_GearLevelUpButton.SetActive(bVisible);
			}
		}
		
		if(m_GearEvolutionButton)
		{
			if(UIMng.RunningPack()  || GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK)
			{
				m_GearEvolutionButton.SetActive(false);
			}
			else
			{
				m_GearEvolutionButton.SetActive(bVisible);
			}
		}
	}
	
	/// <summary>
	/// Snaps to floor height and re-places the buttons and label once per OnceLateUpdate. It then
	/// shows the gear only within 1.5 units of the camera.
	/// </summary>
	protected virtual void LateUpdate()
	{
		if(m_bOnceLateUpdate == true)
		{
			Vector3 pos = myTransform.position;
			float fY = m_currentFloor.GetComponent<Floor>().GetFloorY();
			pos.y = fY;
			myTransform.position = pos;
			m_bOnceLateUpdate = false;
			
			SetRepariButtonPos();
			SetEvolutionButtonPos();
			SyncLevelUI();
		}

		if(IsInCamera(1.5f))
		{
			SetVisible(true);
		}
		else
		{
			SetVisible(false);
		}
	}

	/// <summary>
	/// Snaps x through GetBatchPos(false) and moves the label and level-up button with it;
	/// SetPositionAtFirst uses GetBatchPos(true) and does not move the button.
	/// </summary>
	public void SetPosition(float fX)
	{
		m_fX = ObjectArrangeControl.GetInstance().GetBatchPos(fX, false);
		
		Vector3 pos = myTransform.position;
		pos.x = m_fX;
		myTransform.position = pos;
		SyncLevelUI();
		
		SetRepariButtonPos();
	}
	
	public void SetPositionAtFirst(float fX)
	{
		m_fX = ObjectArrangeControl.GetInstance().GetBatchPos(fX, true);
		
		Vector3 pos = myTransform.position;
		pos.x = m_fX;
		myTransform.position = pos;
		SyncLevelUI();
	}
	
	/// <summary>
	/// Sets x and z directly and reads y from the current floor.
	/// </summary>
	public void InitPostion(float x)
	{
		m_fX = x;
		
		float y = m_currentFloor.GetComponent<Floor>().GetFloorY();
		Vector3 pos;
		pos.x = m_fX;
		pos.y = y;
		pos.z = m_fZ;
		myTransform.position = pos;
		SyncLevelUI();
	}
	
	/// <summary>
	/// Takes the floor's position as x and y and keeps the stored depth. On a left-facing floor it
	/// negates x scale on every call, so two calls restore the original.
	/// </summary>
	public void SetFloor(Floor floor)
	{
		InitModel();
		m_currentFloor = floor;

		Vector3 pos = m_currentFloor.GetPos();
		
		float fX = pos.x;
		float fY = pos.y;
		
		Vector3 vec;
		vec.x = fX;
		vec.y = fY;
		vec.z = m_fZ;
		myTransform.position = vec;
		
		m_fX = fX;
		
		if(m_currentFloor.IsDirectionLeft())
		{
			Vector3 scale = myTransform.localScale;
			scale.x = scale.x * -1;
			myTransform.localScale = scale;
		}
	}
	
	/// <summary>
	/// Keeps the label 0.05 below the gear in z.
	/// </summary>
	private void SyncLevelUI()
	{
		if(LV)
		{
			Vector3 pos = myTransform.position;
			pos.z -= 0.05f;
			
			LV.transform.position = pos;
		}
	}
	
	public float GetFloorY()
	{
		return m_currentFloor.GetFloorY();
	}
	
	public int GetFloorIndex()
	{
		return m_currentFloor.GetFloorIndex();
	}

	public int GetHandle()
	{
		return m_nHandle;
	}
	
	protected virtual void OnTriggerStay(Collider collider)
	{
	}
	
	/// <summary>
	/// Active only in ATTACK mode or while a pack runs. Movers whose tag counts as a gear target
	/// are added unless already dead.
	/// </summary>
	protected virtual void OnTriggerEnter(Collider collider)
	{
		if(GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK && UIMng.RunningPack() == false)
		{
			return;
		}
		
		if(IMover.IsAttackType(collider.tag, OType.MoverType.GEAR))
		{
			if(collider.gameObject.GetComponent<IMover>().IsDeath())
			{
				return;
			}
			
			m_TargetObj.Add(collider.gameObject);
		}
	}
	
	/// <summary>
	/// Removal does not check death, so a mover that died inside still leaves the list.
	/// </summary>
	protected virtual void OnTriggerExit(Collider collider)
	{
		if(GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK && UIMng.RunningPack() == false)
		{
			return;
		}
		
		if(IMover.IsAttackType(collider.tag, OType.MoverType.GEAR))
		{
			m_TargetObj.Remove(collider.gameObject);			
		}
	}
	
	/// <summary>
	/// Returns 0 when there is no Animation component or no such clip.
	/// </summary>
	public float GetAnimationTime(string strAnimationName)
	{
		if(animation && animation.GetClip(strAnimationName))
		{
			return animation[strAnimationName].length;
		}
		return 0;
	}
	
	/// <summary>
	/// Does nothing if the clip is already playing. Attack recalculates its speed and animates
	/// off-screen unless cull mode is on; other clips cull by renderer.
	/// </summary>
	public void PlayAnimation(string strAnimationName)
	{
		if(!animation)
		{
			return;
		}
		
		if(animation.IsPlaying(strAnimationName))
		{
			return;
		}
		
		if(strAnimationName.CompareTo("Attack") ==0)
		{
			CalcAttackSpeed();
			if(GameMng.m_bCullMode)
			{
				animation.cullingType = AnimationCullingType.BasedOnRenderers;
			}
			else
			{
				animation.cullingType = AnimationCullingType.AlwaysAnimate;
			}
		}
		else
		{
			animation.cullingType = AnimationCullingType.BasedOnRenderers;
		}
		
		animation.Play(strAnimationName);			
		
		switch(strAnimationName)
		{
		case "Idle":
		case "Upgrade":
			GetComponent<Animation>().wrapMode = WrapMode.Loop;
			break;
		case "Attack":
		case "Finish":
			GetComponent<Animation>().wrapMode = WrapMode.Once;
			break;
		}
	}
	
	public void StopAnimation(string strAnimationName)
	{
		// Any exception from Stop, such as a missing Animation component, is swallowed.
		try
		{
			animation.Stop(strAnimationName);			
		}
		catch(System.Exception)
		{
		}
	}
	
	public void SetModelIndex(int nModelIndex)
	{
		m_nModelIndex = nModelIndex;
	}
	
	/// <summary>
	/// Returns the pooled buttons and label before destroying the gear, so pooled objects are not
	/// destroyed with it.
	/// </summary>
	public void DestroyGear()
	{
		RemoveAllTargetObj();
		
		if(m_GearLevelUpButton)
		{
			ReturnPoolRepairButton();
		}
		
		if(m_GearEvolutionButton)
		{
			ReturnPoolEvolutionButton();
		}

		if(LV)
		{
			ObjectMng.PoolDespawn(LV.transform);
			LV = null;
		}

		Destroy(gameObject);
	}
	
	public void SetClear()
	{
		GameObject go = ObjectMng.GetInstance().CreateGuagebar();
		if(go)
		{
			// Passes a gauge this object, 0.5, and the name of the method DestroyGear.
			go.GetComponent<GuageSlider>().SetControlObject(gameObject, 0.5f,"DestroyGear");
		}
	}
	
	public void StopAttackInvoke()
	{
		CancelInvoke("onAttack");
	}
	
	/// <summary>
	/// The guard prevents a second repeating invoke. The first onAttack comes one interval after
	/// this call.
	/// </summary>
	public virtual void StartAttackInvoke()
	{
		if(!IsInvoking("onAttack"))
		{
			InvokeRepeating("onAttack", m_InvokeInterval, m_InvokeInterval);	
		}
	}
	
	public virtual void SetCompleted()
	{
		SetGearState(GType.GEAR_STATE.READY);
		StartAttackInvoke();
	}
	
	public void ShowCompleteGuage()
	{
		GameObject go = ObjectMng.GetInstance().CreateGuagebar();
		if(go)
		{
			// Same gauge pattern as SetClear, naming SetCompleteGear with a value of 1.0.
			go.GetComponent<GuageSlider>().SetControlObject(gameObject, 1.0f,"SetCompleteGear");
		}
	}
	
	public virtual void SetCompleteGear()
	{
		OnCreateFinish();
		SetCompleteData(m_nLevel);		
	}
	
	public void SetEnable(bool bFlag)
	{
		bMoveEnable = bFlag;
	}
	
	public bool IsDeath()
	{
		return false;
	}
	
	private void Die()
	{
		
	}
	
	public float GetX()
	{
		return m_fX;
	}
	
	/// <summary>
	/// The HP bar shows exp: the maximum exp serves as max HP here, and current exp as HP in GetHP.
	/// </summary>
	public int GetMaxHP()
	{
		return m_nExpMax;
	}
	
	public int GetExp()
	{
		return m_nExp;
	}
	
	public int GetHP()
	{
		return m_nExp;
	}
	
	public void SetLevelUpActive(bool bFlag)
	{
		if(m_GearLevelUpButton)
		{
			m_GearLevelUpButton.gameObject.SetActive(bFlag);
		}
	}
}
