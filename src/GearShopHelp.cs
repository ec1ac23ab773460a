/*
 * Fills a gear shop help panel's touch button and four explanation labels with localized strings.
 * It also points the button's messages at this object, whose OnClose hides the panel through the
 * UI manager. InitControl must be called to set these texts and the message target.
 */
using UnityEngine;

public class GearShopHelp : MonoBehaviour {
	public void InitControl()
	{
		transform.FindChild("Button_Touch").FindChild("Label").GetComponent<UILabel>().text
			= StringMng.GetInstance().Get(1303);
		
		transform.FindChild("Button_Touch").GetComponent<UIButtonMessage>().target = base.gameObject;
	
		Transform trLabel = transform.FindChild("Panel_Top").FindChild("PanelA");
		trLabel.FindChild("Label_Explain").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1940);
		trLabel.FindChild("Label_Level").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1941);
		trLabel.FindChild("Label_Rate").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1942);
		trLabel.FindChild("Label_LevelList").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1943);
	}


	public void OnClose()
	{
		UIMng.GetInstance().HideGearShopHelp();
	}
}
