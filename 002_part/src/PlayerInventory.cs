using System.Collections.Generic;
using UnityEngine;

// What the player owns: currencies, equipment and consumables.
public class PlayerInventory : MonoBehaviour, ISaveable
{
	private static PlayerInventory m_instance = null;
	public static PlayerInventory instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(PlayerInventory)) as PlayerInventory;
			}
			return m_instance;
		}
	}

	public int currencySoft = 0;
	public int currencyHard = 0;
	public List<EquipmentInstance> equipment = new List<EquipmentInstance>();
	public List<ConsumableInstance> consumables = new List<ConsumableInstance>();

	// Wipes the inventory.
	public void Reset()
	{
		currencySoft = 0;
		currencyHard = 0;
		equipment.Clear();
		consumables.Clear();
	}

	public bool OwnsEquipment(int uid)
	{
		foreach(EquipmentInstance item in equipment)
		{
			if(item.baseType != null && item.baseType.UID == uid)
			{
				return true;
			}
		}
		return false;
	}

	public void Save(SaveData sd)
	{
		sd.WriteData(currencySoft);
		sd.WriteData(currencyHard);
		sd.WriteData(equipment.Count);
		foreach(EquipmentInstance item in equipment)
		{
			EquipmentInstance.EquipSaveData data = item.GetSaveData();
			foreach(int value in new int[] { data.level, data.rarity, data.upgradeLevel, data.upgradePoints, data.baseTypeIndex,
				data.component1Base, data.component1Level, data.component1Rarity, data.component2Base, data.component2Level, data.component2Rarity,
				data.component3Base, data.component3Level, data.component3Rarity })
			{
				sd.WriteData(value);
			}
			sd.WriteData(data.isNew);
		}
		sd.WriteData(consumables.Count);
		foreach(ConsumableInstance consumable in consumables)
		{
			sd.WriteData(consumable.Uid);
			sd.WriteData(consumable.Count);
		}
	}

	public void Load(SaveData sd)
	{
		currencySoft = sd.ReadData_Int();
		currencyHard = sd.ReadData_Int();
		equipment.Clear();
		int equipmentCount = sd.ReadData_Int();
		for(int i = 0; i < equipmentCount; ++i)
		{
			EquipmentInstance.EquipSaveData data = new EquipmentInstance.EquipSaveData();
			data.level = sd.ReadData_Int();
			data.rarity = sd.ReadData_Int();
			data.upgradeLevel = sd.ReadData_Int();
			data.upgradePoints = sd.ReadData_Int();
			data.baseTypeIndex = sd.ReadData_Int();
			data.component1Base = sd.ReadData_Int();
			data.component1Level = sd.ReadData_Int();
			data.component1Rarity = sd.ReadData_Int();
			data.component2Base = sd.ReadData_Int();
			data.component2Level = sd.ReadData_Int();
			data.component2Rarity = sd.ReadData_Int();
			data.component3Base = sd.ReadData_Int();
			data.component3Level = sd.ReadData_Int();
			data.component3Rarity = sd.ReadData_Int();
			data.isNew = sd.ReadData_Bool();
			equipment.Add(EquipmentInstance.MakeFromSaveData(data));
		}
		consumables.Clear();
		int consumableCount = sd.ReadData_Int();
		for(int i = 0; i < consumableCount; ++i)
		{
			ConsumableInstance consumable = new ConsumableInstance();
			consumable.Uid = sd.ReadData_Int();
			consumable.Count = sd.ReadData_Int();
			consumables.Add(consumable);
		}
	}
}
