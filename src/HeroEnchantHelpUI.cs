/*
 * Hero enchant help popup. InitControl sets the three panel labels and the touch button text from
 * StringMng by id and points Button_Touch at this object. CloseHelp hides the popup through UIMng.
 */
using UnityEngine;

public class HeroEnchantHelpUI : MonoBehaviour {

	public void InitControl()
	{
		transform.FindChild( "Panel/Panel_Base/Label" ).GetComponent<UILabel>().text 	= StringMng.GetInstance().Get( 1798 );
		transform.FindChild( "Panel/Panel_Material/Label" ).GetComponent<UILabel>().text= StringMng.GetInstance().Get( 1799 );
		transform.FindChild( "Panel/Panel_Cost/Label" ).GetComponent<UILabel>().text    = StringMng.GetInstance().Get( 1800 );

		transform.FindChild( "Button_Touch" ).GetComponent<UIButtonMessage>().target= gameObject;
		transform.FindChild( "Button_Touch/Label" ).GetComponent<UILabel>().text	= StringMng.GetInstance().Get( 1303 );
	}

	private void CloseHelp()
	{
		UIMng.GetInstance().HideHeroEnchantHelp();
	}
}
