/*
 * Adds a spell-defence rate to the host mover for m_fTime seconds; OnDestroy removes the entry
 * under the same handle.
 */
using UnityEngine;

public class SkillDefenceSpell : SkillBase 
{
	void OnDestroy()
	{
        gameObject.GetComponent<IMover>().RemoveSpellDefenceRate( m_nMyHandle );
    }

    public override void Apply(float fRate, float fTime, ISkillButton skillbutton)
    {
        base.Apply(fRate, fTime, skillbutton);

        gameObject.GetComponent<IMover>().AddSpellDefenceRate(m_nMyHandle, m_fValue);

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
