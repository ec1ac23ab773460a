/*
 * A gear that strikes enemies overlapping it on its own floor. onAttack starts the animation when
 * the floor has enemies and the game is in attack mode or a pack runs. OnHitPoint plays the swing
 * effect and sound, then StartFindEnemy puts an invisible, immediately expiring bomb on each
 * overlapping enemy. Every bomb carries the gear's power and one critical roll shared by the whole
 * swing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class G_Grandscythe : IGear
{
	/// <summary>
	/// Zeroed at each hit point and raised once per enemy struck.
	/// </summary>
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
	}

	IEnumerator StartFindEnemy()
	{
		// Half the collider width is the gear's radius, half each enemy's bounds width is that
		// enemy's radius, and the two are tested as spheres.
		float fRadius = GetBoxCollider().x * 0.5f;
		List<GameObject> enemyList = m_currentFloor.GetComponent<Floor>().GetEnemyList();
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
					
					GameObject go = ObjectMng.GetInstance().AddBomb(m_currentFloor.GetComponent<Floor>(), enemyMover.gameObject);
					CBomb bomb = go.GetComponent<CBomb>();		
					bomb.SetSFXIndex(24004, gameObject, bCritical);
					bomb.SetDestroyTime( 0 );
					bomb.transform.localScale = Vector3.zero;
					bomb.SetAttackPower( fPower );				
					
					DoUseSkill(enemyObject.GetComponent<IMover>());
					// Spreads the hits over frames, one frame per enemy struck.
					yield return null;
				}	
			}
		}
	}

	public override void OnHitPoint()
	{
		m_TargetObj.Clear();

		// The sound plays only when the model is on screen; the effect always plays.
		if (model.renderer.isVisible) {
			SoundMng.GetInstance().PlaySound("cythe_hit", myTransform.position);
		}
		ObjectMng.GetInstance().CreateSfx(80009, gameObject, false, false);

		nLiveTargetCount = 0;
		StartCoroutine(FindEnemy());
	}
	
	protected override void OnTriggerStay(Collider collider) {}		
	protected override void OnTriggerEnter(Collider collider) {}
	protected override void OnTriggerExit(Collider collider) {}	
}
