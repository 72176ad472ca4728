/*
 * Runs the store's purchase bookkeeping and the equipment-pack reveal animation for a Unity scene.
 * Purchase results arrive as action strings through HandleAction, which debits hard or soft
 * currency, grants the bought item, saves, and clears the four StoreCard fields that carry the
 * purchase in progress. When the player cannot afford a card, PurchaseCurrencySuggestionPopup
 * picks currency packs to offer and sends popup actions. A pack reveal starts with
 * StartRevealEquipmentCards, which sets the timings and starts the LoadPack coroutine; LoadPack
 * fills three parallel slot arrays with each card's countdown text, lock effect and cover, then
 * Update polls the clock and calls ProcessCountdown one step at a time until the Continue button
 * is shown. Other methods load and attach 3D models, tint consumable vials, and keep the six-hour
 * pack timestamps stored in StoreData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// Works both as a Unity component and as an action handler; the static Instance property gives
/// other code, and several methods here, the StoreUtilities found in the scene.
/// </summary>
public class StoreUtilities : MonoBehaviour, IBriteviaActionHandler {
    #region Constants
    /// <summary>
    /// Seconds passed to TransitionManager.Transition when a multi-type consumable purchase flow
    /// closes and returns to storeMenuRef.
    /// </summary>
    public float transitionTime = 0.1f;
    /// <summary>
    /// Whole-second part of the gap between countdown steps; StartRevealEquipmentCards combines it
    /// with delayBtwnRvls_mlsec into delayBetweenReveals, so with this initializer and zero
    /// milliseconds the steps are one second apart.
    /// </summary>
    public int delayBtwnRvls_sec = 1;
    /// <summary>
    /// Millisecond part of the explosion gap; paired with delayExplTime_sec, whose default is 0,
    /// the defaults give a delayExplosionTime of half a second.
    /// </summary>
    public int delayExplTime_mlsec = 500;
    /// <summary>
    /// Whole seconds between the moment LoadPack stamps startReveal and the first countdown step;
    /// combined with delayExplosionStartTime_mlsec.
    /// </summary>
    public int delayExplosionStartTime_sec = 1;
    /// <summary>
    /// These three names are looked up with FindChild: the countdown text directly under each
    /// scroll-list item, the cover directly under the item, and the lock effect nested inside that
    /// cover. LoadPack calls GetComponent on the countdown lookup straight away, so every item it
    /// walks needs that child.
    /// </summary>
    public string countdownTextName = "Countdown_BriteviaText";
    public string coverName = "Lock_Background_BriteviaSprite";
    public string lockEffectName = "fx_scratchoff_locked_pf";
    public int[] StoreMarkerIndex = new int[13];
    #endregion

    #region Globals
    // State references
    public GameObject storeRef;
    /// <summary>
    /// Menu that HandleAction transitions back to when a multi-type consumable purchase flow ends.
    /// </summary>
    public GameObject storeMenuRef;
    /// <summary>
    /// Object that Start searches for the StorePopupManager component.
    /// </summary>
    public GameObject storeScriptRef;
    // Popup Menus
    public GameObject purchaseCurrencyPopup;
    public GameObject popupPurchaseCurrencyShortageMessage;
    public GameObject popupPurchaseCurrencySuggestionMessage;
    public GameObject popupPurchaseCurrencyIcon;
    // Positions for generic popups
    public Transform popupHCurrencyShortage_Ref;
    public Transform popupCurrencyShortage_Ref;
    public Transform popupCurrencyShortage_MultiTypeConsumable_Ref;
    public Transform popupStoreItemData_IAP_Blocked_Ref;
    public Transform popupStoreItemData_IAP_Cancelled_Ref;
    public Transform popupStoreItemData_IAP_Failed_Ref;
    public Transform popupStoreItemData_IAP_Success_Ref;
    public Transform popupStoreItemData_IAP_Trying_Ref;
    // IAP popups need a reference to this object
    public GameObject connectionStatusPopupRef;

    /// <summary>
    /// The popup object receives the bought item's 3D model through AttachItemModel;
    /// purchaseAffirmationIconRef is the parent whose children UpdateAffirmationPopupIcon replaces
    /// with a coin or diamond image.
    /// </summary>
    public GameObject purchaseAffirmationPopupRef;
    public GameObject purchaseAffirmationModelGoesHereRef;
    public BriteviaText purchaseAffirmationMessageRef;
    public GameObject purchaseAffirmationIconRef;

    public GameObject purchaseCancelPopupRef;

    /// <summary>
    /// One reveal popup per pack type; each carries a StoreEquipmentPackMenu whose hidden-equipment
    /// records LoadPack draws from and whose scroll list AddItemsToPlayerInventory reads back. The
    /// Elite popup also carries the arrow component that moves its list.
    /// </summary>
    public GameObject freeRevealPopupRef;
    public GameObject superRevealPopupRef;
    public GameObject eliteRevealPopupRef;

    /// <summary>
    /// Store cards for the three packs, recorded by SetupEquipmentPackCard; the timer prefabs are
    /// parented under them.
    /// </summary>
    public GameObject equipmentCardFreePackRef;
    public GameObject equipmentCardSuperPackRef;
    public GameObject equipmentCardElitePackRef;

    public BriteviaText eliteRevealBuyButtonLabel;

    public GameObject storePurchaseItemScriptRef;

    public GameObject freePackTimer_pf; // BriteviaText giving free equipment cards countdown timer reference
    /// <summary>
    /// Timer prefab placed on the Super and Elite pack cards by their counter methods.
    /// </summary>
    public GameObject nonFreePackTimer_pf;

    public GameObject cover_pf; // Prefab of the "IN BOX" sprite
    public GameObject explosionOnly_pf; // Prefab of the ThumpExplosion_pf

    /// <summary>
    /// storeMainScrollList is scanned for currency and revive cards; m_scrollList holds the items a
    /// reveal walks, and its ItemCount sizes the three reveal arrays.
    /// </summary>
    public BriteviaScrollList storeMainScrollList;
    public BriteviaScrollList elitePackScrollList;

    public BriteviaScrollList m_scrollList;

    public GameObject[] deathDiamondImages; // For the purchase affirmation popup.
    public GameObject[] coinImages;

    /// <summary>
    /// Parallel arrays: deathDiamondPackAmounts[i] selects deathDiamondImages[i] and
    /// coinPackAmounts[i] selects coinImages[i] in UpdateAffirmationPopupIcon, so each pair must
    /// keep the same order and at least the same length.
    /// </summary>
    public int[] deathDiamondPackAmounts;
    public int[] coinPackAmounts;

    public GameObject[] reviveEffects_pf;

    public int[] reviveAmounts;

    /// <summary>
    /// Holds the model most recently instantiated by GetModelFromUIDandRarity; AttachItemModel
    /// reads it after that coroutine ends, so the field carries the coroutine's result.
    /// </summary>
    public GameObject singleEquipmentCardModel;
    /// <summary>
    /// Set while AttachItemModel is loading a model; a second call that arrives during that time
    /// skips loading rather than overwriting singleEquipmentCardModel mid-load.
    /// </summary>
    private bool isLoadingEquipmentModel = false;

    public BriteviaText[] tutorialText3_Array;

    /// <summary>
    /// Badge prefab that DisableCurrentStoreCard instantiates under a card's
    /// Badges/Badge_Location_04 child.
    /// </summary>
    public GameObject ownedBadge_pf;
    #endregion

    #region Revealing
    /// <summary>
    /// Selects which countdown script LoadPack and ProcessCountdown follow; set by
    /// StartRevealEquipmentCards. No case in either method handles None.
    /// </summary>
    public EquipmentPackType packType = EquipmentPackType.None;
    /// <summary>
    /// Millisecond part paired with delayBtwnRvls_sec; it has no initializer, so its field default
    /// is zero.
    /// </summary>
    public int delayBtwnRvls_mlsec;

    public TimeSpan delayBetweenReveals; // Time between each reveal.

    /// <summary>
    /// Whole-second part of delayExplosionTime, combined with delayExplTime_mlsec.
    /// </summary>
    public int delayExplTime_sec = 0;
    public TimeSpan delayExplosionTime; // How long the explosion lasts.

    /// <summary>
    /// Millisecond part of delayExplosionStartTime; its field default is zero.
    /// </summary>
    public int delayExplosionStartTime_mlsec;
    public TimeSpan delayExplosionStartTime; // How long to wait before the first explosion.

    // Used to change the countdown text.
    public BriteviaText[] scrollListCountdownTextRef_Array; // ScrollList items + Countdown BriteviaText objects.
    /// <summary>
    /// All three arrays are indexed by reveal slot, not by list position: Free and Super use the
    /// list index directly, while Elite remaps list items into slots so that the countdown, which
    /// walks slots in order, reveals the cards in a different order.
    /// </summary>
    public GameObject[] scrollListLockEffectRef_Array; // ScrollList items + Lock Background Fx objects.
    public GameObject[] scrollListCoverRef_Array; // Equipment covers that indicate the player unlocked a card.

    // Used to keep track of the explosion and countdown text removal.
    TimeSpan delayBetweenRevealStartAndEndOfPageExplosions; // 5*(delayBtwnRvls_mlsec) + delayExplosionStartTime + delayExplosionTime
    /// <summary>
    /// Clock time LoadPack records when loading finishes; every deadline Update checks is measured
    /// from it.
    /// </summary>
    DateTime startReveal;
    /// <summary>
    /// Offset from startReveal at which the next ProcessCountdown step runs; each step adds
    /// delayBetweenReveals or delayExplosionTime to it.
    /// </summary>
    TimeSpan nextExplosionStart;
    /// <summary>
    /// Reveal slot the countdown is working on; ChangeCountdownText writes from this slot onward,
    /// and TurnOffCardCover and CreateExplosion act on it.
    /// </summary>
    int indexOfExplosionCard = 0;
    /// <summary>
    /// True from the end of LoadPack until the reveal finishes; Update does nothing while it is
    /// false.
    /// </summary>
    bool isRevealing = false;
    /// <summary>
    /// Set once the last card's step has run; from then on Update only waits for the page total
    /// before showing Continue.
    /// </summary>
    bool isDoneStartingExplosions = false;
    #endregion

    #region Buying Menus/State
    // Popup instances
    public StorePopupManager popupManager;
    public TransitionManager transitionManager;

    // State instances
    public StoreCard currentMainMenuStoreCard;
    /// <summary>
    /// Coin pack chosen by PurchaseCurrencySuggestionPopup when soft currency is short; the two
    /// hard-currency fields hold up to two BloodBucks packs that each cover a hard-currency
    /// shortfall. HandleAction clears these together with currentMainMenuStoreCard.
    /// </summary>
    public StoreCard currentSoftCurrencyStoreCard;
    public StoreCard currentHardCurrency0StoreCard;
    public StoreCard currentHardCurrency1StoreCard;

    /// <summary>
    /// Menu whose BackButton, GetButton and ContinueButton children the reveal toggles;
    /// StartRevealEquipmentCards dereferences it, so it must be set before a reveal starts.
    /// </summary>
    public GameObject previousMenuRef;
    #endregion

    #region Instance
    /// <summary>
    /// Cached by the Instance property on first access.
    /// </summary>
    static StoreUtilities instance = null;
    #endregion

    /// <summary>
    /// Handles UI action strings; it returns false only for strings that no case names, and true
    /// for every handled action.
    /// </summary>
    bool IBriteviaActionHandler.HandleAction(string action, GameObject sender, object data)
    {
        #region Action
        switch (action)
        {
            #region 1 - In-App Purchase.
            #region "POPUP_STOREITEMDATA_IAP_SUCCESS", 
            case "POPUP_STOREITEMDATA_SUCCESS":
                {
                    // The purchase state is reset before the null check, so it is cleared even
                    // when no card is pending.
                    StoreData.Instance.purchaseState = TapJoyPurchaseState.TapJoy_None;

                    // Purchase has succeeded.  Update inventory

                    if (currentMainMenuStoreCard == null)
                        return true;

                    // Each listed type pays the same way: a positive hardCost is debited through
                    // GWalletHelper.SubtractCurrency, and the local currencyHard is reduced only
                    // when that call returns false; otherwise softCost is debited through
                    // GWalletHelper.SubtractSoftCurrency and the local currencySoft is reduced as
                    // well. Card types outside these cases are not debited here.
                    switch (currentMainMenuStoreCard.CardData.cardType)
                    {
                        case EStoreCardType.StoreCard_Revive:
                            if (currentMainMenuStoreCard.CardData.hardCost > 0)
                            {
                                if (GWalletHelper.SubtractCurrency(currentMainMenuStoreCard.CardData.hardCost, "DEBIT_IN_APP_PURCHASE", "StoreCard_Revive - " + currentMainMenuStoreCard.CardData.hardCost) == false)
                                {
                                    PlayerInventory.instance.currencyHard -= currentMainMenuStoreCard.CardData.hardCost;
                                }
                            }
                            else
                            {
                                GWalletHelper.SubtractSoftCurrency(currentMainMenuStoreCard.CardData.softCost, "DEBIT_SC", "DDOME_StoreCard_Revive_" + currentMainMenuStoreCard.CardData.hardCost);
                                PlayerInventory.instance.currencySoft -= currentMainMenuStoreCard.CardData.softCost;
                            }

                            if (Instance.currentMainMenuStoreCard != null)
                            {
                                // Example: buying a three-revive card while the player owns no
                                // revives and the combat revive tutorial flag is false adds four
                                // revives.
                                int extra = 0;
                                // If this is the first time the player is purchasing a Revive outside of Tutorial, give an extra Revive.
                                if(PlayerInventory.instance.GetReviveCount() == 0
                                    && ApplicationSettings.instance.Tutorial_Combat_ReviveComplete == false)
                                { extra = 1; }

                                PlayerInventory.instance.AddRevives(Instance.currentMainMenuStoreCard.CardData.itemQuantity + extra);
                            }
                            break;
                        case EStoreCardType.StoreCard_ConsumableSingleType:
                        case EStoreCardType.StoreCard_ConsumableMultiType:
                            if (currentMainMenuStoreCard.CardData.hardCost > 0)
                            {
                                if (GWalletHelper.SubtractCurrency(currentMainMenuStoreCard.CardData.hardCost, "DEBIT_IN_APP_PURCHASE", "StoreCard_Consumable - " + currentMainMenuStoreCard.CardData.hardCost) == false)
                                {
                                    PlayerInventory.instance.currencyHard -= currentMainMenuStoreCard.CardData.hardCost;
                                }
                            }
                            else
                            {
                                GWalletHelper.SubtractSoftCurrency(currentMainMenuStoreCard.CardData.softCost, "DEBIT_SC", "DDOME_" + currentMainMenuStoreCard.CardData.equipmentUID.ToString());
                                PlayerInventory.instance.currencySoft -= currentMainMenuStoreCard.CardData.softCost;
                            }
                            // Consumables are granted from the pending card's consumable pack
                            // records, one AddConsumable call per unit.
                            if (Instance.currentMainMenuStoreCard != null)
                            {
                                // Add Consumables
                                Instance.AddConsumablesToPlayerInventory();
                            }
                            break;
                        case EStoreCardType.StoreCard_Doubler_ExperiencePoints:
                            if (currentMainMenuStoreCard.CardData.hardCost > 0)
                            {
                                if (GWalletHelper.SubtractCurrency(currentMainMenuStoreCard.CardData.hardCost, "DEBIT_IN_APP_PURCHASE", "ExperiencePoints - " + currentMainMenuStoreCard.CardData.hardCost) == false)
                                {
                                    PlayerInventory.instance.currencyHard -= currentMainMenuStoreCard.CardData.hardCost;
                                }
                            }
                            else
                            {
                                GWalletHelper.SubtractSoftCurrency(currentMainMenuStoreCard.CardData.softCost, "DEBIT_SC", "DDOME_ExperiencePointsDoubler");
                                PlayerInventory.instance.currencySoft -= currentMainMenuStoreCard.CardData.softCost;
                            }
                            // Records the doubler purchase; DisableCardCheck reads this flag to
                            // lock the card.
                            StoreData.Instance.m_DidPurchaseExperiencePointsDoubler = true;
                            break;
                        case EStoreCardType.StoreCard_Doubler_ScavengedSkulls:
                            if (currentMainMenuStoreCard.CardData.hardCost > 0)
                            {
                                if (GWalletHelper.SubtractCurrency(currentMainMenuStoreCard.CardData.hardCost, "DEBIT_IN_APP_PURCHASE", "StoreCard_Doubler_ScavengedSkulls - " + currentMainMenuStoreCard.CardData.hardCost) == false)
                                {
                                    PlayerInventory.instance.currencyHard -= currentMainMenuStoreCard.CardData.hardCost;
                                }
                            }
                            else
                            {
                                GWalletHelper.SubtractSoftCurrency(currentMainMenuStoreCard.CardData.softCost, "DEBIT_SC", "DDOME_StoreCard_Doubler_ScavengedSkulls");
                                PlayerInventory.instance.currencySoft -= currentMainMenuStoreCard.CardData.softCost;
                            }
                            StoreData.Instance.m_DidPurchaseScavengedSkullsDoubler = true;
                            break;
                    }

                    // Saves after the debit and the grant, so both are stored together before any
                    // popup appears.
                    SaveManager.Save(GlobalData.kSaveName);

                    // Runs on this component as a coroutine; for a doubler card whose flag was
                    // just set it disables the buy button and adds the owned badge, and for other
                    // card types it changes nothing.
                    StartCoroutine(Instance.DisableCardCheck(currentMainMenuStoreCard.gameObject, currentMainMenuStoreCard.CardData));

                    // Display the "Purchase Succeeded" message.
                    if (Instance.popupManager != null)
                        Instance.popupManager.ShowMenu(StorePopupManager.EStorePopups.Popup_Affirm);

                    return true;
                }
            #endregion
            #region "SIMPLE_ACCEPT_BUTTON_PRESSED"
            // These confirmation buttons fall through to the shared cleanup after the switch,
            // which may transition back to the store menu and then clears the pending cards.
            case "SIMPLE_ACCEPT_BUTTON_PRESSED":
            #endregion
            #region "STOREITEMDATA_IAP_CANCEL_PRESSED"
            case "STOREITEMDATA_IAP_CANCEL_PRESSED":
            #endregion
            #region "STOREITEMDATA_IAP_FAILED_CONFIRMATION_BUTTON_PRESSED"
            case "STOREITEMDATA_IAP_FAILED_CONFIRMATION_BUTTON_PRESSED":
            #endregion
            #region "STOREITEMDATA_IAP_CANCELLED_CONFIRMATION_BUTTON_PRESSED"
            case "STOREITEMDATA_IAP_CANCELLED_CONFIRMATION_BUTTON_PRESSED":
            #endregion
            #region "STOREITEMDATA_IAP_BLOCKED_CONFIRMATION_BUTTON_PRESSED"
            case "STOREITEMDATA_IAP_BLOCKED_CONFIRMATION_BUTTON_PRESSED":
                break;
            #endregion
            #region "STOREITEMDATA_IAP_CURRENCY_SUCCESS_CONFIRMATION_BUTTON_PRESSED"
            // Returns before the shared cleanup, so no menu transition happens here even for
            // multi-type consumables; only the four card fields are cleared.
            case "STOREITEMDATA_IAP_CURRENCY_SUCCESS_CONFIRMATION_BUTTON_PRESSED":
                {
                    // We do not want to return to the previous menu;
                    // instead we are giving the user the currency they couldn't previously afford.
                    currentSoftCurrencyStoreCard = null;
                    currentHardCurrency0StoreCard = null;
                    currentHardCurrency1StoreCard = null;
                    currentMainMenuStoreCard = null;
                    return true;
                }
            #endregion
            #endregion
            default:
                return false;
        }
        #endregion

        // Only a multi-type consumable purchase transitions to storeMenuRef; the card type has to
        // be read here, before the fields below are cleared.
        if (currentMainMenuStoreCard != null)
        {
            EStoreCardType type = currentMainMenuStoreCard.CardData.cardType;

            // Go back to the main menu before leaving this popup.
            switch (type)
            {
                #region StoreCard_ConsumableMultiType
                case EStoreCardType.StoreCard_ConsumableMultiType:
                    transitionManager.Transition(storeMenuRef, transitionTime);
                    break;
                #endregion
                #region default
                default:
                    break;
                #endregion
            }
        }

        // Clearing all four ends the purchase flow; methods such as AddItemsToPlayerInventory and
        // PurchaseCurrencySuggestionPopup return early while currentMainMenuStoreCard is null.
        currentSoftCurrencyStoreCard = null;
        currentHardCurrency0StoreCard = null;
        currentHardCurrency1StoreCard = null;
        currentMainMenuStoreCard = null;

        return true;
    }

    #region 1 - In-App Purchase.
    /// <summary>
    /// Marks the pending card as owned: disables its BuyButton, blanks its price text and
    /// instantiates an owned badge. Each call instantiates another badge, and nothing happens when
    /// no card is pending.
    /// </summary>
    public void DisableCurrentStoreCard()
    {
        if (currentMainMenuStoreCard != null)
        {
            // FindChild with a plain name searches direct children only, so BuyButton and Badges
            // must sit directly under the card object.
            Transform t = currentMainMenuStoreCard.gameObject.transform.FindChild("BuyButton");

            if (t != null)
            {
                BriteviaButton button = t.GetComponent<BriteviaButton>();

                button.Enabled = false;
            }

            Transform a = currentMainMenuStoreCard.CardPriceText.transform;

            if (a != null)
            {
                BriteviaText label = a.GetComponent<BriteviaText>();

                label.Text = String.Empty;
            }

            Transform chBadge = currentMainMenuStoreCard.gameObject.transform.FindChild("Badges");
            if (chBadge != null)
            {
                Transform badge_pos_1 = chBadge.FindChild("Badge_Location_04");
                if (badge_pos_1 != null)
                {
                    GameObject badge_inst = Instantiate(ownedBadge_pf) as GameObject;
                    PaperDollUtility.AttachChild(badge_inst, badge_pos_1, false);

                    Transform badge_text_trans = badge_inst.transform.FindChild("Text");

                    if (badge_text_trans != null)
                    {
                        BriteviaText badge_text = badge_text_trans.GetComponent<BriteviaText>();

                        if (badge_text != null)
                        {
                            // The badge text is taken from the string table by tag, replacing
                            // whatever text the prefab carries.
                            string StringRef = StringUtils.GetStringFromStringTag("StoreProcess_Owned!");

                            badge_text.Text = StringRef;
                        }
                    }
                }
            }// if (chBadge != null)
        }
    }

    /// <summary>
    /// Sets the store as the menu to return to before showing the affirmation popup; unlike the
    /// other callers it does not check popupManager for null.
    /// </summary>
    private void SingleItemPurchaceAffirmationPopup()
    {
        previousMenuRef = storeRef;
        popupManager.ShowMenu(StorePopupManager.EStorePopups.Popup_Affirm);
    }
    #endregion

    #region 2 - Buy Currency Shortage

    private void OnAwake()
    {

    }

    /// <summary>
    /// Runs in Start, after every Awake, so the components on storeScriptRef exist; if the lookup
    /// fails popupManager stays null, and most callers check for that before showing a popup.
    /// </summary>
    void Start()
    {
        if (storeScriptRef != null)
        {
            popupManager = storeScriptRef.GetComponent<StorePopupManager>();
            if (popupManager == null)
                Debug.LogWarning("StorePurchaseItem:Start Failed to find StorePopupManager");
        }
    }

    #endregion

    #region 3 - Equipment Pack Reveal Animation
    /// <summary>
    /// Entry point for a reveal: builds the three TimeSpans from the second and millisecond field
    /// pairs, hides the previous menu's Back and Get buttons, resets the countdown cursor and
    /// starts LoadPack. Update stays idle until LoadPack sets isRevealing, so the clock starts only
    /// after every card is loaded.
    /// </summary>
    public void StartRevealEquipmentCards(EquipmentPackType packTypeRHS)
    {
        // Set all times.
        delayBetweenReveals = new TimeSpan(0, 0, 0, delayBtwnRvls_sec, delayBtwnRvls_mlsec);
        delayExplosionTime = new TimeSpan(0, 0, 0, delayExplTime_sec, delayExplTime_mlsec);
        delayExplosionStartTime = new TimeSpan(0, 0, 0, delayExplosionStartTime_sec, delayExplosionStartTime_mlsec);

        packType = packTypeRHS;

        DisableBackAndGetButtons();
        // The first step fires delayExplosionStartTime after startReveal; ProcessCountdown pushes
        // this forward after each step.
        nextExplosionStart = delayExplosionStartTime;
        indexOfExplosionCard = 0;
        isDoneStartingExplosions = false;

        StartCoroutine(LoadPack());
    }

    /// <summary>
    /// Polls the wall clock each frame. While steps remain, each reached deadline runs one
    /// ProcessCountdown step per frame; once isDoneStartingExplosions is set, it also needs the
    /// page total computed in LoadPack to pass before it ends the reveal and shows Continue.
    /// </summary>
    void Update()
    {
        if (isRevealing && DateTime.Now >= startReveal + nextExplosionStart)
        {
            if (!isDoneStartingExplosions)
            {
                ProcessCountdown();
            }
            else if (DateTime.Now >= startReveal + delayBetweenRevealStartAndEndOfPageExplosions)
            {
                isRevealing = false;
                EnableContinueButton();
            }
        }
    }

    /// <summary>
    /// Prepares a reveal: for the current packType it collects each list item's countdown text,
    /// lock effect and cover into the slot arrays, draws a random hidden card for each item and
    /// attaches it, and seeds the first countdown texts. It then grants the pack, records
    /// startReveal and sets isRevealing so Update can begin.
    /// </summary>
    public IEnumerator LoadPack()
    {
        // Make sure we have enough room for all the cards in the pack.
        scrollListCountdownTextRef_Array = new BriteviaText[m_scrollList.ItemCount];
        scrollListLockEffectRef_Array = new GameObject[m_scrollList.ItemCount];
        scrollListCoverRef_Array = new GameObject[m_scrollList.ItemCount];

        EquipmentInstance hiddenEquipment = null;
        BaseEquipmentCard equipmentCardInstance = null;
        BriteviaItemCatalog.Item currentScrollListItem = null;
        GameObject explosionInstance_obj = null;
        BriteviaText thisText = null;
        Transform cover_trans = null;
        Transform lock_trans = null;

        // Depending on the pack type assign Countdown object/text object to the caller.
        switch (packType)
        {
            #region Free Equipment Pack
            case EquipmentPackType.Free:
                hiddenEquipment = null;
                equipmentCardInstance = null;

                // The Free pack reveals a single card at slot indexOfExplosionCard, which
                // StartRevealEquipmentCards reset to 0.
                currentScrollListItem = m_scrollList.GetItem(indexOfExplosionCard);
                thisText = currentScrollListItem.gameObject.transform.FindChild(countdownTextName).GetComponent<BriteviaText>();

                if (currentScrollListItem != null)
                    scrollListCoverRef_Array[indexOfExplosionCard] = currentScrollListItem.gameObject;

                if (thisText != null)
                    scrollListCountdownTextRef_Array[indexOfExplosionCard] = thisText;

                cover_trans = currentScrollListItem.gameObject.transform.FindChild(coverName);
                if (cover_trans != null)
                {
                    lock_trans = cover_trans.FindChild(lockEffectName);
                    if (lock_trans != null)
                        scrollListLockEffectRef_Array[indexOfExplosionCard] = lock_trans.gameObject;
                }

                StoreEquipmentPackMenu freeSEPM = freeRevealPopupRef.GetComponent<StoreEquipmentPackMenu>();
                if (freeSEPM != null)
                {
                    // GetRandom picks from the pack's hidden-equipment groups;
                    // InstantiateEquipmentCard runs as a nested coroutine and hands the card back
                    // through the delegate, which is why equipmentCardInstance is reset before
                    // each draw.
                    hiddenEquipment = freeSEPM.GetRandom(freeSEPM.m_equipmentPack.hiddenEquipment.InitializeRecords<EquipmentGroup>());
                    if (hiddenEquipment != null)
                    {
                        yield return StartCoroutine(freeSEPM.InstantiateEquipmentCard(hiddenEquipment,
                            delegate(BaseEquipmentCard value)
                            {
                                equipmentCardInstance = value;
                            }));
                    }
                }

                // When no card was drawn the item shows no card, while the countdown for that slot
                // still runs.
                if (currentScrollListItem != null && equipmentCardInstance != null)
                    PaperDollUtility.AttachChild(equipmentCardInstance.gameObject, currentScrollListItem.gameObject.transform, false);

                // Shows 3 on the card and hides its lock effect, since ChangeCountdownText turns
                // the lock effect off whenever it writes 3.
                ChangeCountdownText(1, 3);

                isDoneStartingExplosions = false;
                // Start delay, four step gaps and the explosion gap: 1 + 4 × 1 + 0.5 = 5.5 s with
                // defaults. The Free countdown ends the reveal by itself at its fourth step, 3.5 s
                // in, before this total is reached.
                delayBetweenRevealStartAndEndOfPageExplosions = delayExplosionStartTime + delayBetweenReveals + delayBetweenReveals + delayBetweenReveals + delayBetweenReveals + delayExplosionTime;

                break;
            #endregion

            #region Super (No Pain, No Shame) Pack
            case EquipmentPackType.Super:
                // Super and Elite skip list item 0 and begin at 1; the Super countdown uses slots
                // 1 to 3, and each loop pass yields one frame after attaching its card.
                for (int i = 1; i < m_scrollList.ItemCount; i++)
                {
                    hiddenEquipment = null;
                    equipmentCardInstance = null;

                    currentScrollListItem = m_scrollList.GetItem(i);
                    explosionInstance_obj = null;

                    thisText = currentScrollListItem.gameObject.transform.FindChild(countdownTextName).GetComponent<BriteviaText>();

                    cover_trans = currentScrollListItem.gameObject.transform.FindChild(coverName);
                    lock_trans = null;
                    if (cover_trans != null)
                        lock_trans = cover_trans.FindChild(lockEffectName);

                    if (currentScrollListItem != null)
                        scrollListCoverRef_Array[i] = currentScrollListItem.gameObject;

                    if (thisText != null)
                        scrollListCountdownTextRef_Array[i] = thisText;

                    if (lock_trans != null)
                        scrollListLockEffectRef_Array[i] = lock_trans.gameObject;

                    StoreEquipmentPackMenu superSEPM = superRevealPopupRef.GetComponent<StoreEquipmentPackMenu>();
                    if (superSEPM != null)
                    {
                        hiddenEquipment = superSEPM.GetRandom(superSEPM.m_equipmentPack.hiddenEquipment.InitializeRecords<EquipmentGroup>());
                        if (hiddenEquipment != null)
                        {
                            yield return StartCoroutine(superSEPM.InstantiateEquipmentCard(hiddenEquipment,
                                delegate(BaseEquipmentCard value)
                                {
                                    equipmentCardInstance = value;
                                }));
                        }
                    }

                    if (currentScrollListItem != null && equipmentCardInstance != null)
                        PaperDollUtility.AttachChild(equipmentCardInstance.gameObject, currentScrollListItem.gameObject.transform, false);

                    // The first card's countdown is seeded at 3 while later cards are still
                    // loading; the clock only starts when LoadPack ends, so nothing advances
                    // meanwhile.
                    if (i == 1)
                    {
                        indexOfExplosionCard = 1;

                        ChangeCountdownText(1, 3);

                        isDoneStartingExplosions = false;
                        // Same 5.5 s total as the Free pack with defaults, matching the Super
                        // steps: deadlines at 1, 2, 3, 4 and 5 s, the last step adding the 0.5 s
                        // explosion gap.
                        delayBetweenRevealStartAndEndOfPageExplosions = delayExplosionStartTime + delayBetweenReveals + delayBetweenReveals + delayBetweenReveals + delayBetweenReveals + delayExplosionTime;
                    }

                    yield return null;
                }//for (int i = 1; i < m_scrollList.ItemCount; i++)
                break;
            #endregion

            #region Elite Premiere Collection Pack
            case EquipmentPackType.Elite:
                // Elite visits list items in order but files them into other slots, and the
                // countdown walks slots 1 to 11, so the reveal order by list item is 1, 6, 7, 2,
                // 3, 8, 9, 4, 5, 10, 11. The mapping writes slots up to 11, so the list needs at
                // least twelve items.
                indexOfExplosionCard = 1;

                for (int i = 1; i < m_scrollList.ItemCount; i++)
                {
                    hiddenEquipment = null;
                    equipmentCardInstance = null;

                    currentScrollListItem = m_scrollList.GetItem(i);
                    explosionInstance_obj = null;

                    thisText = currentScrollListItem.gameObject.transform.FindChild(countdownTextName).GetComponent<BriteviaText>();

                    cover_trans = currentScrollListItem.gameObject.transform.FindChild(coverName);
                    lock_trans = null;
                    if (cover_trans != null)
                        lock_trans = cover_trans.FindChild(lockEffectName);

                    // An item whose cover has no lock effect is not stored, leaving its slot null
                    // in all three arrays.
                    if (thisText != null && lock_trans != null && currentScrollListItem != null)
                    {
                        switch (i)
                        {
                            case 1:
                                scrollListCountdownTextRef_Array[1] = thisText;
                                scrollListLockEffectRef_Array[1] = lock_trans.gameObject;
                                scrollListCoverRef_Array[1] = currentScrollListItem.gameObject;
                                break;
                            case 2:
                                scrollListCountdownTextRef_Array[4] = thisText;
                                scrollListLockEffectRef_Array[4] = lock_trans.gameObject;
                                scrollListCoverRef_Array[4] = currentScrollListItem.gameObject;
                                break;
                            case 3:
                                scrollListCountdownTextRef_Array[5] = thisText;
                                scrollListLockEffectRef_Array[5] = lock_trans.gameObject;
                                scrollListCoverRef_Array[5] = currentScrollListItem.gameObject;
                                break;
                            case 4:
                                scrollListCountdownTextRef_Array[8] = thisText;
                                scrollListLockEffectRef_Array[8] = lock_trans.gameObject;
                                scrollListCoverRef_Array[8] = currentScrollListItem.gameObject;
                                break;
                            case 5:
                                scrollListCountdownTextRef_Array[9] = thisText;
                                scrollListLockEffectRef_Array[9] = lock_trans.gameObject;
                                scrollListCoverRef_Array[9] = currentScrollListItem.gameObject;
                                break;
                            case 6:
                                scrollListCountdownTextRef_Array[2] = thisText;
                                scrollListLockEffectRef_Array[2] = lock_trans.gameObject;
                                scrollListCoverRef_Array[2] = currentScrollListItem.gameObject;
                                break;
                            case 7:
                                scrollListCountdownTextRef_Array[3] = thisText;
                                scrollListLockEffectRef_Array[3] = lock_trans.gameObject;
                                scrollListCoverRef_Array[3] = currentScrollListItem.gameObject;
                                break;
                            case 8:
                                scrollListCountdownTextRef_Array[6] = thisText;
                                scrollListLockEffectRef_Array[6] = lock_trans.gameObject;
                                scrollListCoverRef_Array[6] = currentScrollListItem.gameObject;
                                break;
                            case 9:
                                scrollListCountdownTextRef_Array[7] = thisText;
                                scrollListLockEffectRef_Array[7] = lock_trans.gameObject;
                                scrollListCoverRef_Array[7] = currentScrollListItem.gameObject;
                                break;
                            case 10:
                                scrollListCountdownTextRef_Array[10] = thisText;
                                scrollListLockEffectRef_Array[10] = lock_trans.gameObject;
                                scrollListCoverRef_Array[10] = currentScrollListItem.gameObject;
                                break;
                            case 11:
                                scrollListCountdownTextRef_Array[11] = thisText;
                                scrollListLockEffectRef_Array[11] = lock_trans.gameObject;
                                scrollListCoverRef_Array[11] = currentScrollListItem.gameObject;
                                break;
                        }
                    }

                    StoreEquipmentPackMenu eliteSEPM = eliteRevealPopupRef.GetComponent<StoreEquipmentPackMenu>();
                    if (eliteSEPM != null)
                    {
                        hiddenEquipment = eliteSEPM.GetRandom(eliteSEPM.m_equipmentPack.hiddenEquipment.InitializeRecords<EquipmentGroup>());
                        if (hiddenEquipment != null)
                        {
                            yield return StartCoroutine(eliteSEPM.InstantiateEquipmentCard(hiddenEquipment,
                                delegate(BaseEquipmentCard value)
                                {
                                    equipmentCardInstance = value;
                                }));
                        }
                    }

                    if (currentScrollListItem != null && equipmentCardInstance != null)
                        PaperDollUtility.AttachChild(equipmentCardInstance.gameObject, currentScrollListItem.gameObject.transform, false);

                    // Countdowns are seeded as their slots fill: after item 1, slot 1 shows 3;
                    // after item 6 fills slot 2, slots 1 and 2 show 2 and 3; after item 11, with
                    // slot 3 filled by item 7, slots 1 to 3 show 1, 2 and 3 and the first
                    // explosion is placed on slot 1.
                    switch (i)
                    {
                        case 1:
                            ChangeCountdownText(1, 3);
                        break;
                        case 6:
                            ChangeCountdownText(2, 2);
                        break;
                        case 11:
                            ChangeCountdownText(3, 1);

                            CreateExplosion();

                            isDoneStartingExplosions = false;
                            // Resets the first deadline and sets the page total to the start
                            // delay, ten step gaps and the explosion gap: 1 + 10 + 0.5 = 11.5 s
                            // with defaults.
                            nextExplosionStart = delayExplosionStartTime;
                            delayBetweenRevealStartAndEndOfPageExplosions = delayExplosionStartTime + delayBetweenReveals + delayBetweenReveals + delayBetweenReveals + delayBetweenReveals +
                                                                       delayBetweenReveals + delayBetweenReveals + delayBetweenReveals + delayBetweenReveals + delayBetweenReveals + delayBetweenReveals + delayExplosionTime;
                        break;
                    }

                    yield return null;
                }//for (int i = 1; i < m_scrollList.ItemCount; i++)
                break;
            #endregion
        }


        // At this point you have purchased and instantiated cards to show.
        // Now add them to your inventory and let the player touch them.

        AddItemsToPlayerInventory();

        // Inventory is granted and saved before the animation clock starts; startReveal is the
        // zero point for every deadline Update checks.
        startReveal = DateTime.Now;
        isRevealing = true;

        // We're done.
        yield return(null);
    } // IEnumerator LoadPack()

    /// <summary>
    /// Runs one countdown step for the current pack and pushes nextExplosionStart forward by the
    /// gap to the next step. Free drives its single card by reading the text it currently shows;
    /// Super and Elite drive the cursor indexOfExplosionCard through the slots.
    /// </summary>
    public void ProcessCountdown()
    {
        switch (packType)
        {
            #region Free Equipment Pack
            case EquipmentPackType.Free:
                {
                    // Free trace with defaults: at 1 s the 3 becomes 2, at 2 s the 2 becomes 1 and
                    // the explosion appears, at 3 s the text clears and the cover is hidden, at
                    // 3.5 s the empty text ends the reveal and shows Continue.
                    string processText = scrollListCountdownTextRef_Array[indexOfExplosionCard].Text;

                    switch (processText)
                    {
                        case "3":
                            ChangeCountdownText(1, 2);

                            nextExplosionStart += delayBetweenReveals;
                            break;
                        case "2":
                            ChangeCountdownText(1, 1);

                            nextExplosionStart += delayBetweenReveals;

                            CreateExplosion();
                            break;
                        case "1":
                            ChangeCountdownText(1, 0);

                            nextExplosionStart += delayExplosionTime;

                            TurnOffCardCover();
                            break;
                        // The empty case both marks the steps done and ends the reveal, so
                        // Update's end-of-page branch is not reached for the Free pack.
                        case "":
                            isDoneStartingExplosions = true;

                            isRevealing = false;
                            
                            EnableContinueButton();
                            break;
                    }
                }
                break;
            #endregion
            #region Super (No Pain, No Shame) Pack
            case EquipmentPackType.Super:
                {
                    // Slot 1 is stepped by its own text: 3 becomes 2 while slot 2 shows 3; then
                    // slots 1 to 3 show 1, 2 and 3 and slot 1 explodes; then slot 1 clears, its
                    // cover is hidden and the explosion moves to slot 2, which now shows 1 while
                    // slot 3 shows 2.
                    switch (indexOfExplosionCard)
                    {
                        case 1:
                            string processText = scrollListCountdownTextRef_Array[1].Text;

                            switch (processText)
                            {
                                case "3":
                                    ChangeCountdownText(2, 2);
                                    break;
                                case "2":
                                    ChangeCountdownText(3, 1);

                                    CreateExplosion();
                                    break;
                                case "1":
                                    ChangeCountdownText(3, 0);
                                    
                                    TurnOffCardCover();

                                    indexOfExplosionCard++;
                                    CreateExplosion();

                                    break;
                            }
                            // Each of slot 1's text steps adds one reveal gap, and the gap is
                            // added even when the text matches no case.
                            nextExplosionStart += delayBetweenReveals;
                            break;
                        // Slot 2 clears, slot 3 drops to 1, slot 2's cover is hidden and slot 3
                        // explodes.
                        case 2:
                            ChangeCountdownText(2, 0);

                            nextExplosionStart += delayBetweenReveals;

                            TurnOffCardCover();

                            indexOfExplosionCard++;
                            CreateExplosion();

                            break;
                        // Last Super card: only the explosion gap is added and the cursor moves
                        // past the final slot; Update then waits for the page total before showing
                        // Continue.
                        case 3:
                            ChangeCountdownText(1, 0);

                            nextExplosionStart += delayExplosionTime;

                            TurnOffCardCover();

                            indexOfExplosionCard++;

                            isDoneStartingExplosions = true;
                            break;
                    }
                }
                break;
            #endregion
            #region Elite Premiere Collection Pack.
            case EquipmentPackType.Elite:
                // ChangeCountdownText(4, 0) at cursor k clears slot k and writes 1, 2 and 3 into
                // slots k+1 to k+3, hiding the lock on slot k+3. From slot 8 on fewer slots remain
                // ahead, so the window shrinks: four texts at slot 8, three at 9, two at 10 and
                // one at 11.
                if (indexOfExplosionCard <= 7)
                {
                    //Gives a countdown
                    ChangeCountdownText(4, 0);

                    TurnOffCardCover();

                    // When the cursor is at slot 3 or slot 7, the Elite popup's arrow component is
                    // sent to item 2 or item 4; AddItemsToPlayerInventory sends it back to item 0.
                    switch (indexOfExplosionCard)
                    {
                        case 3:
                            eliteRevealPopupRef.GetComponent<PopupElitePack_Arrow_BriteviaButton>().GotoItem(2);
                            break;
                        case 7:
                            eliteRevealPopupRef.GetComponent<PopupElitePack_Arrow_BriteviaButton>().GotoItem(4);
                            break;
                    }

                    indexOfExplosionCard++;
                    CreateExplosion();
                }
                else
                {
                    switch (indexOfExplosionCard)
                    {
                        case 8:
                            ChangeCountdownText(4, 0);

                            TurnOffCardCover();

                            indexOfExplosionCard++;
                            CreateExplosion();
                        break;
                        case 9:
                            ChangeCountdownText(3, 0);

                            TurnOffCardCover();

                            indexOfExplosionCard++;
                            CreateExplosion();
                        break;
                        case 10:
                            ChangeCountdownText(2, 0);

                            TurnOffCardCover();

                            indexOfExplosionCard++;
                            CreateExplosion();
                        break;
                        case 11:
                            ChangeCountdownText(1, 0);

                            TurnOffCardCover();

                            indexOfExplosionCard++;

                            // Slot 11 is the last; the step gap below is still added, and Update's
                            // end check needs both this next deadline and the page total to have
                            // passed.
                            isDoneStartingExplosions = true;
                        break;
                    }
                }

                // Every Elite step adds one reveal gap, the last one included.
                nextExplosionStart += delayBetweenReveals;
                break;
            #endregion
        }
    }

    /// <summary>
    /// Writes countdown texts into numTextObjects consecutive slots from indexOfExplosionCard,
    /// starting at startingNumber and adding one per slot, so nearer cards show smaller numbers. A
    /// zero writes an empty string and the next slot gets 1: (3, 0) at slot 2 leaves slot 2 empty,
    /// slot 3 showing 1 and slot 4 showing 2. Writing 3 also hides that slot's lock effect, and
    /// every slot touched must be filled.
    /// </summary>
    public void ChangeCountdownText(int numTextObjects, int startingNumber)
    {
        for (int i = 0; i < numTextObjects; i++)
        {
            if (startingNumber == 0)
            {
                scrollListCountdownTextRef_Array[indexOfExplosionCard + i].Text = String.Empty;
            }
            else
            {
                scrollListCountdownTextRef_Array[indexOfExplosionCard + i].Text = startingNumber.ToString();

                // Since we're counting down the LockEffectObject, go ahead and turn it off when it's = 3.

                if (startingNumber == 3)
                    scrollListLockEffectRef_Array[indexOfExplosionCard + i].SetActiveRecursively(false);
            }

            // Increment the starting number.
            startingNumber++;
        }// for (int i = 0; i < numTextObjects; i++)
    }

    /// <summary>
    /// The stored object is the scroll-list item; the cover is looked up under it by coverName on
    /// each call and hidden with its children.
    /// </summary>
    public void TurnOffCardCover()
    {
        GameObject thisCard = scrollListCoverRef_Array[indexOfExplosionCard];
        Transform thisCover;

        if (thisCard != null)
        {
            thisCover = thisCard.transform.FindChild(coverName);
            if (thisCover != null)
                thisCover.gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Hides the previous menu's BackButton and GetButton for the length of the reveal;
    /// EnableContinueButton later shows its ContinueButton.
    /// </summary>
    public void DisableBackAndGetButtons()
    {
        if (previousMenuRef.transform.FindChild("BackButton")!= null)
            previousMenuRef.transform.FindChild("BackButton").gameObject.SetActiveRecursively(false);

        if (previousMenuRef.transform.FindChild("GetButton") != null)
            previousMenuRef.transform.FindChild("GetButton").gameObject.SetActiveRecursively(false);
    }

    public void EnableContinueButton()
    {
        if (previousMenuRef.transform.FindChild("ContinueButton") != null)
            previousMenuRef.transform.FindChild("ContinueButton").gameObject.SetActiveRecursively(true);
    }

    /// <summary>
    /// Places a new explosion instance on the scroll-list item in the current slot; no reference to
    /// the instance is kept here.
    /// </summary>
    public void CreateExplosion()
    {
        GameObject explosionInstance_Obj = Instantiate(explosionOnly_pf) as GameObject;

        PaperDollUtility.AttachChild(explosionInstance_Obj, scrollListCoverRef_Array[indexOfExplosionCard].transform, true);
    }

    /// <summary>
    /// Grants the pack by reading back what LoadPack attached: each item in the matching reveal
    /// popup's scroll list contributes the BaseEquipmentCard found in its children, and items
    /// without one add nothing. The pack type comes from the pending card's data, not from the
    /// packType field. It then debits hardCost through GWalletHelper, falling back to the local
    /// balance when that call returns false, and saves.
    /// </summary>
    public void AddItemsToPlayerInventory()
    {
        if (currentMainMenuStoreCard == null)
            return;
        else
        {
            StoreEquipmentPackData EquipmentPackData = currentMainMenuStoreCard.CardData.equipmentPack.InitializeRecord<StoreEquipmentPackData>();

            switch (EquipmentPackData.packType)
            {
                case EStoreEquipmentPack.Free:
                    StoreEquipmentPackMenu freeSEPM = freeRevealPopupRef.GetComponent<StoreEquipmentPackMenu>();
                    if (freeSEPM != null)
                    {
                        BriteviaScrollList freeSEPMScrollList = freeSEPM.m_scrollList;
                        if (freeSEPMScrollList != null)
                        {
                            for (int i = 0; i < freeSEPMScrollList.ItemCount; i++)
                            {
                                BriteviaItemCatalog.Item thisItem = freeSEPMScrollList.GetItem(i);
                                if (thisItem != null)
                                {
                                    BaseEquipmentCard equipInstanceFromCatalog = thisItem.gameObject.GetComponentInChildren<BaseEquipmentCard>();
                                    if (equipInstanceFromCatalog != null)
                                        PlayerInventory.instance.equipment.Add(equipInstanceFromCatalog.Equipment);
                                }
                            } // for (int i = 0; i < freeSEPMScrollList.ItemCount; i++)
                        }// if (freeSEPMScrollList != null)
                    }// if (freeSEPM != null)
                    break;
                case EStoreEquipmentPack.Super:
                    StoreEquipmentPackMenu superSEPM = superRevealPopupRef.GetComponent<StoreEquipmentPackMenu>();
                    if (superSEPM != null)
                    {
                        BriteviaScrollList superSEPMScrollList = superSEPM.m_scrollList;
                        if (superSEPMScrollList != null)
                        {
                            for (int i = 0; i < superSEPMScrollList.ItemCount; i++)
                            {
                                BriteviaItemCatalog.Item thisItem = superSEPMScrollList.GetItem(i);
                                if (thisItem != null)
                                {
                                    BaseEquipmentCard equipInstanceFromCatalog = thisItem.gameObject.GetComponentInChildren<BaseEquipmentCard>();
                                    if (equipInstanceFromCatalog != null)
                                        PlayerInventory.instance.equipment.Add(equipInstanceFromCatalog.Equipment);
                                }
                            } // for (int i = 0; i < superSEPMScrollList.ItemCount; i++)
                        }// if (superSEPMScrollList != null)
                    }// if (superSEPM != null)
                    break;
                case EStoreEquipmentPack.Elite:
                    StoreEquipmentPackMenu eliteSEPM = eliteRevealPopupRef.GetComponent<StoreEquipmentPackMenu>();
                    if (eliteSEPM != null)
                    {
                        BriteviaScrollList eliteSEPMScrollList = eliteSEPM.m_scrollList;
                        if (eliteSEPMScrollList != null)
                        {
                            for (int i = 0; i < eliteSEPMScrollList.ItemCount; i++)
                            {
                                BriteviaItemCatalog.Item thisItem = eliteSEPMScrollList.GetItem(i);
                                if (thisItem != null)
                                {
                                    BaseEquipmentCard equipInstanceFromCatalog = thisItem.gameObject.GetComponentInChildren<BaseEquipmentCard>();
                                    if (equipInstanceFromCatalog != null)
                                        PlayerInventory.instance.equipment.Add(equipInstanceFromCatalog.Equipment);
                                }
                            } // for (int i = 0; i < eliteSEPMScrollList.ItemCount; i++)
                        }// if (eliteSEPMScrollList != null)
                    }// if (eliteSEPM != null)

                    eliteRevealPopupRef.GetComponent<PopupElitePack_Arrow_BriteviaButton>().GotoItem(0);
                    break;
            }

            if (GWalletHelper.SubtractCurrency(Instance.currentMainMenuStoreCard.CardData.hardCost, "DEBIT_IN_APP_PURCHASE", "AddItemsToPlayerInventory -  " + EquipmentPackData.packType) == false)
            {
                PlayerInventory.instance.currencyHard -= Instance.currentMainMenuStoreCard.CardData.hardCost;
            }
        }

        // Reached only when a card was pending, since the null case returned above.
        SaveManager.Save(GlobalData.kSaveName);
    }
    #endregion

    #region 4 - Purchase Currency - Soft/Hard Successful
    /// <summary>
    /// Handles a card the player cannot afford. A card with a hard cost gets up to two BloodBucks
    /// offers stored in the HC0 and HC1 fields and cache keys; any other card gets the first coin
    /// pack that closes the soft gap. Both paths log an analytics event, move the IAP popups to the
    /// matching anchor, cache the localized shortage message and send a popup action.
    /// </summary>
    public void PurchaseCurrencySuggestionPopup()
    {
        if (currentMainMenuStoreCard == null)
            return;
        else
        {
            bool didFindSoftCurrencyProduct = false;

            if (currentMainMenuStoreCard.CardData.hardCost > 0)
            {
                // hardCost takes preference, using enough HC id to afford the item.
                #region hardCost > 0

                // Reset this StoreCard; 
                //this is the card the player wants to purchase if they're not shorted on SC.
                currentSoftCurrencyStoreCard = null;

                // Hard-currency shortfall: a cost of 50 with 20 held gives 30, which an offered
                // pack must cover on its own.
                int howShortOnHC = currentMainMenuStoreCard.CardData.hardCost - PlayerInventory.instance.currencyHard;

                #region Analytics.
                string cardName_1 = StringUtils.GetStringFromStringRef(currentMainMenuStoreCard.CardData.itemNameLookup);
                string cardName_2 = StringUtils.GetStringFromStringRef(currentMainMenuStoreCard.CardData.itemName2Lookup);

                // Joins the two localized name parts with a space, or uses whichever one exists;
                // with neither, the null name concatenates as an empty string.
                string fullName = null;
                if (cardName_1 != null)
                    fullName = cardName_1;
                if (cardName_2 != null)
                {
                    if (fullName != null)
                        fullName = fullName + " " + cardName_2;
                    else
                        fullName = cardName_2;
                }

                Analytics.instance.LogCustomEvent("StorePurchaseFailed", (fullName + " - Player is short" + howShortOnHC.ToString() + "HC."), currentMainMenuStoreCard.CardData.hardCost, currentMainMenuStoreCard.CardData.softCost);
                #endregion
                
                // Clears any coin card cached for an earlier soft-currency offer, since this path
                // offers hard currency.
                SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STOREITEMDATA_IAP", null);

                bool didFindHardCurrencyStoreCard0 = false;
                bool didFindHardCurrencyStoreCard1 = false;

                // Walks the main list in display order and keeps the first two BloodBucks cards
                // whose quantity alone covers the shortfall. Example with packs of 25, 50 and 100
                // and a shortfall of 30: HC0 becomes the 50 pack, HC1 the 100 pack, and the popup
                // opens as soon as the second is found.
                for (int i = 0; i < storeMainScrollList.ItemCount; i++)
                {
                    StoreCard currentScrollListItem = storeMainScrollList.GetItem(i).gameObject.GetComponent<StoreCard>();
                    
                    if (currentScrollListItem == null)
                        return;

                    StoreItemData currentScrollListItemData = currentScrollListItem.CardData;

                    if (currentScrollListItemData.cardType == EStoreCardType.StoreCard_BloodBucks)
                    {
                        if (currentScrollListItemData.itemQuantity >= howShortOnHC)
                        {
                            if (didFindHardCurrencyStoreCard0 == false)
                            {
                                didFindHardCurrencyStoreCard0 = true;
                                currentHardCurrency0StoreCard = currentScrollListItem;
                                SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STOREITEMDATA_HC0_IAP", currentScrollListItemData);
                            }
                            else if (didFindHardCurrencyStoreCard1 == false)
                            {
                                didFindHardCurrencyStoreCard1 = true;
                                currentHardCurrency1StoreCard = currentScrollListItem;
                                SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STOREITEMDATA_HC1_IAP", currentScrollListItemData);
                            }

                            // With two offers found, it positions the popups and sends the
                            // hard-currency popup action with no card data; the two offers are
                            // available under the HC0 and HC1 cache keys saved above.
                            if (didFindHardCurrencyStoreCard0 == true && didFindHardCurrencyStoreCard1 == true)
                            {
                                switch (currentMainMenuStoreCard.CardData.cardType)
                                {
                                    case EStoreCardType.StoreCard_ConsumableMultiType:
                                        // The IAP status popups move to the same anchor as the
                                        // shortage popup, so later purchase messages appear where
                                        // the offer was shown.
                                        popupHCurrencyShortage_Ref.position = popupCurrencyShortage_MultiTypeConsumable_Ref.position;

                                        // Adjust popup messages
                                        popupStoreItemData_IAP_Blocked_Ref.position = popupCurrencyShortage_MultiTypeConsumable_Ref.position;
                                        popupStoreItemData_IAP_Cancelled_Ref.position = popupCurrencyShortage_MultiTypeConsumable_Ref.position;
                                        popupStoreItemData_IAP_Failed_Ref.position = popupCurrencyShortage_MultiTypeConsumable_Ref.position;
                                        popupStoreItemData_IAP_Success_Ref.position = popupCurrencyShortage_MultiTypeConsumable_Ref.position;
                                        popupStoreItemData_IAP_Trying_Ref.position = popupCurrencyShortage_MultiTypeConsumable_Ref.position;
                                        break;
                                    default:
                                        popupHCurrencyShortage_Ref.position = popupCurrencyShortage_Ref.position;

                                        // Adjust popup messages
                                        popupStoreItemData_IAP_Blocked_Ref.position = popupCurrencyShortage_Ref.position;
                                        popupStoreItemData_IAP_Cancelled_Ref.position = popupCurrencyShortage_Ref.position;
                                        popupStoreItemData_IAP_Failed_Ref.position = popupCurrencyShortage_Ref.position;
                                        popupStoreItemData_IAP_Success_Ref.position = popupCurrencyShortage_Ref.position;
                                        popupStoreItemData_IAP_Trying_Ref.position = popupCurrencyShortage_Ref.position;
                                        break;
                                }

                                SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STRING_POPUP_STOREITEMDATA", String.Format(StringUtils.GetStringFromStringRef("LocalizedStrings.Menu_Purchase_MoreHC"), howShortOnHC));

                                BriteviaSoundSender.SendBriteviaSound("SOUND_BRITEVIA_CANCEL", gameObject);

                                BriteviaActionSender.SendBriteviaAction("POPUP_STOREITEMDATA_HC", currentMainMenuStoreCard.gameObject, null);

                                return;
                            }
                        }
                    }
                }

                // Didn't find a good HC StoreCard
                if (didFindHardCurrencyStoreCard0 == false)
                {
                    // With fewer than two offers, each unfound slot is cleared in both the field
                    // and the cache, so an offer from an earlier shortage is not left behind.
                    currentHardCurrency0StoreCard = null;
                    SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STOREITEMDATA_HC0_IAP", null);
                }
                if (didFindHardCurrencyStoreCard1 == false)
                {
                    currentHardCurrency1StoreCard = null;
                    SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STOREITEMDATA_HC1_IAP", null);
                }

                switch (currentMainMenuStoreCard.CardData.cardType)
                {
                    case EStoreCardType.StoreCard_ConsumableMultiType:
                        popupHCurrencyShortage_Ref.position = popupCurrencyShortage_MultiTypeConsumable_Ref.position;

                        // Adjust popup messages
                        popupStoreItemData_IAP_Blocked_Ref.position = popupCurrencyShortage_MultiTypeConsumable_Ref.position;
                        popupStoreItemData_IAP_Cancelled_Ref.position = popupCurrencyShortage_MultiTypeConsumable_Ref.position;
                        popupStoreItemData_IAP_Failed_Ref.position = popupCurrencyShortage_MultiTypeConsumable_Ref.position;
                        popupStoreItemData_IAP_Success_Ref.position = popupCurrencyShortage_MultiTypeConsumable_Ref.position;
                        popupStoreItemData_IAP_Trying_Ref.position = popupCurrencyShortage_MultiTypeConsumable_Ref.position;
                        break;
                    default:
                        popupHCurrencyShortage_Ref.position = popupCurrencyShortage_Ref.position;

                        // Adjust popup messages
                        popupStoreItemData_IAP_Blocked_Ref.position = popupCurrencyShortage_Ref.position;
                        popupStoreItemData_IAP_Cancelled_Ref.position = popupCurrencyShortage_Ref.position;
                        popupStoreItemData_IAP_Failed_Ref.position = popupCurrencyShortage_Ref.position;
                        popupStoreItemData_IAP_Success_Ref.position = popupCurrencyShortage_Ref.position;
                        popupStoreItemData_IAP_Trying_Ref.position = popupCurrencyShortage_Ref.position;
                        break;
                }

                SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STRING_POPUP_STOREITEMDATA", String.Format(StringUtils.GetStringFromStringRef("LocalizedStrings.Menu_Purchase_MoreHC"), howShortOnHC));

                BriteviaSoundSender.SendBriteviaSound("SOUND_BRITEVIA_CANCEL", gameObject);

                // Unlike the two-offer path, this send carries the wanted card's data.
                BriteviaActionSender.SendBriteviaAction("POPUP_STOREITEMDATA_HC", currentMainMenuStoreCard.gameObject, currentMainMenuStoreCard.CardData);
                #endregion
            }
            else
            {
                // We don't have enough SC to buy any HC, buy using SC.
                #region hardCost <= 0
                int howShortOnSC = currentMainMenuStoreCard.CardData.softCost - PlayerInventory.instance.currencySoft;

                #region Analytics.
                string cardName_1 = StringUtils.GetStringFromStringRef(currentMainMenuStoreCard.CardData.itemNameLookup);
                string cardName_2 = StringUtils.GetStringFromStringRef(currentMainMenuStoreCard.CardData.itemName2Lookup);

                string fullName = null;
                if (cardName_1 != null)
                    fullName = cardName_1;
                if (cardName_2 != null)
                {
                    if (fullName != null)
                        fullName = fullName + " " + cardName_2;
                    else
                        fullName = cardName_2;
                }

                Analytics.instance.LogCustomEvent("StorePurchaseFailed", (fullName + " - Player is short" + howShortOnSC.ToString() + "HC."), currentMainMenuStoreCard.CardData.hardCost, currentMainMenuStoreCard.CardData.softCost);
                #endregion

                // Takes the first coin card in list order whose quantity, added to the current
                // balance, reaches the soft cost. Example: cost 1000, balance 400, coin packs of
                // 500 then 2500: 900 falls short, so the 2500 pack is chosen. A soft cost of zero
                // never qualifies.
                for (int i = 0; i < storeMainScrollList.ItemCount; i++)
                {
                    StoreCard currentScrollListItem = storeMainScrollList.GetItem(i).gameObject.GetComponent<StoreCard>();
                    if (currentScrollListItem != null)
                    {
                        switch (currentScrollListItem.CardData.cardType)
                        {
                            case EStoreCardType.StoreCard_Coins:

                                if (currentMainMenuStoreCard.CardData.softCost > 0 && currentMainMenuStoreCard.CardData.softCost <= (currentScrollListItem.CardData.itemQuantity + PlayerInventory.instance.currencySoft) && didFindSoftCurrencyProduct == false)
                                {
                                    #region SUCCESS
                                    currentSoftCurrencyStoreCard = currentScrollListItem;
                                    didFindSoftCurrencyProduct = true;

                                    // Without a popup manager the coin card is still recorded, but
                                    // no message, sound or popup action is sent.
                                    if (popupManager != null)
                                    {
                                        // The store card the player wants to purchase if they're not HC shorted.
                                        switch (currentMainMenuStoreCard.CardData.cardType)
                                        {
                                            case EStoreCardType.StoreCard_Revive:
                                            case EStoreCardType.StoreCard_SingleEquipmentCard:
                                                previousMenuRef = storeRef;
                                                break;
                                            default:
                                                previousMenuRef = storeRef;
                                                break;
                                        }

                                        // The shortfall is formatted as a float into the localized
                                        // message; a cost of 1000 with 400 held gives 600.
                                        float howShort = currentMainMenuStoreCard.CardData.softCost - PlayerInventory.instance.currencySoft;

                                        // Save data to the persistent data.
                                        SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STOREITEMDATA_IAP", currentSoftCurrencyStoreCard.CardData);

                                        SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STRING_POPUP_STOREITEMDATA", String.Format(StringUtils.GetStringFromStringRef("LocalizedStrings.Menu_Purchase_MoreSC"), howShort));

                                        BriteviaSoundSender.SendBriteviaSound("SOUND_BRITEVIA_CANCEL", gameObject);

                                        switch (currentMainMenuStoreCard.CardData.cardType)
                                        {
                                            case EStoreCardType.StoreCard_ConsumableMultiType:
                                                // Multi-type consumables get their own popup action
                                                // and anchor; every other card type uses the default
                                                // popup and anchor.
                                                BriteviaActionSender.SendBriteviaAction("POPUP_STOREITEMDATA_MULTITYPECONSUMABLE", gameObject, null);
                                                // Adjust popup messages
                                                popupStoreItemData_IAP_Blocked_Ref.position = popupCurrencyShortage_MultiTypeConsumable_Ref.position;
                                                popupStoreItemData_IAP_Cancelled_Ref.position = popupCurrencyShortage_MultiTypeConsumable_Ref.position;
                                                popupStoreItemData_IAP_Failed_Ref.position = popupCurrencyShortage_MultiTypeConsumable_Ref.position;
                                                popupStoreItemData_IAP_Success_Ref.position = popupCurrencyShortage_MultiTypeConsumable_Ref.position;
                                                popupStoreItemData_IAP_Trying_Ref.position = popupCurrencyShortage_MultiTypeConsumable_Ref.position;
                                                break;
                                            default:
                                                BriteviaActionSender.SendBriteviaAction("POPUP_STOREITEMDATA", gameObject, null);
                                                // Adjust popup messages
                                                popupStoreItemData_IAP_Blocked_Ref.position = popupCurrencyShortage_Ref.position;
                                                popupStoreItemData_IAP_Cancelled_Ref.position = popupCurrencyShortage_Ref.position;
                                                popupStoreItemData_IAP_Failed_Ref.position = popupCurrencyShortage_Ref.position;
                                                popupStoreItemData_IAP_Success_Ref.position = popupCurrencyShortage_Ref.position;
                                                popupStoreItemData_IAP_Trying_Ref.position = popupCurrencyShortage_Ref.position;
                                                break;
                                        }
                                        
                                    }
                                    #endregion
                                }

                                break;
                        }
                    }
                }
                #endregion
            }
        }
    }

    #region Revive Utils
    #region ReviveIndexFromQuantity
    /// <summary>
    /// Returns the position of the matching revive card among revive cards only, counting in list
    /// order and skipping other card types; with revive cards of 1, 5 and 10 interleaved with coin
    /// cards, a quantity of 10 gives 2. Returns -1 when no revive card matches.
    /// </summary>
    public int ReviveIndexFromQuantity(int itemQuantity)
    {
        int index = 0;
        for (int i = 0; i < storeMainScrollList.ItemCount; i++)
        {
            StoreCard currentScrollListItem = storeMainScrollList.GetItem(i).gameObject.GetComponent<StoreCard>();
            if (currentScrollListItem != null)
            {
                switch (currentScrollListItem.CardData.cardType)
                {
                    case EStoreCardType.StoreCard_Revive:
                        if (currentScrollListItem.CardData.itemQuantity == itemQuantity)
                            return index;
                        else
                            index++;
                        break;
                    default:
                        break;
                }
            }
        }

        return -1;
    }
    #endregion
    #endregion

    #region SingleTypeConsumableModelFromStoreItemData
    /// <summary>
    /// Returns the model art of the first consumable record whose component has art, after writing
    /// that component's vial settings onto it; the returned object is the referenced art itself,
    /// not a new instance. Returns null when no record has art.
    /// </summary>
    public GameObject SingleTypeConsumableModelFromStoreItemData(StoreItemData itemData)
    {
        ConsumablePackDatabase[] packDataRecordArray = itemData.consumablePack.InitializeRecords<ConsumablePackDatabase>();
        if (packDataRecordArray != null)
        {
            foreach (ConsumablePackDatabase packDataRecord in packDataRecordArray)
            {
                ComponentData componentData = packDataRecord.ConsumableLookup.InitializeRecord<ComponentData>();
                if (componentData != null)
                {
                    GameObject componentDataArt = componentData.modelArt;
                    if (componentDataArt != null)
                    {
                        ApplyVialSettings(componentDataArt, componentData);

                        return componentDataArt;
                    }
                }
            }
        }

        return null;
    }
    #endregion

    #region PurchaseAffirmationPopup
    /// <summary>
    /// Attaches the pending card's model to the affirmation popup; with no card pending it only
    /// yields once.
    /// </summary>
    public IEnumerator CreateAndAttachModelToAffirmationPopup()
    {
        // Attach the display model to the store item.
        if (currentMainMenuStoreCard != null)
        {
            yield return StartCoroutine(AttachItemModel(purchaseAffirmationPopupRef, currentMainMenuStoreCard.CardData));
        }

        yield return null;
    }

    /// <summary>
    /// Picks an anchor on item through its Equipment3DModelTransform_Script, based on a newly built
    /// equipment instance, then loads the model and attaches it there. A call that arrives while a
    /// load is in progress skips the load entirely rather than waiting.
    /// </summary>
    public IEnumerator AttachItemModel(GameObject item, StoreItemData itemData)
    {
        Equipment3DModelTransform_Script script_Ref = item.GetComponent<Equipment3DModelTransform_Script>();

        if (script_Ref != null)
        {
            Transform modelGoesHere = script_Ref.ChooseTransform(CreateEquipmentInstanceFromUIDandRarity(itemData.equipmentUID, itemData.rarity));

            if (modelGoesHere != null)
            {

                if (isLoadingEquipmentModel == false)
                {
                    isLoadingEquipmentModel = true;

                    // The loaded model arrives in singleEquipmentCardModel, not as a return value.
                    yield return StartCoroutine(Instance.GetModelFromUIDandRarity(itemData.equipmentUID,itemData.rarity));

                    // If the anchor already has a child with the model's name, the new instance is
                    // destroyed instead of attached, so the popup keeps a single model of that
                    // name.
                    Transform modelTrans = modelGoesHere.FindChild(singleEquipmentCardModel.name);

                    if (modelTrans == null)
                    {
                        // Same layer and render-queue values as AttachSingleTypeConsumableModel
                        // uses; particle systems are scaled by the anchor's x scale so effects
                        // match the model's size.
                        PaperDollUtility.SetLayer(singleEquipmentCardModel.transform, 8);
                        PaperDollUtility.SetRenderQueue(singleEquipmentCardModel.transform, 3000);

                        PaperDollUtility.AttachChild(singleEquipmentCardModel, modelGoesHere, false);
                        PaperDollUtility.ScaleParticleSystems(singleEquipmentCardModel.transform, modelGoesHere.localScale.x);
                    }
                    else
                    {
                        Destroy(singleEquipmentCardModel);
                    }

                    isLoadingEquipmentModel = false;
                }
            }
        }

        yield return null;
    }
    #endregion
    #region DisableCardCheck
    /// <summary>
    /// Locks a doubler card once its purchase flag is set, by making it the pending card and
    /// calling DisableCurrentStoreCard; currentMainMenuStoreCard is left pointing at that card.
    /// Other card types, and doublers not yet bought, are left unchanged.
    /// </summary>
    public IEnumerator DisableCardCheck(GameObject item, StoreItemData itemData)
    {
        StoreCard sc_ref = item.GetComponent<StoreCard>();

        if (sc_ref != null)
        {
            switch (itemData.cardType)
            {
                case EStoreCardType.StoreCard_Doubler_ExperiencePoints:
                    if (StoreData.Instance.m_DidPurchaseExperiencePointsDoubler == true)
                    {
                        currentMainMenuStoreCard = sc_ref;

                        if(currentMainMenuStoreCard != null)
                            DisableCurrentStoreCard();
                    }
                    break;
                case EStoreCardType.StoreCard_Doubler_ScavengedSkulls:
                    if (StoreData.Instance.m_DidPurchaseScavengedSkullsDoubler == true)
                    {
                        currentMainMenuStoreCard = sc_ref;

                        if (currentMainMenuStoreCard != null)
                            DisableCurrentStoreCard();
                    }
                    break;
            }
        }

        yield return null;
    }
    #endregion

    #region AttachSingleTypeConsumableModel
    /// <summary>
    /// Instantiates and attaches one model per consumable record under the item's 3dModel_Transform
    /// child, waiting frame by frame for each record to load. Unlike
    /// SingleTypeConsumableModelFromStoreItemData it makes new instances, and it uses every record
    /// rather than only the first.
    /// </summary>
    public IEnumerator AttachSingleTypeConsumableModel(GameObject item, StoreItemData itemData)
    {
        Transform modelGoesHere = item.transform.FindChild("3dModel_Transform");

        if (modelGoesHere != null)
        {
            ConsumablePackDatabase[] consumablePackDatabaseArray_ref = itemData.consumablePack.InitializeRecords<ConsumablePackDatabase>();
            
            if (consumablePackDatabaseArray_ref != null)
            {
                foreach (ConsumablePackDatabase consumablePackDatabase_ref in consumablePackDatabaseArray_ref)
                {
                    var componentDataRecord = new DataBundleRecordHandle<ComponentData>(consumablePackDatabase_ref.ConsumableLookup);

                    // Yields until the record handle reports loaded; a record that never loads
                    // keeps the coroutine waiting here.
                    while (!componentDataRecord.IsLoaded)
                    {
                        yield return null;
                    }

                    ComponentData componentData_ref = componentDataRecord.Data;
                    
                    if (componentData_ref != null)
                    {
                        GameObject modelArt_ref = componentData_ref.modelArt;

                        if (modelArt_ref != null)
                        {
                            GameObject model_instance = Instantiate(modelArt_ref) as GameObject;

                            ApplyVialSettings(model_instance, componentData_ref);

                            PaperDollUtility.SetLayer(model_instance.transform, 8);
                            PaperDollUtility.SetRenderQueue(model_instance.transform, 3000);
                            PaperDollUtility.AttachChild(model_instance, modelGoesHere, false);
                            PaperDollUtility.ScaleParticleSystems(model_instance.transform, modelGoesHere.localScale.x);
                        }
                    }
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Copies the component's art settings onto the object's VialVariantScript, which must be
    /// present. Tint channels are stored on a 0 to 255 scale and divided into Color's 0 to 1 range:
    /// 255, 128, 0, 255 becomes about 1, 0.502, 0, 1.
    /// </summary>
    public void ApplyVialSettings(GameObject vialInstance, ComponentData componentData_ref)
    {
        VialVariantScript vialScript = vialInstance.GetComponent<VialVariantScript>();

        float r = componentData_ref.artTint_R / 255.0f;
        float g = componentData_ref.artTint_G / 255.0f;
        float b = componentData_ref.artTint_B / 255.0f;
        float a = componentData_ref.artTint_A / 255.0f;

        vialScript.tint = new Color(r, g, b, a);
        vialScript.fill = componentData_ref.artFill;
        vialScript.glow = componentData_ref.artGlow;
        vialScript.glowIntensity = componentData_ref.artGlowIntensity;
        vialScript.highV = componentData_ref.artHighV;
        vialScript.lowV = componentData_ref.artLowV;
        vialScript.highBubbles = componentData_ref.artHighBubbles;
        vialScript.lowBubbles = componentData_ref.artLowBubbles;
    }

    /// <summary>
    /// Adds each consumable in the pending card's pack Quanity times: two records with quantities 3
    /// and 2 give five AddConsumable calls. The component record is initialized inside the inner
    /// loop, once per unit, and Instance must have a pending card.
    /// </summary>
    public void AddConsumablesToPlayerInventory()
    {
        
        ConsumablePackDatabase[] consumablePackDatabaseArray_ref = Instance.currentMainMenuStoreCard.CardData.consumablePack.InitializeRecords<ConsumablePackDatabase>();
        
        if (consumablePackDatabaseArray_ref != null)
        {
            foreach (ConsumablePackDatabase consumablePackDatabase_ref in consumablePackDatabaseArray_ref)
            {
                
                for (int i = 0; i < consumablePackDatabase_ref.Quanity; i++)
                {
                    ComponentData componentData = consumablePackDatabase_ref.ConsumableLookup.InitializeRecord<ComponentData>();
                    if (componentData != null)
                        PlayerInventory.instance.AddConsumable(componentData.UID);
                }
            }
        }
    }

    /// <summary>
    /// Builds an equipment instance for a UID and rarity: the UID is looked up as a string, the
    /// rarity is raised through HighestRarityValue, the level follows from the resulting rarity,
    /// and components are set up for it. Returns null when the UID is unknown.
    /// </summary>
    public EquipmentInstance CreateEquipmentInstanceFromUIDandRarity(int thisUID, ERarity thisRarity)
    {
        EquipmentData baseData = EquipmentDatabase.instance.GetEquipmentDataForUID(thisUID.ToString());
        EquipmentInstance instanceRef = null;

        if (baseData != null)
        {
            instanceRef = new EquipmentInstance();
            instanceRef.rarity = EquipmentInstance.HighestRarityValue(thisRarity);
            instanceRef.level = EquipmentInstance.ItemLevelForRarity(instanceRef.Rarity());
            instanceRef.baseType = baseData;

            instanceRef.SetupComponents(instanceRef.Rarity());
        }

        return instanceRef;
    }

    /// <summary>
    /// Loads the equipment record for the UID from the table of its base type, waits for it, and
    /// instantiates its model art into singleEquipmentCardModel; an unknown UID sets the field to
    /// null instead.
    /// </summary>
    public IEnumerator GetModelFromUIDandRarity(int thisUID, ERarity thisRarity)
    {
        EquipmentInstance thisInstance = CreateEquipmentInstanceFromUIDandRarity(thisUID, thisRarity);
        DataBundleRecordTable equipmentTable = null;
        DataBundleRecordHandle<EquipmentData> equipmentRecord = null;

        if (thisInstance != null)
        {
            equipmentTable = EquipmentDatabase.instance.GetEquipmentTable(thisInstance.baseType.type);
            equipmentRecord = new DataBundleRecordHandle<EquipmentData>(equipmentTable, thisUID.ToString());
            while (!equipmentRecord.IsLoaded)
            {
                yield return null;
            }

            singleEquipmentCardModel = Instantiate(equipmentRecord.Data.modelArt) as GameObject;
        }
        else
        {
            singleEquipmentCardModel = null;
        }

        yield return null;
    }

    /// <summary>
    /// Grants one equipment item and debits the pending card's hard cost, falling back to the local
    /// balance when the wallet call returns false. The save and the affirmation popup happen even
    /// when the UID is unknown or no card is pending.
    /// </summary>
    public void AddSingleEquipmentItemToPlayerInventory(int thisUID, ERarity thisRarity)
    {

        EquipmentInstance thisInstance = CreateEquipmentInstanceFromUIDandRarity(thisUID, thisRarity);

        if (thisInstance != null)
        {
            if (currentMainMenuStoreCard != null)
            {
                PlayerInventory.instance.equipment.Add(thisInstance);

                if (GWalletHelper.SubtractCurrency(currentMainMenuStoreCard.CardData.hardCost, "DEBIT_IN_APP_PURCHASE", "AddSingleEquipment") == false)
                {
                    PlayerInventory.instance.currencyHard -= currentMainMenuStoreCard.CardData.hardCost;
                }
            }
        }

        SaveManager.Save(GlobalData.kSaveName);

        // Display the "Purchase Succeeded" message.
        if (Instance.popupManager != null)
            Instance.popupManager.ShowMenu(StorePopupManager.EStorePopups.Popup_Affirm);

        return;
    }

    /// <summary>
    /// Locks the free pack card for its cooldown: adds the timer prefab under the card, disables
    /// the buy button and replaces the buy label text.
    /// </summary>
    public void DisableFreePack()
    {
        GameObject timer_instance = Instantiate(freePackTimer_pf.gameObject) as GameObject;
        // Setting parent keeps the world position, so the prefab's own position is then added to
        // the card's position, treating it as an offset: a card at (100, 50, 0) and a prefab at
        // (0, -20, 0) give (100, 30, 0).
        timer_instance.transform.parent = equipmentCardFreePackRef.transform;
        Vector3 offset = equipmentCardFreePackRef.transform.position;
        offset += timer_instance.transform.position;
        timer_instance.transform.position = offset;

        Transform t = equipmentCardFreePackRef.gameObject.transform.FindChild("BuyButton");

        if (t != null)
        {
            BriteviaButton button = t.GetComponent<BriteviaButton>();

            button.Enabled = false;
        }

        Transform chBuyLabel = equipmentCardFreePackRef.gameObject.transform.FindChild("BuyLabel");

        if (chBuyLabel != null)
        {
            BriteviaText label = chBuyLabel.GetComponent<BriteviaText>();

            label.Text = "Locked!";
        }
    }

    // An equipment pack's card: its button opens the pack's popup, filled now; a free pack bought today is locked
    // with its timer, the Super and Elite cards count down to their next visible card.
    public IEnumerator SetupEquipmentPackCard(StoreCard card)
    {
        StoreEquipmentPackData equipmentPack = card.CardData.equipmentPack.InitializeRecord<StoreEquipmentPackData>();
        GameObject popup = null;
        switch (equipmentPack.packType)
        {
            case EStoreEquipmentPack.Free:
                equipmentCardFreePackRef = card.gameObject;
                popup = freeRevealPopupRef;
                if (StoreData.Instance.DidPurchaseFreePack)
                    DisableFreePack();
                break;
            case EStoreEquipmentPack.Super:
                equipmentCardSuperPackRef = card.gameObject;
                popup = superRevealPopupRef;
                CreateEquipmentSuperPackCounter();
                break;
            case EStoreEquipmentPack.Elite:
                equipmentCardElitePackRef = card.gameObject;
                popup = eliteRevealPopupRef;
                CreateEquipmentElitePackCounter();
                break;
        }

        // The card's GotoStoreMenu child is pointed at the matching popup, whose menu is then
        // filled; this coroutine finishes only when that setup does.
        card.GetComponentInChildren<GotoStoreMenu>().targetMenu = popup;
        yield return StartCoroutine(popup.GetComponent<StoreEquipmentPackMenu>().SetupMenu(equipmentPack));
    }

    /// <summary>
    /// Same placement as the free pack's timer, but on the Super pack card with the non-free timer
    /// prefab; the card's buy button is left as it is.
    /// </summary>
    public void CreateEquipmentSuperPackCounter()
    {
        GameObject timer_instance = Instantiate(nonFreePackTimer_pf.gameObject) as GameObject;
        timer_instance.transform.parent = equipmentCardSuperPackRef.transform;
        Vector3 offset = equipmentCardSuperPackRef.transform.position;
        offset += timer_instance.transform.position;
        timer_instance.transform.position = offset;
    }

    public void CreateEquipmentElitePackCounter()
    {
        GameObject timer_instance = Instantiate(nonFreePackTimer_pf.gameObject) as GameObject;
        timer_instance.transform.parent = equipmentCardElitePackRef.transform;
        Vector3 offset = equipmentCardElitePackRef.transform.position;
        offset += timer_instance.transform.position;
        timer_instance.transform.position = offset;
    }

    /// <summary>
    /// Rebuilds the stored stamp for whichPack from its row of m_EquipmentPackDateTimes, where
    /// columns 5 to 0 hold year, month, day, hour, minute and second, adds six hours, and returns
    /// true once now is past that time or the pack was bought. A stamp of 10:00 gives true after
    /// 16:00.
    /// </summary>
    public bool CheckPackTimeAndPurchaseStatus(int whichPack)
    {
        DateTime mostRecentDateTimeStamp = new DateTime(StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 5], StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 4], StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 3], StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 2], StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 1], StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 0]) + new TimeSpan(6, 0, 0);

        if (DateTime.Now > mostRecentDateTimeStamp || StoreData.Instance.m_DidPurchaseNonFreePack[whichPack] == true)
            return true;

        return false;
    }

    /// <summary>
    /// Moves the stamp onto the latest six-hour boundary counted from the old due time. Example:
    /// stamp 10:00, due 16:00, now 19:25:40; the difference is 3:25:40, 3 mod 6 is 3, so the new
    /// stamp is 16:00:00 and the next due time 22:00. At 23:10 the difference is 7:10, 7 mod 6 is
    /// 1, giving 22:00.
    /// </summary>
    public void ResetPackDateTimeStamp(int whichPack)
    {
        DateTime mostRecentDateTimeStamp = new DateTime(StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 5], StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 4], StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 3], StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 2], StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 1], StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 0]) + new TimeSpan(6, 0, 0);

        TimeSpan TimeDifference = DateTime.Now - mostRecentDateTimeStamp;

        // TotalHours includes whole days, so a gap of days still lands on the six-hour grid;
        // Minutes and Seconds are the component parts, which is what the subtraction needs.
        int timeDiff_Left = (int)TimeDifference.TotalHours % 6;

        DateTime resetValue = DateTime.Now - new TimeSpan(timeDiff_Left, TimeDifference.Minutes, TimeDifference.Seconds);

        // Written back in the same column order the readers use.
        StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 0] = resetValue.Second;
        StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 1] = resetValue.Minute;
        StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 2] = resetValue.Hour;
        StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 3] = resetValue.Day;
        StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 4] = resetValue.Month;
        StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 5] = resetValue.Year;
    }

    /// <summary>
    /// Replaces the affirmation icon with the image whose pack amount matches the offered currency
    /// card: HC0 for BloodBucks, the coin card for Coins. Each match clears the icon first, so a
    /// repeated amount leaves the last matching image, and the card field for the given type must
    /// be set.
    /// </summary>
    public void UpdateAffirmationPopupIcon(EStoreCardType cardType)
    {
        switch (cardType)
        {
            case EStoreCardType.StoreCard_BloodBucks:
                for (int i = 0; i < deathDiamondPackAmounts.Length; i++)
                {
                    if(currentHardCurrency0StoreCard.CardData.itemQuantity == deathDiamondPackAmounts[i])
                    {
                        PaperDollUtility.DestroyChildren(purchaseAffirmationIconRef.transform);
                        GameObject diamond_go = Instantiate(deathDiamondImages[i]) as GameObject;
                        PaperDollUtility.AttachChild(diamond_go, purchaseAffirmationIconRef.transform, false);
                    }
                }
                
                break;
            case EStoreCardType.StoreCard_Coins:
                for (int i = 0; i < coinPackAmounts.Length; i++)
                {
                    if (currentSoftCurrencyStoreCard.CardData.itemQuantity == coinPackAmounts[i])
                    {
                        PaperDollUtility.DestroyChildren(purchaseAffirmationIconRef.transform);
                        GameObject coin_go = Instantiate(coinImages[i]) as GameObject;
                        PaperDollUtility.AttachChild(coin_go, purchaseAffirmationIconRef.transform, false);
                    }
                }
                break;
        }
    }

    public IEnumerator ScrollListClearWaitAndUnload(BriteviaScrollList thisList)
    {
        thisList.Clear();

        yield return null;

        #region BriteviaScrollList comment
        // This delayed unload is to allow the BriteviaScrollList to finish dispatching "ItemRemoved" to anything still interested; otherwise
        // we could cause an unload of assets still listed in the BriteviaItemCatalog.Item instance.
        #endregion

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Unity carries out Destroy after the current frame's update, so the helper waits one frame
    /// before unloading; unloading earlier would still find the tutorial's assets in use.
    /// </summary>
    public void DestoryStoreTutorialAndUnload(GameObject tutorial_gob)
    {
        StartCoroutine(DestoryStoreTutorialAndUnloadHelper(tutorial_gob));
    }

    public IEnumerator DestoryStoreTutorialAndUnloadHelper(GameObject tutorial_gob)
    {
        Destroy(tutorial_gob);

        yield return null;

        Resources.UnloadUnusedAssets();
    }
    #endregion

    #region Instance
    /// <summary>
    /// Returns the cached instance and searches the scene for one only while none is cached; once
    /// HasShutdown is true no search runs and the result may be null.
    /// </summary>
    public static StoreUtilities Instance
    {
        get
        {
            if (instance == null && !HasShutdown)
            {
                instance = FindObjectOfType(typeof(StoreUtilities)) as StoreUtilities;
            }

            return instance;
        }
    }

    public static bool HasShutdown
    {
        get;
        private set;
    }
    #endregion

    // Equipment pack menu booleans
    public enum EquipmentPackType
    {
        None,
        Free,
        Super,
        Elite,
    }
}
