/*
 * Drives the tutorial dialog: Awake points its Button at NewTutorialMng's NextStep, and Show puts
 * the given message on the dialog label.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    private UILabel m_freyaMessageLabel;

    void Awake()
    {
        m_freyaMessageLabel = transform.FindChild("Panel2").FindChild("FreyaMessage").GetComponent<UILabel>();
        transform.FindChild("Button").GetComponentInChildren<UIButtonMessage>().target = NewTutorialMng.GetInstance().gameObject;
        transform.FindChild("Button").GetComponentInChildren<UIButtonMessage>().functionName = "NextStep";
    }

    void Start()
    {
        transform.FindChild("SkipButton").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1632);
    }
    /// <summary>
    /// nFace is not used, and the result is always true.
    /// </summary>
    public bool Show(int nFace, string strMessage)
    {
        m_freyaMessageLabel.text = strMessage;

        return true;
    }
}
