/*
 * Keeps the in-app purchase catalogue for Google Play billing. Start initialises the plugin with
 * the public key. When the plugin reports billing support, the manager allows requests and queries
 * the store inventory for every configured pack. A successful purchase is matched back to a pack,
 * counted, saved to PlayerPrefs, passed to the pack's callback object and to Analytics, and then
 * consumed. Handlers are attached in OnEnable and detached in OnDisable, so store events only
 * reach this component while it is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class PackManager : SingletonScript<PackManager> {

    /// <summary>
    /// Set only by billingSupportedEvent; until then RequestProducts skips the store query and
    /// PurchasePack returns without doing anything.
    /// </summary>
    private bool requestSuccessful = false;

    public bool RequestSuccessful {
        get { return requestSuccessful; }
    }

    public Pack[] packs;
    public AudioCrumb purchaseCrumb;

    /// <summary>
    /// Passed to GoogleIAB.init in Start, so it has to be set in the inspector before the component
    /// starts.
    /// </summary>
    public string androidPublicKey = string.Empty;

    /// <summary>
    /// Static session flag, reset to false by RequestProducts and by inventory results and set true
    /// after an accepted purchase; the persisted record is read through HasBoughtSomething instead.
    /// </summary>
    public static bool hasBoughtSomething = false;

    //Used for security, to verify purchases match this game.
    private string developerPayload = "DEVELOPER_PAYLOAD";

    void OnEnable() {
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
    }

    void OnDisable() {
        // Remove all event handlers
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
    }

    void Start() {
        // Prepare the In-App Billing plugin
        GoogleIAB.init(androidPublicKey);

    }

    // This method should be called at the earliest possible time to start loading products for selling. 
    // Do not make assumptions that the request will hit first try. Many business things can happen.
    public void RequestProducts() {

        // Check if we bought products already.
        for (int i = 0; i < packs.Length; i++) {
            // A saved count of zero is treated the same as no saved value, so Count keeps its
            // inspector value unless a nonzero count was stored; a saved 2 sets Count to 2.
            if (PlayerPrefs.GetInt("PurchasedPack_" + packs[i].ProductIdentifier) != 0) {
                packs[i].Count = PlayerPrefs.GetInt("PurchasedPack_" + packs[i].ProductIdentifier);
            }
        }

        // Ask the store what all of our products are, to build storefront.
        string[] productIdentifiers = new string[packs.Length];
        for (int i = 0; i < packs.Length; i++) {
            productIdentifiers[i] = packs[i].ProductIdentifier;
        }

        hasBoughtSomething = false;

        // The identifier list is built on every call, but the store is queried only after billing
        // support is confirmed, and billingSupportedEvent calls this method again at that point.
        if (requestSuccessful) {
            GoogleIAB.queryInventory(productIdentifiers);
        }
    }

    public void PurchasePack(string productIdentifier, int quantity) {
        if (!requestSuccessful) {
            return;
        }
        // Lowercased before sending; purchaseSucceededEvent matches the store's returned productId
        // as it is, without lowercasing.
        productIdentifier = productIdentifier.ToLower();
        GoogleIAB.purchaseProduct(productIdentifier, developerPayload);
    }

    /// <summary>
    /// Linear search with exact string comparison; with formatName true the query is lowercased
    /// first, so it only finds packs whose ProductIdentifier is stored in lowercase, and it logs
    /// and returns null when nothing matches.
    /// </summary>
    public Pack PackFromIdentifier(string productIdentifier, bool formatName = true) {
        if (formatName) {
            productIdentifier = productIdentifier.ToLower();
        }
        for (int i = 0; i < packs.Length; i++) {
            if (packs[i].ProductIdentifier == productIdentifier) {
                return packs[i];
            }
        }
        Debug.Log("No Pack Named: " + productIdentifier);
        return null;
    }

    void billingSupportedEvent() {
        Debug.Log("billingSupportedEvent");
        // The flag is set before RequestProducts runs because RequestProducts checks it before
        // querying the inventory.
        requestSuccessful = true;
        RequestProducts();
    }
    void billingNotSupportedEvent(string error) {
        Debug.Log("billingNotSupportedEvent: " + error);
    }
    void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature) {
        Debug.Log("purchaseCompleteAwaitingVerificationEvent. ");
    }
    void purchaseSucceededEvent(GooglePurchase purchase) {
        string productIdentifier = purchase.productId;
        Pack pack = PackFromIdentifier(productIdentifier, false);
        // A purchase counts only when it maps to a known pack, carries the same developer payload
        // PurchasePack sent, and is in the Purchased state; anything else is only logged.
        if (pack != null && purchase.developerPayload == developerPayload && purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased) {
            pack.Count++;
            // Saves the running total under the key RequestProducts reads back, so a second
            // purchase of a pack with Count 1 stores 2.
            PlayerPrefs.SetInt("PurchasedPack_" + pack.ProductIdentifier, pack.Count);
            if (pack.purchaseCallbackObject) {
                pack.purchaseCallbackObject.SendMessage(pack.purchaseMessage);
            }
            // Consuming the product lets the same pack be bought again.
            GoogleIAB.consumeProduct(productIdentifier);
            Analytics.Transaction(purchase.packageName, -1.0m, pack.CurrencySymbol, purchase.originalJson, purchase.signature);
            hasBoughtSomething = true;
            // HasBoughtSomething compares against this exact value, so the two must stay equal.
            PlayerPrefsx.SetInt("BoughtSomething", 1208);
            purchaseCrumb.Play();
        }
        else {
            Debug.Log("Failed: " + productIdentifier);
        }
    }
    void purchaseCancelledEvent(string productId, string developerPayload) {
        Debug.Log("purchaseCancelledEvent: " + productId);
    }
    void purchaseFailedEvent(string error) {
        Debug.Log("purchaseFailedEvent: " + error);
        // Consumes every configured pack so that later purchases of items already owned can go
        // through.
        if (error.Contains("7:Item Already Owned")) {
            // For development, clear out consumed packs
            for (int i = 0; i < packs.Length; i++) {
                GoogleIAB.consumeProduct(packs[i].ProductIdentifier);
            }
        }
    }
    void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) {
        hasBoughtSomething = false;
        if (hasBoughtSomething) {
            PlayerPrefsx.SetInt("BoughtSomething", 1208);
        }
    }
    void OnApplicationQuit() {
        GoogleIAB.unbindService();
    }

    /// <summary>
    /// Reads the persisted marker rather than the static field, so it stays true across sessions
    /// once a purchase has been saved.
    /// </summary>
    public static bool HasBoughtSomething() {
        return PlayerPrefsx.GetInt("BoughtSomething") == 1208;
    }

}
