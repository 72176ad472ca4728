/*
 * Keeps sixteen tutorial-completion flags and stores them in SaveData as a fixed sequence of
 * booleans. Save writes them in the order Flags lists them, and Load reads them back one by one in
 * that same order. The two lists must change together: adding, removing or reordering a flag on
 * one side shifts every later value on load. The component is found in the scene on first use and
 * then cached.
 */
using UnityEngine;

public class ApplicationSettings : MonoBehaviour, ISaveable
{
	private static ApplicationSettings m_instance = null;
	/// <summary>
	/// Searches the scene only while nothing is cached, so it repeats the search on every call
	/// until an ApplicationSettings exists, and returns null until then.
	/// </summary>
	public static ApplicationSettings instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(ApplicationSettings)) as ApplicationSettings;
			}
			return m_instance;
		}
	}

	public bool CombatTutorialComplete = false;
	public bool AdvancedCombatTutorialComplete = false;
	public bool GauntletSelectTutorialComplete = false;
	public bool ScavengingTutorialComplete = false;
	public bool StoreTutorialComplete = false;
	public bool UpgradingItemsTutorialComplete = false;
	public bool InventoryPurchaseTutorialComplete = false;
	public bool Tutorial_Combat_ReviveComplete = false;
	public bool Tutorial_Inventory_NewWeaponComplete = false;
	public bool Tutorial_Inventory_NewShieldComplete = false;
	public bool Tutorial_Inventory_NewTrinketComplete = false;
	public bool Tutorial_Inventory_NewShouldersComplete = false;
	public bool Tutorial_Inventory_NewTorsoComplete = false;
	public bool Tutorial_Inventory_NewArmsComplete = false;
	public bool Tutorial_Inventory_NewLegsComplete = false;
	public bool Tutorial_Inventory_NewBootsComplete = false;

	/// <summary>
	/// A snapshot of the current values in save order; changing the returned array leaves the
	/// fields untouched.
	/// </summary>
	private bool[] Flags()
	{
		return new bool[] { CombatTutorialComplete, AdvancedCombatTutorialComplete, GauntletSelectTutorialComplete, ScavengingTutorialComplete,
			StoreTutorialComplete, UpgradingItemsTutorialComplete, InventoryPurchaseTutorialComplete, Tutorial_Combat_ReviveComplete,
			Tutorial_Inventory_NewWeaponComplete, Tutorial_Inventory_NewShieldComplete, Tutorial_Inventory_NewTrinketComplete, Tutorial_Inventory_NewShouldersComplete,
			Tutorial_Inventory_NewTorsoComplete, Tutorial_Inventory_NewArmsComplete, Tutorial_Inventory_NewLegsComplete, Tutorial_Inventory_NewBootsComplete };
	}

	public void Save(SaveData sd)
	{
		foreach(bool flag in Flags())
		{
			sd.WriteData(flag);
		}
	}

	/// <summary>
	/// Each ReadData_Bool takes the next stored value, so this order must match Flags exactly.
	/// </summary>
	public void Load(SaveData sd)
	{
		CombatTutorialComplete = sd.ReadData_Bool();
		AdvancedCombatTutorialComplete = sd.ReadData_Bool();
		GauntletSelectTutorialComplete = sd.ReadData_Bool();
		ScavengingTutorialComplete = sd.ReadData_Bool();
		StoreTutorialComplete = sd.ReadData_Bool();
		UpgradingItemsTutorialComplete = sd.ReadData_Bool();
		InventoryPurchaseTutorialComplete = sd.ReadData_Bool();
		Tutorial_Combat_ReviveComplete = sd.ReadData_Bool();
		Tutorial_Inventory_NewWeaponComplete = sd.ReadData_Bool();
		Tutorial_Inventory_NewShieldComplete = sd.ReadData_Bool();
		Tutorial_Inventory_NewTrinketComplete = sd.ReadData_Bool();
		Tutorial_Inventory_NewShouldersComplete = sd.ReadData_Bool();
		Tutorial_Inventory_NewTorsoComplete = sd.ReadData_Bool();
		Tutorial_Inventory_NewArmsComplete = sd.ReadData_Bool();
		Tutorial_Inventory_NewLegsComplete = sd.ReadData_Bool();
		Tutorial_Inventory_NewBootsComplete = sd.ReadData_Bool();
	}
}
