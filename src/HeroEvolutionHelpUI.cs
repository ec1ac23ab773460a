using UnityEngine;

public class HeroEvolutionHelpUI : MonoBehaviour
{
	/// <summary>
	/// Explains the base hero, the material hero and the cost of an evolution; touching closes it.
	/// </summary>
	public void InitControl()
	{
		transform.FindChild("Button_Touch").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1303);
		transform.FindChild("Button_Touch").GetComponent<UIButtonMessage>().target = gameObject;

		transform.FindChild("Panel_Top").FindChild("Panel_A").FindChild("Label_Base").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1793);
		transform.FindChild("Panel_Top").FindChild("Panel_B").FindChild("Label_Material").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1794);
		transform.FindChild("Panel_Top").FindChild("Panel_C").FindChild("Label_Cost").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1795);
	}

	void OnClose()
	{
		UIMng.GetInstance().HideHeroEvolutionHelp();
	}
}
