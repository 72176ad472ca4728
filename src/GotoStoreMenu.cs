using UnityEngine;
using System;

// This script goes on Store Cards and handles their purchase
public class GotoStoreMenu : MonoBehaviour 
{
	public GameObject targetMenu;
	public StoreCard parentCard;
	private Camera orthoCamera;
	public float transitionTime = 0.001f;
	
	
	// Use this for initialization
	void Start () 
	{		
		// Needs an object at exactly this scene path with a Camera on it; without one,
		// GetComponent is called on null and Start throws before the card lookup.
		orthoCamera = GameObject.Find("OrthoMenuSetup/OrthoCamera").GetComponent<Camera>();
		
		// Get parent StoreCard Component
		parentCard = gameObject.transform.parent.GetComponent<StoreCard>();
		
		if(!parentCard)
		{
			Debug.LogWarning("GotoStoreMenu::Start failed to find StoreCard Component for game object" + name + ".");
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	

	// The card's button: opens the card's menu when its item can be bought.
	public void GotoMenu()
	{
		if(CheckCanPurchaseItem())
		{
			// The current card is assigned before the transition begins, so it is already in place
			// when the target menu is shown.
			StoreUtilities.Instance.currentMainMenuStoreCard = parentCard;
			StoreUtilities.Instance.transitionManager.Transition(targetMenu, transitionTime);
		}
	}

	// This function checks to make sure that the store item can be purchased
	bool CheckCanPurchaseItem()
	{
		bool retVal = false;
		
		// Only Coins cards and unknown types return false. Every other type opens the menu, and
		// Revive does so whatever the currency check decides.
		switch(parentCard.CardData.cardType)
		{
			case EStoreCardType.StoreCard_TapJoy:
				retVal = true;
				break;
			case EStoreCardType.StoreCard_Item:
				retVal = true;
				break;
			case EStoreCardType.StoreCard_EquipPack:
				retVal = true;
				break;	
			case EStoreCardType.StoreCard_BloodBucks:
				retVal = true;
				break;	
			case EStoreCardType.StoreCard_Coins:
				break;
			case EStoreCardType.StoreCard_Revive:
				if(PlayerInventory.instance.currencyHard >= parentCard.CardData.hardCost)
				{
					if(GWalletHelper.SubtractCurrency(parentCard.CardData.hardCost,"DEBIT_IN_APP_PURCHASE","StoreCard_Revive") == false)
					{
						PlayerInventory.instance.currencyHard -= parentCard.CardData.hardCost;
					}
				}
				
				retVal = true;
				break;
			default:
				retVal = false;
				Debug.LogWarning("Invalid Card type found or Card Type is handled for " + name + ".");
				break;
		}
		
		// Check for true
		if(retVal)
			return true;
		else
			return false;
	}
}
