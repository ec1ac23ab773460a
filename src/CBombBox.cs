/*
 * Drives a bomb-throwing gear: onAttack plays its attack animation, and OnHitPoint rolls power and
 * critical once and plants a bomb on the first living target in m_TargetObj.
 */
using UnityEngine;

public class CBombBox : IGear {

	public override void onAttack() {
		// Outside attack mode the gear acts only while UIMng reports a running pack.
		if ( GameMng.GAME_TYPE != GAMETYPE.GameType.ATTACK )
		{
			if( UIMng.RunningPack() == false )
				return;
		}

		PlayAnimation("Attack");
	}

	public override void OnHitPoint() {

		float fAttackPower = GetGearPower();

		bool bCritical = Util.GetInstance().DoHaveChance(GetGearCriticalRate());

		foreach (GameObject target in m_TargetObj) {
			if ( target != null && !target.GetComponent<IMover>().IsDeath() ) {
				GameObject bomb = ObjectMng.GetInstance().AddBomb(m_currentFloor.GetComponent<Floor>(), target.gameObject);

				CBomb bombScript = bomb.GetComponent<CBomb>();
				bombScript.SetSFXIndex(80001, gameObject, bCritical);
				bombScript.SetAttackPower(fAttackPower);
                bombScript.SetDirection ( m_currentFloor.IsDirectionLeft() );
				DoUseSkill(target.GetComponent<IMover>());
				// Stops after the first bomb, so each hit places one bomb.
				break;
			}
		}
	}
}
