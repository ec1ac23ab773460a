/*
 * Adds a spell-power rate to the host mover for m_fTime seconds, keyed by this component's handle,
 * which OnDestroy uses to remove it.
 */
using UnityEngine;

public class SkillAttackSpell : SkillBase 
{
	void OnDestroy()
	{
        gameObject.GetComponent<IMover>().RemoveSpellPowerRate(m_nMyHandle);
    }

    public override void Apply(float fRate, float fTime, ISkillButton skillbutton)
    {
        base.Apply(fRate, fTime, skillbutton);

        gameObject.GetComponent<IMover>().AddSpellPowerRate(m_nMyHandle, m_fValue);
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
