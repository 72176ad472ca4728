/*
 * Builds the in-game store screen. Start shows a loading screen, waits for player setup, then
 * walks the store item table and instantiates one card prefab per row into a scroll list. Along
 * the way it records pack amounts, icon art and the first scroll index of each card type in the
 * shared StoreUtilities singleton. Card creation is spread over frames, and extra coroutines are
 * awaited for model or pack setup. The Goto methods read those first indices to start an animated
 * scroll, which Update advances each frame; StoreOpen is true only between finished setup and
 * destruction.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class StoreProcess : MonoBehaviour
{
	//==============================================================================
	// Private Internal Data
	private const int kInvalidCardIndex = -1;
	
	/// <summary>
	/// Static, so other code can test it without a reference. It stays false for the whole loading
	/// coroutine and turns true only after every card is built.
	/// </summary>
	public static bool StoreOpen = false;

	// End private internal
	//==============================================================================
	//==============================================================================
	// These are the prefab cards the store loads when it initializes it's store.
	public GameObject CoinCard;
	public GameObject BloodBuckCard;
	public GameObject ReviveCard;
	public GameObject ItemCard;
	public GameObject EquipPackCard;
	public GameObject TapJoyCard;
	public GameObject SingleEquipmentCard;
	public GameObject SingleConsumableCard;
	public GameObject MultiConsumableCard;
	public GameObject DoublerCard;
		
	//==============================================================================
	
	public Camera RenderCamera;
	/// <summary>
	/// Only x is used. The step is per Update call, not scaled by frame time.
	/// </summary>
	public Vector2 MaxTransitionPerFrame;

	//==============================================================================
	// Private internal. 
	private bool TransitionToItem = false;
	/// <summary>
	/// Target and current scroll distances, both kept positive along x; the scroll list's offset is
	/// their x negated. TransitionDirection.x is +1 or -1.
	/// </summary>
	private Vector2 TransitionPosition;
	private Vector2 CurrentTransitionPosition;
	private Vector2 TransitionDirection;
	private BriteviaScrollList itemScroll = null;

	// Counters for the arrays
	private int deathDiamondCardCounter = 0;
	/// <summary>
	/// Each counter is the next free slot in the matching StoreUtilities arrays and advances once
	/// per card of that type. Those arrays must hold at least as many entries as the table has rows
	/// of that type.
	/// </summary>
	private int coinCardCounter = 0;
	private int reviveCardCounter = 0;

    //==============================================================================
    // Setup the store and all of the possible cards that live in it. 
	IEnumerator Start()
	{	

		// The loading screen stays up until the yield on InitStoreList returns, so the player
		// never sees a half-built list.
		LoadingScreen.instance.Open();

		TransitionToItem = false;
		
		SoundThemeDatabase.instance.PlayMenuMusic();
		yield return( StartCoroutine( InitStoreList() ) );

		LoadingScreen.instance.Close();

		ApplicationUtilities.Instance.StoreOpened();
		
		// Clears any card selection left in the shared singleton before this store session starts.
		StoreUtilities.Instance.currentSoftCurrencyStoreCard = null;
		StoreUtilities.Instance.currentHardCurrency0StoreCard = null;
		StoreUtilities.Instance.currentHardCurrency1StoreCard = null;
		StoreUtilities.Instance.currentMainMenuStoreCard = null;
		
		StoreOpen = true;
		GWalletHelper.ShowAd( "BANK", (int)( Screen.width / 1.7 ), 0, 81 );
	}
	
	/// <summary>
	/// Fills the scroll list one table row per frame and records where each card type first
	/// appears.
	/// </summary>
	IEnumerator InitStoreList()
	{ 
		//Need to setup the game to make sure items are added to the inventory ok. 
		StartCoroutine( InitialGameSetup.SetupGame() );

		// Wait for the inventory to be initialized. 
		while(PlayerInventory.instance.equipment.Count == 0)
		{
			// SetupGame is started but not awaited. A non-empty equipment list is taken as the
			// sign that the inventory is ready; if it stays empty, this loop never exits.
			yield return null;
		}

		// Indexed by (int)cardType. Every slot starts at -1, so a type with no cards reads as
		// invalid in GotoCard.
		StoreUtilities.Instance.StoreMarkerIndex = new int[13];

		SetCardIndexListInvalid();
		
		itemScroll = StoreUtilities.Instance.storeMainScrollList;
        if ( itemScroll == null )
        {
			Debug.LogWarning("ERROR: Cannot find the itemScroll GameObject for Store!");
		}
		
		// StoreCard_Num acts as a "no type yet" value, so the first built card always registers as
		// a new type.
		EStoreCardType currentMarkerCard = EStoreCardType.StoreCard_Num;
		int currentCardIndex = 0;

        // The table loads asynchronously; this polls once per frame until IsLoaded.
        DataBundleTableHandle<StoreItemData> storeItemTable = new DataBundleTableHandle<StoreItemData>((string)StoreItemDatabase.instance.storeItemData);
        while (!storeItemTable.IsLoaded)
        {
            yield return null;
        }

        foreach (StoreItemData itemData in storeItemTable.Data)
		{
			GameObject newCard = null;
			switch(itemData.cardType)
			{
			case EStoreCardType.StoreCard_TapJoy:
				newCard = BuildTapJoyCard( itemScroll, itemData );
				break;
				
			case EStoreCardType.StoreCard_Item:
				newCard = BuildItemCard( itemScroll, itemData );
				break;
				
			case EStoreCardType.StoreCard_EquipPack:
				newCard = BuildEquipPackCard( itemScroll, itemData );
				break;
				
			case EStoreCardType.StoreCard_SingleEquipmentCard:
				
				newCard = BuildSingleEquipCard( itemScroll, itemData );
				// The loop waits for the model to attach, so a slow load delays every later card.
				yield return( StartCoroutine( StoreUtilities.Instance.AttachItemModel( newCard, itemData ) ) );
				break;
				
			case EStoreCardType.StoreCard_BloodBucks:
				newCard = BuildBloodBucksCard( itemScroll, itemData );
				// The amount uses the counter before it is incremented. BuildBloodBucksCard,
				// called just before, stored the icon at the same slot, so the nth pack's amount
				// and icon share index n. Coins and revives follow the same pattern.
				StoreUtilities.Instance.deathDiamondPackAmounts[deathDiamondCardCounter] = itemData.itemQuantity;
				deathDiamondCardCounter++;
				break;
				
			case EStoreCardType.StoreCard_Coins:
				newCard = BuildCoinsCard( itemScroll, itemData );
				StoreUtilities.Instance.coinPackAmounts[coinCardCounter] = itemData.itemQuantity;
				coinCardCounter++;
				break;
				
			case EStoreCardType.StoreCard_Revive:
				newCard = BuildReviveCard( itemScroll, itemData );
				StoreUtilities.Instance.reviveAmounts[reviveCardCounter] = itemData.itemQuantity;
				reviveCardCounter++;
				break;
				
			case EStoreCardType.StoreCard_ConsumableSingleType:
				newCard = BuildSingleConsumableCard( itemScroll, itemData );
				yield return( StartCoroutine( StoreUtilities.Instance.AttachSingleTypeConsumableModel( newCard, itemData ) ) );
				break;
				
			case EStoreCardType.StoreCard_ConsumableMultiType:
				newCard = BuildMultiConsumableCard( itemScroll, itemData );
				break;
				
			case EStoreCardType.StoreCard_Doubler_ScavengedSkulls:
			case EStoreCardType.StoreCard_Doubler_ExperiencePoints:
				newCard = BuildDoublerCard( itemScroll, itemData );
				break;
			}

            // We don't need the data anymore
            storeItemTable.Dispose();

            //Build a valid item index list for the marker system.
            if (newCard != null)
			{
				// Each card prefab must carry a StoreCard component, which UpdateCardStats fills
				// from the row.
				StoreCard storeScript = newCard.transform.gameObject.GetComponent<StoreCard>();
				storeScript.UpdateCardStats(itemData);

				switch(itemData.cardType)
				{
				case EStoreCardType.StoreCard_Doubler_ScavengedSkulls:
				case EStoreCardType.StoreCard_Doubler_ExperiencePoints:
					yield return( StartCoroutine( StoreUtilities.Instance.DisableCardCheck( newCard, itemData ) ) );
					break;
				case EStoreCardType.StoreCard_EquipPack:
					yield return( StartCoroutine( StoreUtilities.Instance.SetupEquipmentPackCard( storeScript ) ) );
					break;
				}

				// Records the scroll index of the first card in each run of one type. Example:
				// rows Coins, Coins, Revive give Coins 0 and Revive 2. A type that reappears after
				// another type has its marker overwritten with the later run's start.
				if(currentMarkerCard != itemData.cardType)
				{
					StoreUtilities.Instance.StoreMarkerIndex[(int)itemData.cardType] = currentCardIndex;
					currentMarkerCard = itemData.cardType;
				}
				// Only rows that built a card advance this, so it stays in step with the number of
				// objects added to itemScroll.
				currentCardIndex++;
			}

			// This will force the cards to be created over
			// several frames instead of in a single frame.
			yield return null;
		}
		
		itemScroll.Reframe();
		
		InitialGameSetup.UpdateCurrencyAndHp();
	}
	
	/// <summary>
	/// Hooked to every card's clip events, so particle effects stop while a card is clipped out of
	/// the scroll view and resume when it returns. The true argument includes child systems.
	/// </summary>
	void TurnOffParticles(BriteviaItemCatalog.Item item)
	{
		ParticleSystem[] particles = PaperDollUtility.GetAllComponents<ParticleSystem>( item.gameObject.transform );
		foreach( ParticleSystem particleSys in particles )
		{
			particleSys.Stop(true);
		}
	}
	
	void TurnOnParticles(BriteviaItemCatalog.Item item)
	{
		ParticleSystem[] particles = PaperDollUtility.GetAllComponents<ParticleSystem>( item.gameObject.transform );
		foreach( ParticleSystem particleSys in particles )
		{
			particleSys.Play ( true );
		}
	}

	// Update is called once per frame
	void Update()
	{
		if( TransitionToItem )
		{
			// TransitionUpdate returns true on the frame the target is reached, which ends the
			// transition.
			if( TransitionUpdate() )
			{
				TransitionToItem = false;
			}
		}
	}
	
	//==============================================================================
	GameObject BuildTapJoyCard( BriteviaScrollList itemScroll, StoreItemData itemData )
	{
		GameObject newCard = Instantiate( TapJoyCard ) as GameObject;
		BriteviaItemCatalog.Item newItem = itemScroll.AddObject(newCard);
		newItem.OnClipped += TurnOffParticles;
		newItem.OnUnClipped += TurnOnParticles;
		
		return newCard;
	}
	
	GameObject BuildItemCard( BriteviaScrollList itemScroll, StoreItemData itemData )
	{
		GameObject newCard = Instantiate( ItemCard ) as GameObject;
		BriteviaItemCatalog.Item newItem = itemScroll.AddObject(newCard);
		newItem.OnClipped += TurnOffParticles;
		newItem.OnUnClipped += TurnOnParticles;
		
		return newCard;
	}	

	GameObject BuildSingleConsumableCard( BriteviaScrollList itemScroll, StoreItemData itemData )
	{
		GameObject newCard = Instantiate( SingleConsumableCard ) as GameObject;
		BriteviaItemCatalog.Item newItem = itemScroll.AddObject(newCard);
		newItem.OnClipped +=TurnOffParticles;
		newItem.OnUnClipped += TurnOnParticles;
		
		return newCard;
	}
	
	GameObject BuildMultiConsumableCard( BriteviaScrollList itemScroll, StoreItemData itemData )
	{
		GameObject newCard = Instantiate( MultiConsumableCard ) as GameObject;

		// iconArtPath is a prefab reference tested for presence. Cards without art are still added
		// to the list.
		if( itemData.iconArtPath )
		{		
			GameObject newModel = Instantiate( itemData.iconArtPath ) as GameObject;
			PaperDollUtility.SetLayer( newModel.transform, 8 );
			PaperDollUtility.SetRenderQueue( newModel.transform, 3000 );
			// Particles are scaled by the card's x scale so effects match the card's size.
			PaperDollUtility.ScaleParticleSystems( newModel.transform, newCard.transform.localScale.x );	
			PaperDollUtility.AttachChild( newModel, newCard.transform, true );
		}
        BriteviaItemCatalog.Item newItem = itemScroll.AddObject(newCard);
        newItem.OnClipped += TurnOffParticles;
        newItem.OnUnClipped += TurnOnParticles;

        return newCard;
	}		

	GameObject BuildSingleEquipCard( BriteviaScrollList itemScroll, StoreItemData itemData )
	{
		GameObject newCard = Instantiate( SingleEquipmentCard ) as GameObject;
		BriteviaItemCatalog.Item newItem = itemScroll.AddObject(newCard);
		newItem.OnClipped +=TurnOffParticles;
		newItem.OnUnClipped += TurnOnParticles;
		
		return newCard;
	}
	
	GameObject BuildEquipPackCard( BriteviaScrollList itemScroll, StoreItemData itemData )
	{
		GameObject newCard = Instantiate( EquipPackCard ) as GameObject;
		
		BriteviaSprite card = newCard.transform.gameObject.GetComponent<BriteviaSprite>();
		if( itemData.iconArtPath )
		{		
			GameObject equipImage = Instantiate( itemData.iconArtPath ) as GameObject;
			
			BriteviaSprite image = equipImage.transform.gameObject.GetComponent<BriteviaSprite>();
			
			// The image's local position is saved before reparenting and restored afterwards. This
			// keeps the prefab's offset relative to the card instead of its old world placement.
			Vector3 pos = equipImage.transform.localPosition; 
			image.transform.parent = card.transform;
			equipImage.transform.localPosition = pos;
		}	

        BriteviaItemCatalog.Item newItem = itemScroll.AddObject(newCard);
        newItem.OnClipped += TurnOffParticles;
        newItem.OnUnClipped += TurnOnParticles;

        return newCard;
	}
	
	GameObject BuildBloodBucksCard( BriteviaScrollList itemScroll, StoreItemData itemData )
	{
		GameObject newCard = Instantiate( BloodBuckCard ) as GameObject;
		
		BriteviaSprite card = newCard.transform.gameObject.GetComponent<BriteviaSprite>();
		if( itemData.iconArtPath )
		{		
			GameObject iconImage = Instantiate( itemData.iconArtPath ) as GameObject;
			
			// Stores the art prefab, not the instantiated copy, in the slot where the caller will
			// put the pack amount.
			StoreUtilities.Instance.deathDiamondImages[deathDiamondCardCounter] = itemData.iconArtPath;
			PaperDollUtility.AttachChild( iconImage, newCard.transform, true );
		}	

        BriteviaItemCatalog.Item newItem = itemScroll.AddObject(newCard);
        newItem.OnClipped += TurnOffParticles;
        newItem.OnUnClipped += TurnOnParticles;

        return newCard;
	}
	
	GameObject BuildCoinsCard( BriteviaScrollList itemScroll, StoreItemData itemData )
	{
		GameObject newCard = Instantiate( CoinCard ) as GameObject;
		
		BriteviaSprite card = newCard.transform.gameObject.GetComponent<BriteviaSprite>();
		if( itemData.iconArtPath )
		{		
			GameObject iconImage = Instantiate( itemData.iconArtPath ) as GameObject;
			
			StoreUtilities.Instance.coinImages[coinCardCounter] = itemData.iconArtPath;
			PaperDollUtility.AttachChild( iconImage, newCard.transform, true );
		}	

        BriteviaItemCatalog.Item newItem = itemScroll.AddObject(newCard);
        newItem.OnClipped += TurnOffParticles;
        newItem.OnUnClipped += TurnOnParticles;

        return newCard;
	}
	
	GameObject BuildReviveCard( BriteviaScrollList itemScroll, StoreItemData itemData )
	{
		GameObject newCard = Instantiate( ReviveCard, Vector3.zero, Quaternion.identity ) as GameObject;
		
		if( itemData.iconArtPath )
		{		
			GameObject iconImage = Instantiate( itemData.iconArtPath ) as GameObject;
			
			// Unlike the coin and blood buck cards, this stores the instantiated effect object
			// itself. It is parented only if the card has an "fx" child; otherwise it stays at the
			// scene root.
			StoreUtilities.Instance.reviveEffects_pf[reviveCardCounter] = iconImage;
			
			Transform parentTransform = newCard.transform.FindChild("fx");
			if(parentTransform != null)
			{
				PaperDollUtility.AttachChild( iconImage, parentTransform, false );
			}
		}

        BriteviaItemCatalog.Item newItem = itemScroll.AddObject(newCard);
        newItem.OnClipped += TurnOffParticles;
        newItem.OnUnClipped += TurnOnParticles;

        return newCard;
	}

	GameObject BuildDoublerCard(BriteviaScrollList itemScroll, StoreItemData itemData)
	{
		GameObject newCard = Instantiate(DoublerCard) as GameObject;

		Transform artGoesHereTransform = newCard.transform.FindChild("ArtGoesHere");

		if (artGoesHereTransform)
		{
			GameObject newModel = Instantiate( itemData.iconArtPath ) as GameObject;
			
			PaperDollUtility.AttachChild( newModel, artGoesHereTransform, false );	
		}

		BriteviaItemCatalog.Item newItem = itemScroll.AddObject(newCard);
        newItem.OnClipped += TurnOffParticles;
        newItem.OnUnClipped += TurnOnParticles;

        return newCard;
	}

	private void SetCardIndexListInvalid()
	{
		for(int i=0; i<StoreUtilities.Instance.StoreMarkerIndex.Length; i++)
		{
			StoreUtilities.Instance.StoreMarkerIndex[i] = kInvalidCardIndex;
		}
	}
	
	/// <summary>
	/// Moves at most MaxTransitionPerFrame.x toward the target and snaps once within one step.
	/// Example: current 0, target 250, step 100 gives 100, then 200, then 250, returning true on
	/// that last call.
	/// </summary>
	bool TransitionUpdate()
	{
		bool finished = false;
		
		if( CurrentTransitionPosition.x != TransitionPosition.x )
		{
			if( Mathf.Abs( CurrentTransitionPosition.x - TransitionPosition.x ) <= MaxTransitionPerFrame.x )
			{
				CurrentTransitionPosition.x = TransitionPosition.x;
				finished = true;
			}
			else
			{
				CurrentTransitionPosition.x += MaxTransitionPerFrame.x * TransitionDirection.x;
			}
			
			// Negated back into the scroll list's offset sign, matching the flip made in GotoCard.
			itemScroll.SetOffset(new Vector2(-CurrentTransitionPosition.x, CurrentTransitionPosition.y));
		}
		
		return( finished );
	}	

	// Transition to a card based off of it's index in the command list
	void GotoCard(EStoreCardType cardType)
	{
		// Types with no cards hold -1 here, and the request is ignored.
		int myIndex  = StoreUtilities.Instance.StoreMarkerIndex[(int)cardType];
		
		if( myIndex != kInvalidCardIndex )
		{
			BriteviaItemCatalog.Item item = itemScroll.GetItem(myIndex);
			GameObject itemGo = item.gameObject;
			if ( itemGo != null )
			{
				// Target distance is index × (icon width + spacing). Example: index 3, width 120,
				// spacing 10 gives 390.
				float movePos = myIndex * itemScroll.iconSize.x;
				movePos += myIndex * itemScroll.iconSpacing.x;

				TransitionPosition = itemScroll.Offset;
				CurrentTransitionPosition= itemScroll.Offset;
				// The scroll offset runs negative as the list moves forward, so it is negated
				// before being compared with the positive target.
				CurrentTransitionPosition.x = -CurrentTransitionPosition.x;
				TransitionPosition.x = movePos;
				
				if(TransitionPosition.x > CurrentTransitionPosition.x)
				{
					TransitionDirection.x =1.0f;
				}
				else
				{	
					TransitionDirection.x =-1.0f;
				}
				TransitionToItem = true; 
			}
		}
	}

	public void GotoRevive()
	{
		GotoCard(EStoreCardType.StoreCard_Revive);
	}
	
	public void GotoBloodBucks()
	{
		GotoCard(EStoreCardType.StoreCard_BloodBucks);
	}
	
	public void GotoEquipment()
	{
		GotoCard(EStoreCardType.StoreCard_EquipPack);
	}
	
	public void GotoTapJoy()
	{
		GotoCard(EStoreCardType.StoreCard_TapJoy);
	}
	
	public void GotoSale()
	{
		GotoCard(EStoreCardType.StoreCard_Revive);
	}
	
    //==============================================================================
    // Handle the popup window events that are generated by popup manager. 
    public void PopupButtonPressed()
    {
		StoreUtilities.Instance.transitionManager.Transition(  StoreUtilities.Instance.storeRef, StoreUtilities.Instance.transitionTime );
        StoreUtilities.Instance.popupManager.HideAllPopups();
    }

	//Handle the successfull purchase popup events that are generated by popup manager. 
    public void SuccessfulPurchasePopupButtonPressed()
    {
		StoreUtilities.Instance.transitionManager.Transition(  StoreUtilities.Instance.storeRef, StoreUtilities.Instance.transitionTime );
		
		// Only when a main menu store card is set does this save, reshow the ad, clear the card
		// references and hide the popups. Otherwise only the transition runs.
		if( StoreUtilities.Instance.currentMainMenuStoreCard != null )
		{
			GWalletHelper.ShowAd( "BANK", (int)( Screen.width / 1.7 ), 0, 81 );
		
			SaveManager.Save( GlobalData.kSaveName, SaveTarget.Local | SaveTarget.Cloud );
			
			StoreUtilities.Instance.currentMainMenuStoreCard = null;
			StoreUtilities.Instance.currentSoftCurrencyStoreCard = null;
			StoreUtilities.Instance.currentHardCurrency0StoreCard = null;
			StoreUtilities.Instance.currentHardCurrency1StoreCard = null;
						
			StoreUtilities.Instance.popupManager.HideAllPopups();
		}
    }

	private void OnDestroy()
	{
		// Hides the ads shown in Start and clears StoreOpen when the store object is destroyed.
		ApplicationUtilities.Instance.HideAds();
		
		StoreOpen = false;
	}
}
