// Stand-in for Prime31's Google billing plug-in: billing answers unpaid. A purchase fails and the inventory is
// empty, unless a test's own call records a purchase first.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GoogleSkuInfo { public string productId, title; }

public class GooglePurchase
{
	public enum GooglePurchaseState { Purchased, Canceled, Refunded }
	public string packageName, orderId, productId, developerPayload, originalJson, signature;
	public GooglePurchaseState purchaseState;
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;

	internal static void Supported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
	internal static void Inventory(List<GooglePurchase> p, List<GoogleSkuInfo> s) { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(p, s); }
	internal static void Bought(GooglePurchase p) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }
	internal static void Failed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }
}

public static class GoogleIAB
{
	static readonly HashSet<string> paid = new HashSet<string>();
	static readonly List<GooglePurchase> owned = new List<GooglePurchase>();

	// For tests only: the store takes the next payment for this product.
	public static void RecordPaymentForTest(string productId) { paid.Add(productId); }

	/// <summary>
	/// The public key is ignored here, while the plug-in uses it to verify purchase signatures;
	/// billing is always reported as supported.
	/// </summary>
	public static void init(string publicKey) { Engine.Post(GoogleIABManager.Supported); }
	public static void queryInventory(string[] skus) {
		// Every requested sku comes back listed, titled with its own id, whether or not any store
		// knows it.
		List<GoogleSkuInfo> info = skus.Select(s => new GoogleSkuInfo { productId = s, title = s }).ToList();
		List<GooglePurchase> mine = owned.ToList();
		Engine.Post(() => GoogleIABManager.Inventory(mine, info));
	}
	public static void purchaseProduct(string sku, string developerPayload) {
		if (!paid.Remove(sku)) { Engine.Post(() => GoogleIABManager.Failed("6:Payment not completed")); return; }
		// No signature or originalJson is set, so both stay null, unlike a real purchase.
		GooglePurchase p = new GooglePurchase { productId = sku, developerPayload = developerPayload, purchaseState = GooglePurchase.GooglePurchaseState.Purchased, packageName = sku, orderId = Guid.NewGuid().ToString() };
		owned.Add(p);
		Engine.Post(() => GoogleIABManager.Bought(p));
	}
	public static void consumeProduct(string sku) { owned.RemoveAll(p => p.productId == sku); }
	public static void unbindService() { }
	internal static void Reset() { paid.Clear(); owned.Clear(); }
}
