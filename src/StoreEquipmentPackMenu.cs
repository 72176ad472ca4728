/*
 * Builds the scratch-to-reveal card list for an equipment pack popup and rolls the random
 * equipment shown in it. SetupMenu runs once per m_initialized cycle. A Free pack gets one hidden
 * cover. Super and Elite map to slot 0 or 1 and go through NonFreeEquipmentCardSetup, which either
 * rolls a fresh visible card or rebuilds the one saved in StoreData.m_VisibleEquipmentCards, then
 * pads the list with covers up to numItems. Random picks are weighted twice: first a group by
 * dropRate among the groups the player has unlocked, then a rarity by that group's rates.
 * ContinueButtonPressed stamps the pack time, clears the list, resets m_initialized and rebuilds
 * the menu.
 */
using UnityEngine;
using System.Collections;
using System;

public class StoreEquipmentPackMenu : MonoBehaviour 
{
	// Public...
	public BriteviaScrollList m_scrollList;
	public ArmamentCard m_armamentCardPrefab;
	public CharmCard m_charmCardPrefab;
	/// <summary>
	/// Each list slot starts as an instance of this prefab; for a visible card, the card is
	/// parented under the slot and the child named by StoreUtilities.Instance.coverName is switched
	/// off.
	/// </summary>
	public GameObject m_scratchCoverPrefab;
	// End Public.
	
	// Serialized...
	public bool m_initialized = false;
	// End Serialized.

	// Private...
	public StoreEquipmentPackData m_equipmentPack;
	private EStoreEquipmentPack m_equipmentPackType;
	/// <summary>
	/// Last equipment rolled by AddOneRandomVisibleCard, or null when GetRandom found nothing to
	/// pick.
	/// </summary>
	private EquipmentInstance m_visibleEquipment;
	// End Private.

	// Use this for initialization
	void Start() 
	{
		
	}

	// Update is called once per frame
	void Update() 
	{
		
	}
	
	/// <summary>
	/// Rolls a rarity tier by walking cumulative weights. Example: common 60, uncommon 30, rare 10,
	/// epic 0, legendary 0 gives a total of 100; a roll of 75 fails 60 &gt; 75 and passes 90 &gt;
	/// 75, so Uncommon. A zero rate never adds to rateLimit, so that tier can never pass. The
	/// method returns the tier's HighestRarityValue, not the enum.
	/// </summary>
	private int GetRandomRarityValue( EquipmentGroup equipment )
	{
		// The integer Random.Range excludes its upper bound, so the roll is 0 to total-1 and the
		// strict > tests give each tier exactly as many outcomes as its rate.
		int rarityRand = UnityEngine.Random.Range( 0, ( equipment.commonRate + equipment.uncommonRate + equipment.rareRate + equipment.epicRate + equipment.legendaryRate ) );
		int rateLimit = 0;
		
		rateLimit += equipment.commonRate;
		if ( rateLimit > rarityRand )
		{
			return EquipmentInstance.HighestRarityValue( ERarity.Common );
		}
		
		rateLimit += equipment.uncommonRate;
		if ( rateLimit > rarityRand )
		{
			return EquipmentInstance.HighestRarityValue( ERarity.Uncommon );
		}
		
		rateLimit += equipment.rareRate;
		if ( rateLimit > rarityRand )
		{
			return EquipmentInstance.HighestRarityValue( ERarity.Rare );
		}
		
		rateLimit += equipment.epicRate;
		if ( rateLimit > rarityRand )
		{
			return EquipmentInstance.HighestRarityValue( ERarity.Epic );
		}
		
		rateLimit += equipment.legendaryRate;
		if ( rateLimit > rarityRand )
		{
			return EquipmentInstance.HighestRarityValue( ERarity.Legendary );
		}
		
		// Reached when no cumulative total exceeds the roll, for example when all five rates are
		// zero.
		Debug.LogWarning( "StoreEquipmentPackMenu::GetRandomRarityVlaue" );
		return -1;
	}
	
