public abstract class ICInAppPurchase
{
	// ProcessIAP reads the states as numbers: 0 none, 2 complete, 3 failed, 4 and 5 cancelled; anything else is still running.
	public enum TRANSACTION_STATE
	{
		TRANSACTION_STATE_IDLE = 0,
		TRANSACTION_STATE_RUNNING = 1,
		TRANSACTION_STATE_PURCHASED = 2,
		TRANSACTION_STATE_FAILED = 3,
	}

	public abstract void Init(string[] products, string marketPublicKey);
	public abstract bool IsTurnedOn();
	public abstract bool IsAvailable();
	public abstract CInAppPurchaseProduct[] GetAvailableProducts();
	public abstract string RetrieveProduct();
	public abstract void BuyProduct(string product);
	public abstract TRANSACTION_STATE GetPurchaseTransactionStatus();

	// The adapter of this platform (Android), listening on the object that lives through every scene.
	public static ICInAppPurchase GetInstance()
	{
		// This name must match the object InitialGameSetup creates, whose InAppPurchaseReceiver
		// passes its own gameObject.name to the same Init.
		return CInAppPurchase_Android.Init("Immortal");
	}
}
