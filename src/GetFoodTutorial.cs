/*
 * Runs a one-step tutorial. Init shows TT0, routes its button here and calls
 * CollectionMng.SetTutorialBtn(1), and Touch0 collects the tutorial food, hides TT0 and moves on.
 */
using UnityEngine;

public class GetFoodTutorial : MonoBehaviour
{
	private GameObject m_Touch;

	public void Init()
	{
		this.m_Touch = base.transform.FindChild("TT0").gameObject;
		this.m_Touch.transform.FindChild("Button").GetComponent<UIButtonMessage>().target = base.gameObject;
		this.m_Touch.SetActive(true);
		CollectionMng.GetInstance().SetTutorialBtn(1);
		NewTutorialMng.GetInstance().TweenStart(this.m_Touch.transform.FindChild("Button").gameObject);
	}

	private void Touch0()
	{
		CollectionMng.GetInstance().GetTutorialFood();
		this.m_Touch.SetActive(false);
		NewTutorialMng.GetInstance().Show();
	}
}
