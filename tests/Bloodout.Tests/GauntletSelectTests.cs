/*
 * Drives the gauntlet select menu end to end. Each test boots through OpenGauntletSelect, which
 * runs an optional setup callback after Game.Boot and before any frame, so unlocks, XP or a won
 * gauntlet are in place when the menu is built. The helper then sends the menu action and lets the
 * pages slide in. Assertions read text and active flags off the tier page and its cards, or press
 * buttons and follow the started fight by running frames until the hero clone appears or the level
 * name changes.
 */
using System;
using UnityEngine;
using Xunit;

public class GauntletSelectTests
{
	// Boots the game, sets the player up and shows the gauntlet select menu until its pages have slid in.
	static GauntletSelectTierScript OpenGauntletSelect(Action setup = null)
	{
		Game.Boot();
		// fightStarted is a static field and keeps its value between tests, so it is cleared
		// before any test asserts on it.
		GauntletCard.fightStarted = false;
		if (setup != null) setup();
		// The setup runs before this first frame, so the menu built afterwards sees the changed
		// player state.
		Engine.Run(1);
		BriteviaActionSender.SendBriteviaAction("MENU_GAUNTLETSELECT", GameObject.Find("Tabs"));
		// Thirty frames let the slide tween finish before the page is read.
		Engine.Run(30);
		// GetComponentInChildren returns the first tier page under Maps; other pages are reached
		// through the scroll list's Items.
		return GameObject.Find("Maps").GetComponentInChildren<GauntletSelectTierScript>();
	}

	/// <summary>
	/// Reads the BriteviaText on the child at a slash-separated path below root. A missing child
	/// makes Find return null, and the test fails with a NullReferenceException rather than an
	/// assertion.
	/// </summary>
	static string Text(GameObject root, string path)
	{
		return root.transform.Find(path).GetComponent<BriteviaText>().Text;
	}

	[Fact]
	public void ATierPageShowsItsGauntletsAndAnOpenGauntletStartsItsFightButALockedOneCannot()
	{
		GauntletSelectTierScript page = OpenGauntletSelect();
		Assert.Equal("The Slums", page.title.Text);
		Assert.Equal("Boss: Scrapjaw", page.bossName.Text);
		Assert.Equal("Back Alley Brawl", page.gauntlet1Name.Text);
		// With nothing won, only the first gauntlet is open. GameObject.Find only returns active
		// objects, so it also misses the inactive second button.
		Assert.False(page.gauntlet2Button.active);
		Assert.False(page.bossButton.active);
		Assert.Null(GameObject.Find("Gauntlet2Button"));
		// Cards are named GauntletCard_<tier>_<gauntlet>, so this is tier one's second gauntlet:
		// locked, with no active fight button, showing enemy levels 1-2.
		Assert.Equal("1-2", Text(GameObject.Find("GauntletCard_1_2"), "EnemyLevel"));
		Assert.False(GameObject.Find("GauntletCard_1_2").transform.Find("NormalSet/FightButton").gameObject.active);
		// The menu's slide keeps its time for the next showing.
		Assert.Equal(0.5f, GameObject.Find("Maps").transform.parent.GetComponent<BriteviaTweener>().time);

		// An open gauntlet starts its fight at once. The scene load is awaited by polling for the
		// hero clone for up to 30 frames.
		Game.Press("Gauntlet1Button");
		Assert.True(GauntletCard.fightStarted);
		Assert.True(Engine.RunUntil(() => GameObject.Find("Hero_Normal(Clone)") != null, 30));
		Assert.Equal("Ruins", Application.loadedLevelName);
		Assert.Equal(0, CurrentGauntlet.instance.gauntlet.mission);
	}

	[Fact]
	public void ATierPageShowsTheLevelRangeOfItsUnlockedEnemiesRaisedByEachPlaythrough()
	{
		GauntletSelectTierScript page = OpenGauntletSelect(() =>
		{
			// One unlocked enemy class and one finished playthrough, both set before the menu is
			// built, give the 4 - 4 range asserted below.
			PlayerStats.instance.EnemyClassUnlocked[(int)EEnemyClass.Robot] = true;
			PlayerStats.instance.PlaythroughNum[0] = 1;
		});
		Assert.Equal("Enemy Lvl 4 - 4", page.subTitle.Text);
	}

	[Fact]
	public void AWeakWeaponOpensTheUpsellAndBuyingTheRecommendedWeaponStartsTheFightWithIt()
	{
		OpenGauntletSelect(() =>
		{
			// Level 3, 1000 soft currency and three open gauntlets make the third gauntlet
			// playable. The equipped weapon is weaker than the gauntlet asks, so the upsell
			// appears instead of the fight.
			PlayerStats.instance.AddXP(PlayerStats.instance.GetXpRequired(3));
			PlayerInventory.instance.currencySoft = 1000;
			PlayerStats.instance.TierData[0, 0].GauntletUnlocked = 3;
		});
		Game.Press("Gauntlet3Button");
		GameObject upsell = GameObject.Find("WeaponUpsell");
		Assert.NotNull(upsell);
		// Two frames let the upsell fill in its cards before their text is read.
		Engine.Run(2);
		Assert.Equal("20", Text(upsell, "Power"));
		Assert.Equal("Pipe Cleaver", Text(upsell, "Recommended/ArmamentCard(Clone)/Name"));
		Assert.Equal("Rusty Machete", Text(upsell, "Owned/ArmamentCard(Clone)/Name"));

		// Buying takes 750 of the 1000 soft currency, leaving 250. It equips weapon UID 101 and
		// goes straight on to the fight.
		Game.Press("Recommended/ArmamentCard(Clone)/PurchaseButton");
		Assert.Equal(250, PlayerInventory.instance.currencySoft);
		Assert.Equal(101, PlayerEquipped.instance.GetCurrentlyEquipped(EItemType.eIT_WeaponBase).baseType.UID);
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Ruins", 30));
		// Missions are counted from zero, so Gauntlet3Button starts mission 2.
		Assert.Equal(2, CurrentGauntlet.instance.gauntlet.mission);
	}

