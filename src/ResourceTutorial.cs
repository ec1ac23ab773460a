/*
 * Walks the player through raising gold production as a chain of four tutorial buttons, TT0 to
 * TT3, each aimed at this object. Init shows only TT0. Each TouchN handler hides button N-1, shows
 * and highlights button N, and moves the resource panel on one step. Touch4 ends the chain and
 * hands control back to NewTutorialMng.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceTutorial : MonoBehaviour
{
    private List<GameObject> m_TouchList = new List<GameObject>();

    /// <summary>
    /// The touch handlers reach index 3, so ButtonStep must be at least 4.
    /// </summary>
    public int ButtonStep = 4;

    public void Init()
    {
        for (int i = 0; i < ButtonStep; ++i)
        {
            // Init appends without clearing, so a second call adds duplicates after the first
            // entries.
            m_TouchList.Add(transform.FindChild("TT" + i.ToString()).gameObject);
            m_TouchList[i].SetActive(false);
            m_TouchList[i].transform.FindChild("Button").GetComponent<UIButtonMessage>().target = gameObject;
        }

        m_TouchList[0].SetActive(true);
        NewTutorialMng.GetInstance().TweenStart(m_TouchList[0].transform.FindChild("Button").gameObject);
    }

    void Touch1()
    {
        m_TouchList[0].SetActive(false);
        m_TouchList[1].SetActive(true);
        NewTutorialMng.GetInstance().TweenStart(m_TouchList[1].transform.FindChild("Button").gameObject);
        UIMng.GetInstance().ShowResourceUp(ResourceUp.CallType.NONE);
    }

    void Touch2()
    {
        m_TouchList[1].SetActive(false);
        m_TouchList[2].SetActive(true);
        NewTutorialMng.GetInstance().TweenStart(m_TouchList[2].transform.FindChild("Button").gameObject);
        UIMng.GetInstance().GetResourceUp().GetComponent<ResourceUp>().OnTutorialGoldUp();
    }

    void Touch3()
    {
        m_TouchList[2].SetActive(false);
        m_TouchList[3].SetActive(true);
        NewTutorialMng.GetInstance().TweenStart(m_TouchList[3].transform.FindChild("Button").gameObject);

        // Spends 240 food, raises the gold production level by one and refreshes the panel for
        // that resource type.
        CollectionMng.GetInstance().UseFood(240);
        CollectionMng.GetInstance().SetGoldProductLevel(CollectionMng.GetInstance().GetGoldProductLevel()+1);
        UIMng.GetInstance().SetResourceUp(ResourceUp.ResouceType.GOLD_PRODUCT);

        SceneMng.GetInstance().HideMessageBoxYesNo();
    }

    void Touch4()
    {
        m_TouchList[3].SetActive(false);
        // Sets the level to 1, whatever it was before the tutorial.
        CollectionMng.GetInstance().SetGoldProductLevel(1);
        UIMng.GetInstance().SetResourceUp(ResourceUp.ResouceType.GOLD_PRODUCT);

        UIMng.GetInstance().HideResourceUp();
        NewTutorialMng.GetInstance().Show();
    }
}
