using UnityEngine;

// The inventory list of one kind of equipment: a card for each item the player has or can buy. Showing it
// marks the player's level as seen for that kind, so the items unlocked up to that level lose their NEW badge.
public class EquipmentSelectMenuScript : MonoBehaviour
{
	public static EItemType MENU_ITEMTYPE = EItemType.eIT_WeaponBase;

	public BriteviaScrollList m_scrollList;
	// A card with a DataAdaptor_EquipmentCard.
	public GameObject m_cardPrefab;

	// The player's level when this kind of equipment was last seen in its menu (or bought).
	public static int LastViewedCharacterLevel(EItemType type)
	{
		return StoreData.Instance.m_EquipmentSelectIAPLevel[(int)type];
	}

	void OnEnable()
	{
		m_scrollList.Clear();
		foreach(EquipmentInstance item in PlayerInventory.instance.GetAvailableGear(MENU_ITEMTYPE))
		{
			GameObject cardObject = Instantiate(m_cardPrefab) as GameObject;
			cardObject.name = item.FullName();
			m_scrollList.AddObject(cardObject);
			cardObject.GetComponent<DataAdaptorBase>().SetData(item);
			bool owned = PlayerInventory.instance.equipment.Contains(item);
			foreach(BaseEquipmentCard card in cardObject.GetComponentsInChildren<BaseEquipmentCard>())
			{
				card.EnableEquipping(owned);
				card.EnablePurchasing(!owned);
			}
		}
		m_scrollList.Reframe();
		StoreData.Instance.SetEquipmentSelectIAPLevel((int)PlayerStats.instance.CurrentLevel, MENU_ITEMTYPE);
	}
}
