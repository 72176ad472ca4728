/*
 * Builds equipment cards the way the game does and checks what they display and how their buttons
 * behave. The Card helper drains the card-making coroutine at once, then runs frames so the
 * finished card can be read. Each test boots the game, sets player level, currency or gauntlet
 * progress, and reads card text by child path, the persistent data cache, or the inventory scene's
 * objects. The popup and consumable tests attach their scripts to bare GameObjects and wire the
 * fields by hand.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class EquipmentCardTests
{
	static BaseEquipmentCard Card(EquipmentInstance item)
	{
		// Stays null if the coroutine never calls back, so a failed build shows up as a null card
		// in the caller.
		BaseEquipmentCard card = null;
		IEnumerator make = ItemCardHelper.instance.CreateCard(item, made => card = made);
		// Stepping the enumerator without frames finishes the creation synchronously. The three
		// frames that follow run the new card's own updates before any child is read.
		while(make.MoveNext()) { }
		Engine.Run(3);
		return card;
	}

	static string Text(BaseEquipmentCard card, string path)
	{
		// Throws if the path names no child or the child has no BriteviaText, so a missing label
		// fails the test at once.
		return card.transform.Find(path).GetComponent<BriteviaText>().Text;
	}

	[Fact]
	public void ACardShowsItsItemAndItsButtonsActByOwnership()
	{
		Game.Boot();
		// The player is given the XP for level 8 so the axe counts as available to buy. Resetting
		// the stats later brings back the locked case.
		PlayerStats.instance.AddXP(PlayerStats.instance.GetXpRequired(8));
		EquipmentInstance axe = Game.Item(103, EquipmentInstance.kRareStart);
		BaseEquipmentCard card = Card(axe);
		card.EnablePurchasing(true);
		Assert.IsType<ArmamentCard>(card);
		Assert.Equal("Volt Axe", Text(card, "Name"));
		Assert.Equal(axe.GetItemWorth().ToString(), Text(card, "Power"));
		Assert.Equal(Mathf.RoundToInt(axe.GetBaseStat().Value).ToString(), Text(card, "MainStat"));
		Assert.Equal(axe.GetStatDescription(EStatType.ShockDamage).ValueText, Text(card, "Stat1/Text"));
		Assert.Equal(axe.GetStatDescription(EStatType.ShockProc).ValueText, Text(card, "Stat1/Proc"));
		Assert.Equal(1, card.transform.Find("Stat1/Icon").childCount);
		Assert.Equal("HOT!", card.transform.Find("Badge").GetComponentInChildren<BriteviaText>().Text);
		Assert.True(card.transform.Find("NewTag").gameObject.active);
		Assert.False(card.transform.Find("EquippedTag").gameObject.active);
		// The price of 90 agrees with the purchase below: 100 hard currency goes down to 10.
		Assert.Equal("90▼", Text(card, "PurchaseButton/Price"));

		card.ViewFullStats();
		// Viewing the full stats of an unowned item stores it for the purchase popup, together
		// with the cost line built from the same price.
		Assert.Same(axe, Game.Cached("EQUIPMENTINSTANCE_IAP"));
		Assert.Equal("Buy for 90▼?", Game.Cached("EQUIPMENTINSTANCE_IAP_COST_TAG"));

		PlayerInventory.instance.currencyHard = 100;
		card.AutoPurchase();
		Assert.Equal(10, PlayerInventory.instance.currencyHard);
		Assert.True(PlayerInventory.instance.OwnsEquipment(103));

		BaseEquipmentCard owned = Card(PlayerEquipped.instance.GetCurrentlyEquipped(EItemType.eIT_Armor));
		Assert.True(owned.transform.Find("EquippedTag").gameObject.active);
		owned.ViewFullStats();
		// An owned, equipped item is stored under the full-stats key instead of the purchase key.
		Assert.Same(owned.Equipment, Game.Cached("EQUIPMENTINSTANCE_FULLSTATS"));

		BaseEquipmentCard locked = Card(Game.Item(202, EquipmentInstance.kRareStart));
		PlayerStats.instance.Reset();
		locked.ViewFullStats();
		// After the reset the item-202 card is locked, so viewing it must not offer it for
		// purchase.
		Assert.NotSame(locked.Equipment, Game.Cached("EQUIPMENTINSTANCE_IAP"));
	}

	[Fact]
	public void TheInventoryShowsEachCardsOwnBadgesAndButtonsOnly()
	{
		Game.Boot();
		// Opening three gauntlets in the first tier is what makes the starting machete count as
		// weak.
		PlayerStats.instance.TierData[0, 0].GauntletUnlocked = 3;
		Engine.Run(1);
		// Switching to gauntlet select and then to the inventory makes the menu build the
		// inventory cards from the current state.
		BriteviaActionSender.SendBriteviaAction("MENU_GAUNTLETSELECT", GameObject.Find("Tabs"));
		BriteviaActionSender.SendBriteviaAction("MENU_INVENTORY", GameObject.Find("Tabs"));
		Engine.Run(2);
		// The Rusty Machete is owned, worn and weaker than the open gauntlets ask; the Scorcher is neither owned nor new.
		foreach (string part in new[] { "EquipButton", "EquippedTag", "WeakBadge" })
		{
			Assert.True(GameObject.Find("Rusty Machete/ArmamentCard/" + part).active);
		}
		// GameObject.Find returns only active objects, so these null checks pass whether a part
		// was never made or was hidden.
		Assert.Null(GameObject.Find("Rusty Machete/ArmamentCard/PurchaseButton"));
		Assert.True(GameObject.Find("Scorcher/ArmamentCard/PurchaseButton").active);
		foreach (string part in new[] { "EquipButton", "EquippedTag", "NewTag", "WeakBadge" })
		{
			Assert.Null(GameObject.Find("Scorcher/ArmamentCard/" + part));
		}
	}

	[Fact]
	public void TheUpgradePopupShowsTheItemOneUpgradeOn()
	{
		Game.Boot();
		PlayerStats.instance.AddXP(PlayerStats.instance.GetXpRequired(8));
		EquipmentInstance axe = Game.Item(103, EquipmentInstance.kRareStart);
		axe.SetupComponents(ERarity.Rare);
		float damage = axe.GetStat(EStatType.BaseDamage);
		// The upgraded card starts from a different item, number 100 at common rarity. After two
		// frames it must show the axe one level on, with more base damage than the damage read
		// above.
		BaseEquipmentCard card = Card(axe), upgradedCard = Card(Game.Item(100, EquipmentInstance.kCommonStart));
		EquipmentUpgradePopupScript popup = new GameObject("Popup_Upgrade").AddComponent<EquipmentUpgradePopupScript>();
		popup.card = card;
		popup.upgradedCard = upgradedCard;
		Engine.Run(2);
		Assert.Equal(axe.UpgradeLevel + 1, popup.upgradedCard.Equipment.UpgradeLevel);
		Assert.True(popup.upgradedCard.Equipment.GetStat(EStatType.BaseDamage) > damage);
		// The preview must leave the real axe at upgrade level 0.
		Assert.Equal(0, axe.UpgradeLevel);
	}

	[Fact]
	public void TheAppliedConsumableCardCountsItsConsumablesAndAddsUpTheirBonus()
	{
		Game.Boot();
		AppliedConsumableCard card = new GameObject("Consumable").AddComponent<AppliedConsumableCard>();
		card.m_itemName = new GameObject("Name").AddComponent<BriteviaText>();
		card.m_text = new GameObject("Bonus").AddComponent<BriteviaText>();
		ComponentInstance vial = new ComponentInstance();
		vial.baseType = ConsumableDatabase.GetComponentData(601);
		ConsumableInstance vials = new ConsumableInstance();
		vials.Uid = 601;
		vials.Count = 2;
		card.SetupCard(vials, vial);
		// After the quantity reset one vial's bonus shows: a count of 2 with a 25% boost. Each
		// UpdateCard then adds another 25%, so one more call gives 50%.
		card.ResetConsumableCardQuantity();
		Assert.Equal("2 HEALTH VIAL(s)", card.m_itemName.Text);
		Assert.Equal("Health Boost +25%", card.m_text.Text);
		card.UpdateCard(vial);
		Assert.Equal("Health Boost +50%", card.m_text.Text);
	}
}
