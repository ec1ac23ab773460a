/*
 * Runs a five-step tutorial overlay for hero enchanting. Init finds child panels named "TT" plus
 * each index, hides them all, and then shows only panel 0 with its button tweened. Each TouchN
 * handler performs the real game action for its step, hides panel N and shows and tweens panel
 * N+1, so the handlers must fire in order. The last step charges gold and food, runs the tutorial
 * enchant and returns control to NewTutorialMng after 1.5 seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroEnchantTutorial : MonoBehaviour
{
	/// <summary>
	/// Holds one panel per step; index N is the panel that TouchN closes. Only Init fills it, so
	/// every handler depends on Init having run first.
	/// </summary>
	List<GameObject> m_TouchList		= new List<GameObject>();
	/// <summary>
	/// The handlers reach entry 4, so this needs to be at least five.
	/// </summary>
	public int nButtonStep = 5;

	// Use this for initialization
	public void Init()
	{
		for (int _i = 0; _i < nButtonStep; ++_i)
		{
			m_TouchList.Add(transform.FindChild(StringMng.GetInstance().SumString("TT", _i.ToString())).gameObject);
			m_TouchList[_i].SetActive(false);
			// Pointing each button's UIButtonMessage at this object routes its click to the
			// private TouchN methods here by message name.
			m_TouchList[_i].transform.FindChild("Button").GetComponent<UIButtonMessage>().target = gameObject;
		}

		m_TouchList[0].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(m_TouchList[0].transform.FindChild("Button").gameObject);

		HeroMng.GetInstance().AddTutorialEnchantHero();
	}

	void Touch0()
	{
		// A press followed by a release on the top floor's stair simulates a complete tap on that
		// floor.
		Floor.GetFloorByStair(Floor.GetTopFloor().GetFloorIndex()).OnPressUI();
		Floor.GetFloorByStair(Floor.GetTopFloor().GetFloorIndex()).OnReleaseUI();
		
		m_TouchList[0].SetActive(false);
		m_TouchList[1].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(m_TouchList[1].transform.FindChild("Button").gameObject);
	}

	void Touch1()
	{
		UIMng.GetInstance().ShowHeroDescription(HeroMng.GetInstance().GetIndex(17179998), Floor.GetTopFloor());
		
		m_TouchList[1].SetActive(false);
		m_TouchList[2].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(m_TouchList[2].transform.FindChild("Button").gameObject);
	}

	void Touch2()
	{
		UIMng.GetInstance().GetHeroDescription().GetComponent<HeroDescription>().GoEnchant();

		m_TouchList[2].SetActive(false);
		m_TouchList[3].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(m_TouchList[3].transform.FindChild("Button").gameObject);
	}

	void Touch3()
	{

		UIMng.GetInstance().GetHeroEnchant().GetComponent<HeroEnchant>().OnSelectSlot(17179996);

		m_TouchList[3].SetActive(false);
		m_TouchList[4].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(m_TouchList[4].transform.FindChild("Button").gameObject);
	}

	void Touch4()
	{
		CollectionMng.GetInstance().UseGold(100);
		CollectionMng.GetInstance().UseFood(100);
	
		UIMng.GetInstance().GetHeroEnchant().GetComponent<HeroEnchant>().TutorialEnchant();
		UIMng.GetInstance().HideHeroEnchant();
		
		m_TouchList[4].SetActive(false);
	
		// Invoke finds NextTutorial by name 1.5 seconds later, so renaming that method silently
		// breaks the handoff.
		Invoke("NextTutorial", 1.5f);
	}

	void NextTutorial()
	{
		NewTutorialMng.GetInstance().Show();
	}
}
