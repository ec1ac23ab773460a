/*
 * Scripts a gear evolution walkthrough. Init seeds the bag with two max-level gears of type 20129
 * under keys 11111111 and 11111112. Touch1 to Touch4 then open gear select, open evolution for the
 * first key and pick the second key as material. Finally they charge 10000 gold and 10000 food,
 * replace both gears with an evolved type 20133 gear under key 11111113, and hand over to
 * NewTutorialMng after 1.5 seconds. Handler numbers run one ahead of the steps they close, so
 * Touch1 hides TT0.
 */
using System.Collections.Generic;
using UnityEngine;

public class GearEvolutionTutorial : MonoBehaviour
{
	private List<GameObject> m_TouchList = new List<GameObject>();

	/// <summary>
	/// With the default of 5, children TT0 to TT4 are looked up, and each must exist or Init
	/// throws.
	/// </summary>
	public int ButtonStep = 5;

	public void Init()
	{
		for (int i = 0; i < this.ButtonStep; i++)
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
		// Adds keys 11111111 and 11111112. Touch2 to Touch4 use these same literal keys, so the
		// values must match.
		for (int j = 0; j < 2; j++)
		{
			XmlLoader.GetInstance().AddGearBag(11111111 + j, 20129, XmlLoader.GetInstance().GetMaxLevel(20129), 0);
		}
	}

	private void Touch1()
	{
		UIMng.GetInstance().ShowGearSelect();
		this.m_TouchList[0].SetActive(false);
		this.m_TouchList[1].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(this.m_TouchList[1].transform.FindChild("Button").gameObject);
	}

	private void Touch2()
	{
		UIMng.GetInstance().HideGearSelect();
		UIMng.GetInstance().ShowEvolutionGear(11111111L);
		this.m_TouchList[1].SetActive(false);
		this.m_TouchList[2].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(this.m_TouchList[2].transform.FindChild("Button").gameObject);
	}

	private void Touch3()
	{
		UIMng.GetInstance().GetEvolutionGear().GetComponent<GearEvoutionUI>().TutorialSelect(11111112L);
		this.m_TouchList[2].SetActive(false);
		this.m_TouchList[3].SetActive(true);
		NewTutorialMng.GetInstance().TweenStart(this.m_TouchList[3].transform.FindChild("Button").gameObject);
	}

	private void Touch4()
	{
		CollectionMng.GetInstance().UseGold(10000);
		CollectionMng.GetInstance().UseFood(10000);
		UIMng.GetInstance().HideEvolutionGear();
		XmlLoader.GetInstance().RemoveGearBag(11111111L);
		XmlLoader.GetInstance().RemoveGearBag(11111112L);
		XmlLoader.GetInstance().AddEvolutionGearBag(20133, 11111113L, XmlLoader.GetInstance().GetMaxLevel(20129));
		this.m_TouchList[3].SetActive(false);
		// Invoke finds NextTutorial by its name string, so renaming the method stops the handover
		// without any error.
		base.Invoke("NextTutorial", 1.5f);
	}

	private void NextTutorial()
	{
		NewTutorialMng.GetInstance().Show();
	}
}
