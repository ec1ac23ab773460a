using UnityEngine;

/// <summary>
/// Changes defence by the rate for the duration; gear skills clear older copies before adding one.
/// </summary>
public class SkillDefence : SkillBase 
{
	void OnDestroy()
	{
        // Removes only this handle's entry, so other defence effects stay.
        gameObject.GetComponent<IMover>().RemoveDefenceRate(m_nMyHandle);
    }

    public override void Apply(float fRate, float fTime, ISkillButton skillbutton)
    {
        base.Apply(fRate, fTime, skillbutton);

        gameObject.GetComponent<IMover>().AddDefenceRate(m_nMyHandle, m_fValue);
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
