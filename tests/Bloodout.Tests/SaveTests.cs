/*
 * Checks the save file. SaveManager.Save writes the player singletons to a fresh folder, and
 * Game.Boot on that folder reads them back. A damaged save loads the state from the previous save,
 * and the options scene's reset button clears the tutorial flags and saves.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
	[Fact]
	public void SavedStateComesBackOnLoad()
	{
		string folder = Game.NewSaveFolder();
		Game.Boot(folder);
		PlayerInventory.instance.currencyHard = 42;
		PlayerStats.instance.CurrentLevel = 3;
		PlayerStats.instance.TierData[1, 0].Key2 = true;
		// A rare item 101 with its rare components and upgrade level 2 is equipped. The reload
		// must restore the equipped item along with its upgrade level, rarity and components.
		EquipmentInstance bought = Game.Item(101, EquipmentInstance.kRareStart);
		bought.SetupComponents(ERarity.Rare);
		bought.UpgradeLevel = 2;
		PlayerInventory.instance.equipment.Add(bought);
		PlayerEquipped.instance.SetCurrentlyEquipped(bought);
		ApplicationSettings.instance.CombatTutorialComplete = true;
		StoreData.Instance.m_VisibleEquipmentCards[1, 0] = 102;
		DeathDomeDailyData daily = DeathDomeDailyData.Instance;
		daily.DidAwardToday = true;
		daily.m_LastAward_Day = 9;
		daily.m_LastAward_Month = 12;
		daily.m_LastAward_Year = 2026;
		daily.ConsecutiveDayCount = 4;
		daily.m_After2ndFight = true;
		SaveManager.Save(GlobalData.kSaveName);

		Game.Boot(folder);
		Assert.Equal(42, PlayerInventory.instance.currencyHard);
		Assert.Equal(3u, PlayerStats.instance.CurrentLevel);
		Assert.True(PlayerStats.instance.TierData[1, 0].Key2);
		EquipmentInstance weapon = PlayerEquipped.instance.GetCurrentlyEquipped(EItemType.eIT_WeaponBase);
		Assert.Equal(101, weapon.baseType.UID);
		Assert.Equal(2, weapon.UpgradeLevel);
		Assert.Equal(ERarity.Rare, weapon.Rarity());
		// Exactly one component comes back for the rare item.
		Assert.Single(weapon.components);
		Assert.True(ApplicationSettings.instance.CombatTutorialComplete);
		Assert.Equal(102, StoreData.Instance.m_VisibleEquipmentCards[1, 0]);
		daily = DeathDomeDailyData.Instance;
		Assert.True(daily.DidAwardToday);
		Assert.Equal(9, daily.m_LastAward_Day);
		Assert.Equal(2026, daily.m_LastAward_Year);
		Assert.Equal(4, daily.ConsecutiveDayCount);
		Assert.True(daily.m_After2ndFight);
	}

	[Fact]
	public void DamagedSaveFallsBackToTheBackup()
	{
		string folder = Game.NewSaveFolder();
		Game.Boot(folder);
		PlayerInventory.instance.currencySoft = 777;
		// The second save overwrites 777 with 888, leaving the 777 state as the earlier save.
		SaveManager.Save(GlobalData.kSaveName);
		PlayerInventory.instance.currencySoft = 888;
		SaveManager.Save(GlobalData.kSaveName);
		string path = folder + "/" + GlobalData.kSaveName;
		byte[] bytes = File.ReadAllBytes(path);
		// Flipping every bit of the middle byte damages the latest save, so loading returns the
		// 777 from the earlier one.
		bytes[bytes.Length / 2] ^= 0xFF;
		File.WriteAllBytes(path, bytes);

		Game.Boot(folder);
		Assert.Equal(777, PlayerInventory.instance.currencySoft);
	}

	[Fact]
	public void ResetTutorialsClearsTheFlagsAndSaves()
	{
		string folder = Game.NewSaveFolder();
		Game.Boot(folder);
		ApplicationSettings settings = ApplicationSettings.instance;
		settings.CombatTutorialComplete = settings.AdvancedCombatTutorialComplete = settings.GauntletSelectTutorialComplete = true;
		settings.ScavengingTutorialComplete = settings.StoreTutorialComplete = settings.UpgradingItemsTutorialComplete = true;
		settings.InventoryPurchaseTutorialComplete = true;
		Application.LoadLevel("Options");
		Engine.Run(1);
		// The reset button writes the save, and Game.Setup reads it back from the folder.
		Game.Press("ResetTutorials");

		Game.Setup(folder);
		settings = ApplicationSettings.instance;
		Assert.False(settings.CombatTutorialComplete || settings.AdvancedCombatTutorialComplete || settings.GauntletSelectTutorialComplete
			|| settings.ScavengingTutorialComplete || settings.StoreTutorialComplete || settings.UpgradingItemsTutorialComplete);
		// The reset leaves the inventory purchase flag set.
		Assert.True(settings.InventoryPurchaseTutorialComplete);
	}
}
