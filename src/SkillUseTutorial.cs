/*
 * Has the player fire a hero skill during the tutorial. One highlighted button triggers every
 * active pooled skill button, lets time run for half a second, then pauses the game and returns to
 * NewTutorialMng.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillUseTutorial : MonoBehaviour
{
    private List<GameObject> m_TouchList = new List<GameObject>();

    public int ButtonStep = 1;

    private bool bFlag = false;
    public void Init()
    {
        for (int i = 0; i < ButtonStep; ++i)
        {
            m_TouchList.Add(transform.FindChild("TT" + i.ToString()).gameObject);
            m_TouchList[i].SetActive(false);
            m_TouchList[i].transform.FindChild("Button").GetComponent<UIButtonMessage>().target = gameObject;
        }

        m_TouchList[0].SetActive(true);
        NewTutorialMng.GetInstance().TweenStart(m_TouchList[0].transform.FindChild("Button").gameObject);
    }

    void Touch0()
    {
        m_TouchList[0].SetActive(false);

        string SkillButtonName = "HeroSkillButton(Clone)";
        // Pooled buttons carry a three-digit suffix from 001 to 010, and the pool is reached three
        // parents up, under GameScripts/PoolManager.
        for (int i = 1; i <= 10; ++i)
        {
            if( transform.parent.parent.parent.FindChild("GameScripts").FindChild("PoolManager").FindChild(SkillButtonName + string.Format("{0:D3}", i)).gameObject.activeInHierarchy == true)
            {
                StartCoroutine(transform.parent.parent.parent.FindChild("GameScripts").FindChild("PoolManager").FindChild(SkillButtonName + string.Format("{0:D3}", i)).GetComponent<HeroSkillButton>().UseSkill());
                // Time resumes so the skill coroutine and the scaled-time Invoke can advance.
                // bFlag stops TimeSet from being scheduled more than once when several buttons are
                // active.
                Time.timeScale = 1.0f;
                if (bFlag == false)
                {
                    Invoke("TimeSet", 0.5f);
                    bFlag = true;
                }
            }
        }
    }

    void TimeSet()
    {
        Time.timeScale = 0;
        NewTutorialMng.GetInstance().Show();
    }
}
