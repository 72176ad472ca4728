/*
 * Drives the Cheat scene by pressing its buttons by label and checks what each cheat changes in
 * the player's inventory, stats and save folder. Each test boots on a save folder, loads the Cheat
 * level and runs two frames before pressing anything. Booting again on the same folder then shows
 * what the cheats wrote to disk rather than held in memory. The last test boots with a null folder
 * and destroys one button's parent by hand to check the menu still swaps its buttons.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CheatMenuTests
{
	/// <summary>
	/// Game.Boot on the folder comes before the level load, and two frames run before the caller
	/// presses any button.
	/// </summary>
	static void OpenCheatMenu(string folder)
	{
		Game.Boot(folder);
		Application.LoadLevel("Cheat");
		Engine.Run(2);
	}

	[Fact]
	public void CheatsGiveCurrencyLevelsAndItemsAndTheNextRunKeepsThem()
	{
		string folder = Game.NewSaveFolder();
		OpenCheatMenu(folder);
		// Gimme! is pressed before each grant to reopen the category list; the item path goes
		// Items, Weapon, the item, then its rarity.
		Game.Press("Gimme!");
		Game.Press("Soft Moneys");
		Game.Press("Gimme!");
		Game.Press("Hard Moneys");
		Game.Press("Gimme!");
		Game.Press("Level: ( 1 )");
		Game.Press("Gimme!");
		Game.Press("Items");
		Game.Press("Weapon");
		Game.Press("UID 103 Volt Axe ofAmperage");
		// No Common rarity is offered for this axe, so Rare is the only choice pressed.
		Assert.Null(Program.FindButton("Common"));
		Game.Press("Rare");

		EquipmentInstance axe = PlayerInventory.instance.equipment.Last();
		Assert.Equal(103, axe.baseType.UID);
		Assert.True(axe.isNew);
		Assert.Equal(ERarity.Rare, axe.Rarity());
		// A new folder ends at 10500 soft and 10010 hard after one press each of Soft Moneys and
		// Hard Moneys.
		Assert.Equal(10500, PlayerInventory.instance.currencySoft);
		Assert.Equal(10010, PlayerInventory.instance.currencyHard);
		Assert.Equal(1u, PlayerStats.instance.CurrentLevel);

		Game.Press("Return To Menu");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// Pausing and then rebooting the same folder proves the currency, level and items were
		// saved.
		Engine.Pause(true);

		Game.Boot(folder);
		Assert.Equal(10500, PlayerInventory.instance.currencySoft);
		Assert.Equal(1u, PlayerStats.instance.CurrentLevel);
		Assert.Equal(4, PlayerInventory.instance.equipment.Count);
	}

	[Fact]
	public void GauntletCheatsAreSavedAndResetWipesThePlayer()
	{
		string folder = Game.NewSaveFolder();
		OpenCheatMenu(folder);
		Game.Press("Unlock All Gauntlets");
		Game.Press("Get All Boss Keys");
		Game.Boot(folder);
		// These values are read back from the save after the reboot: tier 3 gauntlet unlocked to
		// 4, key 3 held, every enemy class unlocked.
		Assert.Equal(4, PlayerStats.instance.TierData[3, 0].GauntletUnlocked);
		Assert.True(PlayerStats.instance.TierData[3, 0].Key3);
		Assert.True(PlayerStats.instance.EnemyClassUnlocked.All(unlocked => unlocked));

		OpenCheatMenu(folder);
		Game.Press("Lock All Gauntlets");
		// Locking leaves only TierData[0, 0] open, at 1; TierData[1, 0] drops to 0.
		Assert.Equal(1, PlayerStats.instance.TierData[0, 0].GauntletUnlocked);
		Assert.Equal(0, PlayerStats.instance.TierData[1, 0].GauntletUnlocked);

		Game.Press("Reset Save Data");
		// Reset deletes the file named GlobalData.kSaveName and also clears the live inventory and
		// tier data at once, with no reboot.
		Assert.False(File.Exists(Path.Combine(folder, GlobalData.kSaveName)));
		Assert.Empty(PlayerInventory.instance.equipment);
		Assert.Equal(0, PlayerStats.instance.TierData[3, 0].GauntletUnlocked);
	}

	[Fact]
	public void AButtonDestroyedElsewhereDoesNotStopTheMenuFromClearing()
	{
		OpenCheatMenu(null);
		// With the Create Gauntlet button's parent already destroyed, Gimme! still shows Soft
		// Moneys and removes Reset Save Data.
		Object.DestroyImmediate(Program.FindButton("Create Gauntlet").transform.parent.gameObject);
		Game.Press("Gimme!");
		Assert.NotNull(Program.FindButton("Soft Moneys"));
		Assert.Null(Program.FindButton("Reset Save Data"));
	}
}
