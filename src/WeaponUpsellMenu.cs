/*
 * Shows the weapon warning before a gauntlet fight: the gauntlet's power, its element weakness, a
 * card for the recommended weapon and a card for the equipped one. Start reads the fight details
 * from the persistent cache, records the equipped weapon and builds the cards. Equip presses and
 * purchases from the cards arrive through HandleAction. Update watches for the equipped weapon to
 * change and then starts the fight once through OnContinueTapped, which a continue tap also calls.
 * Analytics events mark when the warning opens and when its object is destroyed.
 */
using UnityEngine;
using System.Collections;

public class WeaponUpsellMenu : MonoBehaviour, IBriteviaActionHandler 
{
	public ArmamentCard m_recommendedItemPrefab = null;
	public ArmamentCard m_ownedItemPrefab = null;

	public GameObject recommendedObj;
	public GameObject ownedObj;

	public BriteviaText powerText;
	public BriteviaText bluntText = null;
	public BriteviaText fireText = null;
	public BriteviaText shockText = null;
	public BriteviaText poisonText = null;
	public BriteviaSprite bluntIcon = null;
	public BriteviaSprite fireIcon = null;
	public BriteviaSprite shockIcon = null;
	public BriteviaSprite poisonIcon = null;

	/// <summary>
	/// Filled in Start; it keeps its defaults if neither cache entry exists.
	/// </summary>
	WeaponUpsellInfo upsellInfo = new WeaponUpsellInfo();

	/// <summary>
	/// The weapon equipped when the menu opened; Update compares against it to spot a new equip.
	/// </summary>
	EquipmentInstance ownWeapon = null;

	/// <summary>
	/// Starts as the recommended card once CreateCards builds it, and afterwards holds the card
	/// last equipped here.
	/// </summary>
	BaseEquipmentCard m_equippedCard = null;
	BaseEquipmentCard m_ownCard = null;

	/// <summary>
	/// Set once the automatic start in Update has fired, so it fires only once.
	/// </summary>
	bool updatedWeapon = false;

	/// <summary>
	/// Returns true for the two actions it handles and false for any other.
	/// </summary>
	bool IBriteviaActionHandler.HandleAction(string action, GameObject sender, object data)
	{
		switch (action)
		{
            // A purchase of the recommended card succeeded, so the card switches from buying to
            // equipping. The cost is logged from the cache, where it must be stored as a boxed
            // int, and an equip action is then sent from the card's object.
            case "TRY_IAP_EQUIPMENTCARD_SUCCESS":
                {
                    m_equippedCard.EnablePurchasing(false);
                    m_equippedCard.EnableEquipping(true);

                    Analytics.instance.LogCustomEvent("Dashboard_HC_Transaction", "Equipment Purchase " + m_equippedCard.Equipment.FullName(), (int)SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.GetData("EQUIPMENTINSTANCE_IAP_COST"), m_equippedCard.Equipment.baseType.UID);
                    BriteviaActionSender.SendBriteviaAction("ItemCardEquipPressed", m_equippedCard.gameObject);

                    return (true);
                }
			case "ItemCardEquipPressed":
                {
                    // The sender may be a child of the card, so the nearest card up the hierarchy
                    // is used. It is dereferenced on the next line, so the sender must sit under
                    // one.
                    BaseEquipmentCard sendingCard = PaperDollUtility.GetComponentAncestor<BaseEquipmentCard>(sender.transform);
                    
                    PlayerEquipped.instance.SetCurrentlyEquipped(sendingCard.Equipment);
                    // The previous m_equippedCard becomes equippable again and both cards are
                    // tagged. The pressed card then becomes m_equippedCard with equipping
                    // disabled.
                    if (m_equippedCard != null)
                    {
                        m_equippedCard.EnableEquipping(true);
                    }

                    if (sendingCard != null && sendingCard.Equipment != null)
                    {
                        sendingCard.Equipment.isNew = false;
                        sendingCard.TagEquipped();
                        if (m_equippedCard != null)
                        {
                            m_equippedCard.TagEquipped();
                        }

                        m_equippedCard = sendingCard;
                        if (m_equippedCard != null)
                        {
                            m_equippedCard.EnableEquipping(false);
                        }
                    }
                    
                    // Stats are rebuilt for the new weapon before saving. A changed weapon also
                    // makes Update start the fight on a later frame once no popup is open.
                    PlayerStats.instance.initializeStats(true);

                    SaveManager.Save(GlobalData.kSaveName);

                    return (true);
                }
		}
		
		return (false);
	}
	
