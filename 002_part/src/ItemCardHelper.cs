using System;
using System.Collections;
using UnityEngine;

// Makes the card that shows an equipment item: the charm card for a trinket, else the armament card.
public class ItemCardHelper
{
	public const string kArmamentCardPrefab = "Cards/ArmamentCard";
	public const string kCharmCardPrefab = "Cards/CharmCard";

	private static ItemCardHelper m_instance = null;
	public static ItemCardHelper instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = new ItemCardHelper();
			}
			return m_instance;
		}
	}

	// A new card set up from the equipment (its model comes in over the next frames), handed to result.
	public IEnumerator CreateCard(EquipmentInstance equipment, Action<BaseEquipmentCard> result)
	{
		string prefab = equipment.baseType.type == EItemType.eIT_Trinket ? kCharmCardPrefab : kArmamentCardPrefab;
		GameObject cardObject = UnityEngine.Object.Instantiate(Resources.Load(prefab)) as GameObject;
		BaseEquipmentCard card = cardObject.GetComponent<BaseEquipmentCard>();
		card.SetupCard(equipment);
		result(card);
		yield break;
	}
}
