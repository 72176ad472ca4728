/*
 * Picks the transform where a 3D model is shown, either from an equipment item's base type or from
 * a store card type. Both overloads return null for any kind that has no slot, so callers must
 * handle null.
 */
using UnityEngine;

public class Equipment3DModelTransform_Script : MonoBehaviour
{
	public Transform weaponTransform;
	public Transform armorTransform;
	public Transform shieldTransform;
	public Transform trinketTransform;
	public Transform consumableTransform;
	public Transform consumablePackTransform;
	public Transform doublerTransform;

	public Transform ChooseTransform(EquipmentInstance equipment)
	{
		// A missing item gets the same null result as an unmapped type.
		if(equipment == null)
		{
			return null;
		}
		// Only weapon base, armor, shield and trinket have slots; every other item type falls
		// through to null.
		switch(equipment.baseType.type)
		{
			case EItemType.eIT_WeaponBase: return weaponTransform;
			case EItemType.eIT_Armor: return armorTransform;
			case EItemType.eIT_Shield: return shieldTransform;
			case EItemType.eIT_Trinket: return trinketTransform;
			default: return null;
		}
	}

	public Transform ChooseTransform(EStoreCardType cardType)
	{
		switch(cardType)
		{
			case EStoreCardType.StoreCard_ConsumableSingleType: return consumableTransform;
			case EStoreCardType.StoreCard_ConsumableMultiType: return consumablePackTransform;
			// The two doubler card types fall through to one shared transform.
			case EStoreCardType.StoreCard_Doubler_ExperiencePoints:
			case EStoreCardType.StoreCard_Doubler_ScavengedSkulls: return doublerTransform;
			default: return null;
		}
	}
}
