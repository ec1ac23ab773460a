using UnityEngine;

public class HeroManegementHelpUI : MonoBehaviour
{
	/// <summary>
	/// Explains the four hero management buttons; the touch button's message comes back to this
	/// object, which closes the overlay.
	/// </summary>
	public void InitControl()
	{
		transform.FindChild("Button_Touch").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1303);
		transform.FindChild("Button_Touch").GetComponent<UIButtonMessage>().target = gameObject;

		transform.FindChild("Panel_Top").FindChild("Panel_A").FindChild("Label_Info").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1789);
		transform.FindChild("Panel_Top").FindChild("Panel_A").FindChild("Label_Evolution").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1790);
		transform.FindChild("Panel_Top").FindChild("Panel_A").FindChild("Label_Hero").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1791);
		transform.FindChild("Panel_Top").FindChild("Panel_A").FindChild("Label_Attack").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1792);
	}

	void OnClose()
	{
		UIMng.GetInstance().HideHeroManageHelp();
	}
}
