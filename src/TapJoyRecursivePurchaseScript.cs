/*
 * Retries a store purchase recorded in StoreData.purchaseState when the Tapjoy confirmation button
 * is pressed. Charm and equipment states only forward a TRY_IAP action. The two doubler states and
 * the revive state compare the held main-menu card's hardCost with the local currencyHard. If it
 * is enough, they grant through the local ProcessPlayerInventoryAdjustment, debit through
 * GWalletHelper with a local fallback, save and show the affirm popup. A doubler already flagged
 * as bought in StoreData is skipped, and an unaffordable card reopens the currency suggestion
 * popup.
 */
using UnityEngine;

public class TapJoyRecursivePurchaseScript : MonoBehaviour
{
    public void TapJoyConfirmationButtonPressed()
    {
        // States with no case here, such as TapJoy_None, do nothing.
        switch (StoreData.Instance.purchaseState)
        {
            case TapJoyPurchaseState.TapJoy_Charm:
                BriteviaActionSender.SendBriteviaAction("TRY_IAP_CHARMSLOT", gameObject);
                break;
            case TapJoyPurchaseState.TapJoy_Equipment:
                BriteviaActionSender.SendBriteviaAction("TRY_IAP_EQUIPMENTCARD", gameObject);
                break;
            case TapJoyPurchaseState.TapJoy_DoublerExperiencePoints:
                // ProcessPlayerInventoryAdjustment sets the doubler flag on the first grant, so
                // this check stops a second charge for the same doubler.
                if (!StoreData.Instance.m_DidPurchaseExperiencePointsDoubler && StoreUtilities.Instance.currentMainMenuStoreCard != null)
                {
                    // Unlike ProcessGet in the buy button, affordability here reads only the local
                    // currencyHard and never the GWalletHelper balance. Example: hardCost 5 with
                    // currencyHard 5 passes; with 4 it fails.
                    if (PlayerInventory.instance.currencyHard >= StoreUtilities.Instance.currentMainMenuStoreCard.CardData.hardCost)
                    {
                        ProcessPlayerInventoryAdjustment();
                        // The descriptor passed is the state's enum name. The local currencyHard
                        // is reduced only when SubtractCurrency returns false.
                        if (!GWalletHelper.SubtractCurrency(StoreUtilities.Instance.currentMainMenuStoreCard.CardData.hardCost,
                                ("DEBIT_IN_APP_PURCHASE"),
                                (TapJoyPurchaseState.TapJoy_DoublerExperiencePoints.ToString())))
                        {
                            PlayerInventory.instance.currencyHard = PlayerInventory.instance.currencyHard - StoreUtilities.Instance.currentMainMenuStoreCard.CardData.hardCost;
                        }
                        SaveManager.Save(GlobalData.kSaveName);
                        if (StoreUtilities.Instance.popupManager != null)
                        {
                            StoreUtilities.Instance.popupManager.ShowMenu(StorePopupManager.EStorePopups.Popup_Affirm);
                        }
                    }
                    else
                    {
                        StoreUtilities.Instance.PurchaseCurrencySuggestionPopup();
                    }
                }
                break;
            case TapJoyPurchaseState.TapJoy_DoublerSkulls:
                if (!StoreData.Instance.m_DidPurchaseScavengedSkullsDoubler && StoreUtilities.Instance.currentMainMenuStoreCard != null)
                {
                    if (PlayerInventory.instance.currencyHard >= StoreUtilities.Instance.currentMainMenuStoreCard.CardData.hardCost)
                    {
                        ProcessPlayerInventoryAdjustment();
                        if (!GWalletHelper.SubtractCurrency(StoreUtilities.Instance.currentMainMenuStoreCard.CardData.hardCost,
                                ("DEBIT_IN_APP_PURCHASE"),
                                (TapJoyPurchaseState.TapJoy_DoublerSkulls.ToString())))
                        {
                            PlayerInventory.instance.currencyHard = PlayerInventory.instance.currencyHard - StoreUtilities.Instance.currentMainMenuStoreCard.CardData.hardCost;
                        }
                        SaveManager.Save(GlobalData.kSaveName);
                        if (StoreUtilities.Instance.popupManager != null)
                        {
                            StoreUtilities.Instance.popupManager.ShowMenu(StorePopupManager.EStorePopups.Popup_Affirm);
                        }
                    }
                    else
                    {
                        StoreUtilities.Instance.PurchaseCurrencySuggestionPopup();
                    }
                }
                break;
            // Revive has no already-bought flag, so it can be charged on every press while a card
            // is held and affordable.
            case TapJoyPurchaseState.TapJoy_StoreRevive:
                if (StoreUtilities.Instance.currentMainMenuStoreCard != null)
                {
                    if (PlayerInventory.instance.currencyHard >= StoreUtilities.Instance.currentMainMenuStoreCard.CardData.hardCost)
                    {
                        ProcessPlayerInventoryAdjustment();
                        if (!GWalletHelper.SubtractCurrency(StoreUtilities.Instance.currentMainMenuStoreCard.CardData.hardCost,
                                ("DEBIT_IN_APP_PURCHASE"),
                                (TapJoyPurchaseState.TapJoy_StoreRevive.ToString())))
                        {
                            PlayerInventory.instance.currencyHard = PlayerInventory.instance.currencyHard - StoreUtilities.Instance.currentMainMenuStoreCard.CardData.hardCost;
                        }
                        SaveManager.Save(GlobalData.kSaveName);
                        if (StoreUtilities.Instance.popupManager != null)
                        {
                            StoreUtilities.Instance.popupManager.ShowMenu(StorePopupManager.EStorePopups.Popup_Affirm);
                        }
                    }
                    else
                    {
                        StoreUtilities.Instance.PurchaseCurrencySuggestionPopup();
                    }
                }
                break;
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Unlike the buy button's version, revives here add exactly itemQuantity with no tutorial
    /// bonus. Only revive and doubler types are handled; other types are ignored.
    /// </summary>
    private void ProcessPlayerInventoryAdjustment()
    {
        if (StoreUtilities.Instance.currentMainMenuStoreCard != null)
        {
            if (StoreUtilities.Instance.currentMainMenuStoreCard.CardData.cardType == EStoreCardType.StoreCard_Revive)
            {
                // attempt to propagate the item to the player inventory
                PlayerInventory.instance.AddRevives(StoreUtilities.Instance.currentMainMenuStoreCard.CardData.itemQuantity);
            }
            else if (StoreUtilities.Instance.currentMainMenuStoreCard.CardData.cardType == EStoreCardType.StoreCard_Doubler_ExperiencePoints)
            {
                StoreData.Instance.m_DidPurchaseExperiencePointsDoubler = true;
                StartCoroutine(StoreUtilities.Instance.DisableCardCheck(StoreUtilities.Instance.currentMainMenuStoreCard.gameObject, StoreUtilities.Instance.currentMainMenuStoreCard.CardData));
            }
            else if (StoreUtilities.Instance.currentMainMenuStoreCard.CardData.cardType == EStoreCardType.StoreCard_Doubler_ScavengedSkulls)
            {
                StoreData.Instance.m_DidPurchaseScavengedSkullsDoubler = true;
                StartCoroutine(StoreUtilities.Instance.DisableCardCheck(StoreUtilities.Instance.currentMainMenuStoreCard.gameObject, StoreUtilities.Instance.currentMainMenuStoreCard.CardData));
            }
        }
    }
}
