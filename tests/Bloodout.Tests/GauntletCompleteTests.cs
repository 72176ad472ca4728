/*
 * Plays a gauntlet fight to its end and checks the screens that follow and what they save.
 * StartGauntlet boots the game and starts the chosen tier and mission past the card and the intro.
 * Win ends the fight by giving the enemy a scripted brain, one hit point and a forced break. The
 * tests then fill GatheredLoot and press buttons by path. They also run InitialGameSetup again, or
 * read the store's state, to check that the loot, key, XP, unlocks and tutorial flags were saved
 * or cleared.
 */
using UnityEngine;
using Xunit;

// After a gauntlet's fight: the gauntlet complete screen, the level-up popup, leaving after a win or a loss.
public class GauntletCompleteTests
{
	// Starts the first fight of the tier's gauntlet from the menu, past the enemy's card and the intro.
	static void StartGauntlet(int tier, int mission)
	{
		Game.Boot();
		// The flag is set as the gauntlet card would set it, and leaving after a win or loss must
		// clear it again.
		GauntletCard.fightStarted = true;
		CurrentGauntlet.instance.SetCurrentGauntlet(tier, 0, mission);
		LevelLoader.instance.BeginGauntlet(CurrentGauntlet.instance.gauntlet);
		Assert.True(Engine.RunUntil(() => EnemyCardMenu.instance != null && EnemyCardMenu.instance.continueButton.active, 300));
		EnemyCardMenu.instance.OnContinue();
		Fight.RunUntil(() => Fight.Combat.mCurrentCombatState == CombatStateEnum.Combat, 600);
	}

	// The enemy, at its last hit point and broken, falls to a swipe; the win screen shows.
	internal static void Win()
	{
		// A 60-second idle keeps the enemy from attacking while the killing swipe is made.
		ScriptedBrain.Take(Fight.Enemy).idleTime = 60;
		EnemyStats.instance.Health = 1;
		// Forcing Break lets a single swipe hit the enemy at 1 health and finish the fight.
		Fight.Enemy.enemyFSM.ForceStateChangeImmediate(EnemyStateID.Break, true);
		Fight.Swipe(new Vector2(1, 0));
		Fight.RunUntil(() => Fight.Combat.mCurrentCombatState == CombatStateEnum.Finished, 600);
	}

	[Fact]
	public void AfterTheLastFightAndItsScavengingTheScreenShowsTheGatheredLootAndALevelUpThenContinueKeepsIt()
	{
		GatheredLoot.instance.XP = 100000;
		StartGauntlet(0, 0);
		// Starting a gauntlet clears the XP left over from before, set to 100000 above.
		Assert.Equal(0u, GatheredLoot.instance.XP);
		Win();
		Assert.Equal(EKeyPiece.First, GatheredLoot.instance.key);
		int healthBefore = PlayerStats.instance.MaxHealth;
		// Ten XP more than the next level needs ensures exactly one level-up for the popup to
		// show.
		GatheredLoot.instance.GiveXP(PlayerStats.instance.GetXPToLevel() + 10);
		GatheredLoot.instance.equipment.Add(Game.Item(101, EquipmentInstance.kCommonStart));
		GatheredLoot.instance.consumables.Add(PlayerInventory.kReviveID);
		GatheredLoot.instance.SoftCurrency = 21;
		int soft = PlayerInventory.instance.currencySoft, revives = PlayerInventory.instance.GetReviveCount();

		Game.Press("VictoryMenu/ContinueButton");
		Fight.RunUntil(() => GameObject.Find("GauntletCompleteMenu") != null, 600);
		GauntletCompleteMenuScript complete = GameObject.Find("GauntletCompleteMenu").GetComponent<GauntletCompleteMenuScript>();
		Engine.Run(5);
		Assert.True(complete.m_key.active);
		// The equipment item and the revive added above give the loot list 2 entries.
		Assert.Equal(2, complete.m_gatheredLootScrollList.ItemCount);
		// The camera slides over to the complete screen's spot before the level-up popup appears.
		Fight.RunUntil(() => GameObject.Find("OrthoCamera").transform.position == new Vector3(4000, 0, -500), 30);
		Fight.RunUntil(() => GameObject.Find("Popup_LevelUp(Clone)") != null, 150);
		Assert.Equal("Lvl: 1", complete.m_levelText.Text);
		LevelUpMenu levelUp = GameObject.Find("Popup_LevelUp(Clone)").GetComponent<LevelUpMenu>();
		Engine.Run(1);
		Assert.Equal("1", levelUp.m_levelText.Text);
		// The HP gain shown, and the one cached for the popup, are the new maximum health minus
		// the maximum read before the level-up.
		Assert.Equal("+" + (PlayerStats.instance.MaxHealth - healthBefore), levelUp.m_hpText.Text);
		Assert.Equal("1", Game.Cached("LEVELUP_LEVEL_TEXT"));
		Assert.Equal((PlayerStats.instance.MaxHealth - healthBefore).ToString(), Game.Cached("LEVELUP_HITPOINTS_GAINED_TEXT"));
		Assert.Equal("LevelUpStinger", SoundThemeDatabase.instance.GetComponent<SoundThemePlayer>().lastSoundEvent);
		// The total HP text counts up over several frames until it reaches the new maximum.
		Fight.RunUntil(() => levelUp.m_totalHpText.Text == PlayerStats.instance.MaxHealth.ToString(), 150);
		Game.Press("OKButton");

		Game.Press("GauntletCompleteMenu/ContinueButton");
		Fight.RunUntil(() => Application.loadedLevelName == "blankInventory", 300);
		// The 21 soft currency is banked while the blankInventory scene is up, before the menu
		// returns.
		Assert.Equal(soft + 21, PlayerInventory.instance.currencySoft);
		Fight.RunUntil(() => Application.loadedLevelName == InitialGameSetup.GetMenuSceneName(), 300);
		Assert.False(GauntletCard.fightStarted);
		// The store sets the game up again from the save: what the gauntlet gave was saved.
		Assert.False(InitialGameSetup.m_Initialized);
		// Running setup again reloads everything from the save, so the checks below test what was
		// saved.
		for (System.Collections.IEnumerator setup = InitialGameSetup.SetupGame(); setup.MoveNext(); ) Engine.Frame();
		Assert.Equal(4, PlayerInventory.instance.equipment.Count);
		Assert.Equal(revives + 1, PlayerInventory.instance.GetReviveCount());
		Assert.True(PlayerStats.instance.TierData[0, 0].Key1);
		// The First key piece sets Key1 on the first tier, and finishing mission 0 opens gauntlet
		// 2.
		Assert.Equal(2, PlayerStats.instance.TierData[0, 0].GauntletUnlocked);
	}