	public EquipmentInstance GetRandom( EquipmentGroup[] allEquipmentChoices )
	{
		// Clamped to at least 1, so groups with minLevel 1 or lower are available before any enemy
		// is defeated.
		int highestLevelKilled = (int)Mathf.Max( 1f, (float)PlayerStats.instance.HighestLevelEnemyDefeated );
		ArrayList equipment = new ArrayList();
		foreach ( EquipmentGroup eg in allEquipmentChoices )
		{
			if ( eg.minLevel <= highestLevelKilled )
			{
				equipment.Add( eg );
			}
		}
		
		int totalDropRate = 0;
		foreach ( EquipmentGroup eg in equipment )
		{
			totalDropRate += eg.dropRate;
		}
		
		
		// Same cumulative pick as GetRandomRarityValue, this time over dropRate. With rates 5 and
		// 15, rolls 0–4 choose the first group and rolls 5–19 choose the second.
		int chanceForThisNum = UnityEngine.Random.Range( 0, totalDropRate );
		int prevLowerLimit = 0;
		foreach ( EquipmentGroup eg in equipment )
		{
			prevLowerLimit += eg.dropRate;
			if ( prevLowerLimit > chanceForThisNum )
			{
				EquipmentInstance ret = new EquipmentInstance();
				ret.baseType = eg.equipment.InitializeRecord<EquipmentData >();
				// Trinkets skip the rarity roll and are always Common.
				if ( ret.baseType.type == EItemType.eIT_Trinket )
				{
					ret.rarity = EquipmentInstance.HighestRarityValue( ERarity.Common );
				}
				else
				{
					ret.rarity = GetRandomRarityValue( eg );
				}
				
				// Level and components both come from the rarity, so the rarity has to be assigned
				// first.
				ret.level = EquipmentInstance.ItemLevelForRarity( ret.Rarity() );
				ret.SetupComponents( ret.Rarity() );

				return ret;
			}
		}
		
		Debug.LogWarning( "StoreEquipmentPackMenu::GetRandom couldn't find any items.  Are your drop rates > 0?" );
		// Returned when no group passes the level filter or every drop rate among the eligible
		// groups is zero.
		return null;
	}
	
	/// <summary>
	/// Waits for ItemCardHelper to build the card, captures it through the callback, turns off
	/// equipping for the store view and then passes it to result. The callback must have supplied a
	/// card by the time CreateCard finishes, because equipmentCard is used straight away.
	/// </summary>
	public IEnumerator InstantiateEquipmentCard( EquipmentInstance equipment, Action< BaseEquipmentCard > result )
	{
		BaseEquipmentCard equipmentCard = null;
		
		yield return StartCoroutine( ItemCardHelper.instance.CreateCard( equipment, delegate( BaseEquipmentCard value )
		{
			equipmentCard	= value;
		}
		                                ));
		
		equipmentCard.EnableEquipping( false );
		result( equipmentCard );
	}

	public IEnumerator SetupMenu( StoreEquipmentPackData equipmentPack )
	{
		if ( m_initialized )
		{
			// Repeat calls do nothing until m_initialized is cleared.
			yield break;
		}

		m_initialized = true;
		m_equipmentPack = equipmentPack;
		m_equipmentPackType = m_equipmentPack.packType;

		// Slot index into the StoreData arrays: Super is 0 and Elite is 1. The -1 is only reached
		// by Free, and the Free case never uses it.
		int whichPack;
		switch ( m_equipmentPackType )
		{
		case EStoreEquipmentPack.Super:
			whichPack = 0;
			break;
		
		case EStoreEquipmentPack.Elite:
			whichPack = 1;
			break;
		
		default:
			whichPack = -1;
			break;
		}

		switch ( m_equipmentPack.packType )
		{
		case EStoreEquipmentPack.Free:
			// Adds only one cover, and only while the list holds fewer than numItems entries.
			if ( m_scrollList.ItemCount < m_equipmentPack.numItems )
			{
				yield return StartCoroutine( AddHiddenCardToScrollList() );
			}
			break;
		
		case EStoreEquipmentPack.Super:
			yield return StartCoroutine( NonFreeEquipmentCardSetup( whichPack ) );
			break;

		case EStoreEquipmentPack.Elite:
			yield return StartCoroutine( NonFreeEquipmentCardSetup( whichPack ) );
			break;
		}
	}
	
