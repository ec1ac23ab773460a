/*
 * Fills the labels of the gear selection help popup from StringMng by id and points Button_Touch
 * at this object, whose OnClose hides the popup through UIMng. InitControl has to run first,
 * because only then does the button target this object.
 */
using UnityEngine;

public class GearSelectHelpUI : MonoBehaviour {

	public void InitControl()
	{
		transform.FindChild("Panel_Top").FindChild("PanelA").FindChild( "Label_Evolution" ).GetComponent<UILabel>().text 	= StringMng.GetInstance().Get( 1803 );
		transform.FindChild("Button_Touch").FindChild("Label").GetComponent<UILabel>().text								= StringMng.GetInstance().Get( 1303 );
		transform.FindChild("Panel_Top").FindChild("PanelA").FindChild( "Label_LvUp" ).GetComponent<UILabel>().text 		= StringMng.GetInstance().Get( 1802 );
		transform.FindChild("Button_Touch").GetComponent<UIButtonMessage>().target											= gameObject;
	}
	
	public void OnClose()
	{
		UIMng.GetInstance().HideGearSelectHelp();
	}
}