	[Fact]
	public void TheCardOfAnElementalGauntletRecommendsAWeaponOfItsElement()
	{
		OpenGauntletSelect(() =>
		{
			// Level 5 and one finished playthrough reach tier index 1, where two gauntlets are
			// opened. GauntletCard_2_2 is that tier's second gauntlet, the one GauntletTests shows
			// to be weak to fire.
			PlayerStats.instance.AddXP(PlayerStats.instance.GetXpRequired(5));
			PlayerStats.instance.PlaythroughNum[0] = 1;
			PlayerStats.instance.TierData[1, 0].GauntletUnlocked = 2;
		});
		Game.Press("GauntletCard_2_2/NormalSet/FightButton");
		Engine.Run(2);
		Transform upsell = GameObject.Find("WeaponUpsell").transform;
		Assert.Equal("Scorcher", Text(upsell.gameObject, "Recommended/ArmamentCard(Clone)/Name"));
		Assert.Equal("35", Text(upsell.gameObject, "Power"));
		// Only the recommendation's element indicator is lit, and no fight starts while the upsell
		// is up.
		Assert.True(upsell.Find("Fire").gameObject.active);
		Assert.False(upsell.Find("Blunt").gameObject.active);
		Assert.False(GauntletCard.fightStarted);
	}

	[Fact]
	public void AWonGauntletsKeyAndUnlockPlayOnceOnTheMenuThenTheCardsShowThemForGood()
	{
		GauntletSelectTierScript page = OpenGauntletSelect(() =>
		{
			// Winning tier 0's first gauntlet with the first key piece in the loot, before the
			// menu is built, queues the key and unlock effects for the menu to play.
			CurrentGauntlet.instance.SetCurrentGauntlet(0, 0, 0);
			GatheredLoot.instance.key = EKeyPiece.First;
			LevelLoader.instance.LoadNextGauntlet();
		});
		// The win moves the key piece into the tier data and clears the loot's key. It also queues
		// two entries in GauntletUnlocks for the menu to play.
		Assert.True(PlayerStats.instance.TierData[0, 0].Key1);
		Assert.Equal(EKeyPiece.None, GatheredLoot.instance.key);
		Assert.Equal(2, PlayerStats.instance.GauntletUnlocks.Count);
		Assert.True(page.virusFX.active);
		Assert.Same(page.gauntlet2Button.transform, page.unlockFX.transform.parent);
		Transform card = GameObject.Find("GauntletCard_1_2").transform;
		// Up to 300 frames are allowed for the "Unlocked!" text to spawn on the newly opened card.
		Assert.True(Engine.RunUntil(() => card.Find("SpawnedText") != null, 300));
		Assert.Equal("Unlocked!", card.Find("SpawnedText").GetComponent<BriteviaText>().Text);
		Assert.True(card.Find("NormalSet/FightButton").gameObject.active);
		Assert.False(GameObject.Find("GauntletCard_1_1").transform.Find("Loot1").gameObject.active);
		// The queue drains once the effects have played, so they don't repeat on a later showing.
		Assert.True(Engine.RunUntil(() => PlayerStats.instance.GauntletUnlocks.Count == 0, 60));
	}

	[Fact]
	public void TheMapSnapsToTheLastPageViewedAndAfterABehemothToTheNextTier()
	{
		OpenGauntletSelect();
		// Each page is 1024 wide, so the third page sits at an offset of -2 * 1024. The offset is
		// kept across the MainMenu reload.
		Game.Press("Page3");
		Application.LoadLevel("MainMenu");
		Engine.Run(1);
		BriteviaActionSender.SendBriteviaAction("MENU_GAUNTLETSELECT", GameObject.Find("Tabs"));
		Engine.Run(1);
		Assert.Equal(-2 * 1024, GameObject.Find("Maps").GetComponent<BriteviaScrollList>().Offset.x);
		// Going back to the first page means the jump checked next can only come from the behemoth
		// win.
		Game.Press("Page1");

		OpenGauntletSelect(() =>
		{
			// Winning the behemoth with all three keys clears Key3 and moves to tier index 1. The
			// map then opens on the second page (-1024), whose first gauntlet is Nave Fight.
			CurrentGauntlet.instance.SetCurrentGauntlet(0, 0, GauntletList.kBehemothMission);
			PlayerStats.instance.TierData[0, 0].Key1 = PlayerStats.instance.TierData[0, 0].Key2 = PlayerStats.instance.TierData[0, 0].Key3 = true;
			LevelLoader.instance.LoadNextGauntlet();
		});
		Assert.False(PlayerStats.instance.TierData[0, 0].Key3);
		Assert.Equal(-1024, GameObject.Find("Maps").GetComponent<BriteviaScrollList>().Offset.x);
		Assert.Equal("Nave Fight", GameObject.Find("Maps").GetComponent<BriteviaScrollList>().Items[1].gameObject.GetComponent<GauntletSelectTierScript>().gauntlet1Name.Text);
		Game.Press("Page1");
	}
}
