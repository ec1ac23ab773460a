using UnityEngine;

public class SkillSpeed : SkillBase
{

	private void OnDestroy()
	{
		this.gameObject.GetComponent<IMover>().RemoveSpeedRate(m_nMyHandle);
	}

	public override void Apply(float fRate, float fTime, ISkillButton skillbutton)
	{
		base.Apply(fRate, fTime, skillbutton);

		this.gameObject.GetComponent<IMover>().AddSpeedRate(m_nMyHandle, m_fValue);

		// Only this component is removed after m_fTime. OnDestroy then takes back the rate added
		// under m_nMyHandle.
		Destroy(this, m_fTime);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
