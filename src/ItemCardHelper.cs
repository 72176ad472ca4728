using System;
using System.Collections;
using UnityEngine;

public class ItemCardHelper
{
	// The equipment card: an armament card and a charm card behind a DataAdaptor_EquipmentCard.
	public const string kEquipmentCardPrefab = "Cards/EquipmentCard";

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
		GameObject cardObject = UnityEngine.Object.Instantiate(Resources.Load(kEquipmentCardPrefab)) as GameObject;
		cardObject.GetComponent<DataAdaptorBase>().SetData(equipment);
		BaseEquipmentCard card = cardObject.GetComponentInChildren<BaseEquipmentCard>();
		// The card is detached from the prefab root first, so it survives the Destroy of that root
		// below.
		card.transform.parent = null;
		UnityEngine.Object.Destroy(cardObject);
		result(card);
		// Finishes on the first MoveNext. The result callback has already run before the
		// enumerator ends.
		yield break;
	}
}
