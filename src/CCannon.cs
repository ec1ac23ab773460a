/*
 * Drives a cannon gear that fires a splash bomb at the nearest enemy in front of it. onAttack runs
 * the search and plays the attack animation only if a target was found. OnHitPoint then builds the
 * bomb with power, a hero-type bonus, a critical roll and attribute effects. It clears the target
 * so the next attack searches again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CCannon : IGear {

    private GameObject m_TargetObject = null;
	
	public CCannon() {
	}
	
	public override void onAttack()	{

        if ( GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK )
        {
            if (UIMng.RunningPack() == false)
                return;
        }

		// The coroutine body runs synchronously up to its first yield, which comes after
		// m_TargetObject is set, so the check below sees this search's result.
		StartCoroutine("FindEnemy");
		if (m_TargetObject != null) {
			PlayAnimation("Attack");
		}
	}
	
	private IEnumerator FindEnemy() {

		yield return StartCoroutine("StartFindEnemy");
	}																			
	
	private IEnumerator StartFindEnemy() {
		// Despite its name, this holds the smallest distance seen so far; starting at 9999 lets
		// the first valid enemy win.
		float m_MaxDistance = 9999.0f;
		
		GameObject targetObject = null;

		List<GameObject> enemyList	= m_currentFloor.GetComponent<Floor>().GetEnemyList();

		foreach (GameObject go in enemyList) {
			if (go ==null || go.GetComponent<IMover>().IsDeath())
				continue;

			// On a left-direction floor only enemies at or right of the cannon count, otherwise
			// only those at or left of it. E.g. a cannon at x 2 with enemies at 1 and 3 keeps only
			// 3 when IsDirectionLeft.
			if (m_currentFloor.IsDirectionLeft()){
				if(myTransform.position.x > go.transform.position.x) continue;
			} else {
				if(myTransform.position.x < go.transform.position.x) continue;
			}

			float fDistance = Vector3.Distance(myTransform.position, go.transform.position);
			fDistance = Mathf.Abs(fDistance);

			// Enemies closer than m_MinDistance are skipped, which gives the cannon a dead zone.
			if(fDistance  < m_MinDistance ) continue;

			if (fDistance < m_MaxDistance) {
				m_MaxDistance = fDistance;
				targetObject = go;
			}
		}

		m_TargetObject = targetObject;
		yield return null;
	}
	
	protected override void Awake() {
		base.Awake();
	}

	public override void OnHitPoint() {

		if (m_TargetObject == null) return;
		if (m_TargetObject.GetComponent<IMover> ().IsDeath()) return;

		GameObject CannonBomb = ObjectMng.GetInstance().AddCannonBomb(m_currentFloor.GetComponent<Floor>(), m_TargetObject.gameObject);

		CCannonBomb	pCannonBomb = CannonBomb.GetComponent<CCannonBomb>();

		//## Add Gear Type bonus
		float fAttackPower	= GetGearPower();

 		// Power doubles when the target hero's type matches the gear's m_AddDmgType; e.g. 40
 		// against a Fairy from a FAIRY gear becomes 80. Non-hero targets keep the base power.
 		if( m_TargetObject.GetComponent<CHero>() )
 		{
			HeroMng.HERO_TYPE	TargetType	= m_TargetObject.GetComponent<CHero>().GetHeroTable().m_HeroXML.Hero_Type;
			switch( m_AddDmgType )
			{
			case	XmlLoader.GearAddDmgType.DEMIGOT:	if( TargetType == HeroMng.HERO_TYPE.Demigod )	fAttackPower *= 2.0f;		break;
			case	XmlLoader.GearAddDmgType.FAIRY:		if( TargetType == HeroMng.HERO_TYPE.Fairy )		fAttackPower *= 2.0f;		break;
			case	XmlLoader.GearAddDmgType.HUMAN:		if( TargetType == HeroMng.HERO_TYPE.Human )		fAttackPower *= 2.0f;		break;
			case	XmlLoader.GearAddDmgType.DRAGON:	if( TargetType == HeroMng.HERO_TYPE.Dragon )	fAttackPower *= 2.0f;		break;
			case	XmlLoader.GearAddDmgType.GOLEM:		if( TargetType == HeroMng.HERO_TYPE.Golem )		fAttackPower *= 2.0f;		break;
			default:																															break;
			}
 		}


		bool bCritical = Util.GetInstance().DoHaveChance(GetGearCriticalRate());
		// Splash is on for cannon bombs, and a single critical roll covers the main hit and every
		// splash hit.
		pCannonBomb.SetDamage(fAttackPower, true, bCritical);
		pCannonBomb.SetSFXIndex(80002, gameObject);
		
		// The attribute picks the bomb's impact effect and a muzzle effect on m_shootGO; FIRE and
		// any unlisted attribute share the default pair.
		switch ( m_Attribute )
		{
			case GearUpTable.GearAttribute.FIRE: 
			default:
			{
				pCannonBomb.SetSFXIndex(80002, gameObject);
				if (m_shootGO != null)
				{
					ObjectMng.GetInstance().CreateSfx(80010, m_shootGO, false,false);	
				}
			}
				break;
			case GearUpTable.GearAttribute.ICE: 
			{
				pCannonBomb.SetSFXIndex(80003, gameObject);
				if (m_shootGO != null)
				{
					ObjectMng.GetInstance().CreateSfx(80011, m_shootGO, false,false);
				}
			}
				break;
			case GearUpTable.GearAttribute.POISON: 
			{
				pCannonBomb.SetSFXIndex(80006, gameObject);
				if (m_shootGO != null)
				{
					ObjectMng.GetInstance().CreateSfx(80013, m_shootGO, false,false);	
				}
			}
				break;
			case GearUpTable.GearAttribute.LIGHT: 
			{
				pCannonBomb.SetSFXIndex(80005, gameObject);
				if (m_shootGO != null)
				{
					ObjectMng.GetInstance().CreateSfx(80012, m_shootGO, false,false);
				}
			}
				break;
		}

		// The firing sound plays only while the model is on screen.
		if (model.renderer.isVisible)
			SoundMng.GetInstance().PlaySound("cannon_shoot", myTransform.position);

		DoUseSkill(m_TargetObject.GetComponent<IMover>());
		
		// Cleared so the next onAttack must find a fresh target.
		m_TargetObject = null;
	}

	/// <summary>
	/// Targets come from the floor's enemy list, so the trigger overrides do nothing.
	/// </summary>
	protected override void OnTriggerStay(Collider collider) {
	}
	
	protected override void OnTriggerEnter(Collider collider) {
		return;
	}
	
	protected override void OnTriggerExit(Collider collider) {
		return;
	}

}
