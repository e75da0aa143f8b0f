// Stand-in for the PLPurchase billing plug-in (the store is not here): every purchase answers unpaid unless a test approved it.
using System.Collections.Generic;
using UnityEngine;

public class PLPurchase
{
	public static PLPurchase Instance { get; private set; }

	// Only tests call this: the next purchase of a known product is then paid for, once.
	static bool approveNext;
	public static void ApproveNextPurchaseForTest() { approveNext = true; }

	readonly PLPurchaseHandler handler;
	readonly Dictionary<string, PLPurchaseProduct> products = new Dictionary<string, PLPurchaseProduct>();
	readonly Dictionary<string, string> unconsumed = new Dictionary<string, string>();	// receipt -> product id
	int orderNo;

	PLPurchase(PLPurchaseHandler handler)
	{
		this.handler = handler;
	}

	/// <summary>The store knows every named product id; the handler gets them at once.</summary>
	public static void Create(PLPurchaseHandler handler)
	{
		Instance = new PLPurchase(handler);
		foreach (string id in handler.ProductIds ?? new string[0])
		{
			if (!string.IsNullOrEmpty(id)) Instance.products[id] = new PLPurchaseProduct(id);
		}
		handler.OnShopReceiveProducts(new List<PLPurchaseProduct>(Instance.products.Values).ToArray());
	}

	public void Purchase(string productId)
	{
		if (!approveNext || productId == null || !products.ContainsKey(productId))
		{
			Debug.Log("[PLPurchase] not paid: " + productId);
			handler.OnShopFail(productId);
			return;
		}
		approveNext = false;
		string orderId = "TEST." + (++orderNo);
		string receipt = PLMiniJSON.Json.Serializer.Serialize(new Dictionary<string, object> { { "orderId", orderId }, { "productId", productId } }, false);
		unconsumed[receipt] = productId;
		// The handler is the shop's MonoBehaviour; its receipt step runs as a coroutine there.
		((MonoBehaviour)handler).StartCoroutine(handler.OnShopReceipt(receipt, productId, orderId));
	}

	public void Consume(string receipt, object purchaseHandle)
	{
		if (receipt != null && unconsumed.Remove(receipt)) handler.OnShopConsumeSuccesed(receipt);
		else handler.OnShopConsumeFailed("unknown receipt");
	}

	public PLPurchaseProduct GetProductDetail(string productId)
	{
		PLPurchaseProduct product;
		return productId != null && products.TryGetValue(productId, out product) ? product : null;
	}
}
