/*
 * Shows one of a fixed set of store popups, found by name in the scene, and tracks which ones
 * count as displayed. Start looks up each name in PopupNames by its EStorePopups index, marks the
 * ones it finds as displayed, then calls HideAllPopups so they all start hidden. ShowMenu
 * activates the chosen popup and hides the rest. For the purchase-affirmation popup it also fills
 * the message and the 3D content from the card held by StoreUtilities, saves the game and runs a
 * transition. popupMenu and popupDisplayed share the enum index and are created in Start, so Start
 * must run before ShowMenu, HideAllPopups or isPopupActive.
 */
using UnityEngine;

public class StorePopupManager : MonoBehaviour
{
	/// <summary>
	/// Each value indexes popupMenu, popupDisplayed and PopupNames. Popup_num is a count rather
	/// than a popup and sizes those arrays, so a new popup goes before it, with its name added at
	/// the same position.
	/// </summary>
	public enum EStorePopups
	{
		Popup_Cancel = 0,
		Popup_Affirm = 1,
		Popup_ConnectingMenu = 2,
		Popup_PurchaseCurrency = 3,

		Popup_num,
	};
	
	/// <summary>
	/// Text set by ShowConnectionMenu just before the connection popup opens; when left unset, only
	/// that text step is skipped.
	/// </summary>
	public BriteviaText ConnectionText;
		
	/// <summary>
	/// Popup objects by EStorePopups index; an entry stays null when its name was not found in
	/// Start.
	/// </summary>
	private GameObject[] popupMenu;
	/// <summary>
	/// Whether each popup counts as shown. HideAllPopups and the hide branch of ShowMenu only act
	/// on entries marked true here.
	/// </summary>
	private bool[] popupDisplayed;
	private Camera orthoCamera;
	/// <summary>
	/// Scene object names in EStorePopups order; the declared size ties their count to Popup_num.
	/// </summary>
	private string[] PopupNames = new string[(int)EStorePopups.Popup_num]{
		"PopupPurchaseCancel",
		"PopupPurchaseAffirmation",
		"PopupConnectionStatusBox",
		"PopupPurchaseCurrency"};

	private void Start(  )
	{
		popupMenu = new GameObject[(int)EStorePopups.Popup_num];
		popupDisplayed = new bool[(int)EStorePopups.Popup_num];
		for( int index = 0; index < (int)EStorePopups.Popup_num; ++index )
		{
			popupMenu[index] = GameObject.Find( PopupNames[index] );
			// A missing popup is logged and left null and unmarked, so ShowMenu ignores requests
			// for it and HideAllPopups skips it.
			if( popupMenu[index] == null )
			{
				Debug.LogWarning( "StorePopupManager:PopupMenu " + PopupNames[index] + " not found" );
			}
			else
			{
				// Marking every found popup as displayed lets the HideAllPopups call below
				// deactivate it and clear its content, so each popup starts hidden whatever state
				// it was saved in.
				popupDisplayed[index] = true;
			}	
		}

		HideAllPopups();
	}
	
	
	// Update is called once per frame
	private void Update(  )
	{
	}
	
	private void OnDestroy(  )
	{
	}
	
