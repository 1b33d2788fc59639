// Stands in for Prime31's Google Play billing plug-in: no store is reached, nothing is owned, every purchase fails.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31;

public class GooglePurchase
{
	public string productId;
	public override string ToString() => productId;
}

public class GoogleSkuInfo
{
	public string productId;
	public override string ToString() => productId;
}

public static class GoogleIAB
{
	public static void init(string key) => new GameObject("GoogleIABManager").AddComponent<GoogleIABManager>();

	public static void queryInventory(string[] skus) => GoogleIABManager.inventory(skus, []);

	public static void purchaseProduct(string sku, string developerPayload) => GoogleIABManager.purchaseFailed(sku);
}

// Answers wait for the manager's Update in a later frame, as the plug-in's do.
public class GoogleIABManager : MonoBehaviour
{
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	static List<(float time, Action deliver)> waiting = [];

	static void answer(Action deliver) => waiting.Add((Time.time, deliver));

	internal static void purchaseFailed(string sku) => answer(() => purchaseFailedEvent?.Invoke("no store: " + sku + " not bought"));

	internal static void inventory(string[] skus, string[] owned) =>
		answer(() => queryInventorySucceededEvent?.Invoke(owned.Select(id => new GooglePurchase { productId = id }).ToList(), skus.Select(id => new GoogleSkuInfo { productId = id }).ToList()));

	// For tests only: a store's answers to a paid purchase, and to an inventory that holds these.
	public static void deliverPurchase(string productId) => answer(() => purchaseSucceededEvent?.Invoke(new GooglePurchase { productId = productId }));

	public static void deliverInventory(params string[] productIds) => inventory(productIds, productIds);

	void Update()
	{
		var due = waiting.FindAll(w => w.time < Time.time);
		waiting.RemoveAll(w => w.time < Time.time);
		due.ForEach(w => w.deliver());
	}
}

public static class Utils
{
	public static void logObject(IList list)
	{
		foreach (object item in list) Debug.Log(item);
	}
}
