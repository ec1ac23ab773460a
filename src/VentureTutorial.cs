/*
 * Leads the player through starting a venture with four tutorial buttons, TT0 to TT3, each opening
 * the next venture screen. After the final tap the venture starts and BackPanel covers the screen
 * for six seconds. Then time is paused and NewTutorialMng shows its next step.
 */
using System.Collections.Generic;
using UnityEngine;

public class VentureTutorial : MonoBehaviour
{
    private List<GameObject> m_TouchList = new List<GameObject>();

    /// <summary>
    /// The touch handlers reach index 3, so ButtonStep must stay at least 4.
    /// </summary>
    public int ButtonStep = 4;
    GameObject BackPanel;
    public void Init()
    {
        BackPanel = transform.FindChild("BackPanel").gameObject;
        BackPanel.SetActive(false);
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
        UIMng.GetInstance().ShowVentureSelect();
        m_TouchList[0].SetActive(false);
        m_TouchList[1].SetActive(true);
        NewTutorialMng.GetInstance().TweenStart(m_TouchList[1].transform.FindChild("Button").gameObject);
    }

    void Touch1()
    {
        UIMng.GetInstance().ShowTutorialVentureUI();
        m_TouchList[1].SetActive(false);
        m_TouchList[2].SetActive(true);
        NewTutorialMng.GetInstance().TweenStart(m_TouchList[2].transform.FindChild("Button").gameObject);
    }

    void Touch2()
    {
        m_TouchList[2].SetActive(false);
        m_TouchList[3].SetActive(true);
        NewTutorialMng.GetInstance().TweenStart(m_TouchList[3].transform.FindChild("Button").gameObject);
        UIMng.GetInstance().ShowVentureInfo(0);
    }

    void Touch3()
    {
        VentureInfo.GetInstance().OnStart();
        m_TouchList[3].SetActive(false);
        BackPanel.SetActive(true);
        // Invoke counts scaled time, so the six-second delay depends on the current
        // Time.timeScale.
        Invoke("StartSkillTutorial", 6.0f);
    }
    void StartSkillTutorial()
    {
        BackPanel.SetActive(false);
        // The game stays frozen until another handler restores timeScale, as SkillUseTutorial's
        // Touch0 does.
        Time.timeScale = 0;
        NewTutorialMng.GetInstance().Show();
    }
}
