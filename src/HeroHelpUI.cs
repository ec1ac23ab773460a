using UnityEngine;

public class HeroHelpUI : MonoBehaviour
{
	/// <summary>
	/// Explains the heroes info screen. The heroes info screen adds this overlay as its own child and
	/// keeps no hide method, so closing destroys the overlay itself.
	/// </summary>
	public void InitControl()
	{
		transform.FindChild("Button_Touch").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1303);
		transform.FindChild("Button_Touch").GetComponent<UIButtonMessage>().target = gameObject;

		transform.FindChild("Panel_Top").FindChild("Panel_A").FindChild("Label_Sort").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1796);
		transform.FindChild("Panel_Top").FindChild("Panel_A").FindChild("Label_Main").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1797);
		transform.FindChild("Panel_Top").FindChild("Panel_A").FindChild("Label_Desc").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1801);
		transform.FindChild("Panel_Top").FindChild("Panel_A").FindChild("Label_Sell").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1816);
	}

	void OnClose()
	{
		Destroy(gameObject);
		Util.GetInstance().Optimization();
	}
}
