/*
 * Runs a two-step gold tutorial. Init shows TT0 and calls CollectionMng.SetTutorialBtn(2), and
 * Touch0 collects the tutorial gold and opens TT1's Tutorial dialog with its first text. The first
 * NextStep call shows a second text, and the next call closes the dialog and hands over to
 * NewTutorialMng.
 */
using System.Collections.Generic;
using UnityEngine;

public class GetGoldTutorial : MonoBehaviour
{
	private List<GameObject> m_TouchList = new List<GameObject>();

	public int nButtonStep = 2;

	/// <summary>
	/// Reset to true by Init, so a re-run shows both texts again. NextStep clears it after the
	/// first text.
	/// </summary>
	private bool flag = true;

	public void Init()
	{
		this.flag = true;
		for (int i = 0; i < this.nButtonStep; i++)
		{
			this.m_TouchList.Add(base.transform.FindChild(StringMng.GetInstance().SumString(new object[]
			{
				"TT",
				i.ToString()
			})).gameObject);
			this.m_TouchList[i].SetActive(false);
			this.m_TouchList[i].transform.FindChild("Button").GetComponent<UIButtonMessage>().target = base.gameObject;
		}
		this.m_TouchList[1].transform.FindChild("Button").GetComponent<UIButtonMessage>().target = base.gameObject;
		this.m_TouchList[0].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(this.m_TouchList[0].transform.FindChild("Button").gameObject);
		CollectionMng.GetInstance().SetTutorialBtn(2);
	}

	private void Touch0()
	{
		this.m_TouchList[0].SetActive(false);
		this.m_TouchList[1].SetActive(true);
		this.m_TouchList[1].GetComponent<Tutorial>().Show(0, StringMng.GetInstance().Get(102004));
		CollectionMng.GetInstance().GetTutorialGold();
	}

	private void NextStep()
	{
		if (this.flag)
		{
			this.m_TouchList[1].GetComponent<Tutorial>().Show(0, StringMng.GetInstance().Get(102100));
			this.flag = false;
		}
		else
		{
			this.m_TouchList[1].SetActive(false);
			NewTutorialMng.GetInstance().Show();
		}
	}

	/// <summary>
	/// Hands the rest of the sequence to NewTutorialMng.SkipTutorial.
	/// </summary>
	private void SkipTutorial()
	{
		NewTutorialMng.GetInstance().SkipTutorial();
	}
}
