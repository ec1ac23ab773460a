/*
 * Runs one in-app purchase through the billing plugin's static events, keyed by the product id in
 * GoogleStore.m_purchaseItem. Once billing is supported, it consumes that product and queries its
 * inventory. A consume result, whether success or failure, starts the purchase. The verification
 * payload is kept in GoogleStore until the success event sends it with the product to the server,
 * clears the product id and hides the purchasing panel. A failed purchase hides that panel and
 * reports that buying has stopped.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoogleIABEventListener : MonoBehaviour
{
	void OnEnable()
	{
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }

    /// <summary>
    /// Removes exactly the handlers OnEnable added, so the static events stop calling this
    /// component while it is disabled.
    /// </summary>
    void OnDisable()
    {
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }



    // Listens to all the events.  All event listeners MUST be removed before this object is disposed!

    void billingSupportedEvent()
    {
        Debug.Log( "billingSupportedEvent" );
        // Consumes the product before buying so an earlier unconsumed purchase of the same id does
        // not block a new one; the purchase itself starts from the consume handlers.
        GoogleIAB.consumeProduct(GoogleStore.m_purchaseItem);
        string[] skus = new string[1] { GoogleStore.m_purchaseItem };
        Util.CustomLog(GoogleStore.m_purchaseItem);
        GoogleIAB.queryInventory( skus );
    }

	void billingNotSupportedEvent( string error )
	{
        Debug.Log("billingNotSupportedEvent: " + error);
	}

    void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
        Debug.Log( "queryInventorySucceededEvent" );
        // Consumes again once inventory is known; either consume handler then moves on to
        // purchaseProduct.
        GoogleIAB.consumeProduct(GoogleStore.m_purchaseItem);
	}

	void queryInventoryFailedEvent( string error )
	{
		Debug.Log( "queryInventoryFailedEvent: " + error);
	}

	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
        Debug.Log( "purchaseCompleteAwaitingVerificationEvent" );
        Util.CustomLog("purchaseCompleteAwaitingVerificationEvent");
        // These stored values are read by purchaseSucceededEvent, so this event has to fire before
        // it for the server packet to carry them.
        GoogleStore.purchaseData = purchaseData;
        GoogleStore.signature = signature;
	}

	void purchaseSucceededEvent( GooglePurchase purchase )
	{
        Debug.Log( "purchaseSucceededEvent" );
        Util.CustomLog("purchaseSucceededEvent");
        // Builds the buy request from the crystal count, price, stored verification data and
        // current product id, and waits for an SC_BUY_CR reply.
        CS_BUY_CR pakcet = new CS_BUY_CR(Purchase.m_Cristal.Cristalcount, Purchase.m_Cristal.Money,GoogleStore.APP_ID, GoogleStore.m_purchaseItem, GoogleStore.purchaseData, GoogleStore.signature, 0, DeviceInfo.PhoneSimOperatorNumber);
        ConnectMng.GetInstance().SendPacket(pakcet, new string[] { Util.GetName(typeof(SC_BUY_CR)) });

        WelvevioCallback.SetGoogleBillingData(purchase.orderId,purchase.purchaseTime,purchase.productId);

        // Cleared only after the packet and billing data have read the product id.
        GoogleStore.m_purchaseItem = string.Empty;
        if (UIMng.IsVailed())
            UIMng.GetInstance().m_panelPurchaseing.SetActive(false);
	}

	void purchaseFailedEvent( string error )
	{
        Debug.Log("purchaseFailedEvent: " + error);
        if (UIMng.IsVailed())
            UIMng.GetInstance().m_panelPurchaseing.SetActive(false);
        // Tells the game the purchase flow has ended without a purchase.
        GameMng.SendBuyingState(false);
	}

	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
        Debug.Log("consumePurchaseSucceededEvent: ");
        GoogleIAB.purchaseProduct(GoogleStore.m_purchaseItem);

	}

	void consumePurchaseFailedEvent( string error )
	{
        Debug.Log("consumePurchaseFailedEvent: " + error);
        // A failed consume still goes on to the purchase, so the buy is attempted either way.
        GoogleIAB.purchaseProduct(GoogleStore.m_purchaseItem);
	}
}
