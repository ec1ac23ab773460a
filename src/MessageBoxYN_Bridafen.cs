/*
 * Yes/no dialog that reports the choice by method name. InitControl caches the message label and
 * wires both buttons to this object. SetData stores the target and the callback names and sets the
 * text. OnYes or OnNo hides the box, then calls SendMessage on the target. InitControl must come
 * before SetData, which writes through the cached label.
 */
using UnityEngine;

public class MessageBoxYN_Bridafen : MonoBehaviour {

    private GameObject m_target;
    private GameObject m_message;
    private string m_yesFunc;
    private string m_noFunc;

    public void InitControl()
    {
        Transform parent = transform.FindChild("Panel");
        m_message = parent.FindChild("Label_Message").gameObject;
        parent.FindChild("Button_YES").GetComponent<UIButtonMessage>().target = base.gameObject;
        parent.FindChild("Button_YES").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1000);
        parent.FindChild("Button_NO").GetComponent<UIButtonMessage>().target = base.gameObject;
        parent.FindChild("Button_NO").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1001);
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
        SceneMng.GetInstance().HideMessageBoxYesNo_Bridafen();
        // An empty name means this answer has no callback; the box is hidden either way.
        if (m_yesFunc.CompareTo(string.Empty) != 0)
        {
            m_target.SendMessage(m_yesFunc);
        }
    }
    public void OnNo()
    {
        SceneMng.GetInstance().HideMessageBoxYesNo_Bridafen();
        if (m_noFunc.CompareTo(string.Empty) != 0)
        {
            m_target.SendMessage(m_noFunc);
        }
    }
}
