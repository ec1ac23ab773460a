using UnityEngine;

/// <summary>
/// Changes critical rate for the duration; the handle lets several crit effects stack and end on
/// their own.
/// </summary>
public class SkillCritical : SkillBase 
{
	void OnDestroy()
	{
        // Runs on timeout or early Destroy, removing only this entry.
        gameObject.GetComponent<IMover>().RemoveCriticalRate(m_nMyHandle);
    }

    public override void Apply(float fRate, float fTime, ISkillButton skillbutton)
    {
        base.Apply(fRate, fTime, skillbutton);

        gameObject.GetComponent<IMover>().AddCriticalRate(m_nMyHandle, m_fValue);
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
