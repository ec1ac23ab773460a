/*
 * A skill button that floats above a gear object and counts down its cooldown without any silence
 * pause. When the countdown ends in ATTACK game type, the skill fires at once. In any other type
 * the button becomes clickable. LateUpdate stops everything when the gear is missing or dead.
 * Otherwise it re-anchors the button above the model every 30 frames.
 */
using UnityEngine;
using System.Collections;

public class GearSkillButton : ISkillButton 
{
    protected override void Start()
    {
        base.Start();

        // 쿨타임이 돌기 전까지 활성화 시키지 않는다.
        GetComponent<UIButton>().isEnabled = false;
        // Lets drags over the button scroll the scene camera, so SceneMng.m_ScrollCamera must
        // exist before Start.
        GetComponent<UIDragCamera>().draggableCamera = SceneMng.m_ScrollCamera.GetComponent<UIDraggableCamera>();
    }

    protected override int GetLevel()
    {
        if (m_MasterGO == null)
        {
            return 0;
        }

        // Returns level 0 when no master is attached.
        return m_MasterGO.GetComponent<IGear>().GetLevel();
    }

    protected override void CoolTime()
    {
        float dTime = Time.time - dStart;
        // For example, a cooldown of 8 with 2.9 seconds elapsed shows 6.
        int nLastTime = m_nSkillCoolTime - (int)dTime;

        m_timeText.text = nLastTime.ToString();
        m_timeText.Commit();

        // 초과
        if ((int)dTime >= m_nSkillCoolTime)
        {
            m_bReadySkill = true;

            CancelInvoke("CoolTime");
            m_TargetObj.Clear();
            m_timeText.gameObject.SetActive(false);

            // In ATTACK mode the player never clicks. The button stays disabled and UseSkill
            // starts immediately.
            if (GameMng.GAME_TYPE == GAMETYPE.GameType.ATTACK)
            {
                GetComponent<UIButton>().isEnabled = false;
                StartCoroutine(UseSkill());
            }
            else
	        {
                GetComponent<UIButton>().isEnabled = true;
	        }
        }

    }

    private void UpdatePos()
    {
        if (m_MasterGO == null)
        {
            return;
        }

        Vector3 vPos = m_MasterGO.transform.position;

        float yAdd = 0.0f;
        // The model's bound height times 1.1 puts the button just above the top. A bound of 2.0
        // raises it by 2.2.
        yAdd = m_MasterGO.GetComponent<IGear>().GetModelBoundY() * 1.1f;

        vPos.y += yAdd;

        transform.position = vPos;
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

    protected override void LateUpdate()
    {
        // 몬스터가 죽거나 타겟이 사라진 경우 쿨타임도 종료시킨다.
        if (m_MasterGO == null || m_MasterGO.GetComponent<IGear>().IsDeath())
        {
            CancelInvoke("CoolTime");
            m_TargetObj.Clear();

            transform.position = vScale;
            return;
        }

        // 변경되는 위치를 실시간 매칭 시킨다.
        if (Time.frameCount % 30 == 0)
        {
            UpdatePos();
        }
    }
}
