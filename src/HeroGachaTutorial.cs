/*
 * Guides a hero purchase from the shop. Init caches nButtonCount panels and shows panel 0. Touch0
 * opens the shop, Touch1 swaps the shop menu for the hero-buy view, and Touch2 makes the tutorial
 * purchase and closes that view. Touch3 counts the finished run in the static nHeroCount and
 * returns control to NewTutorialMng.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroGachaTutorial : MonoBehaviour
{
	List<GameObject> m_TouchList		= new List<GameObject>();
	/// <summary>
	/// Init reads panels 0 and 2 and the handlers reach panel 2, so this must be at least 3 by the
	/// time Init runs.
	/// </summary>
	public int nButtonCount				= 0;


	// Use this for initialization
	public static int nHeroCount		= 0;
	/// <summary>
	/// nHeroCount above is static, so it is shared by every instance and outlives any one tutorial
	/// object; only Touch3 increments it.
	/// </summary>
	public void Init()
	{
		for (int _i = 0; _i < nButtonCount; ++_i)
		{
			m_TouchList.Add(transform.FindChild(StringMng.GetInstance().SumString("TT", _i.ToString())).gameObject);
			m_TouchList[_i].SetActive(false);
			m_TouchList[_i].transform.FindChild("Button").GetComponent<UIButtonMessage>().target = gameObject;
		}
 
		m_TouchList[0].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(m_TouchList[0].transform.FindChild("Button").gameObject);

		// On the run after one completed purchase (count 1), the button and cursor on panel 2 are
		// moved to fixed local y values. Only y changes, and x and z keep their current values.
		if (nHeroCount == 1)
		{
			Vector3 _v = m_TouchList[2].transform.FindChild("Button").localPosition;
			_v.y = -95.83f;
			m_TouchList[2].transform.FindChild("Button").localPosition = _v;

			_v = m_TouchList[2].transform.FindChild("TouchCursor").localPosition;
			_v.y = -109.2354f;
			m_TouchList[2].transform.FindChild("TouchCursor").localPosition = _v;
		}
	}

	public void Touch0()
	{
		SceneMng.GetInstance().ShowShop();

		m_TouchList[0].SetActive(false);
		m_TouchList[1].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(m_TouchList[1].transform.FindChild("Button").gameObject);
	}
		
	public void Touch1()
	{
		UIMng.GetInstance().HideShopSelect();
		UIMng.GetInstance().ShowHeroBuy(false);

		m_TouchList[1].SetActive(false);
		m_TouchList[2].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(m_TouchList[2].transform.FindChild("Button").gameObject);
	}

	public void Touch2()
	{
		UIMng.GetInstance().HeroBuy_Tutorial();
		UIMng.GetInstance().HideHeroBuy();

		m_TouchList[2].SetActive(false);
	}

	public void Touch3()
	{
		nHeroCount++;
		UIMng.GetInstance().HideHeroGacha();
		NewTutorialMng.GetInstance().Show();
	}
}
