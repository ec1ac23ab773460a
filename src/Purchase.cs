/*
 * Picks the active in-app purchase store at startup. The service chosen in the inspector is copied
 * into a static that the store scripts read when they report a purchase, and the matching child
 * store object is switched on. The static cristal slot carries the pack being bought from a
 * store's purchase call to its completion packet.
 */
using UnityEngine;

public class Purchase : MonoBehaviour
{
    public static ShopCristal.Cristal m_Cristal;
    public PURCHASE_SERVICE PurchaseType;
    public static PURCHASE_SERVICE PS_TYPE;

    void Start()
    {
        Purchase_Init();
    }

    private void Purchase_Init()
    {
        PS_TYPE = PurchaseType;

        switch (PS_TYPE)
        {
            case PURCHASE_SERVICE.GOOGLE:
                transform.FindChild("Google_Store").gameObject.SetActive(true);
                break;

            case PURCHASE_SERVICE.SKT:
                transform.FindChild("T_Store").gameObject.SetActive(true);
                break;

            case PURCHASE_SERVICE.KT:
                transform.FindChild("KT_Store").gameObject.SetActive(true);
                break;

            case PURCHASE_SERVICE.LGU:
                transform.FindChild("LG_Store").gameObject.SetActive(true);
                break;

            case PURCHASE_SERVICE.iOS:
                transform.FindChild("iOS_Store_Kit").gameObject.SetActive(true);
                break;

            // Welvevio reuses the Google_Store child, and Zenvalor enables nothing.
            case PURCHASE_SERVICE.Welvevio:
                transform.FindChild("Google_Store").gameObject.SetActive(true);
                break;

            case PURCHASE_SERVICE.Zenvalor:
                break;
        }        
    }
}
