/*
 * Handles the buy button on a non-equipment store card by sending the press down a path chosen by
 * the card's type. BuyButtonPressed records the store as the menu to return to. If no card is
 * already held in StoreUtilities, it makes this object's StoreCard the held card. Coin and
 * BloodBucks cards go straight to ProcessPlayerInventoryAdjustment, which starts a real-money IAP.
 * Revive, consumable and doubler cards go through ProcessGet, which checks the balance, grants the
 * item, debits hard or soft currency, saves and shows the affirm popup. The card slots on
 * StoreUtilities.Instance are shared state: ProcessGet clears the three IAP slots before charging,
 * and the TapJoy branch clears all four after it finishes.
 */
using UnityEngine;

public class StoreNotEquipmentBuyButton : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Wired to the button. When a card is already held in currentMainMenuStoreCard, that held
    /// card, not this object's card, goes through ProcessGet and the method returns. The type
    /// dispatch below therefore runs only when the slot was empty and has just been filled with
    /// this object's StoreCard.
    /// </summary>
    public void BuyButtonPressed()
    {
        // set the previous menu invocation point for which menu should be popped
        StoreUtilities.Instance.previousMenuRef = StoreUtilities.Instance.storeRef;
        if (StoreUtilities.Instance.currentMainMenuStoreCard == null)
        {
            StoreUtilities.Instance.currentMainMenuStoreCard = gameObject.GetComponent<StoreCard>();
        }
        else
        {
            this.ProcessGet();
            return;
        }

        // Coin and BloodBucks cards are bought with real money, so they skip the balance check in
        // ProcessGet and start an IAP directly. Revive, consumable and doubler cards are paid from
        // in-game currency through ProcessGet.
        if (StoreUtilities.Instance.currentMainMenuStoreCard.CardData.cardType == EStoreCardType.StoreCard_Coins)
        {
            // attempt to propagate the item to the player inventory
            ProcessPlayerInventoryAdjustment();
        }
        else if (StoreUtilities.Instance.currentMainMenuStoreCard.CardData.cardType == EStoreCardType.StoreCard_BloodBucks)
        {
            // attempt to propagate the item to the player inventory
            ProcessPlayerInventoryAdjustment();
        }
        else if (StoreUtilities.Instance.currentMainMenuStoreCard.CardData.cardType == EStoreCardType.StoreCard_Revive)
        {
            // don't ask confirmation. Immediately deduct the cash
            ProcessGet();
        }
        else if (StoreUtilities.Instance.currentMainMenuStoreCard.CardData.cardType == EStoreCardType.StoreCard_ConsumableSingleType)
        {
            ProcessGet();

        }
        else if (StoreUtilities.Instance.currentMainMenuStoreCard.CardData.cardType == EStoreCardType.StoreCard_Doubler_ScavengedSkulls || StoreUtilities.Instance.currentMainMenuStoreCard.CardData.cardType == EStoreCardType.StoreCard_Doubler_ExperiencePoints)
        {
            // don't ask confirmation. Immediately deduct the cash
            ProcessGet();
        }
        else if (StoreUtilities.Instance.currentMainMenuStoreCard.CardData.cardType == EStoreCardType.StoreCard_TapJoy)
        {
            // On platform, the TapJoy scene is loaded behind the loading screen. Off platform, no
            // offer wall opens: a simple-accept popup is sent, its text comes from the
            // TapJoy_GotDiamond string tag formatted with the count 1, and one hard currency unit
            // is credited to the local balance and saved.
            if (ApplicationUtilities.OnPlatform())
            {
                LoadingScreen.instance.Open();
                Application.LoadLevel("TapJoy");
            }
            else
            {
                BriteviaActionSender.SendBriteviaAction("POPUP_GLOBAL_TAPJOYPOPUP", this.gameObject, null);
                SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("POPUP_CONFIRMATION_TYPE", "SIMPLE_ACCEPT");
                SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("popup_text", string.Format(StringUtils.GetStringFromStringTag("TapJoy_GotDiamond"), 1));
                PlayerInventory.instance.currencyHard = PlayerInventory.instance.currencyHard + 1;
                SaveManager.Save(GlobalData.kSaveName);
            }

            // All four card slots are cleared so the next press starts from an empty slot and does
            // not take the early ProcessGet path with this TapJoy card.
            StoreUtilities.Instance.currentSoftCurrencyStoreCard = null;
            StoreUtilities.Instance.currentHardCurrency0StoreCard = null;
            StoreUtilities.Instance.currentHardCurrency1StoreCard = null;
            StoreUtilities.Instance.currentMainMenuStoreCard = null;
        }
    }

    /// <summary>
    /// Charges in-game currency for the held card and grants it; it does nothing when no card is
    /// held. A positive hardCost selects the hard-currency path. A hardCost of zero or less falls
    /// to the soft path, which compares against softCost, so a card whose costs are both zero
    /// passes the check and is granted.
    /// </summary>
    private void ProcessGet()
    {
        // as of this writing, the store cards all require hard currency, but we'll keep the soft option code in here just in case
        StoreUtilities.Instance.currentSoftCurrencyStoreCard = null;
        StoreUtilities.Instance.currentHardCurrency0StoreCard = null;
        StoreUtilities.Instance.currentHardCurrency1StoreCard = null;

        if (StoreUtilities.Instance.currentMainMenuStoreCard != null)
        {
            if (StoreUtilities.Instance.currentMainMenuStoreCard.CardData.hardCost > 0)
            {
                // The balance compared depends on GWallet.IsDeviceSupported: the GWalletHelper
                // balance when supported, otherwise the local PlayerInventory.currencyHard.
                // Example: hardCost 5 with a balance of 5 passes; with a balance of 4 it fails and
                // goes to the suggestion popup.
                if ((GWallet.IsDeviceSupported() && GWalletHelper.GetBalance() >= StoreUtilities.Instance.currentMainMenuStoreCard.CardData.hardCost) || (!GWallet.IsDeviceSupported() && PlayerInventory.instance.currencyHard >= StoreUtilities.Instance.currentMainMenuStoreCard.CardData.hardCost))
                {
                    // The item is granted before any debit is attempted.
                    ProcessPlayerInventoryAdjustment();
                    // The local currencyHard is reduced only when SubtractCurrency returns false.
                    if(!GWalletHelper.SubtractCurrency(StoreUtilities.Instance.currentMainMenuStoreCard.CardData.hardCost,
                            ("DEBIT_IN_APP_PURCHASE"),
                            ("Store Purchase " + StoreUtilities.Instance.currentMainMenuStoreCard.CardData.itemDescription)))
                    {
                        PlayerInventory.instance.currencyHard = PlayerInventory.instance.currencyHard - StoreUtilities.Instance.currentMainMenuStoreCard.CardData.hardCost;
                    }
                    // The save comes after both the grant and the debit, so both are written
                    // together.
                    SaveManager.Save(GlobalData.kSaveName);
                    if (StoreUtilities.Instance.popupManager != null)
                    {
                        StoreUtilities.Instance.popupManager.ShowMenu(StorePopupManager.EStorePopups.Popup_Affirm);
                    }
                }
                else
                {
                    // SetPurchaseState records the unaffordable card's kind in
                    // StoreData.purchaseState. TapJoyRecursivePurchaseScript reads that state to
                    // retry the purchase when its confirmation button is pressed.
                    this.SetPurchaseState();
                    StoreUtilities.Instance.PurchaseCurrencySuggestionPopup();
                }
            }
            else
            {
                if (PlayerInventory.instance.currencySoft >= StoreUtilities.Instance.currentMainMenuStoreCard.CardData.softCost)
                {
                    ProcessPlayerInventoryAdjustment();
                    // Both the GWalletHelper soft debit and the local currencySoft subtraction run
                    // on every soft purchase, whatever the helper returns. The descriptor is built
                    // from the card's equipmentUID.
                    GWalletHelper.SubtractSoftCurrency(StoreUtilities.Instance.currentMainMenuStoreCard.CardData.softCost,
                       ("DEBIT_SC"),
                       ("DDOME_" + StoreUtilities.Instance.currentMainMenuStoreCard.CardData.equipmentUID.ToString()));
                    PlayerInventory.instance.currencySoft = PlayerInventory.instance.currencySoft - StoreUtilities.Instance.currentMainMenuStoreCard.CardData.softCost;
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
        }
    }

    /// <summary>
    /// Grants the held card, or starts acquiring it, according to its type; it does nothing when no
    /// card is held. Coins and BloodBucks put this object's StoreCard in the matching slot and pass
    /// its data to IAPManager.TryIAP, with StorePurchaseItem.HandleIAPResult as the callback.
    /// Revives and consumables are added to the inventory at once. Doublers set their StoreData
    /// flag and start DisableCardCheck on the card.
    /// </summary>
    private void ProcessPlayerInventoryAdjustment()
    {
        if (StoreUtilities.Instance.currentMainMenuStoreCard != null)
        {
            if (StoreUtilities.Instance.currentMainMenuStoreCard.CardData.cardType == EStoreCardType.StoreCard_Coins)
            {
                // store the purchased card in-session
                StoreUtilities.Instance.currentSoftCurrencyStoreCard = gameObject.GetComponent<StoreCard>();

                // attempt the IAP
                IAPManager.Instance.TryIAP(StoreUtilities.Instance.currentSoftCurrencyStoreCard.CardData, StoreUtilities.Instance.storePurchaseItemScriptRef.GetComponent<StorePurchaseItem>().HandleIAPResult);
                // The card data is cached under STOREITEMDATA_IAP, where
                // TapJoyButton_HCSuggestionScript reads it back.
                SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STOREITEMDATA_IAP", StoreUtilities.Instance.currentSoftCurrencyStoreCard.CardData);
                BriteviaActionSender.SendBriteviaAction("IAP_TRYING", gameObject);
            }
            else if (StoreUtilities.Instance.currentMainMenuStoreCard.CardData.cardType == EStoreCardType.StoreCard_BloodBucks)
            {
                // store the purchased card in-session
                StoreUtilities.Instance.currentHardCurrency0StoreCard = gameObject.GetComponent<StoreCard>();

                // attempt the IAP
                IAPManager.Instance.TryIAP(StoreUtilities.Instance.currentHardCurrency0StoreCard.CardData, StoreUtilities.Instance.storePurchaseItemScriptRef.GetComponent<StorePurchaseItem>().HandleIAPResult);
                SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STOREITEMDATA_IAP", StoreUtilities.Instance.currentHardCurrency0StoreCard.CardData);
                BriteviaActionSender.SendBriteviaAction("IAP_TRYING", gameObject);
            }
            else if (StoreUtilities.Instance.currentMainMenuStoreCard.CardData.cardType == EStoreCardType.StoreCard_Revive)
            {
                // if we are in a tutorial and have not used any revives, or purchased a revive card yet, we want to grant a bonus revive
                int extraRevive = 0;
                // Example: with 0 revives owned and the combat revive tutorial not complete, a
                // card with itemQuantity 3 adds 4 revives; otherwise it adds 3.
                if (PlayerInventory.instance.GetReviveCount() == 0 && ApplicationSettings.instance.Tutorial_Combat_ReviveComplete == false)
                {
                    extraRevive = 1;
                }

                // attempt to propagate the item to the player inventory
                PlayerInventory.instance.AddRevives(StoreUtilities.Instance.currentMainMenuStoreCard.CardData.itemQuantity + extraRevive);
            }
            else if (StoreUtilities.Instance.currentMainMenuStoreCard.CardData.cardType == EStoreCardType.StoreCard_ConsumableSingleType)
            {
                StoreUtilities.Instance.AddConsumablesToPlayerInventory();
            }
            else if (StoreUtilities.Instance.currentMainMenuStoreCard.CardData.cardType == EStoreCardType.StoreCard_ConsumableMultiType)
            {
                StoreUtilities.Instance.AddConsumablesToPlayerInventory();
            }
            else if (StoreUtilities.Instance.currentMainMenuStoreCard.CardData.cardType == EStoreCardType.StoreCard_Doubler_ExperiencePoints)
            {
                StoreData.Instance.m_DidPurchaseExperiencePointsDoubler = true;
                // DisableCardCheck runs as a coroutine on this component, so it stops if this
                // GameObject is destroyed or deactivated.
                StartCoroutine(StoreUtilities.Instance.DisableCardCheck(StoreUtilities.Instance.currentMainMenuStoreCard.gameObject, StoreUtilities.Instance.currentMainMenuStoreCard.CardData));
            }
            else if (StoreUtilities.Instance.currentMainMenuStoreCard.CardData.cardType == EStoreCardType.StoreCard_Doubler_ScavengedSkulls)
            {
                StoreData.Instance.m_DidPurchaseScavengedSkullsDoubler = true;
                StartCoroutine(StoreUtilities.Instance.DisableCardCheck(StoreUtilities.Instance.currentMainMenuStoreCard.gameObject, StoreUtilities.Instance.currentMainMenuStoreCard.CardData));
            }
        }
    }

    /// <summary>
    /// Maps the held card's type to the TapJoyPurchaseState stored on StoreData. Any type other
    /// than the two doublers and revive resets the state to TapJoy_None. It needs
    /// currentMainMenuStoreCard to be non-null, as it is when called from ProcessGet.
    /// </summary>
    void SetPurchaseState()
    {
        if (StoreUtilities.Instance.currentMainMenuStoreCard.CardData.cardType == EStoreCardType.StoreCard_Doubler_ExperiencePoints)
        {
            StoreData.Instance.purchaseState = TapJoyPurchaseState.TapJoy_DoublerExperiencePoints;
        }
        else if (StoreUtilities.Instance.currentMainMenuStoreCard.CardData.cardType == EStoreCardType.StoreCard_Doubler_ScavengedSkulls)
        {
            StoreData.Instance.purchaseState = TapJoyPurchaseState.TapJoy_DoublerSkulls;
            
        }
        else if (StoreUtilities.Instance.currentMainMenuStoreCard.CardData.cardType == EStoreCardType.StoreCard_Revive)
        {
            StoreData.Instance.purchaseState = TapJoyPurchaseState.TapJoy_StoreRevive;
        }
        else
        {
            StoreData.Instance.purchaseState = TapJoyPurchaseState.TapJoy_None;
        }
    }
}