	//	ShowMenu:  opens the requested store popup and closes the others 
	public void ShowMenu(EStorePopups popupToDisplay)
	{
		// If the requested popup was not found, nothing changes at all and any popup already open
		// stays open.
		if( popupMenu[(int)popupToDisplay] != null )
		{
			// A single pass shows the chosen popup and hides every other popup that is still
			// marked displayed.
			for( int index = 0; index < (int)EStorePopups.Popup_num; ++index )
			{
				if( index == (int)popupToDisplay )
				{
					if( popupMenu[index] != null )
					{
						popupMenu[index].SetActiveRecursively( true );

						// The cancel popup only plays a sound before the transition; no content is
						// filled in.
						if( popupToDisplay == EStorePopups.Popup_Cancel )
						{
							BriteviaSoundSender.SendBriteviaSound( "SOUND_BRITEVIA_CANCEL", this.gameObject );
						}
						//	note: play sound and fill in affirmation message if players purchase a currency 
						if( popupToDisplay == EStorePopups.Popup_Affirm )
						{
							BriteviaSoundSender.SendBriteviaSound( "SOUND_BRITEVIA_PURCHASE", this.gameObject );

							// Without a current card the message is left as it was, but the game
							// is still saved and the popup still transitions in.
							if( StoreUtilities.Instance.currentMainMenuStoreCard != null )
							{
								// The card type decides how the affirmation popup is filled.
								// Currency cards set a message with a count and an icon. The other
								// types hide the icon and show a message together with a spawned
								// effect, card or model.
								switch( StoreUtilities.Instance.currentMainMenuStoreCard.CardData.cardType )
								{
									// The count comes from the separate hard-currency card rather
									// than the main-menu card; if that card is null, the message
									// and icon are left unchanged.
									case EStoreCardType.StoreCard_BloodBucks:
									{
										if( StoreUtilities.Instance.currentHardCurrency0StoreCard != null )
										{
											StoreUtilities.Instance.purchaseAffirmationMessageRef.Text = string.Format( StringUtils.GetStringFromStringTag("StorePopupManager_You_Purchased_#_Death_Diamonds!"), 
																														StoreUtilities.Instance.currentHardCurrency0StoreCard.CardData.itemQuantity );
											StoreUtilities.Instance.UpdateAffirmationPopupIcon( EStoreCardType.StoreCard_BloodBucks );			
										}
									}	
									break;
									
									// Same as the case above, but it uses the soft-currency card
									// and the coins icon.
									case EStoreCardType.StoreCard_Coins:
									{
										if( StoreUtilities.Instance.currentSoftCurrencyStoreCard != null )
										{
											StoreUtilities.Instance.purchaseAffirmationMessageRef.Text = string.Format( StringUtils.GetStringFromStringTag("StorePopupManager_You_Purchased_#_Skulls!"), 
																														StoreUtilities.Instance.currentSoftCurrencyStoreCard.CardData.itemQuantity );
											StoreUtilities.Instance.UpdateAffirmationPopupIcon( EStoreCardType.StoreCard_Coins );				
										}
									}
									break;
									
									case EStoreCardType.StoreCard_Revive:
									{
										//	hide purchased item icon.  Not used by revives.
										StoreUtilities.Instance.purchaseAffirmationIconRef.gameObject.active = false;

										// The revive effect goes under the popup's Revive_FX
										// child. If that child is missing, neither the message nor
										// the effect is set, although the icon is already hidden.
										Transform fx = popupMenu[index].transform.FindChild("Revive_FX");
										if( fx != null )
										{
											//	destroy previous instance
											PaperDollUtility.DestroyChildren( fx );

											StoreUtilities.Instance.purchaseAffirmationMessageRef.Text = string.Format( StringUtils.GetStringFromStringTag("StorePopupManager_You_Purchased_#_Revives!"), 
																														StoreUtilities.Instance.currentMainMenuStoreCard.CardData.itemQuantity );
											// Maps the bought quantity to an index in
											// reviveEffects_pf. When the result is -1 only the
											// message is shown, with no effect spawned.
											int idx = StoreUtilities.Instance.ReviveIndexFromQuantity( StoreUtilities.Instance.currentMainMenuStoreCard.CardData.itemQuantity );
											if( idx != -1 )
											{
												GameObject renew = (GameObject)Instantiate( StoreUtilities.Instance.reviveEffects_pf[idx] );
												PaperDollUtility.AttachChild( renew, fx, false );
											}
										}
									}
									break;

									case EStoreCardType.StoreCard_ConsumableSingleType:
									{
										//	hide purchased item icon.  Not used by single consumable types.
										StoreUtilities.Instance.purchaseAffirmationIconRef.gameObject.active = false;
										
										// A copy of the store's single-consumable card prefab
										// becomes the display. It is placed only when both the
										// model script and an attach point exist.
										StoreProcess storeRef = StoreUtilities.Instance.storeScriptRef.GetComponent<StoreProcess>();
										if( storeRef != null )
										{
											//	hide formatted textured in consumable prefab
											GameObject cardInstance = (GameObject)Instantiate( storeRef.SingleConsumableCard );

											Equipment3DModelTransform_Script modelScript = StoreUtilities.Instance.purchaseAffirmationPopupRef.GetComponent<Equipment3DModelTransform_Script>();
											if( modelScript != null )
											{
												// ChooseTransform picks the attach point inside the
												// affirmation popup for this card type.
												Transform dest = modelScript.ChooseTransform( StoreUtilities.Instance.currentMainMenuStoreCard.CardData.cardType );
												if( dest != null ) 
												{
													PaperDollUtility.AttachChild( cardInstance, dest, false );
													
													// Note: card get updated, so the buy button and cost will get hidden.
													// turn it back on;
													StoreCard tempCard = cardInstance.GetComponent<StoreCard>();
													tempCard.UpdateCardStats( StoreUtilities.Instance.currentMainMenuStoreCard.CardData );
													
													//	attach model
													StartCoroutine( StoreUtilities.Instance.AttachSingleTypeConsumableModel( cardInstance, 
																															StoreUtilities.Instance.currentMainMenuStoreCard.CardData ) );	
													
													// The bought card is shown without its BuyButton and
													// Cost children; each one is hidden only if it
													// exists.
													Transform buyButton = cardInstance.transform.FindChild("BuyButton");
													if( buyButton != null )
													{
														buyButton.gameObject.SetActiveRecursively( false );
													}

													Transform costText = cardInstance.transform.FindChild("Cost");
													if( costText != null )
													{
														costText.gameObject.SetActiveRecursively( false );
													}
												}
											}
										}
										
										// This message is set even when the card could not be
										// spawned or placed.
										StoreUtilities.Instance.purchaseAffirmationMessageRef.Text = StringUtils.GetStringFromStringTag("StorePopupManager_You_Purchased");
									}
									break;
									
									case EStoreCardType.StoreCard_ConsumableMultiType:
									{
										//	hide purchased item icon.  Not used by multi consumable types.
										StoreUtilities.Instance.purchaseAffirmationIconRef.gameObject.active = false;
										//	vvvvvv		loc item		vvvvvv
										StoreUtilities.Instance.purchaseAffirmationMessageRef.Text = string.Format( StringUtils.GetStringFromStringTag("StorePopupManager_You_Purchased_The_name1__name2!"), 
									                                									StringUtils.GetStringFromStringRef(StoreUtilities.Instance.currentMainMenuStoreCard.CardData.itemNameLookup),
									                                									StringUtils.GetStringFromStringRef(StoreUtilities.Instance.currentMainMenuStoreCard.CardData.itemName2Lookup) );
										// Points previousMenuRef at the store, just as both
										// doubler cases below do.
										StoreUtilities.Instance.previousMenuRef = StoreUtilities.Instance.storeRef;
										Equipment3DModelTransform_Script modelScript = StoreUtilities.Instance.purchaseAffirmationPopupRef.GetComponent<Equipment3DModelTransform_Script>();
										if( modelScript != null )
										{
											Transform dest = modelScript.ChooseTransform( StoreUtilities.Instance.currentMainMenuStoreCard.CardData.cardType );
											if( dest != null ) 
											{
												// The card's iconArtPath object is instantiated as
												// the model. It is put on layer 8 with render queue
												// 3000, attached at the chosen point, and its
												// particle systems are scaled by that point's x
												// scale.
												GameObject model = (GameObject)Instantiate( StoreUtilities.Instance.currentMainMenuStoreCard.CardData.iconArtPath );
												PaperDollUtility.SetLayer( model.transform, 8 );
												PaperDollUtility.SetRenderQueue( model.transform, 3000 );
												PaperDollUtility.AttachChild( model, dest, false );
												PaperDollUtility.ScaleParticleSystems( model.transform, dest.localScale.x );
											}
										}
									}
									break;
									
									// This case and the one below match the multi-type case step
									// for step, except that each uses a fixed message without name
									// formatting.
									case EStoreCardType.StoreCard_Doubler_ExperiencePoints:
									{
										//	hide purchased item icon.  Not used by XP Doubler.
										StoreUtilities.Instance.purchaseAffirmationIconRef.gameObject.active = false;
										//	vvvvvv		loc item		vvvvvv
										StoreUtilities.Instance.purchaseAffirmationMessageRef.Text = StringUtils.GetStringFromStringTag("StorePopupManager_You_Purchased_The_XP_Doubler!");
										StoreUtilities.Instance.previousMenuRef = StoreUtilities.Instance.storeRef;
										Equipment3DModelTransform_Script modelScript = StoreUtilities.Instance.purchaseAffirmationPopupRef.GetComponent<Equipment3DModelTransform_Script>();
										if( modelScript != null )
										{
											Transform dest = modelScript.ChooseTransform( StoreUtilities.Instance.currentMainMenuStoreCard.CardData.cardType );
											if( dest != null ) 
											{
												GameObject model = (GameObject)Instantiate( StoreUtilities.Instance.currentMainMenuStoreCard.CardData.iconArtPath );
												PaperDollUtility.SetLayer( model.transform, 8 );
												PaperDollUtility.SetRenderQueue( model.transform, 3000 );
												PaperDollUtility.AttachChild( model, dest, false );
												PaperDollUtility.ScaleParticleSystems( model.transform, dest.localScale.x );
											}
										}
									}
									break;
									
									case EStoreCardType.StoreCard_Doubler_ScavengedSkulls:
									{
										//	hide purchased item icon.  Not used by Skulls Doubler.
										StoreUtilities.Instance.purchaseAffirmationIconRef.gameObject.active = false;
										//	vvvvvv		loc item		vvvvvv
										StoreUtilities.Instance.purchaseAffirmationMessageRef.Text = StringUtils.GetStringFromStringTag("StorePopupManager_You_Purchased_The_Skulls_Doubler!");
										StoreUtilities.Instance.previousMenuRef = StoreUtilities.Instance.storeRef;
										Equipment3DModelTransform_Script modelScript = StoreUtilities.Instance.purchaseAffirmationPopupRef.GetComponent<Equipment3DModelTransform_Script>();
										if( modelScript != null )
										{
											Transform dest = modelScript.ChooseTransform( StoreUtilities.Instance.currentMainMenuStoreCard.CardData.cardType );
											if( dest != null ) 
											{
												GameObject model = (GameObject)Instantiate( StoreUtilities.Instance.currentMainMenuStoreCard.CardData.iconArtPath );
												PaperDollUtility.SetLayer( model.transform, 8 );
												PaperDollUtility.SetRenderQueue( model.transform, 3000 );
												PaperDollUtility.AttachChild( model, dest, false );
												PaperDollUtility.ScaleParticleSystems( model.transform, dest.localScale.x );
											}
										}
									}
									break;
								}
							}

							//	save here to make sure everything is saved 
							SaveManager.Save( GlobalData.kSaveName );
						}
						
						// GameObject.Find returns only active objects, and the popup was activated
						// above, so it is found here. This transition runs for every shown popup,
						// including cancel and connecting.
						StoreUtilities.Instance.transitionManager.Transition(
							GameObject.Find( PopupNames[index] ),
							StoreUtilities.Instance.transitionTime );
					}

					// Marks the popup as shown, so a later ShowMenu for another popup, or
					// HideAllPopups, will hide it.
					popupDisplayed[index] = true;
				}
				else if( popupDisplayed[index] == true )
				{
					// This branch clears only the 3dModelPositions content. Revive_FX,
					// Currency_Icon, Stat_Icon and Stat_Description are reset only by
					// HideAllPopups.
					if( popupMenu[index] != null )
					{
						//	clear its spawned models, as HideAllPopups does, since it no longer counts as displayed
						Transform models = popupMenu[index].transform.FindChild("3dModelPositions");
						if( models != null )
						{
							foreach( Transform child in models )
							{
								PaperDollUtility.DestroyChildren( child );
							}
						}

						popupMenu[index].SetActiveRecursively( false );
					}

					popupDisplayed[index] = false;
				}
			}
		}
	}