	IEnumerator AddHiddenCardToScrollList()
	{
		GameObject CardCover_gob = Instantiate( m_scratchCoverPrefab ) as GameObject;
		m_scrollList.AddObject( CardCover_gob );
		m_scrollList.Reframe();
		yield return null;
	}
	
	/// <summary>
	/// Adds a cover slot, builds the card for the given equipment and parents it under list item 0,
	/// hiding that slot's cover. It is called before the filler covers in
	/// NonFreeEquipmentCardSetup, so on a freshly cleared list item 0 is the cover added here.
	/// </summary>
	IEnumerator AddVisibleCardToScrollList( EquipmentInstance equipment )
	{
		GameObject CardCover_gob = Instantiate (m_scratchCoverPrefab) as GameObject;
		m_scrollList.AddObject( CardCover_gob );

		BaseEquipmentCard card = null;
		yield return StartCoroutine( InstantiateEquipmentCard( equipment, delegate( BaseEquipmentCard value )
		                                {
			card = value;
		}));

		GameObject thisItem = (GameObject)m_scrollList.GetItem(0).gameObject as GameObject;
		if( thisItem != null )
		{
			PaperDollUtility.AttachChild( card.gameObject, thisItem.transform, false );//attach card prefab holding the item to the scroll list obj
			Transform thisCover = thisItem.transform.FindChild( StoreUtilities.Instance.coverName );//find the CARD COVER child of our scroll list item (the CardCover_gob instantiated above)
			
			if ( thisCover != null )
			{
				thisCover.gameObject.SetActiveRecursively( false );//disable the card cover
			}
		}
		
		m_scrollList.Reframe();
	}
	
	IEnumerator NonFreeEquipmentCardSetup( 
	                                      int whichPack )
	{
		// When this check passes, the StoreData flag decides the action. Without a recorded
		// purchase the pack's timestamp is reset. With a recorded purchase the flag is cleared
		// instead. Either way a new visible card is rolled.
		if ( StoreUtilities.Instance.CheckPackTimeAndPurchaseStatus( whichPack ) )
		{
			if ( !StoreData.Instance.m_DidPurchaseNonFreePack[whichPack] )//USED FOR STATS, NOT GAMEPLAY CONTROL
			{
				StoreUtilities.Instance.ResetPackDateTimeStamp( whichPack );
			}
			else
			{
				StoreData.Instance.m_DidPurchaseNonFreePack[whichPack] = false;
			}

			//needs this card to become visible in the scroll list (all others will start hidden)
			yield return StartCoroutine( AddOneRandomVisibleCard( whichPack ) );
			yield return null;
		}
		else
		{
			// A rarity of -1 in column 1 means no saved card; the countdown timer writes -1 when
			// the pack resets.
			if ( StoreData.Instance.m_VisibleEquipmentCards[ whichPack, 1 ] >= 0 )
			{
				// The saved UID is numeric and is turned into a string for the database lookup. If
				// it is not found, no visible card is added on this path.
				EquipmentData equipmentDataFromDatabase = EquipmentDatabase.instance.GetEquipmentDataForUID( StoreData.Instance.m_VisibleEquipmentCards[ whichPack, 0 ].ToString() );
				if ( equipmentDataFromDatabase != null )
				{
					// Rebuild this equipment.
					EquipmentInstance equipmentInstanceFromSaveData = new EquipmentInstance();
					equipmentInstanceFromSaveData.rarity = StoreData.Instance.m_VisibleEquipmentCards[ whichPack, 1 ];
					equipmentInstanceFromSaveData.level = EquipmentInstance.ItemLevelForRarity( equipmentInstanceFromSaveData.Rarity() );
					equipmentInstanceFromSaveData.baseType = equipmentDataFromDatabase;
					equipmentInstanceFromSaveData.SetupComponents( equipmentInstanceFromSaveData.Rarity() );
					
					yield return StartCoroutine( AddVisibleCardToScrollList( equipmentInstanceFromSaveData ) );
				}
			}
			else
			{
				yield return StartCoroutine( AddOneRandomVisibleCard( whichPack ) );
			}
			
			yield return null;
		}
		
		// Starts at 1 because the visible card takes one slot; with numItems 3 this adds 2 covers,
		// one per frame.
		for ( int i = 1; i < m_equipmentPack.numItems; i++ )
		{
			GameObject CardCover_gob = Instantiate (m_scratchCoverPrefab) as GameObject;
			m_scrollList.AddObject( CardCover_gob );
			m_scrollList.Reframe();
			yield return null;
		}
	}
	
