/*
 * Runs in-app purchases through a lazily found scene instance. Awake fetches the platform adapter
 * and initialises it with the configured product IDs. TryIAP starts a coroutine that asks
 * ProcessIAP to begin and polls its status each frame until it leaves Processing. It then resets
 * the status and reports the result once to the caller.
 */
using System.Collections;
using UnityEngine;

public class IAPManager : MonoBehaviour
{
	public delegate void IAPResultDelegate(ProcessIAP.TransactionStatus status, StoreItemData storeItemData);

	private static IAPManager instance = null;
	public static IAPManager Instance
	{
		get
		{
			if(instance == null)
			{
				// FindObjectOfType yields null when no IAPManager is in the scene.
				instance = FindObjectOfType(typeof(IAPManager)) as IAPManager;
			}
			return instance;
		}
	}

	public ICInAppPurchase Plugin;

	void Awake()
	{
		Plugin = ICInAppPurchase.GetInstance();
		// The market public key is passed as an empty string.
		Plugin.Init(GeneralConfig.IAPProductIDs, string.Empty);
	}

	// Starts the purchase of the card's product; result hears once how it ended.
	public void TryIAP(StoreItemData storeItemData, IAPResultDelegate result)
	{
		StartCoroutine(Purchase(storeItemData, result));
	}

	private IEnumerator Purchase(StoreItemData storeItemData, IAPResultDelegate result)
	{
		ProcessIAP process = ProcessIAP.Instance;
		// When StartIAP refuses, the caller hears IAP_Failed at once.
		if(!process.StartIAP(storeItemData.productID))
		{
			Debug.LogWarning("IAPManager.TryIAP: a purchase is already running");
			result(ProcessIAP.TransactionStatus.IAP_Failed, storeItemData);
			yield break;
		}
		// Polls once a frame while the transaction is still processing.
		while(process.GetStatus() == ProcessIAP.TransactionStatus.IAP_Processing)
		{
			yield return null;
		}
		ProcessIAP.TransactionStatus status = process.GetStatus();
		// The final status is read before the reset, so the next purchase starts from the invalid
		// status.
		process.SetStatusToInvalid();
		result(status, storeItemData);
	}
}
