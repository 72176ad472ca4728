/*
 * Lazily created singleton that names the four equipment data-bundle tables and reads records from
 * them. GetEquipmentTable maps an item type to its table. GetEquipmentDataForUID scans the tables
 * in turn and initializes the first record whose key matches. Both methods log a warning and
 * return null when nothing matches.
 */
using UnityEngine;

public class EquipmentDatabase
{
	private static EquipmentDatabase m_instance = null;
	public static EquipmentDatabase instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = new EquipmentDatabase();
			}
			return m_instance;
		}
	}

	/// <summary>
	/// Table names are assigned from string literals, which relies on DataBundleRecordTable
	/// converting from a string.
	/// </summary>
	public DataBundleRecordTable armorTable = "Armor";
	public DataBundleRecordTable shieldTable = "Shields";
	public DataBundleRecordTable accessoryTable = "Accessories";
	public DataBundleRecordTable weaponTable = "Weapons";

	public DataBundleRecordTable GetEquipmentTable(EItemType type)
	{
		switch(type)
		{
			case EItemType.eIT_Armor: return armorTable;
			case EItemType.eIT_Shield: return shieldTable;
			case EItemType.eIT_Trinket: return accessoryTable;
			case EItemType.eIT_WeaponBase: return weaponTable;
		}
		Debug.LogWarning("EquipmentDatabase: no equipment table for " + type);
		return null;
	}

	// UIDs are unique over all the equipment tables.
	public EquipmentData GetEquipmentDataForUID(string uid)
	{
		// The search order is weapons, armor, shields, then accessories, and the first table that
		// holds the key wins.
		foreach(DataBundleRecordTable table in new DataBundleRecordTable[] { weaponTable, armorTable, shieldTable, accessoryTable })
		{
			// The table's full key list is fetched on every call, so a lookup can read up to four
			// key lists before it finds a match.
			if(DataBundleRuntime.Instance.GetRecordKeys(typeof(EquipmentData), (string)table, false).Contains(uid))
			{
				return DataBundleRuntime.Instance.InitializeRecord<EquipmentData>(table, uid);
			}
		}
		Debug.LogWarning("EquipmentDatabase: no equipment with UID " + uid);
		return null;
	}
}