	/// <summary>
	/// Adds a cover slot even when the roll fails, then attaches the rolled card to item 0. It
	/// saves the card's UID and rarity in StoreData so that later setups in the same period restore
	/// this card rather than rolling again.
	/// </summary>
	IEnumerator AddOneRandomVisibleCard( int whichPack )
	{
		GameObject CardCover_gob = Instantiate (m_scratchCoverPrefab) as GameObject;
		m_scrollList.AddObject( CardCover_gob );
		
		m_visibleEquipment = GetRandom( m_equipmentPack.visibleEquipment.InitializeRecords<EquipmentGroup>() );
		
		BaseEquipmentCard equipmentCardInstance = null;
		if ( m_visibleEquipment != null )
		{
			yield return StartCoroutine( InstantiateEquipmentCard( m_visibleEquipment, delegate( BaseEquipmentCard value )
			                                {
				equipmentCardInstance = value;
			}));
		}

		GameObject thisItem = m_scrollList.GetItem(0).gameObject as GameObject;
		if( thisItem != null && equipmentCardInstance != null )
		{
			PaperDollUtility.AttachChild( equipmentCardInstance.gameObject, thisItem.transform, false );//attach card prefab holding the item to the scroll list obj
			Transform thisCover = thisItem.transform.FindChild( StoreUtilities.Instance.coverName );//find the CARD COVER child of our scroll list item (the CardCover_gob instantiated above)
			
			if ( thisCover != null )
			{
				thisCover.gameObject.SetActiveRecursively( false );//disable the card cover
			}
		}
		
		m_scrollList.Reframe();
		// Nothing is saved when the roll failed, so the previous saved values stay as they were.
		if ( m_visibleEquipment != null )
		{
			StoreData.Instance.m_VisibleEquipmentCards[ whichPack, 0 ] = m_visibleEquipment.baseType.UID;
			StoreData.Instance.m_VisibleEquipmentCards[ whichPack, 1 ] = m_visibleEquipment.rarity;
		}
	}

	/// <summary>
	/// Returns to the main store without touching the list, the timestamps or m_initialized, so
	/// reopening the popup shows the same cards. For Elite it also sends the reveal popup back to
	/// item 0.
	/// </summary>
	public void CancelButtonPressed()
	{
		//SEND BACK TO MAIN STORE!
		StoreUtilities.Instance.transitionManager.Transition( StoreUtilities.Instance.storeRef, StoreUtilities.Instance.transitionTime );
		StoreUtilities.Instance.currentMainMenuStoreCard = null;

		GWalletHelper.ShowAd( "STORE",(int)(Screen.width/1.7), 0, 81 );
		
		if ( m_equipmentPack.packType == EStoreEquipmentPack.Elite )
		{
			StoreUtilities.Instance.eliteRevealPopupRef.GetComponent<PopupElitePack_Arrow_BriteviaButton>().GotoItem( 0 );
		}
	}
	
