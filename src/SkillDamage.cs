using UnityEngine;

/// <summary>
/// Only stores its value; it never removes itself and changes no stats.
/// </summary>
public class SkillDamage : SkillBase 
{
    void OnDestroy()
	{
    }

    public override void Apply(float fRate, float fTime, ISkillButton skillbutton)
    {
        base.Apply(fRate, fTime, skillbutton);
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
