/*
 * Item card showing a consumable's count and name, with a use button that EnableUse shows or
 * hides.
 */
using UnityEngine;

public class ConsumableCard : ItemCard
{
	public BriteviaButton m_useButton;

	public void SetupCard(ConsumableInstance consumable)
	{
		ComponentData data = ConsumableDatabase.GetComponentData(consumable.Uid);
		// Shows n/a when no record matches the consumable's UID.
		string name = data != null ? StringUtils.GetStringFromStringRef(data.itemNameLookup) : "n/a";
		SetItemName(consumable.Count.ToString() + " " + name);
	}

	public void EnableUse(bool enable)
	{
		if(m_useButton != null)
		{
			PaperDollUtility.SetActiveAndRenderer(m_useButton.gameObject, enable);
		}
	}
}
