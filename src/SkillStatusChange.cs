/*
 * Applies the same rate m_fValue to the attack power, spell power, defence and spell defence of
 * the object's IMover, registered under this skill's handle. Destroy(this, m_fTime) removes only
 * this component after m_fTime seconds, and OnDestroy removes all four rates by the same handle.
 */
using UnityEngine;

public class SkillStatusChange : SkillBase
{

	private void OnDestroy()
	{
		this.gameObject.GetComponent<IMover>().RemoveAttackPowerRate(m_nMyHandle);
		this.gameObject.GetComponent<IMover>().RemoveSpellPowerRate(m_nMyHandle);
		this.gameObject.GetComponent<IMover>().RemoveDefenceRate(m_nMyHandle);
		this.gameObject.GetComponent<IMover>().RemoveSpellDefenceRate(m_nMyHandle);

	}

	public override void Apply(float fRate, float fTime, ISkillButton skillbutton)
	{
		base.Apply(fRate, fTime, skillbutton);

		this.gameObject.GetComponent<IMover>().AddAttackPowerRate(m_nMyHandle, m_fValue);
		this.gameObject.GetComponent<IMover>().AddSpellPowerRate(m_nMyHandle, m_fValue);
		this.gameObject.GetComponent<IMover>().AddDefenceRate(m_nMyHandle, m_fValue);
		this.gameObject.GetComponent<IMover>().AddSpellDefenceRate(m_nMyHandle, m_fValue);


		Destroy(this, m_fTime);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
