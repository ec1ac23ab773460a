/*
 * Base for the skill effect components: Apply stores the value, the duration and the button, and
 * takes a unique handle, which subclasses use to add and later remove their rate entries.
 */
using UnityEngine;

public class SkillBase : MonoBehaviour 
{
    /// <summary>
    /// A static counter shared by every effect; each Apply takes the current value and increments
    /// it, so handles do not repeat.
    /// </summary>
    public static int		m_nSkillHandle		= 0;

    protected float			m_fValue;
    protected float			m_fTime;
    protected int			m_nMyHandle;
    protected ISkillButton	m_skillbutton;

    public float GetSkillValue()
    {
        return m_fValue;
    }

	/// <summary>
	/// 스킬 적용..
	/// </summary>
	/// <param name="fRate">스킬 이펙트 (값)</param>
	/// <param name="fTime">스킬 적용 시간</param>
    public virtual void Apply(float fRate, float fTime, ISkillButton skillbutton)
    {
        m_skillbutton   = skillbutton;
        m_nMyHandle     = m_nSkillHandle++;
        m_fValue        = fRate;
        m_fTime         = fTime;
    }	
}
