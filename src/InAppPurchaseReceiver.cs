/*
 * Connects the Android purchase adapter to this component's game object by name. It registers the
 * adapter on Start, ticks it every frame and tears it down on quit. On success it credits the
 * product's currency, saves, and marks the transaction purchased; on failure it marks it failed.
 */
using UnityEngine;

public class InAppPurchaseReceiver : MonoBehaviour
{
	private CInAppPurchase_Android Adapter
	{
		// Init is called on every access, including the one each frame in Update.
		get { return CInAppPurchase_Android.Init(gameObject.name); }
	}

	void Start()
	{
		Adapter.Register();
	}

	void Update()
	{
		Adapter.Update();
	}

	void OnApplicationQuit()
	{
		CInAppPurchase_Android.Destory();
	}

	void OnPurchaseSucceeded(string productId)
	{
		foreach(StoreItemData item in StoreItemDatabase.instance.storeItemData.EnumerateRecords<StoreItemData>())
		{
			// The configured ID is lowercased before comparison, so a match needs productId in
			// lowercase; for example a configured "Coins_A" matches only "coins_a".
			if(GeneralConfig.IAPProductIDs[(int)item.productID].ToLower() != productId)
			{
				continue;
			}
			if(item.cardType == EStoreCardType.StoreCard_BloodBucks)
			{
				// When AddCurrency returns false, the quantity is added to the local hard currency
				// instead.
				if(!GWalletHelper.AddCurrency(item.itemQuantity, "CREDIT_IN_APP_PURCHASE", productId))
				{
					PlayerInventory.instance.currencyHard += item.itemQuantity;
				}
				// Only the first matching BloodBucks or Coins record is credited; a match of any
				// other card type keeps the search going.
				break;
			}
			if(item.cardType == EStoreCardType.StoreCard_Coins)
			{
				PlayerInventory.instance.currencySoft += item.itemQuantity;
				break;
			}
		}
		// The save runs even when no record matched.
		SaveManager.Save(GlobalData.kSaveName);
		// The purchased state is set after the currency and save, which is the order ProcessIAP
		// then sees.
		Adapter.TransactionState = ICInAppPurchase.TRANSACTION_STATE.TRANSACTION_STATE_PURCHASED;
	}

	void OnPurchaseFailed(string productId)
	{
		Adapter.TransactionState = ICInAppPurchase.TRANSACTION_STATE.TRANSACTION_STATE_FAILED;
	}
}
