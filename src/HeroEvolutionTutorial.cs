/*
 * Runs a four-panel hero-evolution tutorial using the same TT panel scheme, and Init also adds a
 * tutorial hero through HeroMng. The handlers are numbered Touch1 to Touch4 while the panels are
 * indexed 0 to 3, so TouchN hides panel N-1. Touch4 removes two fixed hero handles, adds the
 * evolved tutorial hero and opens the gacha screen in evolution mode. CloseEvolution hides that
 * screen and resumes NewTutorialMng.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroEvolutionTutorial : MonoBehaviour
{
	List<GameObject> m_TouchList		= new List<GameObject>();
	public int nButtonStep				= 4;

	// Use this for initialization
	public void Init()
	{
		for (int _i = 0; _i < nButtonStep; ++_i)
		{
			m_TouchList.Add(transform.FindChild(StringMng.GetInstance().SumString("TT", _i.ToString())).gameObject);
			m_TouchList[_i].SetActive(false);
			m_TouchList[_i].transform.FindChild("Button").GetComponent<UIButtonMessage>().target = gameObject;
		}
 
		m_TouchList[0].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(m_TouchList[0].transform.FindChild("Button").gameObject);

		HeroMng.GetInstance().AddTutorialEvolutionHero();
	}

	void Touch1()
	{
		UIMng.GetInstance().ShowHeroManagement();

		m_TouchList[0].SetActive(false);
		m_TouchList[1].SetActive(true);
		// Tweens the button of list entry 1, the one just shown.
		NewTutorialMng.GetInstance().TweenStart(m_TouchList[1].transform.FindChild("Button").gameObject);
	}

	void Touch2()
	{
		// Gold and food are deducted before the evolution window opens, and the amounts are fixed
		// here rather than looked up.
		CollectionMng.GetInstance().UseGold(10000);
		CollectionMng.GetInstance().UseFood(10000);

		UIMng.GetInstance().HideHeroManagement();
		UIMng.GetInstance().ShowEvolutionHero(HeroMng.CALLTYPE.NONE, 17179995);

		m_TouchList[1].SetActive(false);
		m_TouchList[2].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(m_TouchList[2].transform.FindChild("Button").gameObject);
	}

	void Touch3()
	{
		UIMng.GetInstance().GetEvolutionHero().GetComponent<HeroEvolutionUI>().TutorialSelect();

		m_TouchList[2].SetActive(false);
		m_TouchList[3].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(m_TouchList[3].transform.FindChild("Button").gameObject);
	}

	void Touch4()
	{
		UIMng.GetInstance().HideEvolutionHero();
		// The evolution window is hidden first so the gacha screen that TutorialEvolution opens is
		// not stacked under it.
		TutorialEvolution();

		m_TouchList[3].SetActive(false);
	}

	void CloseEvolution()
	{
		UIMng.GetInstance().HideHeroGacha();
		NewTutorialMng.GetInstance().Show();
	}

	void TutorialEvolution()
	{
		// Both handles are removed before the evolved hero is added, so the roster ends with the
		// single replacement hero.
		HeroMng.GetInstance().RemoveHero(17179995);
		HeroMng.GetInstance().RemoveHero(17179996);
		HeroMng.GetInstance().AddTutorialEvolutionedHero();

		UIMng.GetInstance().ShowHeroGacha(HeroGacha.GachaType.EVOLUTION);
	}
}
