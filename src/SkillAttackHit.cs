using UnityEngine;

/// <summary>
/// Raises hit rate by the value for the duration; the handle removes only this entry on destroy.
/// </summary>
public class SkillAttackHit : SkillBase 
{
	void OnDestroy()
	{
        // Runs on timeout or on early Destroy, so the rate never outlives the component.
        gameObject.GetComponent<IMover>().RemoveHitRate(m_nMyHandle);
    }

    public override void Apply(float fRate, float fTime, ISkillButton skillbutton)
    {
        base.Apply(fRate, fTime, skillbutton);

        gameObject.GetComponent<IMover>().AddHitRate(m_nMyHandle, m_fValue);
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
