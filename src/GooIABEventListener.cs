using UnityEngine;
using System.Collections.Generic;

//
// This script receives events from the IAB plugin and allows you to customize the behavior of your app in
// response to pertinent events, such as purchase succeeded, etc.
//
public class GooIABEventListener : MonoBehaviour 
{

    /// <summary>
    /// These handlers are added to static events. Each one added here needs a matching removal in
    /// OnDisable, or a disabled listener keeps receiving them.
    /// </summary>
    void OnEnable() 
	{                                                                                       
		// Listens to all the PurchaseSucceeded events.  PurchaseSucceeded events are sent from the native plugins to
		// tell us that a purchase has completed.
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;                
	}

    void OnDisable() 
	{
        // Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;                
	}
	
	private void billingSupportedEvent()
	{
        Registry.isBillingSupported = true;
        // The inventory is queried only while nupirkta is "ne", so a product already owned on the
        // store account is picked up.
        if (Registry.nupirkta == "ne")
        {
            string[] skus = new string[] { Registry.appProduct };
            GoogleIAB.queryInventory(skus);
        }
	}

	private void billingNotSupportedEvent(string error)
	{
		Registry.isBillingSupported = false;
	}

	private void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
        bool isSubscribed = false;
        // An empty list, or one without appProduct, leaves the stored state unchanged. This
        // handler never sets "ne".
        foreach (GooglePurchase owned in purchases) {
            if (owned.productId == Registry.appProduct) {
                isSubscribed = true;
            }
        }
        if (isSubscribed)
        {
            PlayerPrefs.SetString(SaveManager.pirkimoIndeksas, SaveManager.PIRKIMO_KVITAS);
            Registry.nupirkta = "taip";
        }
    }
    
    private void purchaseSucceededEvent(GooglePurchase purchase)
	{
        PlayerPrefs.SetString(SaveManager.pirkimoIndeksas, SaveManager.PIRKIMO_KVITAS);
        Registry.nupirkta = "taip";
        Application.LoadLevel("menu");
	}
}
