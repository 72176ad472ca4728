using UnityEngine;

// The inventory list of one kind of equipment. Showing it marks the player's level as seen for that kind,
// so the items unlocked up to that level lose their NEW badge.
public class EquipmentSelectMenuScript : MonoBehaviour
{
	public static EItemType MENU_ITEMTYPE = EItemType.eIT_WeaponBase;

	public BriteviaScrollList m_scrollList;

	// The player's level when this kind of equipment was last seen in its menu (or bought).
	public static int LastViewedCharacterLevel(EItemType type)
	{
		return StoreData.Instance.m_EquipmentSelectIAPLevel[(int)type];
	}

	void OnEnable()
	{
		StoreData.Instance.SetEquipmentSelectIAPLevel((int)PlayerStats.instance.CurrentLevel, MENU_ITEMTYPE);
	}
}
