/*
 * Shows a notice popup whose text lives in a static string, and on close either sends the login
 * version check or continues the in-game flow, depending on the flag SetMessage stored. SetMessage
 * must run before HideNotice, which reads that flag.
 */
using UnityEngine;

public class NoticeUI : MonoBehaviour {
public static string	m_strNotice = string.Empty;
	
	void Awake()
	{
		// Clears text left by an earlier popup, since the static field outlives each instance.
		m_strNotice = string.Empty;
	}
	// Use this for initialization
	void Start () {
		Transform child = transform.FindChild("Label_Title");
		child.GetComponent<UILabel>().text = StringMng.GetInstance().Get(Language.NOTICE_TITLE);
		
		child = transform.FindChild("Button");
		child.GetComponent<UIButtonMessage>().target = this.gameObject;
		child = transform.FindChild("Button").FindChild("Label");
		child.GetComponent<UILabel>().text = StringMng.GetInstance().Get(Language.CORE_BUTTON_CLOSE);
	}
	
	public void SetMessage(string _str, bool bLogin)
	{
		// The message is shown with a newline added in front.
		m_strNotice = StringMng.GetInstance().SumString("\n", _str);
		
		m_bLogin = bLogin;
		
		Transform panel = transform.FindChild("Panel");
		Transform node = panel.FindChild("Quest Log");
		node = node.FindChild("SubPanel");
		node = node.FindChild("Table");
		node = node.FindChild("Quest 1");
		node = node.FindChild("Label - Description");
		node.GetComponent<UILabel>().text = m_strNotice;
	}
	
	public void HideNotice()
	{
		// Only a login notice sends the version check, using the version held by the GameMng found
		// two levels up.
		if(m_bLogin == true)
		{
			CL_VER_CH verCheck = new CL_VER_CH(transform.parent.parent.FindChild("GameMng").
								GetComponent<GameMng>().m_Ver);
			SendJSon.Instance.SendData(TOOSocket.GetInstance().LogInSocket, verCheck._ht);
		}
		
		m_strNotice = string.Empty;
		SceneMng.GetInstance().HideNotice();
		
		// 튜토리얼을 마치지 않았다면 로그인 이후 요청
		if(m_bLogin == false && NewTutorialMng.m_nTutorialStep != 0)
		{
			// If the tutorial step is not 0, the day request is sent; at step 0 the tutorial
			// controls are set up instead.
			CS_GETDAY getDay = new CS_GETDAY();
			SendJSon.Instance.SendData(TOOSocket.GetInstance().Sock, getDay._ht);
		}
		else if(m_bLogin == false && NewTutorialMng.m_nTutorialStep ==  0)
		{
			// ui 컨트롤러 초기화로 변경
			NewTutorialMng.GetInstance().InitControl();
		}
		
		// Reset so a later close without SetMessage skips the login path.
		m_bLogin = false;
	}

	bool	m_bLogin;
}