	void Start ()
	{
		// A cached gauntlet card takes precedence: power, weakness, sender and the tier, season
		// and gauntlet are read from it, and the recommended weapon from its own entry. Otherwise
		// a whole cached WeaponUpsellInfo is used.
		if (SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.GetData("WEAPON_UPSELL_GAUNTLET_CARD") != null)
		{
			GauntletCard gauntletCard = (GauntletCard)SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.GetData("WEAPON_UPSELL_GAUNTLET_CARD");
			
			upsellInfo.recommendedWeapon = (EquipmentInstance)SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.GetData("WEAPON_UPSELL_RECOMMENDED_WEAPON");
			upsellInfo.gauntletPower = gauntletCard.GetGauntletPower(false);
			upsellInfo.sender = gauntletCard.gameObject;
			upsellInfo.tier = gauntletCard.tier;
			upsellInfo.gauntlet = gauntletCard.gauntlet;
			upsellInfo.season = gauntletCard.season;
			upsellInfo.weakness = gauntletCard.GetWeakness();
        }
        else if (SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.GetData("WEAPON_UPSELL_INFO") != null)
        {
            upsellInfo = (WeaponUpsellInfo)SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.GetData("WEAPON_UPSELL_INFO");
        }

        Analytics.instance.LogCustomEvent("Weapon_Warning_On", string.Empty, 0, 0);
		
		if (powerText != null)
		{
			powerText.Text = upsellInfo.gauntletPower.ToString();
		}
		
		// Each of the four handled weakness values turns on its own text-and-icon pair and turns
		// off the other three; None shows the blunt pair. Any other value shows none.
		bool noWeak = upsellInfo.weakness == EnemyElementWeakness.None;
		if (bluntText != null)
		{
			bluntText.active = noWeak;
		}
		if (bluntIcon != null)
		{
			bluntIcon.active = noWeak;
		}
		bool fireWeak = upsellInfo.weakness == EnemyElementWeakness.Fire;
		if (fireText != null)
		{
			fireText.active = fireWeak;
		}
		if (fireIcon != null)
		{
			fireIcon.active = fireWeak;
		}
		bool shockWeak = upsellInfo.weakness == EnemyElementWeakness.Shock;
		if (shockText != null)
		{
			shockText.active = shockWeak;
		}
		if (shockIcon != null)
		{
			shockIcon.active = shockWeak;
		}
		bool poisWeak = upsellInfo.weakness == EnemyElementWeakness.Poison;
		if (poisonText != null)
		{
			poisonText.active = poisWeak;
		}
		if (poisonIcon != null)
		{
			poisonIcon.active = poisWeak;
		}
		
		ownWeapon = PlayerEquipped.instance.GetCurrentlyEquipped(EItemType.eIT_WeaponBase);

		StartCoroutine(CreateCards());
	}
	
	/// <summary>
	/// Acts once the equipped weapon differs from the one recorded in Start. While the front-end
	/// popup queue shows a prefab, it returns and checks again next frame. Once clear, it sends
	/// POPUP_NONE and starts the fight.
	/// </summary>
	void Update()
	{
		if (updatedWeapon == false && PlayerEquipped.instance.GetCurrentlyEquipped(EItemType.eIT_WeaponBase) != ownWeapon)
		{
			GameObject pausePopup = GameObject.Find("BriteviaPopupQueueMachine_FrontEnd");
			if (pausePopup != null)
			{
				BriteviaPopupQueueMachine queueMachine = pausePopup.GetComponent<BriteviaPopupQueueMachine>();
				if (queueMachine != null)
				{
					BriteviaState_Prefab popupPrefab = (BriteviaState_Prefab)queueMachine.GetCurrentState();
					if (popupPrefab != null && popupPrefab.HasStatePrefab())
					{
						//break if any popup is open
						return;
					}
				}
			}
			
			updatedWeapon = true;
			
			//Defend against potential closing of the first popup
			BriteviaActionSender.SendBriteviaAction("POPUP_NONE", transform.parent.gameObject);
			OnContinueTapped();
		}
	}
	
	public void OnDestroy()
	{
		Analytics.instance.LogCustomEvent("Weapon_Warning_Off", string.Empty, 0, 0);
	}
	
