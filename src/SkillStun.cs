/*
 * Adds a -100 rate to movement and attack speed on the object's IMover under this skill's handle,
 * and removes both when the component is destroyed after m_fTime seconds.
 */
using UnityEngine;

public class SkillStun : SkillBase
{

	private void OnDestroy()
	{
		this.gameObject.GetComponent<IMover>().RemoveSpeedRate(m_nMyHandle);
		this.gameObject.GetComponent<IMover>().RemoveAtkSpeedRate(m_nMyHandle);
	}

	public override void Apply(float fRate, float fTime, ISkillButton skillbutton)
	{
		base.Apply(fRate, fTime, skillbutton);

		this.gameObject.GetComponent<IMover>().AddSpeedRate(m_nMyHandle, -100);
		this.gameObject.GetComponent<IMover>().AddAtkSpeedRate(m_nMyHandle, -100);

		Destroy(this, m_fTime);

	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
