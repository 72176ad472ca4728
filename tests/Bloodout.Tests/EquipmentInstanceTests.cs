/*
 * Checks EquipmentInstance on its own, outside any fight: how stats come from the base data, level
 * and rolled components, how the rarity roll sets colour, upgrade cap and sell price, and how
 * upgrades, locking and save records behave. The constructor boots the game before every test, so
 * each test starts from freshly loaded databases, player stats and inventory. Items are built with
 * Game.Item from an id and a rarity roll.
 */
using UnityEngine;
using Xunit;

public class EquipmentInstanceTests
{
	public EquipmentInstanceTests()
	{
		Game.Boot();
	}

	[Fact]
	public void StatsComeFromTheDataTheLevelAndTheComponents()
	{
		EquipmentInstance machete = Game.Item(100, EquipmentInstance.kCommonStart);
		Assert.Equal(10f, machete.GetStat(EStatType.BaseDamage), 3);
		EquipmentInstance levelled = Game.Item(100, EquipmentInstance.kCommonStart);
		levelled.level = 2;
		// Each level multiplies base damage by 1.05, so level 2 gives 10 × 1.05 × 1.05 = 11.025.
		Assert.Equal(10f * 1.05f * 1.05f, levelled.GetStat(EStatType.BaseDamage), 3);
		Assert.Equal("Rusty Machete", machete.FullName());

		EquipmentInstance cleaver = Game.Item(101, EquipmentInstance.kCommonStart);
		cleaver.SetupComponents(ERarity.Common);
		Assert.Equal(EComponentTypes.Melee_Low, cleaver.components[0].baseType.componentType);
		// A rolled component adds its own positive base damage on top of the item's 16.
		Assert.Equal(16f + cleaver.components[0].GetStat(EStatType.BaseDamage), cleaver.GetStat(EStatType.BaseDamage), 3);
		Assert.True(cleaver.components[0].GetStat(EStatType.BaseDamage) > 0);
	}

	[Fact]
	public void TheRollGivesRarityColourSlotsAndSellPrice()
	{
		// The rolls mark the rarity edges: 199 is Legendary and 200 Epic, while 999 is Rare and
		// 1000 Uncommon.
		Assert.Equal(ERarity.Legendary, Game.Item(100, 199).Rarity());
		Assert.Equal(ERarity.Epic, Game.Item(100, 200).Rarity());
		Assert.Equal(ERarity.Rare, Game.Item(100, 999).Rarity());
		Assert.Equal(ERarity.Uncommon, Game.Item(100, 1000).Rarity());
		Assert.Equal(ERarity.Common, Game.Item(100, 3100).Rarity());
		Assert.Equal(Color.white, Game.Item(100, EquipmentInstance.kCommonStart).RarityColor());
		// The upgrade cap grows with rarity: 5 for mythic, 1 for common.
		Assert.Equal(5, Game.Item(100, EquipmentInstance.kMythicStart).GetMaxUpgradeLevel());
		Assert.Equal(1, Game.Item(100, EquipmentInstance.kCommonStart).GetMaxUpgradeLevel());
		Assert.True(Game.Item(100, EquipmentInstance.kMythicStart).GetSellAmount() > Game.Item(100, EquipmentInstance.kCommonStart).GetSellAmount());
		// Sell amounts come out in multiples of 5.
		Assert.Equal(0, Game.Item(100, EquipmentInstance.kCommonStart).GetSellAmount() % 5);
	}

	[Fact]
	public void UpgradeSpendsSoftCurrencyUntilTheRarityCap()
	{
		EquipmentInstance shield = Game.Item(300, EquipmentInstance.kUncommonStart);
		float block = shield.GetStat(EStatType.Block);
		int before = PlayerInventory.instance.currencySoft;
		int cost = shield.GetUpgradeCost();
		shield.Upgrade();
		// Each upgrade takes exactly the cost quoted beforehand from the soft currency.
		Assert.Equal(before - cost, PlayerInventory.instance.currencySoft);
		Assert.Equal(1, shield.UpgradeLevel);
		Assert.True(shield.GetStat(EStatType.Block) > block);
		Assert.False(shield.IsFullyUpgraded());
		shield.Upgrade();
		Assert.Equal(2, shield.UpgradeLevel);
		// An uncommon item is capped at two upgrades.
		Assert.True(shield.IsFullyUpgraded());
	}

	[Fact]
	public void ItemsAboveThePlayersLevelAreLockedUnlessOwned()
	{
		EquipmentInstance cleaver = Game.Item(101, EquipmentInstance.kCommonStart);
		Assert.True(cleaver.IsLocked());
		// Reaching level 3 unlocks the cleaver. Dropping back to 0 locks it again unless it is in
		// the inventory.
		PlayerStats.instance.CurrentLevel = 3;
		Assert.False(cleaver.IsLocked());
		PlayerStats.instance.CurrentLevel = 0;
		PlayerInventory.instance.equipment.Add(cleaver);
		Assert.False(cleaver.IsLocked());
	}

	[Fact]
	public void TheSaveRecordMakesTheSameItem()
	{
		EquipmentInstance cleaver = Game.Item(101, EquipmentInstance.kEpicStart);
		cleaver.level = 4;
		cleaver.SetupComponents(ERarity.Epic);
		cleaver.UpgradeLevel = 3;
		cleaver.isNew = true;
		// The round trip must keep the base id, rarity, upgrade level, new flag and the first
		// component. The recomputed damage must match to 3 decimal places.
		EquipmentInstance copy = EquipmentInstance.MakeFromSaveData(cleaver.GetSaveData());
		Assert.Equal(101, copy.baseType.UID);
		Assert.Equal(ERarity.Epic, copy.Rarity());
		Assert.Equal(3, copy.UpgradeLevel);
		Assert.True(copy.isNew);
		Assert.Equal(cleaver.components[0].baseType.UID, copy.components[0].baseType.UID);
		Assert.Equal(cleaver.GetStat(EStatType.BaseDamage), copy.GetStat(EStatType.BaseDamage), 3);
	}
}
