/*
 * Scrolls the camera to a fixed height, then walks through growing the top-floor hero with TT
 * panels 0 to 4. The steps are: tap the floor, open hero control, switch from the description to
 * the grow screen, press max, and confirm. Each handler triggers its UI action before advancing to
 * the next panel. Touch4 pays the food cost and hands back to NewTutorialMng 1.5 seconds later.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroGrowTutorial : MonoBehaviour
{
	List<GameObject> m_TouchList		= new List<GameObject>();
	/// <summary>
	/// Init caches this many panels, but the handlers only use entries 0 to 4.
	/// </summary>
	public int ButtonStep = 6;

	// Use this for initialization
	public void Init()
	{
		// localPosition returns a Vector3 copy, so y is edited on the copy and the whole vector is
		// written back; C# rejects assigning .y directly on the property.
		Vector3 _v = SceneMng.m_ScrollCamera.transform.localPosition;
		_v.y = -1036.09f;
		SceneMng.m_ScrollCamera.transform.localPosition = _v;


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
		Floor.GetTopFloor().OnPressUI();
		Floor.GetTopFloor().OnReleaseUI();
	
		m_TouchList[0].SetActive(false);
		m_TouchList[1].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(m_TouchList[1].transform.FindChild("Button").gameObject);
	}

	void Touch1()
	{
		FloorMenu.GetInstance().OnHeroControl();
		
		m_TouchList[1].SetActive(false);
		m_TouchList[2].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(m_TouchList[2].transform.FindChild("Button").gameObject);
	}

	void Touch2()
	{
		UIMng.GetInstance().HideHeroDescription();
		// The grow screen opens for the hero summoned on the top floor; its handle is converted to
		// a HeroMng index first.
		UIMng.GetInstance().ShowHeroGrow( HeroMng.GetInstance().GetIndex(Floor.GetTopFloor().GetSummonHeroHandle()), HeroMng.CALLTYPE.NONE);

		m_TouchList[2].SetActive(false);
		m_TouchList[3].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(m_TouchList[3].transform.FindChild("Button").gameObject);
	}

	void Touch3()
	{
		UIMng.GetInstance().GrowMaxBtn();

		m_TouchList[3].SetActive(false);
		m_TouchList[4].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(m_TouchList[4].transform.FindChild("Button").gameObject);
	}

	void Touch4()
	{
		// The food charged is whatever GetNeedFood returns for 1, 2 and grade N, and it is spent
		// before TutorialGrowBtn runs.
		CollectionMng.GetInstance().UseFood(HeroMng.GetInstance().GetNeedFood(1, 2, HeroMng.HERO_GRADE.N));
		UIMng.GetInstance().TutorialGrowBtn();
		m_TouchList[4].SetActive(false);

		Invoke("NextTutorial", 1.5f);
	}

	void NextTutorial()
	{
		NewTutorialMng.GetInstance().Show();
	}
}
