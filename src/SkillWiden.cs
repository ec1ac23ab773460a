using UnityEngine;

public class SkillWiden : SkillBase
{
	private void OnDestroy()
	{
	}
	
	public override void Apply(float fRate, float fTime, ISkillButton skillbutton)
	{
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
