using UnityEngine;

// The inventory screen's body buttons; the menu's one holds the inventory purchase tutorial that the daily bonus
// popup opens when it closes.
public class InventoryBodyButtonScript : MonoBehaviour
{
	public static InventoryBodyButtonScript instance = null;

	public GameObject m_inventoryPurchaseTutorial;

	public static bool Exists()
	{
		return instance != null;
	}

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if(instance == this)
		{
			instance = null;
		}
	}
}
