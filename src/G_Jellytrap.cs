/*
 * A trap gear that strikes enemies overlapping it on its own floor. onAttack starts the animation
 * when the floor has enemies and the game is in attack mode or a pack runs. OnHitPoint resets the
 * hit count and runs FindEnemy. That sweep puts an invisible, immediately expiring bomb on each
 * overlapping enemy, then plays the configured effect and sound once if anything was hit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class G_Jellytrap : IGear
{
	public string m_SoundName;
	public int m_SfxIndex = -1;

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

		// Runs only after StartFindEnemy has finished all its frames, so the count covers the
		// whole sweep.
		if (nLiveTargetCount > 0)
		{
			// An index of -1 means no effect, and an empty m_SoundName means no sound.
			if (m_SfxIndex != -1)
			{
				ObjectMng.GetInstance().CreateSfx(m_SfxIndex, gameObject, true, true);
			}
			if (m_SoundName.Equals(string.Empty) == false)
			{
				SoundMng.GetInstance().PlaySound(m_SoundName, myTransform.position);
			}
		}
	}

	IEnumerator StartFindEnemy()
	{
		// The gear's radius is half its collider width and each enemy's radius is half its bounds
		// width; they are tested as spheres.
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
					bomb.SetDestroyTime( 0 );
					bomb.transform.localScale = Vector3.zero;
					bomb.SetAttackPower( fPower );
					// The bomb gets index -1 here; the trap's own effect plays once in FindEnemy
					// instead.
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
		
		// Must be zeroed before the new sweep counts hits.
		nLiveTargetCount = 0;
		StartCoroutine(FindEnemy());
	}
	
	protected override void OnTriggerStay(Collider collider) {}		
	protected override void OnTriggerEnter(Collider collider) {}
	protected override void OnTriggerExit(Collider collider) {}	
}
