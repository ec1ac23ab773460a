/*
 * Closes the gear rate popup through UIMng when its Back button is pressed.
 */
using UnityEngine;

public class GearRateUI : MonoBehaviour {

	public void InitControl()
	{		
		transform.FindChild("Back").GetComponent<UIButtonMessage>().target = gameObject;
	}

	void OnClose()
	{
		UIMng.GetInstance().HideGearRate();
	}
}
