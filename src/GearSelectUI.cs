/*
 * Menu for choosing between gear evolution and gear level-up. InitControl points its four buttons
 * at this object and sets their texts from StringMng. Each choice hides this menu through UIMng
 * before opening the chosen screen. OnHelp opens the help popup without hiding the menu, and
 * OnClose only hides it.
 */
using UnityEngine;

public class GearSelectUI : MonoBehaviour {
	
	public void InitControl()
	{
		transform.FindChild("Button_Close").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Gear_Evolution").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Gear_LevelUp").GetComponent<UIButtonMessage>().target = gameObject;
		transform.FindChild("Button_Help").GetComponent<UIButtonMessage>().target = gameObject;
		
		transform.FindChild("Label_Title").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1030);
		transform.FindChild("Button_Gear_Evolution/Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1369);
		transform.FindChild("Button_Gear_LevelUp/Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1718);
	}

	public void OnLevelUp()
	{
		UIMng.GetInstance().HideGearSelect();
		UIMng.GetInstance().ShowGearLevelUp();
	}

	public void OnEvolution()
	{
		UIMng.GetInstance().HideGearSelect();
		UIMng.GetInstance().ShowEvolutionGear();
	}
	
	public void OnClose()
	{
		UIMng.GetInstance().HideGearSelect();
	}

	public void OnHelp()
	{		
		UIMng.GetInstance().ShowGearSelectHelp();
	}
}
