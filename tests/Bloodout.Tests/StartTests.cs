/*
 * Boots the game into a fresh save folder twice, checking that a new player gets three items with
 * the first equipped as weapon base, full health and a written save, and that a value saved before
 * the second boot is read back.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void NewPlayerStartsEquippedAndTheNextRunLoadsTheSave()
	{
		string folder = Game.NewSaveFolder();
		Game.Boot(folder);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("Immortal"));
		Assert.Equal(3, PlayerInventory.instance.equipment.Count);
		Assert.Same(PlayerInventory.instance.equipment[0], PlayerEquipped.instance.GetCurrentlyEquipped(EItemType.eIT_WeaponBase));
		Assert.Equal(100, PlayerEquipped.instance.GetCurrentlyEquipped(EItemType.eIT_WeaponBase).baseType.UID);
		Assert.Equal(PlayerStats.instance.MaxHealth, PlayerStats.instance.Health);
		Assert.True(PlayerStats.instance.MaxHealth > PlayerStats.instance.BasePlayerHPAtLevel(0));
		Assert.True(File.Exists(folder + "/" + GlobalData.kSaveName));

		// Changed and saved explicitly, so the second boot can only show 1234 by loading the file.
		PlayerInventory.instance.currencySoft = 1234;
		SaveManager.Save(GlobalData.kSaveName);

		Game.Boot(folder);
		Assert.Equal(1234, PlayerInventory.instance.currencySoft);
		Assert.Equal(3, PlayerInventory.instance.equipment.Count);
		Assert.Same(PlayerInventory.instance.equipment[2], PlayerEquipped.instance.GetCurrentlyEquipped(EItemType.eIT_Shield));
	}
}
