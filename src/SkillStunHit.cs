using UnityEngine;

public class SkillStunHit : SkillBase
{

	private void OnDestroy()
	{
	}

	/// <summary>
	/// Adds no rate of its own. It only exists for m_fTime, then removes itself.
	/// </summary>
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
