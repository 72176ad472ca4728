/*
 * Holds which inventory items the player has equipped, at most one replaced per type through
 * SetCurrentlyEquipped. It saves them as positions in PlayerInventory's equipment list.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerEquipped : MonoBehaviour, ISaveable
{
	private static PlayerEquipped m_instance = null;
	public static PlayerEquipped instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(PlayerEquipped)) as PlayerEquipped;
			}
			return m_instance;
		}
	}

	public List<EquipmentInstance> equipped = new List<EquipmentInstance>();

	// The equipped item of a type; slot picks among several of one type (-1 = the first).
	public EquipmentInstance GetCurrentlyEquipped(EItemType type, int slot = -1)
	{
		int index = 0;
		foreach(EquipmentInstance item in equipped)
		{
			if(item.baseType.type == type)
			{
				// index counts only items of the requested type. With two rings equipped, slot 1
				// returns the second one.
				if(slot < 0 || slot == index)
				{
					return item;
				}
				++index;
			}
		}
		return null;
	}

	public bool IsEquipped(EquipmentInstance item)
	{
		return equipped.Contains(item);
	}

	// Puts the item on in place of the one of its type.
	public void SetCurrentlyEquipped(EquipmentInstance item)
	{
		// Only the first item of that type is removed, so any other items of the same type stay
		// equipped.
		EquipmentInstance current = GetCurrentlyEquipped(item.baseType.type);
		if(current != null)
		{
			equipped.Remove(current);
		}
		equipped.Add(item);
	}

	public void Save(SaveData sd)
	{
		sd.WriteData(equipped.Count);
		foreach(EquipmentInstance item in equipped)
		{
			// An item that is missing from the inventory is written as -1.
			sd.WriteData(PlayerInventory.instance.equipment.IndexOf(item));
		}
	}

	public void Load(SaveData sd)
	{
		equipped.Clear();
		int count = sd.ReadData_Int();
		for(int i = 0; i < count; ++i)
		{
			int index = sd.ReadData_Int();
			// Indices are resolved against the inventory as it stands when this runs, so the
			// inventory must load first. Indices of -1 or out of range are dropped.
			if(index >= 0 && index < PlayerInventory.instance.equipment.Count)
			{
				equipped.Add(PlayerInventory.instance.equipment[index]);
			}
		}
	}
}
