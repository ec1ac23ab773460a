/*
 * Disables the skill button for the effect's duration unless its cooldown is running, then removes
 * itself; on destruction the button is re-enabled if no cooldown is running.
 */
using UnityEngine;

public class SkillSilence : SkillBase
{

	private void OnDestroy()
	{
		if(m_skillbutton != null && !m_skillbutton.IsCoolTimeRunning())
			m_skillbutton.GetComponent<UIButton>().isEnabled = true;
	}

	public override void Apply(float fRate, float fTime, ISkillButton skillbutton)
	{
		if(skillbutton != null && !skillbutton.IsCoolTimeRunning())
			skillbutton.GetComponent<UIButton>().isEnabled = false;

		base.Apply(fRate, fTime, skillbutton);

		Destroy(this, m_fTime);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
