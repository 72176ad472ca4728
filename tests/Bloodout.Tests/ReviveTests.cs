/*
 * Plays several deaths in one fight to check the revive screen. The first revive is free with a
 * tutorial; later ones use an owned revive or are bought for diamonds. A player short of diamonds
 * is sent to the diamond store, and giving up plays the defeat. Die and Revive share the Menu
 * lookup and step the fight until the expected combat state is reached.
 */
using UnityEngine;
using Xunit;

// The hero's death: the enemy's victory, the revive screen, reviving or giving up.
public class ReviveTests
{
	/// <summary>
	/// Null while the revive menu is inactive, since GameObject.Find skips inactive objects.
	/// </summary>
	static ReviveMenuSetup Menu { get { GameObject menu = GameObject.Find("ReviveMenu"); return menu ? menu.GetComponent<ReviveMenuSetup>() : null; } }

	// The enemy's blows bring the hero down; runs until the revive screen is up.
	static ReviveMenuSetup Die()
	{
		PlayerStats.instance.Health = 1;
		Fight.RunUntil(() => Fight.Combat.mCurrentCombatState == CombatStateEnum.Revive, 1800);
		Engine.Run(2);
		return Menu;
	}

	/// <summary>
	/// Presses revive and checks that the hero comes back with full health and block. It then runs
	/// until combat resumes and checks that the menu has closed.
	/// </summary>
	static void Revive()
	{
		Game.Press("ReviveMenu/ReviveButton");
		Assert.Equal(CombatStateEnum.ReviveCinematic, Fight.Combat.mCurrentCombatState);
		Assert.Equal(PlayerStats.instance.MaxHealth, PlayerStats.instance.Health);
		Assert.Equal(PlayerStats.instance.MaxBlock, PlayerStats.instance.Block);
		Fight.RunUntil(() => Fight.Combat.mCurrentCombatState == CombatStateEnum.Combat);
		Assert.Null(Menu);
	}

	[Fact]
	public void TheFallenHeroRevivesFreeTheFirstTimeThenWithOwnedOrBoughtRevivesAndTooPoorIsOfferedDiamonds()
	{
		// Starts against a very easy mercenary with 10 diamonds.
		Fight.Start(EEnemyType.Mercenary_VeryEasy, 10);
		PlayerInventory inventory = PlayerInventory.instance;
		Assert.Equal(10, inventory.currencyHard);

		PlayerStats.instance.Health = 1;
		Fight.RunUntil(() => Fight.Enemy.animPlayer.currAnim == "victory_01", 1800);
		Die();
		Assert.False(HUDVisible.instance.gameObject.active);
		Assert.True(GameObject.Find("ReviveTutorial(Clone)"));
		Revive();
		Assert.True(ApplicationSettings.instance.Tutorial_Combat_ReviveComplete);
		Assert.Equal(0, inventory.GetReviveCount());
		Assert.True(HUDVisible.instance.gameObject.active);

		inventory.AddRevives(1);
		Assert.Equal("1", Die().reviveCountText.Text);
		Assert.True(Menu.useSet.active);
		Revive();
		Assert.Equal(0, inventory.GetReviveCount());

		// With no revives owned, the price is 5 diamonds, and paying takes the 10 down to 5.
		Assert.Equal("5 ▼", Die().reviveButtonPriceText.Text);
		Assert.True(Menu.buySet.active);
		Assert.Equal("50", Menu.diamondStoreCardAmount.Text);
		Revive();
		Assert.Equal(5, inventory.currencyHard);
		Assert.Equal(0, inventory.GetReviveCount());

		// Four diamonds are short of the 5 price, so the camera moves to the buy-diamonds screen
		// and the fight stays in Revive.
		inventory.currencyHard = 4;
		Die();
		Game.Press("ReviveMenu/ReviveButton");
		Fight.RunUntil(() => GameObject.Find("OrthoCamera").transform.position == GameObject.Find("ReviveMenu/BuyHardCurrency/_CameraPosition").transform.position, 60);
		Assert.Equal(4, inventory.currencyHard);
		Assert.Equal(CombatStateEnum.Revive, Fight.Combat.mCurrentCombatState);

		// Giving up shows the lost set, hides the revive button and plays DefeatStinger.
		Game.Press("ReviveMenu/GiveUpButton");
		Assert.True(Menu.lostSet.active);
		Assert.False(Menu.pressButton.active);
		Assert.Equal("DefeatStinger", SoundThemeDatabase.instance.GetComponent<SoundThemePlayer>().lastSoundEvent);
	}

	[Fact]
	public void TheEnemyCelebratesAHeroFallenOutsideItsBlowAndTheTutorialsFreeReviveIsBoughtForNothing()
	{
		Fight.Start();
		// A 60 idle time holds back the enemy's blow, so setting health to 0 brings the hero down
		// outside it.
		ScriptedBrain.Take(Fight.Enemy).idleTime = 60;
		Engine.Run(2);
		PlayerStats.instance.Health = 0;
		Fight.Combat.TriggerWinLossCinematic();
		Fight.RunUntil(() => Fight.Enemy.animPlayer.currAnim == "victory_01", 60);
		Fight.RunUntil(() => Menu != null, 300);

		Engine.Run(2);
		// The first revive is the tutorial's free one, so buying it leaves the 10 diamonds
		// untouched.
		Menu.BuyRevivePack();
		Assert.Equal(10, PlayerInventory.instance.currencyHard);
		Assert.Equal(CombatStateEnum.ReviveCinematic, Fight.Combat.mCurrentCombatState);
	}
}
