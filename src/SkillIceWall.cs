/*
 * Freezes the host by adding -100 to both move speed and attack speed under one handle for m_fTime
 * seconds; OnDestroy removes both entries.
 */
using UnityEngine;

public class SkillIceWall : SkillBase 
{
    void OnDestroy()
	{
        gameObject.GetComponent<IMover>().RemoveSpeedRate( m_nMyHandle );
        gameObject.GetComponent<IMover>().RemoveAtkSpeedRate( m_nMyHandle );
    }

    public override void Apply(float fRate, float fTime, ISkillButton skillbutton)
    {
        base.Apply(fRate, fTime, skillbutton);

        gameObject.GetComponent<IMover>().AddSpeedRate(m_nMyHandle, -100f );
        gameObject.GetComponent<IMover>().AddAtkSpeedRate(m_nMyHandle, -100f );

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
