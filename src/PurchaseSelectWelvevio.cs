/*
 * Popup that lets the player choose Google or Welvevio billing for a cristal pack. InitControl
 * must run first: it stores the pack and routes the three buttons' messages to this object. The
 * handlers then start either GoogleStore's purchase or a Java-side Welvevio billing call.
 */
using UnityEngine;

public class PurchaseSelectWelvevio : MonoBehaviour
{
    ShopCristal.Cristal m_Cristal;
    string strItemID = "com.welvevio.too.product00";

    public void InitControl(ShopCristal.Cristal count)
    {
        m_Cristal = count;

        transform.FindChild("Google").GetComponent<UIButtonMessage>().target = gameObject;
        transform.FindChild("Welvevio").GetComponent<UIButtonMessage>().target = gameObject;
        transform.FindChild("Button-Close").GetComponent<UIButtonMessage>().target = gameObject;
    }

    string TEST_ON = "1";
    string TEST_OFF = "0";

    public void SelectWelvevio()
    {
		// Reaches the running Android activity through UnityPlayer so its CallWelvevioBilling
		// method can be invoked.
		AndroidJavaClass AJC_ = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject Instance_  = AJC_.GetStatic<AndroidJavaObject>("currentActivity");

        string strCpParam = "&serverid=";
        strCpParam = StringMng.GetInstance().SumString(strCpParam, GameMng.ServerID, "&roleid=");
		
		Instance_.Call("CallWelvevioBilling", strCpParam);
    }

    private void SelectGoogle()
    {
		GoogleStore.purchaseProduct(m_Cristal);
    }

    private void HidePanel()
    {
        UIMng.GetInstance().HidePurchaseSelect();
    }
}
