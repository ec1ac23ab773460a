/*
 * Adds an attack-speed rate to the host mover for m_fTime seconds; when the timed Destroy fires,
 * OnDestroy removes the entry under the same handle.
 */
using UnityEngine;

public class SkillAtkSpeed : SkillBase 
{
    void OnDestroy()
	{
        gameObject.GetComponent<IMover>().RemoveAtkSpeedRate(m_nMyHandle);
    }

    public override void Apply(float fRate, float fTime, ISkillButton skillbutton)
    {
        base.Apply(fRate, fTime, skillbutton);

        gameObject.GetComponent<IMover>().AddAtkSpeedRate(m_nMyHandle, m_fValue);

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
