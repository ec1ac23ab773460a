/*
 * Help popup: InitControl points Button_Touch's message at this object and fills the button label
 * and four panel descriptions from StringMng.
 */
using UnityEngine;

public class ResourceHelpUI : MonoBehaviour {
    
    public ResourceHelpUI()
    {
    }

    public void InitControl()
    {
        transform.FindChild("Button_Touch").GetComponent<UIButtonMessage>().target = gameObject;
        transform.FindChild("Button_Touch").FindChild("Label").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1303);

        transform.FindChild("Panel_Top").FindChild("Panel_A").FindChild("Label_Desc").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1807);
        transform.FindChild("Panel_Top").FindChild("Panel_B").FindChild("Label_Desc").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1808);
        transform.FindChild("Panel_Top").FindChild("Panel_C").FindChild("Label_Desc").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1809);
        transform.FindChild("Panel_Top").FindChild("Panel_D").FindChild("Label_Desc").GetComponent<UILabel>().text = StringMng.GetInstance().Get(1810);
    }

    void OnClose()
    {
        // Hiding is delegated to UIMng rather than destroying the object here.
        UIMng.GetInstance().HideResourceHelp();
    }
}
