/*
 * Opens the elite reveal popup for a multi-type consumable store card and fills its scroll list
 * with consumable cards. showMultiTypeConsumablesPopup starts the helper coroutine with the
 * StoreCard on the same object. The helper picks the popup and scroll list only for the
 * ConsumableMultiType card type, sets the price label, transitions to the popup and waits for
 * SetupMenu. It then records the store as the previous menu and shows the back and get buttons.
 * SetupMenu first waits for game setup and then builds one card per pack record.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShowMultiTypeConsumablesPopup : MonoBehaviour
{
	public GameObject m_consumableCard = null;

	private GameObject m_multiTypeConsumablePackMenuGOB = null;
	private BriteviaScrollList m_multiTypeConsumablePackScrollList = null;     
	private bool m_IsInitialized = false;

	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}

	IEnumerator ShowMultiTypeConsumablesPopupHelper(StoreCard storeCard)
	{
		EStoreCardType cardType = storeCard.CardData.cardType;
		switch (cardType)
		{	
			case EStoreCardType.StoreCard_ConsumableMultiType:
			{
				StoreUtilities.Instance.currentMainMenuStoreCard = storeCard;
				
				m_multiTypeConsumablePackMenuGOB = StoreUtilities.Instance.eliteRevealPopupRef;
				m_multiTypeConsumablePackScrollList = StoreUtilities.Instance.elitePackScrollList;
				
				// These are the settings that need to be set to have the popup look nicer
				{
					// Cost display
					if (storeCard.CardData.hardCost > 0)
					{
						// Hard cost wins when it is above zero; otherwise the soft cost shows,
						// e.g. hardCost 0 and softCost 250 gives "250▲ ".
						StoreUtilities.Instance.eliteRevealBuyButtonLabel.Text = storeCard.CardData.hardCost.ToString() + "▼ ";
					}
					else
					{
						StoreUtilities.Instance.eliteRevealBuyButtonLabel.Text = storeCard.CardData.softCost.ToString() + "▲ ";
					}
				}
			}
				break;
			
			default:
				break;
		}
		
		//transition to the consumable pack menu and populate it with the pack's consumables
		if (m_multiTypeConsumablePackMenuGOB)
		{
			if (StoreUtilities.Instance.transitionManager != null)
			{
				StoreUtilities.Instance.transitionManager.Transition(m_multiTypeConsumablePackMenuGOB, StoreUtilities.Instance.transitionTime);
			}

			// Waiting here means the previous-menu reference and buttons are set only after the
			// cards are built.
			yield return StartCoroutine( SetupMenu(storeCard.CardData) );
			
			StoreUtilities.Instance.previousMenuRef = StoreUtilities.Instance.storeRef;
			StoreUtilities.Instance.currentMainMenuStoreCard = storeCard;

			if (m_multiTypeConsumablePackMenuGOB.transform.FindChild("BackButton"))
				m_multiTypeConsumablePackMenuGOB.transform.FindChild("BackButton").gameObject.SetActiveRecursively(true);
			if (m_multiTypeConsumablePackMenuGOB.transform.FindChild("GetButton"))
				m_multiTypeConsumablePackMenuGOB.transform.FindChild("GetButton").gameObject.SetActiveRecursively(true);

			yield return null;
		}
	}

	public IEnumerator	SetupMenu( StoreItemData itemData )
	{
		yield return StartCoroutine( InitialGameSetup.SetupGame() );

		// The list is built once per component, so later calls reuse the cards. The flag is set
		// only when the pack is non-null, so a null pack is retried on the next call.
		if (!m_IsInitialized)
		{
			ConsumablePackDatabase[] consumablePack = itemData.consumablePack.InitializeRecords<ConsumablePackDatabase>();
			if (consumablePack != null)
			{
				foreach (ConsumablePackDatabase record in consumablePack)
				{
					{
						ComponentData component = record.ConsumableLookup.InitializeRecord<ComponentData>();
						if (component != null)
						{
							{
								//create a new consumable card
								GameObject consumableCard = Instantiate(m_consumableCard) as GameObject;
                        
								//place it in the scroll list
								m_multiTypeConsumablePackScrollList.AddObject(consumableCard);
								ConsumableCard consumableItemCard = consumableCard.GetComponent<ConsumableCard>();
                        
								//hide the use button
								consumableItemCard.m_useButton.gameObject.SetActiveRecursively(false);
                        
								//create consumable instance from our element of data
								ConsumableInstance consumableItem = new ConsumableInstance();
								consumableItem.Uid = component.UID;
								consumableItem.Count = record.Quanity;
                        
								consumableItemCard.SetupCard(consumableItem);
                        
								// Each card takes a frame before Reframe, so a pack of N
								// consumables takes at least N frames to build.
								yield return null;
                        
								m_multiTypeConsumablePackScrollList.Reframe();
							}
						}
					}
				}
				m_IsInitialized = true;
			} // if(consumablePack != null)
		} // if(!m_IsInitialized)
		yield return null; // Allow broadcasts to get through
	}

	/// <summary>
	/// Expects a StoreCard component on this same game object.
	/// </summary>
	public void showMultiTypeConsumablesPopup()
	{
		StartCoroutine( 
			ShowMultiTypeConsumablesPopupHelper(gameObject.GetComponent<StoreCard>()) 
		);
	}

}
