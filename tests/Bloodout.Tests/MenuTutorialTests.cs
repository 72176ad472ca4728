/*
 * Walks the menu tutorials through button presses. OpenTutorialsIfNeededHelper starts the purchase
 * tutorial, whose bumps prompt buying a weapon, then a shield, then going to play; leaving for
 * gauntlet select sets the completion flag, and the helper no longer starts it. The new-item hints
 * are checked across two loads of the menu scene from one save folder.
 */
using UnityEngine;
using Xunit;

// The menu tutorials: buying a weapon and a shield, and the hints on new equipment.
public class MenuTutorialTests
{
	[Fact]
	public void ThePurchaseTutorialLeadsThroughBuyingAndWearingAWeaponThenAShieldThenToPlay()
	{
		Game.Boot();
		// 10000 soft currency covers both purchases.
		PlayerInventory.instance.currencySoft = 10000;
		DeathDomeDailyUtilities.Instance.OpenTutorialsIfNeededHelper();
		Engine.Run(1);
		Assert.True(InventoryPurchaseTutorial.Exists());

		Game.Press("WeaponBodyButton");
		// Assert.True takes the clone through Unity's implicit bool conversion, which is false
		// when Find returns null.
		Assert.True(GameObject.Find("BuyWeaponBump(Clone)"));
		Game.Press("Pipe Cleaver/ArmamentCard/PurchaseButton");
		Assert.Equal(101, PlayerEquipped.instance.GetCurrentlyEquipped(EItemType.eIT_WeaponBase).baseType.UID);
		Assert.True(GameObject.Find("ShieldMenuBump(Clone)"));

		BriteviaActionSender.SendBriteviaAction("MENU_INVENTORY", GameObject.Find("Menu_EquipmentSelect"));
		Game.Press("ShieldBodyButton");
		Game.Press("Riot Shield/ArmamentCard/PurchaseButton");
		Assert.Equal(301, PlayerEquipped.instance.GetCurrentlyEquipped(EItemType.eIT_Shield).baseType.UID);
		Assert.True(GameObject.Find("GoToPlayBump(Clone)"));

		// Leaving for gauntlet select ends the tutorial, and the later helper call shows it is not
		// restarted.
		BriteviaActionSender.SendBriteviaAction("MENU_GAUNTLETSELECT", GameObject.Find("Menu_EquipmentSelect"));
		Engine.Run(1);
		Assert.False(InventoryPurchaseTutorial.Exists());
		Assert.True(ApplicationSettings.instance.InventoryPurchaseTutorialComplete);
		DeathDomeDailyUtilities.Instance.OpenTutorialsIfNeededHelper();
		Assert.False(InventoryPurchaseTutorial.Exists());
	}

	[Fact]
	public void APlayerWithMoreThanTheStartingWeaponAndShieldNeedsNoPurchaseTutorialAndTheEquipButtonPutsAnItemOn()
	{
		Game.Boot();
		PlayerInventory.instance.equipment.Add(Game.Item(101, EquipmentInstance.kCommonStart));
		PlayerInventory.instance.equipment.Add(Game.Item(301, EquipmentInstance.kCommonStart));
		// After the check, the completion flag is set.
		Assert.False(InventoryPurchaseTutorial.DoesTutorialNeedToBeDone());
		Assert.True(ApplicationSettings.instance.InventoryPurchaseTutorialComplete);

		Engine.Run(1);
		Game.Press("WeaponBodyButton");
		// EquipButton on an owned card equips the item and shows the card's EquippedTag.
		Game.Press("Pipe Cleaver/ArmamentCard/EquipButton");
		Assert.Equal(101, PlayerEquipped.instance.GetCurrentlyEquipped(EItemType.eIT_WeaponBase).baseType.UID);
		Assert.True(GameObject.Find("Pipe Cleaver/ArmamentCard/EquippedTag").active);
	}

	[Fact]
	public void TheNewItemHintsShowOneKindAtATimeOnceEach()
	{
		string folder = Game.NewSaveFolder();
		Game.Boot(folder);
		EquipmentInstance shield = Game.Item(301, EquipmentInstance.kCommonStart);
		shield.isNew = true;
		PlayerInventory.instance.equipment.Add(shield);
		// With one new shield in the inventory, the menu load shows only the shield hint.
		Application.LoadLevel(InitialGameSetup.GetMenuSceneName());
		Engine.Run(2);
		Assert.True(GameObject.Find("NewShield"));
		Assert.False(GameObject.Find("NewWeapon"));
		Game.Press("NextHint");
		Assert.False(GameObject.Find("NewItemHints"));
		Assert.True(ApplicationSettings.instance.Tutorial_Inventory_NewShieldComplete);

		// Once NextHint has set the shield flag, a second load shows no hints.
		Application.LoadLevel(InitialGameSetup.GetMenuSceneName());
		Engine.Run(2);
		Assert.False(GameObject.Find("NewItemHints"));
	}
}
