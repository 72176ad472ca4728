using UnityEngine;

public class InventoryBodyButtonScript : MonoBehaviour
{
	public static InventoryBodyButtonScript instance = null;

	public GameObject m_inventoryPurchaseTutorial;
	// The kind of equipment this body part wears.
	public EItemType m_itemType = EItemType.eIT_WeaponBase;

	public static bool Exists()
	{
		return instance != null;
	}

	void Awake()
	{
		// With several body buttons, the last one to wake is instance.
		instance = this;
	}

	void OnDestroy()
	{
		if(instance == this)
		{
			instance = null;
		}
	}

	// Opens the equipment select menu on this body part's kind of equipment; the inventory purchase tutorial is told.
	public void OnBodyButtonPressed()
	{
		// Set before the action is sent, so the menu opens on this body part's type.
		EquipmentSelectMenuScript.MENU_ITEMTYPE = m_itemType;
		// The tutorial hears only of weapon and shield parts.
		if(InventoryPurchaseTutorial.Exists())
		{
			if(m_itemType == EItemType.eIT_WeaponBase)
			{
				InventoryPurchaseTutorial.Get().OnWeaponsMenuSelected();
			}
			else if(m_itemType == EItemType.eIT_Shield)
			{
				InventoryPurchaseTutorial.Get().OnShieldMenuSelected();
			}
		}
		BriteviaActionSender.SendBriteviaAction("MENU_EQUIPMENTSELECT", gameObject, null);
	}
}