	//
	//	show connection status overlay messages 
	public void ShowConnectionMenu( string connectionString )
	{
		// ConnectionText is optional; the connecting popup is shown either way.
		if( ConnectionText != null )
		{
			ConnectionText.Text = connectionString;
		}
		ShowMenu( EStorePopups.Popup_ConnectingMenu );
	}

	//	HideAllPopups:  hides every displayed popup and clears its spawned content.
	public void HideAllPopups(  )
	{
		// Only popups marked displayed are cleared and deactivated, so a second call in a row does
		// nothing and popups that were never found are skipped.
		for( int index = 0; index < (int)EStorePopups.Popup_num; ++index )
		{
			if( popupDisplayed[index] == true )
			{
				if( popupMenu[index] != null )
				{	
					// Destroys the spawned revive effect, the models under each 3dModelPositions
					// slot and the currency icon children. ShowMenu fills these again the next
					// time a popup is shown.
					Transform fx = popupMenu[index].transform.FindChild("Revive_FX");
					if( fx != null )
					{
						PaperDollUtility.DestroyChildren( fx );
					}

					Transform models = popupMenu[index].transform.FindChild("3dModelPositions");
					if( models != null )
					{
						foreach( Transform child in models )
						{
							PaperDollUtility.DestroyChildren( child );
						}
					}

					Transform icon = popupMenu[index].transform.FindChild("Currency_Icon");
					if( icon != null )
					{
						PaperDollUtility.DestroyChildren( icon );
					}

					// Stat_Icon is deactivated rather than emptied, and the Stat_Description text
					// is cleared.
					Transform icon2 = popupMenu[index].transform.FindChild("Stat_Icon");
					if( icon2 != null )
					{
						icon2.gameObject.SetActiveRecursively( false );
					}
					
					Transform description = popupMenu[index].transform.FindChild("Stat_Description");
					if( description != null )
					{
						BriteviaText textDescription = description.GetComponent<BriteviaText>();
						if( textDescription != null )
						{
							textDescription.Text = string.Empty;
						}
					}
					
					popupMenu[index].SetActiveRecursively( false );
				}
				
				// The flag is cleared even when the entry is null.
				popupDisplayed[index] = false;
			}
		}
	}
	
	/// <summary>
	/// Returns true while any popup is marked displayed. After Start, before anything has been
	/// shown, it returns false.
	/// </summary>
	public bool isPopupActive()
	{
		for( int index = 0; index < (int)EStorePopups.Popup_num; ++index )
		{
			if( popupDisplayed[index] == true )
			{
				return true;
			}
		}
		
		return false;
	}
}
