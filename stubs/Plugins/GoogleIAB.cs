// Stand-in for Prime31's Google In-App Billing plug-in: billing is supported but nothing is ever paid, so inventories are empty, consumes fail and every purchase fails; only a caller of GoogleIABManager.purchaseSucceeded (a test) can complete one.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	/// <summary>
	/// Base of the plug-in's demo GUI scripts.
	/// </summary>
	public class MonoBehaviourGUI : MonoBehaviour
	{
	}
}

public class GooglePurchase
{
	public string orderId { get; set; }
	public string productId { get; set; }
	public long purchaseTime { get; set; }
	public string originalJson { get; set; }
	public string signature { get; set; }
}

public class GoogleSkuInfo
{
}

/// <summary>
/// Calls into the billing service. Each answer comes back at once through GoogleIABManager's
/// events.
/// </summary>
public class GoogleIAB
{
	static bool s_initialized = false;

	/// <summary>
	/// Connects to the billing service with the app's public key. Billing is supported.
	/// </summary>
	public static void init(string publicKey)
	{
		s_initialized = true;
		Debug.Log("GoogleIAB: init");
		GoogleIABManager.RaiseBillingSupported();
	}

	/// <summary>
	/// Owned purchases and details of the skus: nothing is owned and no sku is on sale here.
	/// </summary>
	public static void queryInventory(string[] skus)
	{
		if (!s_initialized)
		{
			GoogleIABManager.RaiseQueryInventoryFailed("billing not initialized");
			return;
		}
		GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(), new List<GoogleSkuInfo>());
	}

	/// <summary>
	/// A purchase is never paid here, so it fails.
	/// </summary>
	public static void purchaseProduct(string sku)
	{
		Debug.Log("GoogleIAB: purchaseProduct " + sku);
		GoogleIABManager.RaisePurchaseFailed("Unable to buy item " + sku + ": no billing service (purchase not paid)");
	}

	/// <summary>
	/// Only an owned item can be consumed, and none is owned.
	/// </summary>
	public static void consumeProduct(string sku)
	{
		GoogleIABManager.RaiseConsumePurchaseFailed("Item not owned: " + sku);
	}
}

/// <summary>
/// The billing service's answers as events.
/// </summary>
public class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	/// <summary>
	/// A completed purchase as the service reports it: first its data and signature for
	/// verification, then the purchase. Nothing here calls it; a test may.
	/// </summary>
	public static void purchaseSucceeded(GooglePurchase purchase)
	{
		if (purchaseCompleteAwaitingVerificationEvent != null) purchaseCompleteAwaitingVerificationEvent(purchase.originalJson, purchase.signature);
		if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
	}

	internal static void RaiseBillingSupported()
	{
		if (billingSupportedEvent != null) billingSupportedEvent();
	}

	internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
	}

	internal static void RaiseQueryInventoryFailed(string error)
	{
		if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error);
	}

	internal static void RaisePurchaseFailed(string error)
	{
		if (purchaseFailedEvent != null) purchaseFailedEvent(error);
	}

	internal static void RaiseConsumePurchaseFailed(string error)
	{
		if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error);
	}
}
