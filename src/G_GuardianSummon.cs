/*
 * A gear with no attack, per-frame update, level display or HP bar of its own. When completed by
 * either path, it creates a skill button for its skill ID.
 */
using UnityEngine;

public class G_GuardianSummon : IGear
{
	public override void StartAttackInvoke()
	{
		base.StartAttackInvoke();
	}

	public override void SetCompleted()
	{
		base.SetCompleted();
		CreateSkillButton();
	}
	
	public override void SetCompleteGear()
	{
		base.SetCompleteGear();
		CreateSkillButton();
	}	
	
	void CreateSkillButton()
	{
		// Stops a second completion call from making another button.
		if( m_skillButton ) return;
		SkillTable.SkillDB skill = SkillTable.GetInstance().GetData( m_SkillID );
		
		if( skill != null )
		{
			GameObject go = ObjectMng.GetInstance().CreateGearSkillButton();
			m_skillButton = go;
			m_skillButton.GetComponent<GearSkillButton>().InitSkill( gameObject, m_SkillID );
		}
	}
	
	public override void onAttack()
	{}	
	
	protected override void Update(){}
	protected override void CreateLevel( int level ){}
	protected override void CreateHPBar() {}
}
