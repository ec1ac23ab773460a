/*
 * Runs a six-step tutorial for buying and placing a gear. Each Touch handler performs one UI
 * action for the player, hides its step and highlights the next. Touch5 spends the gold, builds
 * the gear at the position chosen in Touch4 and hands over to NewTutorialMng. The static
 * nGearCount links runs of this tutorial, so the first and second passes place their gear on
 * opposite sides.
 */
using System.Collections.Generic;
using UnityEngine;

public class AddGearTutorial : MonoBehaviour
{
	/// <summary>
	/// Static and never reset here, so it counts Touch0 calls across every instance for the whole
	/// session.
	/// </summary>
	private static int nGearCount;

	public int nButtonCount;

	private List<GameObject> m_TouchList = new List<GameObject>();

	public void Init()
	{
		XmlLoader.GetInstance().SortGearIndex();
		// Needs nButtonCount of at least 6 and children TT0 to TT5, because the handlers index up
		// to 5.
		for (int i = 0; i < this.nButtonCount; i++)
		{
			this.m_TouchList.Add(base.transform.FindChild(StringMng.GetInstance().SumString(new object[]
			{
				"TT",
				i.ToString()
			})).gameObject);
			this.m_TouchList[i].SetActive(false);
			this.m_TouchList[i].transform.FindChild("Button").GetComponent<UIButtonMessage>().target = base.gameObject;
		}
		this.m_TouchList[0].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(this.m_TouchList[0].transform.FindChild("Button").gameObject);
	}

	private void Touch0()
	{
		AddGearTutorial.nGearCount++;
		// Simulates a press and release on the top floor so its menu opens as if tapped.
		Floor.GetTopFloor().OnPressUI();
		Floor.GetTopFloor().OnReleaseUI();
		this.m_TouchList[0].SetActive(false);
		this.m_TouchList[1].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(this.m_TouchList[1].transform.FindChild("Button").gameObject);
	}

	private void Touch1()
	{
		FloorMenu.GetInstance().OnBuyBtn();
		this.m_TouchList[1].SetActive(false);
		this.m_TouchList[2].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(this.m_TouchList[2].transform.FindChild("Button").gameObject);
	}

	private void Touch2()
	{
		UIMng.GetInstance().ShowLineGear();
		this.m_TouchList[2].SetActive(false);
		this.m_TouchList[3].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(this.m_TouchList[3].transform.FindChild("Button").gameObject);
	}

	private void Touch3()
	{
		ItemGrid.GetInstance().OnSelectItem("20129", false);
		this.m_TouchList[3].SetActive(false);
		this.m_TouchList[4].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(this.m_TouchList[4].transform.FindChild("Button").gameObject);
	}

	private void Touch4()
	{
		UIMng.GetInstance().GearShopBuy();
        // On the first pass nGearCount is 1, so the object goes to -0.45. On every later pass it
        // goes to 0.45.
        if (AddGearTutorial.nGearCount == 1)
        {
            ObjectArrangeControl.GetInstance().SetObjectPos(-0.45f);
        }
        else
        {
            ObjectArrangeControl.GetInstance().SetObjectPos(0.45f);
        }
        
		this.m_TouchList[4].SetActive(false);
		this.m_TouchList[5].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(this.m_TouchList[5].transform.FindChild("Button").gameObject);
	}

	private void Touch5()
	{
		CollectionMng.GetInstance().UseGold(1000);
        // Receives the same count that chose the position in Touch4, so both steps agree on which
        // gear is being made.
        ObjectArrangeControl.GetInstance().TutorialGearMake(AddGearTutorial.nGearCount);
		this.m_TouchList[5].SetActive(false);
		NewTutorialMng.GetInstance().Show();
	}
}
