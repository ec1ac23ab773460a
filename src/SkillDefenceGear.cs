using UnityEngine;

/// <summary>
/// Stores its value for the duration and then removes itself; it changes no stats.
/// </summary>
public class SkillDefenceGear : SkillBase 
{
	void OnDestroy()
	{
    }

    public override void Apply(float fRate, float fTime, ISkillButton skillbutton)
    {
        base.Apply(fRate, fTime, skillbutton);
        Destroy (this, m_fTime);
	}

    // Use this for initialization
    void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	}
}