	public void ContinueButtonPressed()
	{
		// Hides the child named "ContinueButton" only if this popup has one.
		if ( gameObject.transform.FindChild( "ContinueButton" ) )//the free pack returns to the "hello popup" so need to disable this
		{
			gameObject.transform.FindChild( "ContinueButton" ).gameObject.SetActiveRecursively(false);
		}
		
		//SEND BACK TO MAIN STORE!
		StoreUtilities.Instance.transitionManager.Transition( StoreUtilities.Instance.storeRef, StoreUtilities.Instance.transitionTime );
		StoreUtilities.Instance.currentMainMenuStoreCard = null;
		
		// Free has no case here, so no timestamp is stored for it.
		switch ( m_equipmentPack.packType )
		{
		case EStoreEquipmentPack.Super:
			// The fields are stored in order from second (column 0) to year (column 5);
			// StoreEquipmentResetCountdownTimer reads them back in reverse order as the
			// year-to-second arguments of a DateTime.
			StoreData.Instance.m_EquipmentPackDateTimes[0, 0] = System.DateTime.Now.Second;
			StoreData.Instance.m_EquipmentPackDateTimes[0, 1] = System.DateTime.Now.Minute;
			StoreData.Instance.m_EquipmentPackDateTimes[0, 2] = System.DateTime.Now.Hour;
			StoreData.Instance.m_EquipmentPackDateTimes[0, 3] = System.DateTime.Now.Day;
			StoreData.Instance.m_EquipmentPackDateTimes[0, 4] = System.DateTime.Now.Month;
			StoreData.Instance.m_EquipmentPackDateTimes[0, 5] = System.DateTime.Now.Year;
			StoreData.Instance.m_DidPurchaseNonFreePack[0] = true; //USED FOR STATS, NOT GAMEPLAY CONTROL
			break;
	
		case EStoreEquipmentPack.Elite:
			// Goto item 0 which is the main elite pack window.
			StoreUtilities.Instance.eliteRevealPopupRef.GetComponent<PopupElitePack_Arrow_BriteviaButton>().GotoItem( 0 );
			
			StoreData.Instance.m_EquipmentPackDateTimes[1, 0] = System.DateTime.Now.Second;
			StoreData.Instance.m_EquipmentPackDateTimes[1, 1] = System.DateTime.Now.Minute;
			StoreData.Instance.m_EquipmentPackDateTimes[1, 2] = System.DateTime.Now.Hour;
			StoreData.Instance.m_EquipmentPackDateTimes[1, 3] = System.DateTime.Now.Day;
			StoreData.Instance.m_EquipmentPackDateTimes[1, 4] = System.DateTime.Now.Month;
			StoreData.Instance.m_EquipmentPackDateTimes[1, 5] = System.DateTime.Now.Year;
			StoreData.Instance.m_DidPurchaseNonFreePack[1] = true; //USED FOR STATS, NOT GAMEPLAY CONTROL
			break;
		}
		
		StartCoroutine( StoreUtilities.Instance.ScrollListClearWaitAndUnload( m_scrollList ) );
		
		
		// Must be cleared before SetupMenu runs, or its guard would exit at once.
		m_initialized = false;
		StartCoroutine( SetupMenu( m_equipmentPack ) );
		
		//swap the pack name in the popup: 
		if ( gameObject.name == "PopupFreeScratchToReveal" )
		{
			gameObject.transform.FindChild( "Popup_Header_Label_BriteviaText" ).GetComponent<BriteviaText>().Text = "Free Pack Available!";
		}
		else if ( gameObject.name == "PopupSuperScratchToReveal" )
		{
			gameObject.transform.FindChild( "Popup_Header_Label_BriteviaText" ).GetComponent<BriteviaText>().Text = "Super Pack Available!";
		}
		else
		{
			// Any popup name other than the two checked above gets the Elite header.
			gameObject.transform.FindChild( "Popup_Header_Label_BriteviaText" ).GetComponent<BriteviaText>().Text = "Elite Pack Available!";
		}

		// Saves after the timestamp and purchase flag are written so they persist.
		SaveManager.Save( GlobalData.kSaveName );
		GWalletHelper.ShowAd( "STORE",(int)(Screen.width/1.7), 0, 81 );
	}
}
