/*
 * A skill button whose cooldown countdown pauses while its owner is silenced and shows whole
 * seconds left. When the countdown ends it enables the UIButton, and HookUseSkill disables it
 * again after each use. CoolTime is a callback registered elsewhere and stopped with
 * CancelInvoke("CoolTime"). It stops early if the master object is gone. Init needs a sibling
 * named TimeText.
 */
using UnityEngine;

public class DockSkillButton : ISkillButton
{
    protected override void Start()
    {
        base.Start();

        // 쿨타임이 돌기 전까지 활성화 시키지 않는다.
        GetComponent<UIButton>().isEnabled = false;
    }

    protected override void Init()
    {
        // Foot Button에는 소숫점없이 시간 숫자만 출력한다.
        m_timeText = transform.parent.FindChild("TimeText").GetComponent<tk2dTextMesh>();
        m_timeText.gameObject.SetActive(false);
    }

    protected override int GetLevel()
    {
        // Assumes the master carries a CHero component.
        return m_MasterGO.GetComponent<CHero>().GetSkillLevel();
    }

    protected override void CoolTime()
    {
        if (m_MasterGO == null)
        {
            CancelInvoke("CoolTime");
            return;
        }

        float dTime = Time.time - dStart;

        // 기절 상태면 현재까지 걸린 시간을 체크하고
        // 기절 상태가 풀리면 다시 현재까지 걸린 시간에 오프셋을 더해둔다.
        if (IsApplySilence())
        {
            // Zero marks "not paused", so only the first silenced tick records when the pause
            // began.
            if (fAccumPause == 0)
            {
                fAccumPause = Time.time;
            }
            return;
        }
        else
        {
            if (fAccumPause != 0)
            {
                // Shifts the start forward by the paused span. For example, start 10, silenced at
                // 13 and released at 18 moves the start to 15, so elapsed time at 18 is 3.
                dStart += Time.time - fAccumPause;
            }

            fAccumPause = 0;
        }

        dTime = Time.time - dStart;

        // With a cooldown of 10 and elapsed 3.7 seconds, the cast gives 3, so 7 is shown.
        int nLastTime = m_nSkillCoolTime - (int)dTime;

        m_timeText.text = nLastTime.ToString();
        m_timeText.Commit();

        // 초과
        if ((int)dTime >= m_nSkillCoolTime)
        {
            // Marks the skill ready, stops the callback, clears targets and hides the label after
            // resetting it to "0".
            m_bReadySkill = true;

            CancelInvoke("CoolTime");
            m_TargetObj.Clear();
            GetComponent<UIButton>().isEnabled = true;
            m_timeText.text = "0";
            m_timeText.Commit();
            m_timeText.gameObject.SetActive(false);
        }
    }

    protected override void CreateSFX()
    {
        GameObject goMaster = m_MasterGO;
        if (goMaster == null)
        {
            return;
        }

        // The sound plays at the master's position for every master, before the type-specific
        // effect below.
        SoundMng.GetInstance().PlaySound("hero_skill", goMaster.transform.position);

        // 영웅횃불 SFX
        if (m_MasterGO.GetComponent<IMover>() != null)
        {
            HeroMng.HeroTable table = m_MasterGO.GetComponent<IMover>().GetHeroTable();
            if (table != null)
            {
            }
          
        }
        // 기어 SFX
        else if (m_MasterGO.GetComponent<IGear>() != null)
        {
            // Only masters without IMover but with IGear get this effect, which is spawned by
            // numeric id on the master.
            ObjectMng.GetInstance().CreateSfx(80039, goMaster.gameObject, false, true);
        }
    }

    protected override void HookUseSkill()
    {
        base.HookUseSkill();

        // 일단 쿨타임 후에 다시 활성화 시킨다.
        GetComponent<UIButton>().isEnabled = false;
    }

    /// <summary>
    /// The empty override means no per-frame work runs for this button.
    /// </summary>
    protected override void LateUpdate()
    {
    }
}