	[Fact]
	public void AWonFightGivesTheEnemysExperienceDoubledByTheXPDoublerAndTheNextGauntletStartsAtFullHealth()
	{
		StartGauntlet(0, 1);
		StoreData.Instance.m_DidPurchaseExperiencePointsDoubler = true;
		Win();
		Assert.False(CombatStats.instance.lastFightEvents.fatality);
		// With the doubler bought, the win gives twice the XP for the enemy's level. Mission 1
		// gives no key piece.
		Assert.Equal(2 * (uint)PlayerStats.instance.XpForEnemy(CurrentGauntlet.instance.GetCurrentLevelData().Value.gauntletEnemy.level), GatheredLoot.instance.XP);
		Assert.Equal(EKeyPiece.None, GatheredLoot.instance.key);

		PlayerStats.instance.Health = -9;
		LevelLoader.instance.BeginGauntlet(CurrentGauntlet.instance.gauntlet);
		// Starting the gauntlet again restores full health, even from a negative value such as -9.
		Assert.Equal(PlayerStats.instance.MaxHealth, PlayerStats.instance.Health);
	}

	[Fact]
	public void LeavingAfterAWinKeepsTheGatheredEquipmentAndWithNothingScavengedEarnsTheAchievement()
	{
		StartGauntlet(0, 1);
		Win();
		GatheredLoot.instance.equipment.Add(Game.Item(101, EquipmentInstance.kCommonStart));
		int achieved;
		// TryGetValue leaves the count at 0 when the achievement has no progress yet, so the check
		// below also covers its first award.
		Achievements.Progress.TryGetValue("DDOME_ACHIEVE_ONE_MANS_TRASH", out achieved);

		Game.Press("VictoryMenu/LeaveButton");
		Fight.RunUntil(() => Application.loadedLevelName == InitialGameSetup.GetMenuSceneName(), 60);
		Assert.Equal(4, PlayerInventory.instance.equipment.Count);
		// Leaving with no scavenging counts one more step toward this achievement.
		Assert.Equal(achieved + 1, Achievements.Progress["DDOME_ACHIEVE_ONE_MANS_TRASH"]);
		Assert.False(GauntletCard.fightStarted);
	}

	[Fact]
	public void GivingUpShowsWhatIsLostThenLeavingClearsTheLootAndTheSecondTiersFirstGauntletLeadsToTheStore()
	{
		StartGauntlet(1, 0);
		// Marking the revive tutorial done lets the fight go straight to the revive state once
		// health reaches 0.
		ApplicationSettings.instance.Tutorial_Combat_ReviveComplete = true;
		GatheredLoot.instance.equipment.Add(Game.Item(101, EquipmentInstance.kCommonStart));
		PlayerStats.instance.Health = 0;
		Fight.Combat.TriggerWinLossCinematic();
		Fight.RunUntil(() => Fight.Combat.mCurrentCombatState == CombatStateEnum.Revive, 600);

		Engine.Run(1);
		Game.Press("ReviveMenu/GiveUpButton");
		Game.Press("LostSet/LeaveButton");
		Transform lootLost = GameObject.Find("LootLostMenu").transform;
		Assert.Equal("0", lootLost.Find("RoundCurrent").GetComponent<BriteviaText>().Text);
		Assert.Equal("2", lootLost.Find("RoundTotal").GetComponent<BriteviaText>().Text);
		// The loot-lost screen shows round 0 of 2 and level 0, and the camera moves to its spot.
		Assert.Equal("LVL: 0", lootLost.Find("Level").GetComponent<BriteviaText>().Text);
		Assert.Equal(new Vector3(6000, 0, -500), GameObject.FindGameObjectWithTag("OrthoCamera").transform.position);

		Game.Press("LootLostMenu/ContinueButton");
		Fight.RunUntil(() => Application.loadedLevelName == "Store", 60);
		Assert.Empty(GatheredLoot.instance.equipment);
		Engine.Run(60);
		// The lost item is not added: the inventory keeps its 3 starting pieces, one fewer than
		// after a win.
		Assert.Equal(3, PlayerInventory.instance.equipment.Count);
		// The store set the game up again from the save, which holds it shown.
		Assert.True(ApplicationSettings.instance.StoreTutorialComplete);
	}
}
