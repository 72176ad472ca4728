/*
 * Receives the outcome of a store IAP and applies it. HandleIAPResult is passed to
 * IAPManager.TryIAP by the buy button as the callback. On cancel or failure it pops the queued
 * popup and sends a matching action; on success it calls IAPBuySuccess. IAPBuySuccess credits or
 * debits currency and grants the item by card type, saves, shows the affirm popup and logs an
 * analytics event. After a currency pack, it recurses once with the held main-menu card when that
 * card is of a different type, so the held card is then processed with the newly credited
 * currency.
 */
using System;
using UnityEngine;

public class StorePurchaseItem : MonoBehaviour
{
    void OnDestroy()
    {

    }

    // parse IAP result information
    public void HandleIAPResult(ProcessIAP.TransactionStatus status, StoreItemData storeItemData)
    {
        // Statuses other than cancelled, failed and success are ignored.
        switch (status)
        {
            case ProcessIAP.TransactionStatus.IAP_Cancelled:
                // Cancel and fail notify only when a main-menu card is held, and they send that
                // card's data rather than the storeItemData argument.
                if (StoreUtilities.Instance.currentMainMenuStoreCard != null)
                {
                    BriteviaActionSender.SendBriteviaAction("QUEUEMACHINE_POP", gameObject, StoreUtilities.Instance.currentMainMenuStoreCard.CardData);
                    BriteviaActionSender.SendBriteviaAction("IAP_CANCELLED", gameObject, StoreUtilities.Instance.currentMainMenuStoreCard.CardData);
                    BriteviaSoundSender.SendBriteviaSound("SOUND_BRITEVIA_CANCEL", gameObject);
                }
                break;

            case ProcessIAP.TransactionStatus.IAP_Failed:
                if (StoreUtilities.Instance.currentMainMenuStoreCard != null)
                {
                    BriteviaActionSender.SendBriteviaAction("QUEUEMACHINE_POP", gameObject, StoreUtilities.Instance.currentMainMenuStoreCard.CardData);
                    BriteviaActionSender.SendBriteviaAction("IAP_FAILED", gameObject, StoreUtilities.Instance.currentMainMenuStoreCard.CardData);
                }
                break;

            case ProcessIAP.TransactionStatus.IAP_Success:
                IAPBuySuccess(storeItemData);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Every grant, debit and save in this method sits inside the popupManager null check. With no
    /// popup manager, only the analytics event and the final save run, with an empty reason and a
    /// count of 0.
    /// </summary>
    private void IAPBuySuccess(StoreItemData CardData)
    {
        string reason = string.Empty;
        int count = 0;
        if (StoreUtilities.Instance.popupManager != null)
        {
            if (CardData.cardType == EStoreCardType.StoreCard_Coins)
            {
                // When the build type equals this string, the coin pack only hides popups: no
                // quantity is credited here, reason stays empty and no queue pop is sent.
                if (AJavaTools.Properties.GetBuildType().Equals("amazon"))
                {
                    StoreUtilities.Instance.popupManager.HideAllPopups();
                }
                else
                {
                    reason = "Scavenged Skulls";
                    count = CardData.itemQuantity;
                    // The local balance is raised only off platform; on platform, this method
                    // applies no credit.
                    if (!ApplicationUtilities.OnPlatform())
                    {
                        PlayerInventory.instance.currencySoft = PlayerInventory.instance.currencySoft + CardData.itemQuantity;
                    }
                    StoreUtilities.Instance.popupManager.HideAllPopups();
                    // Pops the popup queue with the held main-menu card's data, then sets the
                    // affirm popup icon to the coin type.
                    BriteviaActionSender.SendBriteviaAction("QUEUEMACHINE_POP", gameObject, StoreUtilities.Instance.currentMainMenuStoreCard.CardData);
                    StoreUtilities.Instance.UpdateAffirmationPopupIcon(EStoreCardType.StoreCard_Coins);
                }
            }
            else if (CardData.cardType == EStoreCardType.StoreCard_BloodBucks)
            {
                if (AJavaTools.Properties.GetBuildType().Equals("amazon"))
                {
                    StoreUtilities.Instance.popupManager.HideAllPopups();
                }
                else
                {
                    reason = "Death Diamonds";
                    count = CardData.itemQuantity;
                    if (!ApplicationUtilities.OnPlatform())
                    {
                        PlayerInventory.instance.currencyHard = PlayerInventory.instance.currencyHard + CardData.itemQuantity;
                    }
                    StoreUtilities.Instance.popupManager.HideAllPopups();
                    BriteviaActionSender.SendBriteviaAction("QUEUEMACHINE_POP", gameObject, StoreUtilities.Instance.currentMainMenuStoreCard.CardData);
                    StoreUtilities.Instance.UpdateAffirmationPopupIcon(EStoreCardType.StoreCard_BloodBucks);
                }
            }
            else if (CardData.cardType == EStoreCardType.StoreCard_Revive)
            {
                // deduct the cash
                if (CardData.hardCost > 0) // if we are purchasing revives with death diamonds
                {
                    // A positive hardCost is debited through SubtractCurrency, with the local
                    // currencyHard reduced only when that call returns false. Otherwise softCost
                    // is taken from both GWalletHelper and the local currencySoft.
                    if (!GWalletHelper.SubtractCurrency(CardData.hardCost, "DEBIT_IN_APP_PURCHASE", ("StoreCard_Revive -" + CardData.hardCost)))
                    {
                        PlayerInventory.instance.currencyHard = PlayerInventory.instance.currencyHard - CardData.hardCost;
                    }
                }
                else // if we are purchasing revives with skulls
                {
                    GWalletHelper.SubtractSoftCurrency(CardData.softCost,
                        ("DEBIT_SC"),        
                        ("DDOME_Store Card Revive_" + CardData.hardCost));
                    PlayerInventory.instance.currencySoft = PlayerInventory.instance.currencySoft - CardData.softCost;
                }
                if (StoreUtilities.Instance.currentMainMenuStoreCard != null)
                {
                    // if we are in a tutorial and have not used any revives, or purchased a revive card yet, we want to grant a bonus revive
                    int extraRevive = 0;
                    // The bonus revive follows the same tutorial rule as the buy button. The
                    // quantity granted comes from the held card, while the cost above comes from
                    // the CardData argument.
                    if (PlayerInventory.instance.GetReviveCount() == 0 && ApplicationSettings.instance.Tutorial_Combat_ReviveComplete == false)
                    {
                        extraRevive = 1;
                    }

                    // attempt to propagate the item to the player inventory
                    PlayerInventory.instance.AddRevives(StoreUtilities.Instance.currentMainMenuStoreCard.CardData.itemQuantity + extraRevive);
                }
                // Pointing previousMenuRef at the store makes the store the menu returned to when
                // the affirm popup is popped.
                StoreUtilities.Instance.previousMenuRef = StoreUtilities.Instance.storeRef;
                reason = "Revives";
                count = CardData.itemQuantity;
            }
            else if (CardData.cardType == EStoreCardType.StoreCard_ConsumableSingleType)
            {
                // deduct the cash
                if (CardData.hardCost > 0) // if we are purchasing consumables with death diamonds
                {
                    if (!GWalletHelper.SubtractCurrency(CardData.hardCost, "DEBIT_IN_APP_PURCHASE", ("StoreCard_ConsumableSingleType - " + CardData.hardCost)))
                    {
                        PlayerInventory.instance.currencyHard = PlayerInventory.instance.currencyHard - CardData.hardCost;
                    }
                }
                else // if we are purchasing consumables with skulls
                {
                    GWalletHelper.SubtractSoftCurrency(CardData.softCost,
                        ("DEBIT_SC"),
                       ("DDOME_StoreCard_ConsumableSingleType_" + CardData.hardCost));
                    PlayerInventory.instance.currencySoft = PlayerInventory.instance.currencySoft - CardData.softCost;
                }
                if (StoreUtilities.Instance.currentMainMenuStoreCard != null)
                {
                    // attempt to propagate the item to the player inventory
                    StoreUtilities.Instance.AddConsumablesToPlayerInventory();
                }
                StoreUtilities.Instance.previousMenuRef = StoreUtilities.Instance.storeRef;
                // The analytics reason joins the two localized item name lookups of the card.
                reason = "Single Type Consumable Pack: " + StringUtils.GetStringFromStringRef(CardData.itemNameLookup) + " " + StringUtils.GetStringFromStringRef(CardData.itemName2Lookup);
                count = CardData.itemQuantity;
            }
            else if (CardData.cardType == EStoreCardType.StoreCard_TapJoy)
            {
                // A TapJoy card only resets previousMenuRef, so it logs an empty reason and a
                // count of 0.
                StoreUtilities.Instance.previousMenuRef = StoreUtilities.Instance.storeRef;
            }
			SaveManager.Save(GlobalData.kSaveName);
            // The affirm popup is shown after every branch, including the one that only hid
            // popups.
            StoreUtilities.Instance.popupManager.ShowMenu(StorePopupManager.EStorePopups.Popup_Affirm);
        }
        // Logs the reason and count set above, together with the hardCost of the card passed in.
        Analytics.instance.LogCustomEvent("dashboard_StorePurchase",
            reason,
            count,
            CardData.hardCost);
        // Example: the held card is a revive costing 10 hard currency, and a BloodBucks pack
        // succeeds. The pack is credited, then IAPBuySuccess runs again with the revive card's
        // data, which debits 10 and grants the revives. The recursion stops there because revive
        // is not a currency type, and a held currency card of the same type as the pack is not
        // processed again.
        if (StoreUtilities.Instance.currentMainMenuStoreCard != null)
        {
            if (CardData.cardType == EStoreCardType.StoreCard_BloodBucks)
            {
                if (StoreUtilities.Instance.currentMainMenuStoreCard.CardData.cardType != EStoreCardType.StoreCard_BloodBucks)
                {
                    IAPBuySuccess(StoreUtilities.Instance.currentMainMenuStoreCard.CardData);
                }
            }
            else if (CardData.cardType == EStoreCardType.StoreCard_Coins)
            {
                if (StoreUtilities.Instance.currentMainMenuStoreCard.CardData.cardType != EStoreCardType.StoreCard_Coins)
                {
                    IAPBuySuccess(StoreUtilities.Instance.currentMainMenuStoreCard.CardData);
                }
            }
        }
        // This second save runs after any recursive call, so the held card's grant is written too.
        SaveManager.Save(GlobalData.kSaveName);
    }

    /// <summary>
    /// The blocked, failed and cancelled handlers each show the connection menu with the error text
    /// when a popup manager exists.
    /// </summary>
    private void IAPBuyBlocked(StoreItemData CardData, string error)
    {
        if (StoreUtilities.Instance.popupManager != null)
        {
            StoreUtilities.Instance.popupManager.ShowConnectionMenu(error);
        }
    }

    private void IAPBuyFailed(StoreItemData CardData, string error)
    {
        if (StoreUtilities.Instance.popupManager != null)
        {
            StoreUtilities.Instance.popupManager.ShowConnectionMenu(error);
        }
    }

    private void IAPBuyCancelled(StoreItemData CardData, string error)
    {
        if (StoreUtilities.Instance.popupManager != null)
        {
            StoreUtilities.Instance.popupManager.ShowConnectionMenu(error);
        }
    }
}
