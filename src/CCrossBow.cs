/*
 * Drives a crossbow gear. onAttack finds the nearest enemy ahead on the same floor and plays the
 * attack only when one is found. OnHitPoint fires a single-target shot through the CCannonBomb
 * projectile, with no splash and no impact effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CCrossBow : IGear {

    private GameObject m_TargetObject = null;
	
	public CCrossBow() {
	}
	
	public override void onAttack() {

		if ( GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK )
		{
			if (	UIMng.RunningPack() == false )
				return;
		}

		StartCoroutine("FindEnemy");
		
		if (m_TargetObject != null) {
			PlayAnimation("Attack");
		}
	}
	
	private IEnumerator FindEnemy() {

		yield return StartCoroutine("StartFindEnemy");
	}																			
	
	private IEnumerator StartFindEnemy() {

		float m_MaxDistance = 9999.0f;
		GameObject targetObject = null;
		
		List<GameObject> enemyList	= m_currentFloor.GetComponent<Floor>().GetEnemyList();
		
		foreach (GameObject go in enemyList) {
			if (go ==null || go.GetComponent<IMover>().IsDeath())
				continue;

			// The enemy's own floor must also equal the crossbow's, not just appear in the floor's
			// list.
			if ( go.gameObject.GetComponent<IMover>().GetFloor() != GetFloor() )
				continue;

			// Keeps only enemies at or right of the crossbow on a left-direction floor, otherwise
			// at or left of it.
			if (m_currentFloor.IsDirectionLeft()){
				if(myTransform.position.x > go.transform.position.x) continue;
			} else {
				if(myTransform.position.x < go.transform.position.x) continue;
			}
			
			float fDistance = Vector3.Distance(myTransform.position, go.transform.position);
			fDistance = Mathf.Abs(fDistance);
			
			// Enemies nearer than m_MinDistance are skipped; the nearest remaining one becomes the
			// target.
			if(fDistance  < m_MinDistance ) continue;
			
			if (fDistance < m_MaxDistance) {
				m_MaxDistance = fDistance;
				targetObject = go;
			}
		}
		
		m_TargetObject = targetObject;

		yield return null;
	}

	public override void OnHitPoint() {
		if (m_TargetObject == null) return;
		if (m_TargetObject.GetComponent<IMover> ().IsDeath()) return;

		// The shot sound plays only while the model is visible.
		if (model.renderer.isVisible)
        	SoundMng.GetInstance().PlaySound("xbow_shoot", myTransform.position);

		DoUseSkill(m_TargetObject.GetComponent<IMover>());

		bool bCritical = Util.GetInstance().DoHaveChance(GetGearCriticalRate());

		GameObject CannonBomb = ObjectMng.GetInstance().AddCannonBomb(m_currentFloor.GetComponent<Floor>(), m_TargetObject.gameObject);
		
		CCannonBomb pCannonBomb = CannonBomb.GetComponent<CCannonBomb>();
		// Power goes through with no type bonus, and false turns splash off.
		pCannonBomb.SetDamage(GetGearPower(), false, bCritical);
		pCannonBomb.SetSFXIndex(-1, gameObject);
	}

	protected override void OnTriggerStay(Collider collider) {
	}
	
	protected override void OnTriggerEnter(Collider collider) {
		return;
	}
	
	protected override void OnTriggerExit(Collider collider) {
		return;
	}
	
}
