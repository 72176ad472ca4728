using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EquipmentSelectMenuScript : MonoBehaviour, IBriteviaActionHandler
{
	/// <summary>
	/// Shared by every instance. BuildCards reads it each time the menu is enabled, so it chooses
	/// which item type is listed.
	/// </summary>
	public static EItemType MENU_ITEMTYPE = EItemType.eIT_WeaponBase;

	public BriteviaScrollList m_scrollList;
	// A card with a DataAdaptor_EquipmentCard.
	public GameObject m_cardPrefab;

	// The player's level when this kind of equipment was last seen in its menu (or bought).
	public static int LastViewedCharacterLevel(EItemType type)
	{
		// Indexed by the item type's integer value, so the array must have a slot for every
		// EItemType passed in.
		return StoreData.Instance.m_EquipmentSelectIAPLevel[(int)type];
	}

	void OnEnable()
	{
		// The list is rebuilt every time the menu is enabled, so what the player owns is read
		// fresh.
		StartCoroutine(BuildCards());
	}

	// The cards are set up the frame after they are made, once they have started.
	IEnumerator BuildCards()
	{
		m_scrollList.Clear();
		List<EquipmentInstance> gear = PlayerInventory.instance.GetAvailableGear(MENU_ITEMTYPE);
		List<GameObject> cardObjects = new List<GameObject>();
		foreach(EquipmentInstance item in gear)
		{
			GameObject cardObject = Instantiate(m_cardPrefab) as GameObject;
			cardObject.name = item.FullName();
			m_scrollList.AddObject(cardObject);
			cardObjects.Add(cardObject);
		}
		yield return null;
		// cardObjects lines up with gear by index, one card per item in build order.
		for(int i = 0; i < gear.Count; ++i)
		{
			EquipmentInstance item = gear[i];
			GameObject cardObject = cardObjects[i];
			cardObject.GetComponent<DataAdaptorBase>().SetData(item);
			// Owned gear can only be equipped, and anything else can only be bought.
			bool owned = PlayerInventory.instance.equipment.Contains(item);
			foreach(BaseEquipmentCard card in cardObject.GetComponentsInChildren<BaseEquipmentCard>())
			{
				card.EnableEquipping(owned);
				card.EnablePurchasing(!owned);
			}
		}
		m_scrollList.Reframe();
		// Stores the current level as the one at which this item type was last seen.
		StoreData.Instance.SetEquipmentSelectIAPLevel((int)PlayerStats.instance.CurrentLevel, MENU_ITEMTYPE);
		if (InventoryPurchaseTutorial.Exists())
		{
			InventoryPurchaseTutorial.Get().OnEquipmentSelectMenuBuildFinishes(this);
		}
	}

	// An item bought here, or whose equip button is pressed, is put on; the inventory purchase tutorial is told.
	bool IBriteviaActionHandler.HandleAction(string action, GameObject sender, object data)
	{
		if (action != "TRY_IAP_EQUIPMENTCARD_SUCCESS" && action != "ItemCardEquipPressed")
		{
			return false;
		}
		// The sender can be a control nested inside the card, so the card is looked up among its
		// ancestors.
		BaseEquipmentCard card = PaperDollUtility.GetComponentAncestor<BaseEquipmentCard>(sender.transform);
		PlayerEquipped.instance.SetCurrentlyEquipped(card.Equipment);
		card.Equipment.isNew = false;
		card.EnablePurchasing(false);
		card.EnableEquipping(true);
		// Every shown card refreshes its equipped tag, not just the one pressed.
		foreach (BaseEquipmentCard shown in m_scrollList.GetComponentsInChildren<BaseEquipmentCard>())
		{
			shown.TagEquipped();
		}
		Debug.Log("Equipped " + card.Equipment.FullName());
		if (InventoryPurchaseTutorial.Exists())
		{
			InventoryPurchaseTutorial.Get().OnEquipmentPurchasedAndEquipped();
		}
		return true;
	}
}
