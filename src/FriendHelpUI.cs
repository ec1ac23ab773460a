using UnityEngine;

public class FriendHelpUI : MonoBehaviour 
{
	public void InitControl()
	{
		// All help texts come from the string table; the buttons send their message to this
		// object, which closes the overlay.
		transform.FindChild("Button_Touch").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1303); // 설명을 닫으려면 터치
		transform.FindChild("Button_Touch").GetComponent<UIButtonMessage>().target = gameObject;

		transform.FindChild("Panel_Top").FindChild("Panel_A").FindChild("Label_List").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1811); 	//친구의 게스트0 리스트를 볼수 있습니다.
		transform.FindChild("Panel_Top").FindChild("Panel_A").FindChild("Label_Add").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1812); 	//친구와 게스트0 상호간의 친추기능
		transform.FindChild("Panel_Top").FindChild("Panel_A").FindChild("Label_Request").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1813); 	//ID로 친추, 받은 요청을 수락할수 있습니다.
		transform.FindChild("Panel_Top").FindChild("Panel_A").FindChild("Label_Hello").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1814); 	//친구의 층에 들어가 인사를 하는 기능 
		transform.FindChild("Panel_Top").FindChild("Panel_A").FindChild("Label_Info").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1815); 		//친구정보를 볼수있는 기능
	}

	void OnClose()
	{
		UIMng.GetInstance().HideFriendHelp();
	}

	
}
