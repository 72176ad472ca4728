// Stands in for the billing plug-in's product description.
public class CInAppPurchaseProduct
{
	public string productId;
	public string price;
}