	/// <summary>
	/// Stores the fight's tier, season and gauntlet in the cache and marks the fight started. It
	/// then sends START_GAUNTLET from the stored sender, which is the gauntlet card's object when
	/// Start read one.
	/// </summary>
	public void OnContinueTapped()
	{
        SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("CURRENT_GAUNTLET_TIER", upsellInfo.tier);
        SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("CURRENT_GAUNTLET_SEASON", upsellInfo.season);
        SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("CURRENT_GAUNTLET_GAUNTLET", upsellInfo.gauntlet);

        GauntletCard.fightStarted = true;

        BriteviaActionSender.SendBriteviaAction("START_GAUNTLET", upsellInfo.sender);
    }
	
	/// <summary>
	/// Does nothing without an object named Tabs. The item type is set before the menu actions are
	/// sent, so the equipment list opens on weapons.
	/// </summary>
	public void OnInventoryTapped()
	{
		GameObject tabsObj = GameObject.Find("Tabs");
		if (tabsObj != null)
		{
			EquipmentSelectMenuScript.MENU_ITEMTYPE = EItemType.eIT_WeaponBase;
			
			BriteviaActionSender.SendBriteviaAction("MENU_INVENTORY", tabsObj);
			BriteviaActionSender.SendBriteviaAction("MENU_EQUIPMENTSELECT_WEAPON", tabsObj);
			
			TabsFrontEndScript tabs = tabsObj.GetComponent<TabsFrontEndScript>();
			if (tabs != null)
			{
				tabs.SelectInventoryButton();
			}
		}
	}
	
	/// <summary>
	/// Builds the recommended card first, then the owned card only if a weapon is equipped, each
	/// waiting for the previous to finish. The delegates store the results in m_equippedCard and
	/// m_ownCard.
	/// </summary>
	public IEnumerator CreateCards()
	{
		yield return StartCoroutine(CreateCard(upsellInfo.recommendedWeapon, true, delegate(BaseEquipmentCard value)
		                                       {
													m_equippedCard = value;
												}));
		
		if (ownWeapon != null)
		{
			yield return StartCoroutine(CreateCard(ownWeapon, false, delegate(BaseEquipmentCard value)
		                                       	{
													m_ownCard = value;
												}));
		}
    }
	
	public IEnumerator CreateCard(EquipmentInstance equipment, bool recommended, System.Action<BaseEquipmentCard> result)
	{
		GameObject equipmentCardObj;
		if (recommended == true)
		{
			equipmentCardObj = Instantiate(m_recommendedItemPrefab.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
		}
		else
		{
			equipmentCardObj = Instantiate(m_ownedItemPrefab.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
		}

        // Waits one frame after instantiating, so the new card has had a frame to start before it
        // is looked up and set up.
        yield return null;
        
        BaseEquipmentCard equipmentCard = equipmentCardObj.GetComponent<BaseEquipmentCard>();
		
		equipmentCard.SetupCard(equipment);
		
		// Each card goes under its matching anchor at a local z of -500.
		equipmentCard.transform.parent = recommended ? recommendedObj.gameObject.transform : ownedObj.gameObject.transform;
		equipmentCard.transform.localPosition = new Vector3(0, 0, -500);
        
		// The recommended card offers equipping if the player owns it and buying otherwise. The
		// owned card offers neither and is display only.
		if (recommended == true)
		{
			if (PlayerInventory.instance.OwnsEquipment(upsellInfo.recommendedWeapon.baseType.UID) == true)
			{
				equipmentCard.EnablePurchasing(false);
			}
			else
			{
				equipmentCard.EnableEquipping(false);
			}
		}
		else
		{
			equipmentCard.EnablePurchasing(false);
			equipmentCard.EnableEquipping(false);
		}
		
		result(equipmentCard);
	}
	
	/// <summary>
	/// Does the same as the purchase-success action. It needs m_equippedCard, so CreateCards must
	/// have built the recommended card, and it needs the cached cost entry.
	/// </summary>
	public void EquipWeapon()
	{
		m_equippedCard.EnablePurchasing(false);
		m_equippedCard.EnableEquipping(true);

        Analytics.instance.LogCustomEvent("Dashboard_HC_Transaction", "Equipment Purchase " + m_equippedCard.Equipment.FullName(), (int)SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.GetData("EQUIPMENTINSTANCE_IAP_COST"), m_equippedCard.Equipment.baseType.UID);
		BriteviaActionSender.SendBriteviaAction("ItemCardEquipPressed", m_equippedCard.gameObject);
	}
}
