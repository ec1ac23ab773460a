/*
 * Walks through choosing a main hero with five TT panels. The steps are: open hero management,
 * switch to the heroes info screen, select slot 0, raise a yes/no box, and confirm. Touch4 makes
 * the hero at HeroMng info index 0 the main hero and closes the info screen and the message box.
 * It then returns control to NewTutorialMng.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainHeroTutorial : MonoBehaviour
{
	private GameMng m_GameMng	= null;
	List<GameObject> m_TouchList		= new List<GameObject>();
	public int ButtonStep				= 5;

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

	public void Touch0()
	{
		UIMng.GetInstance().ShowHeroManagement();
		m_TouchList[0].SetActive(false);
		m_TouchList[1].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(m_TouchList[1].transform.FindChild("Button").gameObject);
	}

	public void Touch1()
	{
		UIMng.GetInstance().HideHeroManagement();
		// Management is hidden before heroes info opens, so the two screens are never shown
		// together.
		UIMng.GetInstance().ShowHerosInfo();

		m_TouchList[1].SetActive(false);
		m_TouchList[2].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(m_TouchList[2].transform.FindChild("Button").gameObject);
	}

	public void Touch2()
	{
		HeroList.GetInstance().OnSelectSlot(0);
		
		m_TouchList[2].SetActive(false);
		m_TouchList[3].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(m_TouchList[3].transform.FindChild("Button").gameObject);
	}

	public void Touch3()
	{
		// The box targets this object, with empty first and second strings and body text taken
		// from StringMng entry 1676.
		SceneMng.GetInstance().ShowMessageBoxYesNo(gameObject, string.Empty, string.Empty, StringMng.GetInstance().Get(1676));
		
		m_TouchList[3].SetActive(false);
		m_TouchList[4].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(m_TouchList[4].transform.FindChild("Button").gameObject);
	}

	public void Touch4()
	{
		// SetMainHero receives true and the iHandle of the hero at info index 0.
		UIMng.GetInstance().SetMainHero(true, HeroMng.GetInstance().GetHeroInfo(0).iHandle);
		UIMng.GetInstance().HideHerosInfo();
		SceneMng.GetInstance().HideMessageBoxYesNo();
		
		m_TouchList[4].SetActive(false);
		NewTutorialMng.GetInstance().TweenStart(m_TouchList[2].transform.FindChild("Button").gameObject);
	
		NewTutorialMng.GetInstance().Show();
	}
}
