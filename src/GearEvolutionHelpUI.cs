using UnityEngine;

public class GearEvolutionHelpUI : MonoBehaviour 
{
	/// <summary>
	/// Only the touch button closes this overlay; its target is set here so OnClose is received.
	/// </summary>
	public void InitControl()
	{
		transform.FindChild("Button_Touch").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1303); // 설명을 닫으려면 터치
		transform.FindChild("Panel_Top").FindChild("Panel_A").FindChild("Label_Cost").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1805); //예상되는 묘약비용 단위 골드
		transform.FindChild("Panel_Top").FindChild("Panel_B").FindChild("Label_Desc").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1806); //이곳의 모든 기어는 아래 묘약의 보유수량에 따라 묘약비율에 해당하는 등급까지 상승할 수 있습니다.

		// 터치 했을 때 닫히도록
		transform.FindChild("Button_Touch").GetComponent<UIButtonMessage>().target = gameObject;
	}

	void OnClose()
	{
		UIMng.GetInstance().HideGearEvolutionHelp();
	}

}
