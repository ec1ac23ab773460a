/*
 * A gear that plays its attack animation in attack mode or while a pack runs. When OnHitPoint
 * runs, it damages every live, active enemy on its floor, using its skill and drawing a
 * half-second laser to each. It then plays one effect and one sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class G_Beholder : IGear
{
	public override void onAttack()
	{				
		if (GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK &&
		    UIMng.RunningPack() == false)
		{
			return;
		}
		
		PlayAnimation("Attack");
	}
	
	public override void OnHitPoint()
	{
		List<GameObject> enemyList = m_currentFloor.GetComponent<Floor>().GetEnemyList();
		for( int i = 0; i < enemyList.Count; ++i )
		{
			if( enemyList[i] != null )
			{
				IMover enemyMover = enemyList[i].GetComponent<IMover>();
				
				if (enemyMover.IsDeath() == false &&
				    enemyMover.IsTurnOff() == false)
				{
					DoUseSkill( enemyList[i].GetComponent<IMover>() );
					StartCoroutine(AddDamageCo( enemyMover, GetGearPower(), gameObject, false, false ));
					
					GameObject go = ObjectMng.GetInstance().CreateLaser( );
					go.GetComponent<Laser>().SetObject( 0.5f, gameObject, enemyMover.gameObject);
				}
			}
		}
		
		// The count includes null and dead entries, so the effect and sound play even when no
		// enemy was hit.
		if( enemyList.Count > 0 ) { 
			ObjectMng.GetInstance().CreateSfx(80004, GetShootPos() );
			SoundMng.GetInstance().PlaySound("eob_attack", myTransform.position);
		}
		
		m_TargetObj.Clear();
	}
	
	IEnumerator AddDamageCo( IMover mover, float fDamage, GameObject go, bool bFlag1, bool bFlag2 )
	{
		StartCoroutine(mover.AddDamage( fDamage, go.gameObject, bFlag1, bFlag2, false ));
		yield return null;
	}
	
	/// <summary>
	/// Trigger handling is emptied; targets come only from the floor's enemy list.
	/// </summary>
	protected override void OnTriggerStay(Collider collider) {}
	protected override void OnTriggerEnter(Collider collider) {}
	protected override void OnTriggerExit(Collider collider) {}
}
