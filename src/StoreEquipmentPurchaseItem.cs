/*
 * Runs a pack popup's purchase as a small state machine that Update advances every frame.
 * GetButtonPressed either forwards multi-type consumable cards to their own buy button or checks
 * hard currency against the card's cost. Enough currency sets approved. Too little opens the
 * currency suggestion and sets inProcess, during which Update polls ProcessIAP. On approval,
 * Update sets the header and StoreUtilities.packType from the popup's name, marks the free pack
 * used, returns to idle and starts the card reveal.
 */
using UnityEngine;

public class StoreEquipmentPurchaseItem : MonoBehaviour 
{
	// Public...
	public BriteviaScrollList m_scrollList;
	
	public GameObject freePackTimer_pf;
	// End Public.
	
	public enum EquipmentPackPurchaseStatus
	{
		idle,
		approved,
		failed,
		inProcess,
	}
	
	public EquipmentPackPurchaseStatus purchaseStatus;
	
	// Use this for initialization
	void Start() 
	{
		purchaseStatus = EquipmentPackPurchaseStatus.idle;
	}

	// Update is called once per frame
	void Update() 
	{
		switch( purchaseStatus )
		{
		case EquipmentPackPurchaseStatus.idle:
			break;
			
		case EquipmentPackPurchaseStatus.inProcess:
			// Transaction statuses other than the three handled leave purchaseStatus unchanged, so
			// polling continues on the next frame.
			UpdateEquipmentPurchaseStatus();
			break;
		
		case EquipmentPackPurchaseStatus.approved:
			//Change the pop up title here:
			
			if ( gameObject.name == "PopupFreeScratchToReveal" )
			{
				gameObject.transform.FindChild( "Popup_Header_Label_BriteviaText" ).GetComponent<BriteviaText>().Text = "Free Pack Received!";
				StoreUtilities.Instance.packType = StoreUtilities.EquipmentPackType.Free;
			}
			else if ( gameObject.name == "PopupSuperScratchToReveal" )
			{
				gameObject.transform.FindChild( "Popup_Header_Label_BriteviaText" ).GetComponent<BriteviaText>().Text = "Super Pack Received!";
				StoreUtilities.Instance.packType = StoreUtilities.EquipmentPackType.Super;
			}
			else
			{
				gameObject.transform.FindChild( "Popup_Header_Label_BriteviaText" ).GetComponent<BriteviaText>().Text = "Elite Pack Received!";
				StoreUtilities.Instance.packType = StoreUtilities.EquipmentPackType.Elite;
			}
		
			// Only the free pack records use and disables further free claims.
			if ( gameObject.name == "PopupFreeScratchToReveal" )
			{
				StoreData.Instance.DidPurchaseFreePack = true;
				StoreUtilities.Instance.DisableFreePack();
			}
			
			// Returning to idle makes the approved branch run once per approval.
			purchaseStatus = EquipmentPackPurchaseStatus.idle;
			
			StoreUtilities.Instance.StartRevealEquipmentCards( StoreUtilities.Instance.packType );
			break;

		case EquipmentPackPurchaseStatus.failed:
			purchaseStatus = EquipmentPackPurchaseStatus.idle;
			break;
		}
	}
	
	public void UpdateEquipmentPurchaseStatus()
	{
		ProcessIAP.TransactionStatus transactionStatus = ProcessIAP.Instance.GetStatus();
		
		switch( transactionStatus )
		{
		case ProcessIAP.TransactionStatus.IAP_Failed:
			purchaseStatus = EquipmentPackPurchaseStatus.failed;
			break;
			
		case ProcessIAP.TransactionStatus.IAP_Success:
			purchaseStatus = EquipmentPackPurchaseStatus.approved;
			break;
			
		case ProcessIAP.TransactionStatus.IAP_Invalid:
			// An invalid transaction stops polling without any reveal.
			purchaseStatus = EquipmentPackPurchaseStatus.idle;
			break;
		}
	}
	
	
	public void GetButtonPressed()
	{
		// The Elite pack's popup also shows the multi-type consumable packs, bought as the other consumables are.
		if ( StoreUtilities.Instance.currentMainMenuStoreCard != null && StoreUtilities.Instance.currentMainMenuStoreCard.CardData.cardType == EStoreCardType.StoreCard_ConsumableMultiType )
		{
			StoreUtilities.Instance.currentMainMenuStoreCard.GetComponent<StoreNotEquipmentBuyButton>().BuyButtonPressed();
			return;
		}
		StoreUtilities.Instance.previousMenuRef = gameObject;
		StoreUtilities.Instance.m_scrollList = m_scrollList;
		if ( StoreUtilities.Instance.currentMainMenuStoreCard != null )
		{
			// && binds tighter than ||, so this reads as two alternatives. On a GWallet-supported
			// device the wallet balance is compared; otherwise the inventory's currencyHard is.
			// Example: balance 50 against a cost of 40 on a supported device gives approval.
			if ( GWallet.IsDeviceSupported() && GWalletHelper.GetBalance() >= StoreUtilities.Instance.currentMainMenuStoreCard.CardData.hardCost
				|| !GWallet.IsDeviceSupported() && PlayerInventory.instance.currencyHard >= StoreUtilities.Instance.currentMainMenuStoreCard.CardData.hardCost )
			{
				//switch to the purchase/reveal popup
				purchaseStatus = EquipmentPackPurchaseStatus.approved;
			}
			else
			{
				StoreUtilities.Instance.PurchaseCurrencySuggestionPopup();
				// From here Update polls ProcessIAP, and a successful transaction moves the state
				// to approved. With no current store card, nothing in this method after the two
				// assignments runs.
				purchaseStatus = EquipmentPackPurchaseStatus.inProcess;
			}
		}
	}
}
