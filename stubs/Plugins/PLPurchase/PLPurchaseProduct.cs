// Stand-in for the PLPurchase billing plug-in's product (the store is not here).
public class PLPurchaseProduct
{
	public string ProductId { get; private set; }

	public PLPurchaseProduct(string productId)
	{
		ProductId = productId;
	}
}
