/*
 * Fills the mastery help panel's labels from the string table and points its full-screen touch
 * button at OnClose, which asks UIMng to hide the panel.
 */
using UnityEngine;

public class MasteryHelpUI : MonoBehaviour
{
	/// <summary>
	/// Explains mastery points and the three mastery types; touching closes it.
	/// </summary>
	public void InitControl()
	{
		transform.FindChild("Button_Touch").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1303);
		// Only the target is set here, so the button's existing message name decides which method
		// of this object it calls.
		transform.FindChild("Button_Touch").GetComponent<UIButtonMessage>().target = gameObject;

		transform.FindChild("Panel_Top").FindChild("Panel_A").FindChild("Label_Point").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1817);
		transform.FindChild("Panel_Top").FindChild("Panel_B").FindChild("Label_Hero").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1818);
		transform.FindChild("Panel_Top").FindChild("Panel_C").FindChild("Label_Gear").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1819);
		transform.FindChild("Panel_Top").FindChild("Panel_D").FindChild("Label_Util").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1820);
	}

	void OnClose()
	{
		UIMng.GetInstance().HideMasteryHelp();
	}
}
