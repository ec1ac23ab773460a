/*
 * A seal gear that strikes enemies overlapping it on its own floor. onAttack starts the animation
 * when the floor has enemies and the game is in attack mode or a pack runs. At the hit point it
 * sweeps them, putting an invisible, immediately expiring bomb on each one. After the sweep it
 * plays a fixed effect and sound once if at least one enemy was hit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class G_Sealstone : IGear
{
	int nLiveTargetCount = 0;

	public override void onAttack()
	{
		if (GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK &&
		    UIMng.RunningPack() == false)
		{
			return;
		}
		
		List<GameObject> enemyList = m_currentFloor.GetComponent<Floor>().GetEnemyList();
		
		if (enemyList.Count > 0)
		{
			PlayAnimation("Attack");
		}
	}

	IEnumerator FindEnemy()
	{
		yield return StartCoroutine("StartFindEnemy");

		// Read after StartFindEnemy has finished, so it counts every enemy struck in this sweep.
		if (nLiveTargetCount > 0)
		{
			ObjectMng.GetInstance().CreateSfx(80008, gameObject, true, true);
			SoundMng.GetInstance().PlaySound("sealstone_attack", myTransform.position);
		}
	}

	IEnumerator StartFindEnemy()
	{
		// Sphere test radius: half the collider width, against half each enemy's bounds width.
		float fRadius = GetBoxCollider().x * 0.5f;
		List<GameObject> enemyList = m_currentFloor.GetComponent<Floor>().GetEnemyList();
		// One critical roll is shared by all bombs in the sweep.
		bool bCritical = Util.GetInstance().DoHaveChance( GetGearCriticalRate() );
		float fPower = GetGearPower();
		  
		for( int i = 0; i < enemyList.Count; ++i )
		{			
			GameObject enemyObject = enemyList[i];			
			if (enemyObject == null)
			{
				continue;
			}
			IMover enemyMover = enemyObject.GetComponent<IMover>();

			if (enemyMover.IsDeath())
			{
				continue;
			}
			
			if( enemyMover.GetFloor() != GetFloor() )
			{
				continue;
			}
			
			float fEnemyRadius = enemyObject.GetComponent<BoxCollider>().bounds.size.x * 0.5f;
			if( Util.GetInstance().SphereIntersection( myTransform.position, enemyObject.transform.position, fRadius, fEnemyRadius) )
			{
				if( IMover.IsAttackType(enemyObject.tag, OType.MoverType.GEAR ) )
				{
					++nLiveTargetCount;
					
					GameObject go = ObjectMng.GetInstance().AddBomb(m_currentFloor.GetComponent<Floor>(), enemyObject);
					CBomb bomb = go.GetComponent<CBomb>();					
					bomb.SetDestroyTime( 0 );
					bomb.transform.localScale = Vector3.zero;
					bomb.SetAttackPower( fPower );
					bomb.SetSFXIndex(-1, gameObject, bCritical);	
					
					DoUseSkill(enemyObject.GetComponent<IMover>());
					// One frame per enemy struck.
					yield return null;
				}	
			}
		}
	}

	public override void OnHitPoint()
	{
		m_TargetObj.Clear();
		
		// Zeroed so FindEnemy's check reflects only this sweep.
		nLiveTargetCount = 0;
		StartCoroutine(FindEnemy());
	}
	
	protected override void OnTriggerStay(Collider collider) {}		
	protected override void OnTriggerEnter(Collider collider) {}
	protected override void OnTriggerExit(Collider collider) {}	
}
