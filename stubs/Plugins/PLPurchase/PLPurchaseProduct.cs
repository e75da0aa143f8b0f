// Stand-in for the PLPurchase billing plug-in's product (the store is not here).
public class PLPurchaseProduct
{
	public PLPurchaseProduct(string productId) { }
}
