using UnityEngine;

/// <summary>
/// Stores its value and removes itself after the duration; it changes no stats.
/// </summary>
public class SkillAtkHp : SkillBase 
{
    void OnDestroy()
	{
    }

    public override void Apply(float fRate, float fTime, ISkillButton skillbutton)
    {
        base.Apply(fRate, fTime, skillbutton);

        // Removes itself after m_fTime seconds.
        Destroy(this, m_fTime);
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
