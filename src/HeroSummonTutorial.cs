/*
 * Leads a hero summon with four TT panels. The steps are: tap the floor m_nSummonedHeroCount
 * stairs below the top, open the summon menu, pick hero slot 0, and place the hero through
 * HeroFloorBatchTutorial. The last step then returns control to NewTutorialMng. Each handler
 * performs its action before switching panels.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroSummonTutorial : MonoBehaviour
{
	List<GameObject> m_TouchList		= new List<GameObject>();
	/// <summary>
	/// This has no initializer, so it stays 0 unless set. The handlers reach panel 3, so it needs
	/// to be at least four.
	/// </summary>
	public int ButtonStep;


	// Use this for initialization
	public void Init()
	{
		for (int _i = 0; _i < ButtonStep; ++_i)
		{
			m_TouchList.Add(transform.FindChild(StringMng.GetInstance().SumString("TT", _i.ToString())).gameObject);
			m_TouchList[_i].SetActive(false);
			m_TouchList[_i].transform.FindChild("Button").GetComponent<UIButtonMessage>().target = gameObject;
		}

		m_TouchList[0].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(m_TouchList[0].transform.FindChild("Button").gameObject);
	}


	void Touch0()
	{
		// Worked example: with the top floor at index 3 and no summoned heroes, stair 3 (the top
		// floor itself) is tapped; after one summon, stair 2 is tapped.
		Floor.GetFloorByStair(Floor.GetTopFloor().GetFloorIndex() - NewTutorialMng.m_nSummonedHeroCount).OnPressUI();
		Floor.GetFloorByStair(Floor.GetTopFloor().GetFloorIndex() - NewTutorialMng.m_nSummonedHeroCount).OnReleaseUI();
		
		m_TouchList[0].SetActive(false);
		m_TouchList[1].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(m_TouchList[1].transform.FindChild("Button").gameObject);
	}


	void Touch1()
	{
		FloorMenu.GetInstance().OnSummonHero();
		
		m_TouchList[1].SetActive(false);
		m_TouchList[2].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(m_TouchList[2].transform.FindChild("Button").gameObject);
	}

	void Touch2()
	{
		// Slot 0 is the first entry in the hero list.
		HeroList.GetInstance().OnSelectSlot(0);
		
		m_TouchList[2].SetActive(false);
		m_TouchList[3].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(m_TouchList[3].transform.FindChild("Button").gameObject);
	}

	void Touch3()
	{
		UIMng.GetInstance().HeroFloorBatchTutorial();

		m_TouchList[3].SetActive(false);
		NewTutorialMng.GetInstance().Show();
	}

}
