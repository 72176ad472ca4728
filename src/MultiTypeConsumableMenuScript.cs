/*
 * The cancel button returns to the store and, for a multi-type card, resets the reveal popup to
 * its first item. It then clears all four selected-card references. The main-menu card must still
 * be set on entry, because its type is read before it is cleared.
 */
using UnityEngine;

public class MultiTypeConsumableMenuScript : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void CancelButtonPressed()
	{
		// TRANSITION
		StoreUtilities.Instance.transitionManager.Transition(StoreUtilities.Instance.storeRef,StoreUtilities.Instance.transitionTime);
		
		// Reveal Popup fix
		if(StoreUtilities.Instance.currentMainMenuStoreCard.CardData.cardType == EStoreCardType.StoreCard_ConsumableMultiType)
		{
			StoreUtilities.Instance.eliteRevealPopupRef.GetComponent<PopupElitePack_Arrow_BriteviaButton>().GotoItem(0);
		}
		
		StoreUtilities.Instance.currentSoftCurrencyStoreCard = null;
		StoreUtilities.Instance.currentHardCurrency0StoreCard = null;
		StoreUtilities.Instance.currentHardCurrency1StoreCard = null;
		StoreUtilities.Instance.currentMainMenuStoreCard = null;
	}
}
