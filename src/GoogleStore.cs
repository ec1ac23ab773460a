using UnityEngine;
#if UNITY_ANDROID
public class GoogleStore : MonoBehaviour
{
    public static string APP_ID="YOUR_GOOGLE_APP_ID";
	public static string KEY = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	
    public static string m_purchaseItem;
	
    public static string purchaseData;
    public static string signature;

    void Start()
    {
        m_purchaseItem = string.Empty;

        purchaseData = string.Empty;
        signature = string.Empty;
    }

    public static void purchaseProduct(ShopCristal.Cristal cristal)
    {
        switch (cristal.Cristalcount)
        {
            case 20:
				m_purchaseItem = "com.welvevio.too.pay001";
                break;

            case 120:      
                m_purchaseItem = "com.welvevio.too.pay002";
                break;

            case 240:      
                m_purchaseItem = "com.welvevio.too.pay003";
                break;

            case 640:      
                m_purchaseItem = "com.welvevio.too.pay004";
                break;

            case 1280:
                m_purchaseItem = "com.welvevio.too.pay005";
                break;

            case 1920:
				m_purchaseItem = "com.welvevio.too.pay006";
                break;

            case 3000:
				m_purchaseItem = "com.welvevio.too.pay007";
                break;

            default:
                return;
        }
		GoogleIAB.init( KEY );	// RSA PublicKey
		Purchase.m_Cristal = cristal;
    }
}
#endif
