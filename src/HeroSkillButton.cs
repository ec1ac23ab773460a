/*
 * A skill button that tracks its hero every frame at 1.2 times the collider height. Its cooldown
 * pauses while the hero is silenced and never shows below zero. When the cooldown ends for a
 * friendly hero in ATTACK mode, the button stays disabled. The skill then fires after a delay from
 * the skill data, but only once the hero is attacking. In all other cases the button is enabled. A
 * missing or dead hero returns the button to the pool.
 */
using UnityEngine;
using System.Collections;

public class HeroSkillButton : ISkillButton
{
    UISprite m_sprite;

    protected override void Awake()
    {
        base.Awake();

        // Requires a child named Background. Enable toggles only this sprite's visibility, not
        // whether the button can be clicked.
        m_sprite = transform.FindChild("Background").GetComponent<UISprite>();
    }

    public void Enable(bool bFlag)
    {
        m_sprite.enabled = bFlag;
    }

    protected override void Start()
    {
        base.Start();

        // 쿨타임이 돌기 전까지 활성화 시키지 않는다.
        GetComponent<UIButton>().isEnabled = false;
        GetComponent<UIDragCamera>().draggableCamera = SceneMng.m_ScrollCamera.GetComponent<UIDraggableCamera>();      
    }

    protected override int GetLevel()
    {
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
            // Zero means "not paused", so the pause start is recorded once per silence.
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
                // Adds the silenced span to the start, so the paused time does not count toward
                // the cooldown.
                dStart += Time.time - fAccumPause;
            }

            fAccumPause = 0;
        }

        dTime = Time.time - dStart;

        int nLastTime = m_nSkillCoolTime - (int)dTime;

        // 쿨이 끝나는 시점을 보정한다.
        if (nLastTime < 0)
        {
            nLastTime = 0;
        }

        m_timeText.text = nLastTime.ToString();
        m_timeText.Commit();

        // 초과
        if ((int)dTime >= m_nSkillCoolTime)
        {
            m_bReadySkill = true;
            m_TargetObj.Clear();
            m_timeText.gameObject.SetActive(false);

            if (GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK && m_MasterGO.GetComponent<IMover>().IsFriendly())
            {
                GetComponent<UIButton>().isEnabled = false;

                // If the hero is not attacking yet, CoolTime stays scheduled, and each later call
                // repeats this check until it is.
                if (m_MasterGO.GetComponent<IMover>().IsAttack())
                {
                    CancelInvoke("CoolTime");
                    // The m_fInvokeType value is used as the delay in seconds before UseSkill
                    // runs.
                    StartCoroutine(AutoUseSkill(m_skillDB.m_fInvokeType));
                }
            }
            else
            {
                    CancelInvoke("CoolTime");
                    GetComponent<UIButton>().isEnabled = true;
            }
        }
    }

    private IEnumerator AutoUseSkill(float fShowTime)
    {
        yield return new WaitForSeconds(fShowTime);
        StartCoroutine(UseSkill());
    }

    protected override void HookUseSkill()
    {
        base.HookUseSkill();

        // 일단 쿨타임 후에 다시 활성화 시킨다.
        GetComponent<UIButton>().isEnabled = false;
    }

    // 실시간 추격
    protected override void LateUpdate()
    {
        if (m_MasterGO == null || m_MasterGO.GetComponent<IMover>().IsDeath())
        {
            CancelInvoke("CoolTime");
            m_TargetObj.Clear();
            // Returns the button to the pool, and the early return skips repositioning.
            ObjectMng.PoolDespawn(this.transform);
            return;
        }

        Vector3 parentPos = m_MasterGO.transform.position;
        float y = 0.0f;
        // A collider 1.5 units tall places the button 1.8 units above the hero's position.
        y = m_MasterGO.GetComponent<IMover>().GetBoxCollider().bounds.size.y * 1.2f;

        parentPos.y += y;
        transform.position = parentPos;
    }
}
