/*
 * Handles global UI actions for the front end: starting a gauntlet, opening menus, showing
 * equipment popups and running purchases with in-game currency or store IAPs. Screens talk to each
 * other through string actions and through keys in the BriteviaPersistentDataCache singleton, so
 * the order of actions matters. For example, EQUIPMENTCARD_IAP_PRESSED caches the item and its
 * price before TRY_IAP_EQUIPMENTCARD reads them. When currency is short, the shortfall handlers
 * cache up to two candidate store items under numbered keys. A later TRY_IAP_STOREITEMDATA_*
 * action copies one of them into STOREITEMDATA_IAP and passes it to IAPManager, whose callback
 * HandleIAPResult reports the outcome.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one piece of state between calls: the requester of the most recent store IAP. Everything
/// else passes through the persistent data cache or other singletons.
/// </summary>
public class GlobalActions : BriteviaGlobalActionHandler {
	/// <summary>
	/// A weak reference to the GameObject that initiated the IAP for a given StoreItemData.
	/// </summary>
	private TypedWeakReference<GameObject> IAPRequestor;

	/// <summary>
	/// Gluiactions this class handles are:
	/// "START_GAUNTLET" - Start the gauntlet selected by the cursor.         
	/// "MENU_GAUNTLETSELECT" - Select the gauntlet the cursor is currently on.
	/// "TRY_IAP_STOREITEMDATA" - Try to purchase the storeItemData being hovered/selected.
	/// 
	/// This class sends these gluiactions:
	/// "IAP_TRYING" - The the local user is trying the IAP.  
	/// "IAP_CANCELLED" - The local user has tried to purchase, but backed out.  
	/// "IAP_FAILED" - The local user has tried to purchase, but something went wrong.
	/// "IAP_SUCCESS" - The local user has purchased the item.  The player may now obtain the item.
	/// "IAP_BLOCKED" - The local user has attempted to purchase an item but IAP's for the device have been turned off.
	/// 
	/// </summary>
	public override bool HandleGlobalAction(string action, GameObject sender, object data) {
		// Each case returns true or false directly. START_GAUNTLET and unknown actions fall
		// through to the final return false.
		switch (action) {
			case "START_GAUNTLET":
				{
					// Fight is a coroutine, so the gauntlet may begin on a later frame rather than
					// inside this call.
					StartCoroutine(Fight());
				}
				break;
			case "MENU_GAUNTLETSELECT":
				{
					// The static flag is set before the tab switch, so it is already true when
					// SelectedGauntletSelect runs.
					GauntletCard.loadingGauntletSelectMenu = true;

					// The object is found by name. If it or its TabsFrontEndScript is missing,
					// only the flag changes, and the case still returns false.
					GameObject tabObject = GameObject.Find("Tabs");
					if (tabObject != null) {
						TabsFrontEndScript tabScript = tabObject.GetComponent<TabsFrontEndScript>();
						if (tabScript != null) {
							tabScript.SelectedGauntletSelect();
						}
					}
					return false;
				}
			case "POPUP_EQUIPMENT_FULLSTATS":
				{
					// Searches the sender's transform and its ancestors, so sender must not be
					// null here.
					BaseEquipmentCard baseEquipmentCard = PaperDollUtility.GetComponentAncestor<BaseEquipmentCard>(sender.transform);
					if (baseEquipmentCard != null && baseEquipmentCard.Equipment != null) {
						// Returns false only when an equipment instance was cached for the
						// full-stats popup. Otherwise it returns true and nothing is saved.
						SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("EQUIPMENTINSTANCE_FULLSTATS", baseEquipmentCard.Equipment);
						return false;
					}
					return true;
				}
			case "EQUIPMENTCARD_IAP_PRESSED":
				{
					/* TO SHOP 
					 * Find out if we press an IAP button on the card we're inspecting in the shop */
					BaseEquipmentCard baseEquipmentCard = PaperDollUtility.GetComponentAncestor<BaseEquipmentCard>(sender.transform);
					// The card lookup and the StoreCard lookup below are independent. If the
					// sender has both ancestors, both branches run and the popup action is sent
					// twice.
					if (baseEquipmentCard != null) {
						// Both prices come from the equipment's base type, not from the instance.
						int hardCost = baseEquipmentCard.Equipment.baseType.hardCost;
						int softCost = baseEquipmentCard.Equipment.baseType.softCost;

						SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("EQUIPMENTCARD_IAP", baseEquipmentCard);
						SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("EQUIPMENTINSTANCE_IAP", baseEquipmentCard.Equipment);

						// Hard cost wins whenever it is above zero. For example, hardCost 0 and
						// softCost 500 caches the cost 500 and formats the soft-currency string
						// with 500. hardCost 20 and softCost 500 caches 20 with the hard-currency
						// string.
						if (hardCost > 0) {
							SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("EQUIPMENTINSTANCE_IAP_COST", hardCost);
							// The localized template is filled with the cost as its first format
							// argument. The result is cached as the price label.
							string purchaseString = StringUtils.GetStringFromStringRef("LocalizedStrings.Menu_Purchase_HC");
							purchaseString = String.Format(purchaseString, hardCost);
							SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("EQUIPMENTINSTANCE_IAP_COST_TAG", purchaseString);
						}
						else {
							SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("EQUIPMENTINSTANCE_IAP_COST", softCost);
							string purchaseString = StringUtils.GetStringFromStringRef("LocalizedStrings.Menu_Purchase_SC");
							purchaseString = String.Format(purchaseString, softCost);
							SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("EQUIPMENTINSTANCE_IAP_COST_TAG", purchaseString);
						}
						// Sent only after the item, its cost and its label are all in the cache.
						BriteviaActionSender.SendBriteviaAction("POPUP_PURCHASE_EQUIPMENT", sender, data);
					}

					/* TO SHOP
					 * Find out if we're currency purchasing from the store */
					StoreCard storeCard = PaperDollUtility.GetComponentAncestor<StoreCard>(sender.transform);
					if (storeCard != null) {
						// A store card carries only an equipment UID and a rarity, so a new
						// instance is built here. If the UID does not resolve to EquipmentData,
						// null is cached as the item.
						EquipmentData equipmentData = EquipmentDatabase.instance.GetEquipmentDataForUID(storeCard.CardData.equipmentUID.ToString()) as EquipmentData;
						EquipmentInstance equipmentInstance = null;
						if (equipmentData != null) {
							equipmentInstance = new EquipmentInstance();
							// Rarity is set first because the level and the component setup both
							// read Rarity().
							equipmentInstance.rarity = EquipmentInstance.HighestRarityValue(storeCard.CardData.rarity);
							equipmentInstance.level = EquipmentInstance.ItemLevelForRarity(equipmentInstance.Rarity());
							equipmentInstance.baseType = equipmentData;
							equipmentInstance.SetupComponents(equipmentInstance.Rarity());
						}

						// Store cards are always priced in hard currency in this path, whatever
						// their soft cost.
						int hardCost = storeCard.CardData.hardCost;

						SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("EQUIPMENTINSTANCE_IAP", equipmentInstance);
						SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("EQUIPMENTINSTANCE_IAP_COST", hardCost);
						string purchaseString = StringUtils.GetStringFromStringRef("LocalizedStrings.Menu_Purchase_HC");
						purchaseString = String.Format(purchaseString, hardCost);
						SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("EQUIPMENTINSTANCE_IAP_COST_TAG", purchaseString);

						BriteviaActionSender.SendBriteviaAction("POPUP_PURCHASE_EQUIPMENT", sender, data);
					}
					return true;
				}
			case "TRY_IAP_CHARMSLOT":
				{
					// Loads the charm-slot upsell record by a fixed record key. Its hardCost is
					// the price of the slot.
					StoreItemData charmUpsell = DataBundleRuntime.Instance.InitializeRecord<StoreItemData>(StoreItemDatabase.instance.storeItemData, "30");
					// The purchase state is set before the balance check, so it stays set when the
					// player is short. The cancel actions further down reset it.
					StoreData.Instance.purchaseState = TapJoyPurchaseState.TapJoy_Charm;
					int hardCost = charmUpsell.hardCost;
					// An equal balance is enough. With 50 held and a cost of 50, the purchase goes
					// ahead and leaves 0.
					if (PlayerInventory.instance.currencyHard >= hardCost) {
						/* try to subtract the HC balance from the total we purchased. */
						bool TryServerSubtractHC = GWalletHelper.SubtractCurrency(hardCost, "DEBIT_IN_APP_PURCHASE", "Charm Slot - " + hardCost.ToString());

						/* if subtracting hc from the total purchased fails, just manually takeaway the hc from the inventory. */
						if (TryServerSubtractHC == false) {
							PlayerInventory.instance.currencyHard -= hardCost;
						}
						// The slot flag is set before the save, so the saved game includes it.
						StoreData.Instance.m_DidPurchaseCharmSlot = true;
						SaveManager.Save(GlobalData.kSaveName);
						Analytics.instance.LogCustomEvent("Dashboard_HC_Transaction", "Charm Slot ", hardCost, 0);
						BriteviaSoundSender.SendBriteviaSound("SOUND_BRITEVIA_PURCHASE", gameObject);
						BriteviaActionSender.SendBriteviaAction("BUY_CHARMSLOT_SUCCESS", sender, data);
					}
					else {
						// The shortfall is the extra currency needed. For example, a cost of 100
						// with 30 held gives 70.
						int amountShort = hardCost - PlayerInventory.instance.currencyHard;
						// Clears the single-item key so the popup cannot show an item left over
						// from an earlier purchase.
						SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STOREITEMDATA_IAP", null);
						bool bHC0Found = false;
						bool bHC1Found = false;
						// Walks store records in database order. The first two hard-currency
						// bundles whose quantity covers the shortfall go to the HC0 and HC1 slots;
						// they are the first two found, not the two smallest.
						foreach (StoreItemData storeItemData in StoreItemDatabase.instance.storeItemData.InitializeRecords<StoreItemData>()) {
							if (storeItemData.cardType == EStoreCardType.StoreCard_BloodBucks) {
								if (storeItemData.itemQuantity >= amountShort) {
									if (bHC0Found == false) {
										bHC0Found = true;
										SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STOREITEMDATA_HC0_IAP", storeItemData);
									}
									else if (bHC1Found == false) {
										bHC1Found = true;
										SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STOREITEMDATA_HC1_IAP", storeItemData);
									}
									// As soon as both slots are filled, the popup is shown and the
									// handler returns, so the rest of the records are never
									// visited.
									if (bHC0Found == true && bHC1Found == true) {
										SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STRING_POPUP_STOREITEMDATA", string.Format(StringUtils.GetStringFromStringRef("LocalizedStrings.Menu_Purchase_MoreHC"), amountShort));
										BriteviaSoundSender.SendBriteviaSound("SOUND_BRITEVIA_CANCEL", gameObject);
										BriteviaActionSender.SendBriteviaAction("POPUP_STOREITEMDATA_HC", sender, data);
										return true;
									}
								}
							}
						}
						// Fewer than two bundles qualified. Null overwrites any slot value left
						// from an earlier attempt.
						if (bHC0Found == false) {
							SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STOREITEMDATA_HC0_IAP", null);
						}
						if (bHC1Found == false) {
							SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STOREITEMDATA_HC1_IAP", null);
						}
						// Same message, sound and popup as the early exit above, but with one or
						// both slots empty.
						SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STRING_POPUP_STOREITEMDATA", string.Format(StringUtils.GetStringFromStringRef("LocalizedStrings.Menu_Purchase_MoreHC"), amountShort));
						BriteviaSoundSender.SendBriteviaSound("SOUND_BRITEVIA_CANCEL", gameObject);
						BriteviaActionSender.SendBriteviaAction("POPUP_STOREITEMDATA_HC", sender, data);
					}
					return true;
				}
			/* TO SHOP
			 * Trying to buy an equipment card in the shop with either HC or SC */
			case "TRY_IAP_EQUIPMENTCARD":
				{
					// Marks this purchase as an equipment purchase in the cache before any checks
					// run.
					SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("IAP_REASON", "Equipment");
					StoreData.Instance.purchaseState = TapJoyPurchaseState.TapJoy_Equipment;
					// Expects EQUIPMENTCARD_IAP_PRESSED to have cached the item first.
					// HandleIAPResult also re-sends this action after a store success, so the same
					// cached item is retried once the currency has arrived.
					EquipmentInstance entry = (EquipmentInstance)SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.GetData("EQUIPMENTINSTANCE_IAP");
					if (entry == null) {
						Debug.LogError("No equipment set!  Set EQUIPMENTINSTANCE_IAP");
						return true;
					}

					// Buying an item already owned by base UID changes nothing and returns true.
					if (PlayerInventory.instance.OwnsEquipment(entry.baseType.UID)) {
						Debug.LogWarning("TRYING TO PURCHASE A CARD YOU ALREADY OWN.  THIS SHOULD NEVER HAPPEN!");
						return true;
					}

					bool success = false;
					// A positive hard cost decides the currency. The soft cost is then ignored
					// even if the player could pay it.
					if (entry.baseType.hardCost > 0) {
						if (entry.baseType.hardCost <= PlayerInventory.instance.currencyHard) {
							// The success analytics event is logged before the currency is taken.
							Analytics.instance.LogCustomEvent("dashboard_EquipPurchaseSuccess", entry.FullName(), entry.baseType.hardCost, entry.baseType.softCost);
							/* try to subtract the HC balance from the total we purchased. */
							bool TryServerSubtractHC = GWalletHelper.SubtractCurrency(entry.baseType.hardCost, "DEBIT_IN_APP_PURCHASE", "dashboard_EquipPurchaseSuccess - " + entry.FullName());

							/* if subtracting hc from the total purchased fails, just manually takeaway the hc from the inventory. */
							if (TryServerSubtractHC == false) {
								PlayerInventory.instance.currencyHard -= entry.baseType.hardCost;
							}
							success = true;
						}
						else {
							// Same shortfall arithmetic as the charm-slot path, for example cost
							// 120 with 100 held gives 20.
							int amountShort = entry.baseType.hardCost - PlayerInventory.instance.currencyHard;
							Analytics.instance.LogCustomEvent("dashboard_EquipPurchaseFailed", entry.FullName() + " - Player is short" + amountShort.ToString() + "HC.", entry.baseType.hardCost, entry.baseType.softCost);
							SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STOREITEMDATA_IAP", null);
							bool bHC0Found = false;
							bool bHC1Found = false;
							foreach (StoreItemData storeItemData in StoreItemDatabase.instance.storeItemData.InitializeRecords<StoreItemData>()) {
								if (storeItemData.cardType == EStoreCardType.StoreCard_BloodBucks) {
									if (storeItemData.itemQuantity >= amountShort) {
										if (bHC0Found == false) {
											bHC0Found = true;
											SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STOREITEMDATA_HC0_IAP", storeItemData);
										}
										else if (bHC1Found == false) {
											bHC1Found = true;
											SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STOREITEMDATA_HC1_IAP", storeItemData);
										}
										if (bHC0Found == true && bHC1Found == true) {
											SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STRING_POPUP_STOREITEMDATA", string.Format(StringUtils.GetStringFromStringRef("LocalizedStrings.Menu_Purchase_MoreHC"), amountShort));
											BriteviaSoundSender.SendBriteviaSound("SOUND_BRITEVIA_CANCEL", gameObject);
											BriteviaActionSender.SendBriteviaAction("POPUP_STOREITEMDATA_HC", sender, data);
											return true;
										}
									}
								}
							}
							// Unlike the charm-slot path, empty slots here get a new StoreItemData
							// with cardType StoreCard_Num instead of null, so the slot keys always
							// hold an object.
							if (bHC0Found == false) {
								StoreItemData emptyStoreItemData = new StoreItemData();
								emptyStoreItemData.cardType = EStoreCardType.StoreCard_Num;
								SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STOREITEMDATA_HC0_IAP", emptyStoreItemData);
							}
							if (bHC1Found == false) {
								StoreItemData emptyStoreItemData = new StoreItemData();
								emptyStoreItemData.cardType = EStoreCardType.StoreCard_Num;
								SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STOREITEMDATA_HC1_IAP", emptyStoreItemData);
							}
							SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STRING_POPUP_STOREITEMDATA", string.Format(StringUtils.GetStringFromStringRef("LocalizedStrings.Menu_Purchase_MoreHC"), amountShort));
							BriteviaSoundSender.SendBriteviaSound("SOUND_BRITEVIA_CANCEL", gameObject);
							BriteviaActionSender.SendBriteviaAction("POPUP_STOREITEMDATA_HC", sender, data);
							return true;
						}
					}
					else if (entry.baseType.softCost <= PlayerInventory.instance.currencySoft) {
						Analytics.instance.LogCustomEvent("dashboard_EquipPurchaseSuccess", entry.FullName(), entry.baseType.hardCost, entry.baseType.softCost);
						// The local balance is reduced first. The result of
						// GWalletHelper.SubtractSoftCurrency is not checked.
						PlayerInventory.instance.currencySoft -= entry.baseType.softCost;
						GWalletHelper.SubtractSoftCurrency(entry.baseType.softCost, "DEBIT_SC", "DDOME_dashboard_EquipPurchaseSuccess " + entry.FullName());
						success = true;
					}
					else {
						int amountShort = entry.baseType.softCost - PlayerInventory.instance.currencySoft;
						Analytics.instance.LogCustomEvent("dashboard_EquipPurchaseFailed", entry.FullName() + " - Player is short" + amountShort.ToString() + "SC.", entry.baseType.hardCost, entry.baseType.softCost);
						// The fallback record is the coin bundle with the largest itemQuantity,
						// because the record is replaced whenever a later one holds more.
						// Quantities 100, 500 and 250 give the 500 record.
						StoreItemData cheapestSC = null;
						StoreItemData firstOption = null;
						StoreItemData secondOption = null;
						foreach (StoreItemData storeItemData in StoreItemDatabase.instance.storeItemData.InitializeRecords<StoreItemData>()) {
							if (storeItemData.cardType == EStoreCardType.StoreCard_Coins) {
								if (cheapestSC == null || cheapestSC.itemQuantity < storeItemData.itemQuantity) {
									cheapestSC = storeItemData;
								}
								// The first covering coin bundle goes to both SC0 and
								// STOREITEMDATA_IAP. The second goes only to SC1. Unlike the
								// hard-currency loop, this loop always visits every record.
								if (storeItemData.itemQuantity >= amountShort) {
									if (firstOption == null) {
										firstOption = storeItemData;
										SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STOREITEMDATA_SC0_IAP", firstOption);
										SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STOREITEMDATA_IAP", firstOption);
									}
									else if (secondOption == null) {
										secondOption = storeItemData;
										SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STOREITEMDATA_SC1_IAP", secondOption);
									}
								}
							}
						}

						BriteviaSoundSender.SendBriteviaSound("SOUND_BRITEVIA_CANCEL", gameObject);
						SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STRING_POPUP_STOREITEMDATA", string.Format(StringUtils.GetStringFromStringRef("LocalizedStrings.Menu_Purchase_MoreSC"), amountShort));
						// Two options open the two-choice popup. One option opens the single
						// popup. With none, the largest coin bundle is cached and shown, and it is
						// null if the database holds no coin bundles.
						if (firstOption != null && secondOption != null) {
							BriteviaActionSender.SendBriteviaAction("POPUP_STOREITEMDATA_2SC", sender, data);
						}
						else if (firstOption != null) {
							BriteviaActionSender.SendBriteviaAction("POPUP_STOREITEMDATA", sender, data);
						}
						else {
							SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STOREITEMDATA_IAP", cheapestSC);
							BriteviaActionSender.SendBriteviaAction("POPUP_STOREITEMDATA", sender, data);
						}

						return true;
					}

					// Reached only after a hard or soft payment succeeded. Every shortfall and
					// guard path has already returned.
					if (success == true) {
						StoreData.Instance.purchaseState = TapJoyPurchaseState.TapJoy_None;
						// Records the player's current level against the purchased equipment's
						// type.
						StoreData.Instance.SetEquipmentSelectIAPLevel((int)PlayerStats.instance.CurrentLevel, entry.baseType.type); // Set the level the equipment purchased was obtained
						// The cached instance object itself is added to the inventory.
						PlayerInventory.instance.equipment.Add(entry);
						BriteviaSoundSender.SendBriteviaSound("SOUND_BRITEVIA_PURCHASE", gameObject);
						BriteviaActionSender.SendBriteviaAction("TRY_IAP_EQUIPMENTCARD_SUCCESS", sender, data);

						/* If the weapon up sell popup is still visible, we should equip this weapon after the successful purchase. */
						GameObject weaponUpsellObj = GameObject.Find("WeaponUpsell");
						if (weaponUpsellObj != null) {
							WeaponUpsellMenu weaponUpsellMenu = weaponUpsellObj.GetComponentInChildren<WeaponUpsellMenu>();
							if (weaponUpsellMenu != null) {
								weaponUpsellMenu.EquipWeapon();
							}
						}
						/*  If the player won't see the confirmation (Cause of the disk write) let's wait a second for the PERSISTENT data to reload*/
						StartCoroutine(SaveManager.SaveWithDelay(GlobalData.kSaveName, 1.0f));
					}
					return true;
				}
			/* TO SHOP
			 * Attempting to purchase a storeItemData in the shop */
			case "TRY_IAP_STOREITEMDATA":
				{
					// Replaced on every attempt, so only the latest requester receives the result.
					// A weak reference does not keep a destroyed sender alive.
					IAPRequestor = new TypedWeakReference<GameObject>(sender);
					StoreItemData storeItemData = (StoreItemData)SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.GetData("STOREITEMDATA_IAP");
					if (storeItemData != null) {
						// When IAP is turned off, TryIAP is skipped and only IAP_BLOCKED is sent.
						if (ICInAppPurchase.GetInstance().IsTurnedOn()) {
							// For the "amazon" build type the IAP_TRYING and IAP_BLOCKED actions
							// are not sent, but TryIAP still runs when IAP is on.
							if (AJavaTools.Properties.GetBuildType().Equals("amazon") == false) {
								BriteviaActionSender.SendBriteviaAction("IAP_TRYING", IAPRequestor.ptr, storeItemData);
							}
							// IAPManager receives HandleIAPResult as its callback and passes the
							// status and item back to it.
							IAPManager.Instance.TryIAP(storeItemData, HandleIAPResult);
						}
						else {
							if (AJavaTools.Properties.GetBuildType().Equals("amazon") == false) {
								BriteviaActionSender.SendBriteviaAction("IAP_BLOCKED", IAPRequestor.ptr, storeItemData);
							}
						}
					}
				}
				// Returns true even when no item was cached and nothing happened.
				return true;
			/* TO SHOP
			 * Attempting to purchase a storeItemData with HC when there is not enough currency to do so.
			 * Specifically set up with only the storeItemData attached that fulfills how much we need. */
			case "TRY_IAP_STOREITEMDATA_HC0":
				{
					// Same flow as TRY_IAP_STOREITEMDATA, but the item comes from the HC0 slot
					// filled by a hard-currency shortfall.
					IAPRequestor = new TypedWeakReference<GameObject>(sender);
					// A null slot from the charm-slot path stops here. The StoreCard_Num
					// placeholder from the equipment path is not null and passes this check.
					StoreItemData storeItemDataHC0 = (StoreItemData)SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.GetData("STOREITEMDATA_HC0_IAP");
					if (storeItemDataHC0 != null) {
						// Copies the chosen slot into STOREITEMDATA_IAP, so anything that reads
						// the single-item key sees this choice.
						SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STOREITEMDATA_IAP", storeItemDataHC0);
						if (ICInAppPurchase.GetInstance().IsTurnedOn()) {
							if (AJavaTools.Properties.GetBuildType().Equals("amazon") == false) {
								BriteviaActionSender.SendBriteviaAction("IAP_TRYING", IAPRequestor.ptr, storeItemDataHC0);
							}
							IAPManager.Instance.TryIAP(storeItemDataHC0, HandleIAPResult);
						}
						else {
							if (AJavaTools.Properties.GetBuildType().Equals("amazon") == false) {
								BriteviaActionSender.SendBriteviaAction("IAP_BLOCKED", IAPRequestor.ptr, storeItemDataHC0);
							}
						}
					}
				}
				return true;
			/* TO SHOP
			 * Attempting to purchase a storeItemData with HC when there is not enough currency to do so.
			 * Specifically set up with only the storeItemData attached that fulfills how much we need. */
			case "TRY_IAP_STOREITEMDATA_HC1":
				{
					// Same as the HC0 case, using the second hard-currency candidate.
					IAPRequestor = new TypedWeakReference<GameObject>(sender);
					StoreItemData storeItemDataHC1 = (StoreItemData)SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.GetData("STOREITEMDATA_HC1_IAP");
					if (storeItemDataHC1 != null) {
						SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STOREITEMDATA_IAP", storeItemDataHC1);
						if (ICInAppPurchase.GetInstance().IsTurnedOn()) {
							if (AJavaTools.Properties.GetBuildType().Equals("amazon") == false) {
								BriteviaActionSender.SendBriteviaAction("IAP_TRYING", IAPRequestor.ptr, storeItemDataHC1);
							}
							IAPManager.Instance.TryIAP(storeItemDataHC1, HandleIAPResult);
						}
						else {
							if (AJavaTools.Properties.GetBuildType().Equals("amazon") == false) {
								BriteviaActionSender.SendBriteviaAction("IAP_BLOCKED", IAPRequestor.ptr, storeItemDataHC1);
							}
						}
					}
				}
				return true;
			/* TO SHOP
			 * Attempting to purchase a storeItemData with SC when there is not enough currency to do so.
			 * Specifically set up with only the storeItemData attached that fulfills how much we need. */
			case "TRY_IAP_STOREITEMDATA_SC0":
				{
					// Same as the HC0 case, using the first coin-bundle candidate cached by the
					// soft-currency shortfall.
					IAPRequestor = new TypedWeakReference<GameObject>(sender);
					StoreItemData storeItemDataSC0 = (StoreItemData)SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.GetData("STOREITEMDATA_SC0_IAP");
					if (storeItemDataSC0 != null) {
						SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STOREITEMDATA_IAP", storeItemDataSC0);
						if (ICInAppPurchase.GetInstance().IsTurnedOn()) {
							if (AJavaTools.Properties.GetBuildType().Equals("amazon") == false) {
								BriteviaActionSender.SendBriteviaAction("IAP_TRYING", IAPRequestor.ptr, storeItemDataSC0);
							}
							IAPManager.Instance.TryIAP(storeItemDataSC0, HandleIAPResult);
						}
						else {
							if (AJavaTools.Properties.GetBuildType().Equals("amazon") == false) {
								BriteviaActionSender.SendBriteviaAction("IAP_BLOCKED", IAPRequestor.ptr, storeItemDataSC0);
							}
						}
					}
				}
				return true;
			/* TO SHOP
			 * Attempting to purchase a storeItemData with SC when there is not enough currency to do so.
			 * Specifically set up with only the storeItemData attached that fulfills how much we need. */
			case "TRY_IAP_STOREITEMDATA_SC1":
				{
					// Same as the HC0 case, using the second coin-bundle candidate.
					IAPRequestor = new TypedWeakReference<GameObject>(sender);
					StoreItemData storeItemDataSC1 = (StoreItemData)SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.GetData("STOREITEMDATA_SC1_IAP");
					if (storeItemDataSC1 != null) {
						SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("STOREITEMDATA_IAP", storeItemDataSC1);
						if (ICInAppPurchase.GetInstance().IsTurnedOn()) {
							if (AJavaTools.Properties.GetBuildType().Equals("amazon") == false) {
								BriteviaActionSender.SendBriteviaAction("IAP_TRYING", IAPRequestor.ptr, storeItemDataSC1);
							}
							IAPManager.Instance.TryIAP(storeItemDataSC1, HandleIAPResult);
						}
						else {
							if (AJavaTools.Properties.GetBuildType().Equals("amazon") == false) {
								BriteviaActionSender.SendBriteviaAction("IAP_BLOCKED", IAPRequestor.ptr, storeItemDataSC1);
							}
						}
					}
				}
				return true;
			/* TO SHOP
			 * Any event in which an IAP may be cancelled */
			case "STOREITEMDATA_IAP_CANCEL_PRESSED":
			case "STOREITEMDATA_IAP_FAILED_CONFIRMATION_BUTTON_PRESSED":
			case "STOREITEMDATA_IAP_CANCELLED_CONFIRMATION_BUTTON_PRESSED":
			case "STOREITEMDATA_IAP_BLOCKED_CONFIRMATION_BUTTON_PRESSED":
			case "PURCHASE_CANCELLED":
				// Every listed cancel or confirmation action clears the purchase state set by the
				// charm-slot and equipment cases.
				StoreData.Instance.purchaseState = TapJoyPurchaseState.TapJoy_None;
				return false;
			case "POPUP_SOCIAL": {
					// The "amazon" build type opens a URL from AJavaTools. Other builds show the
					// "more_games" placement through AAds.
					if (AJavaTools.Properties.GetBuildType().Equals("amazon")) {
						Application.OpenURL(AJavaTools.Internet.GetMoreGamesURL());
					}
					else {
						AAds.PlayHaven.Show("more_games");
					}
					return true;
				}
			default:
				break;
		}
		return false;
	}

	/// <summary>
	/// A method to handle the result of the IAP.
	/// </summary>
	private void HandleIAPResult(ProcessIAP.TransactionStatus status, StoreItemData storeItemData) {
		// Only cancelled, failed and success statuses are handled. Any other status does nothing.
		switch (status) {
			case ProcessIAP.TransactionStatus.IAP_Cancelled:
				// The result goes to the requester if it is still alive, otherwise to this
				// handler's own GameObject.
				BriteviaActionSender.SendBriteviaAction("IAP_CANCELLED", IAPRequestor.ptr != null ? IAPRequestor.ptr : gameObject, storeItemData);
				break;
			case ProcessIAP.TransactionStatus.IAP_Failed:
				BriteviaActionSender.SendBriteviaAction("IAP_FAILED", IAPRequestor.ptr != null ? IAPRequestor.ptr : gameObject, storeItemData);
				break;
			case ProcessIAP.TransactionStatus.IAP_Success:
				// The success popup is skipped for the "amazon" build type, but IAP_SUCCESS below
				// is sent for every build.
				if (AJavaTools.Properties.GetBuildType().Equals("amazon") == false) {
					Debug.Log("IAP success - " + AJavaTools.Properties.GetBuildType() + " - amazon");
					BriteviaActionSender.SendBriteviaAction("POPUP_STOREITEMDATA_SUCCESS", IAPRequestor.ptr != null ? IAPRequestor.ptr : gameObject, storeItemData);
				}
				BriteviaActionSender.SendBriteviaAction("IAP_SUCCESS", IAPRequestor.ptr != null ? IAPRequestor.ptr : gameObject, storeItemData);

				// While the weapon upsell menu is open, a store success retries the cached
				// equipment purchase with null data. This relies on EQUIPMENTINSTANCE_IAP still
				// holding the item.
				GameObject weaponUpsellObj = GameObject.Find("WeaponUpsell");
				if (weaponUpsellObj != null && weaponUpsellObj.GetComponentInChildren<WeaponUpsellMenu>()) {
					BriteviaActionSender.SendBriteviaAction("TRY_IAP_EQUIPMENTCARD", gameObject, null);
				}


				break;
		}
	}

	/// <summary>
	/// Coroutine started by START_GAUNTLET. It opens the loading screen and hands the current
	/// gauntlet to LevelLoader.
	/// </summary>
	public IEnumerator Fight() {
		GameObject weaponUpsellObj = GameObject.Find("WeaponUpsell");
		if (weaponUpsellObj != null) {
			WeaponUpsellMenu weaponUpsellMenu = weaponUpsellObj.GetComponentInChildren<WeaponUpsellMenu>();
			if (weaponUpsellMenu != null) {
				// When the weapon upsell menu is present, the rest of the work waits one frame.
				yield return null;
			}
		}

		// The loading screen opens before the gauntlet is chosen or loaded.
		LoadingScreen.instance.Open();
		// The static flag lets only the first call pick the gauntlet from the cache. Later calls
		// reuse whatever CurrentGauntlet already holds.
		if (GauntletCard.fightStarted == false) {
			GauntletCard.fightStarted = true;
			// The unboxing casts require all three cache keys to hold ints. A missing key throws
			// instead of giving 0.
			int tier = (int)SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.GetData("CURRENT_GAUNTLET_TIER");
			int season = (int)SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.GetData("CURRENT_GAUNTLET_SEASON");
			int gauntlet = (int)SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.GetData("CURRENT_GAUNTLET_GAUNTLET");
			CurrentGauntlet.instance.SetCurrentGauntlet(tier, season, gauntlet);
		}
		// Runs whether or not this call set the gauntlet, always loading CurrentGauntlet's current
		// value.
		LevelLoader.instance.BeginGauntlet(CurrentGauntlet.instance.gauntlet);
		yield break;
	}
}
