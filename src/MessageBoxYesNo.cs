/*
 * A Yes/No dialog that points both buttons' UIButtonMessage at itself, then relays the chosen
 * answer by method name to a target given by the caller, through SendMessage. InitControl must run
 * before SetData, because SetData writes to the message label that InitControl looks up.
 */
using UnityEngine;

public class MessageBoxYesNo : MonoBehaviour {
	
	private GameObject m_target;
	private GameObject m_message;
	private string m_yesFunc;
	private string m_noFunc;
	
	// Use this for initialization
	public void InitControl()
	{
		Transform trans = this.transform.FindChild("Panel");
		m_message = trans.FindChild("Label_Message").gameObject;
		
		trans.FindChild("Button_YES").GetComponent<UIButtonMessage>().target = this.gameObject;
		trans.FindChild("Button_YES").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1000); 
		
		trans.FindChild("Button_NO").GetComponent<UIButtonMessage>().target = this.gameObject;
		trans.FindChild("Button_NO").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1001); 
	}
	
	public void SetData(GameObject target, string yesFunc, string noFunc, string msg)
	{
		m_target = target;
		m_yesFunc = yesFunc;
		m_noFunc = noFunc;
		m_message.GetComponent<UILabel>().text = msg;
	}
	
	public void OnYes()
	{
		SceneMng.GetInstance().HideMessageBoxYesNo();
		// The dialog is hidden before the callback is sent. An empty function name means no
		// message is sent for that answer.
		if (m_yesFunc.CompareTo(string.Empty) != 0) {
			m_target.SendMessage(m_yesFunc);
		}
	}
	
	public void OnNo()
	{
		SceneMng.GetInstance().HideMessageBoxYesNo();
		if (m_noFunc.CompareTo(string.Empty) != 0) {
			m_target.SendMessage(m_noFunc);
		}
	}
}
