// Stand-in for the Google billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo,
// Prime31.MonoBehaviourGUI): a stand-in written from its callers in src/, not the maker's code.
// A billing service that is reachable but owns nothing: init answers supported, requests are recorded,
// the inventory comes back empty, no purchase succeeds, and only a test's own Raise* call delivers any
// other answer. No key, no receipt.
using UnityEngine;
using System;
using System.Collections.Generic;

public static class GoogleIAB {
	// The last request, for tests: "init", "queryInventory sku,...", "purchaseProduct sku".
	public static string lastRequest;

	public static void init (string publicKey) {
		lastRequest = "init";
		GoogleIABManager.RaiseBillingSupported();
	}

	public static void queryInventory (string[] skus) {
		lastRequest = "queryInventory " + string.Join(",", skus);
		GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(), new List<GoogleSkuInfo>());
	}

	public static void purchaseProduct (string sku, string developerPayload = "") { lastRequest = "purchaseProduct " + sku; }
}

public static class GoogleIABManager {
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;

	// Events cannot be raised from outside the class.
	public static void RaiseBillingSupported () { billingSupportedEvent?.Invoke(); }
	public static void RaiseBillingNotSupported (string error) { billingNotSupportedEvent?.Invoke(error); }
	public static void RaiseQueryInventorySucceeded (List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { queryInventorySucceededEvent?.Invoke(purchases, skus); }
	public static void RaisePurchaseSucceeded (GooglePurchase purchase) { purchaseSucceededEvent?.Invoke(purchase); }
}

public class GooglePurchase {
	public string productId;
}

public class GoogleSkuInfo {
}

namespace Prime31 {
	public class MonoBehaviourGUI : MonoBehaviour {
	}
}
