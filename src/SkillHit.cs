using UnityEngine;

/// <summary>
/// Same hit rate effect as SkillAttackHit; the HIT destination attaches this one.
/// </summary>
public class SkillHit : SkillBase 
{
	void OnDestroy()
	{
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
