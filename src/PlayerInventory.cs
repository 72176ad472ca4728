/*
 * Holds the player's currencies, owned equipment and stacked consumables, and moves gathered
 * gauntlet loot into them. Consumables are kept as one entry per UID with a count. Adding one
 * increments the count and removing one decrements it, dropping the entry at zero. Save and Load
 * write and read a fixed field order that must match exactly.
 */
using System.Collections.Generic;
using UnityEngine;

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

	// The revive consumable's UID (the combat numbers' revive card).
	public static int kReviveID
	{
		get { return (int)CombatNumbersTable.instance.GetValue(ECombatNumber.ReviveInCombatCardUDID); }
	}

	public void AddConsumable(int uid)
	{
		// A UID that is already held only gains one count, so the list never has two entries with
		// the same UID.
		foreach(ConsumableInstance consumable in consumables)
		{
			if(consumable.Uid == uid)
			{
				consumable.Count++;
				return;
			}
		}
		ConsumableInstance added = new ConsumableInstance();
		added.Uid = uid;
		added.Count = 1;
		consumables.Add(added);
	}

	// One fewer of the consumable; none left takes it off the list.
	public void RemoveConsumable(int uid)
	{
		ConsumableInstance found = consumables.Find(c => c.Uid == uid);
		if(found != null && --found.Count <= 0)
		{
			consumables.Remove(found);
		}
	}

	public int GetReviveCount()
	{
		ConsumableInstance revives = consumables.Find(c => c.Uid == kReviveID);
		return revives != null ? revives.Count : 0;
	}

	public void AddRevives(int count)
	{
		for(int i = 0; i < count; ++i)
		{
			// Each call re-reads the revive UID from the combat numbers table.
			AddConsumable(kReviveID);
		}
	}

	public List<EquipmentInstance> GetEquipmentOfType(EItemType type)
	{
		// Items with no base type are skipped here and in OwnsEquipment.
		return equipment.FindAll(item => item.baseType != null && item.baseType.type == type);
	}

	// Whether the player has an item of the type not yet looked at.
	public bool IsNewEquipment(EItemType type)
	{
		return GetEquipmentOfType(type).Exists(item => item.isNew);
	}

	// Every item of the type the player has or could buy: the owned ones, and a new one of each other in the tables.
	public List<EquipmentInstance> GetAvailableGear(EItemType type)
	{
		List<EquipmentInstance> gear = GetEquipmentOfType(type);
		// Owning any copy of a record hides that record's placeholder. The placeholders are
		// common-rarity instances that are returned but never added to the inventory.
		foreach(EquipmentData data in EquipmentDatabase.instance.GetEquipmentTable(type).EnumerateRecords<EquipmentData>())
		{
			if(!OwnsEquipment(data.UID))
			{
				EquipmentInstance item = new EquipmentInstance();
				item.baseType = data;
				item.rarity = EquipmentInstance.kCommonStart;
				item.level = EquipmentInstance.ItemLevelForRarity(ERarity.Common);
				item.SetupComponents(ERarity.Common);
				gear.Add(item);
			}
		}
		return gear;
	}

	// The loot gathered in the gauntlet becomes the player's: its equipment, currencies and consumables.
	public void GetAllGatheredEquipment()
	{
		GatheredLoot loot = GatheredLoot.instance;
		equipment.AddRange(loot.equipment);
		currencySoft += loot.SoftCurrency;
		// The hard currency is only added to currencyHard locally when the wallet call returns
		// false.
		if(!GWalletHelper.AddCurrency(loot.HardCurrency, "CREDIT_IN_GAME_AWARD", "Scavenged"))
		{
			currencyHard += loot.HardCurrency;
		}
		// Each UID is added one at a time, so repeated UIDs stack into counts.
		loot.consumables.ForEach(AddConsumable);
		// Clearing happens only after the items are copied, so the loot is emptied and a second
		// call adds nothing.
		loot.equipment.Clear();
		loot.consumables.Clear();
		loot.SoftCurrency = loot.HardCurrency = 0;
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
			// Each item is written as these 14 ints and then a bool. Load reads them back in the
			// same order.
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
		// The count read here decides how many 15-value item records follow.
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
			// Each item is rebuilt from its saved fields rather than kept as a stored reference.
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
