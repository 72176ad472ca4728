/*
 * Checks the gauntlet model without the menu. SetCurrentGauntlet builds a gauntlet from its tier,
 * LevelLoader.BeginGauntlet loads its first fight, and LoadNextGauntlet records a win and advances
 * the current gauntlet. PlayerStats turns XP into levels; each test boots a fresh game first.
 */
using UnityEngine;
using Xunit;

public class GauntletTests
{
	[Fact]
	public void AGauntletIsBuiltFromItsTierAndLoadsItsFirstFight()
	{
		Game.Boot();
		// Tier index 1, mission 1 is a fire-weak gauntlet of two fights. The second fight, index
		// 1, is a level 6 medium crab in the Cathedral.
		CurrentGauntlet.instance.SetCurrentGauntlet(1, 0, 1);
		Gauntlet gauntlet = CurrentGauntlet.instance.gauntlet;
		Assert.Equal(2, gauntlet.levelData.Count);
		Assert.Equal(EnemyElementWeakness.Fire, gauntlet.weakness);
		LevelLoaderData crab = gauntlet.levelData[1];
		Assert.Equal("Cathedral", crab.environmentSceneName);
		Assert.Equal(EEnemyType.Crab_Medium, crab.gauntletEnemy.enemyData.enemyTypeKey);
		Assert.Equal(6, crab.gauntletEnemy.level);
		// The expected HP is the base player HP at level 6, times 1.5 and 1.1, rounded to the
		// nearest integer.
		Assert.Equal(Mathf.RoundToInt(PlayerStats.instance.BasePlayerHPAtLevel(6) * 1.5f * 1.1f), crab.gauntletEnemy.hitPoints);
		Assert.False(crab.isBoss);

		LevelLoader.instance.BeginGauntlet(gauntlet);
		Engine.Run(2);
		Assert.Equal("Cathedral", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("Hero_Normal(Clone)"));
		Assert.NotNull(GameObject.Find("Robot(Clone)"));
		// The fight that loads is the first entry, a robot, not the crab inspected above.
		Assert.Equal(EEnemyType.Robot_Easy, CurrentGauntlet.instance.GetCurrentLevelData().Value.gauntletEnemy.enemyData.enemyTypeKey);
	}

	[Fact]
	public void WinningAGauntletOpensTheNextAndTheBehemothOpensTheNextTier()
	{
		Game.Boot();
		CurrentGauntlet.instance.SetCurrentGauntlet(0, 0, 0);
		// Winning tier 0 mission 0 counts one play, opens gauntlet 2 and moves the current
		// gauntlet to mission 1.
		LevelLoader.instance.LoadNextGauntlet();
		Assert.Equal(1, PlayerStats.instance.TierData[0, 0].TimesPlayed[0]);
		Assert.Equal(2, PlayerStats.instance.TierData[0, 0].GauntletUnlocked);
		Assert.Equal(1, CurrentGauntlet.instance.gauntlet.mission);

		CurrentGauntlet.instance.SetCurrentGauntlet(0, 0, GauntletList.kBehemothMission);
		Assert.True(CurrentGauntlet.instance.gauntlet.levelData[0].isBoss);
		// Winning the behemoth finishes the playthrough, opens tier 1's first gauntlet and moves
		// the current gauntlet to tier 1, mission 0.
		LevelLoader.instance.LoadNextGauntlet();
		Assert.Equal(1, PlayerStats.instance.PlaythroughNum[0]);
		Assert.Equal(1, PlayerStats.instance.TierData[1, 0].GauntletUnlocked);
		Assert.Equal(1, CurrentGauntlet.instance.gauntlet.tier);
		Assert.Equal(0, CurrentGauntlet.instance.gauntlet.mission);
	}

	[Fact]
	public void ExperienceCarriesOverLevelsAndCountsFromTheStart()
	{
		Game.Boot();
		// 100 and then 150 XP reach level 2, with 40 left over. GetXpRequired is cumulative, so
		// level 2 needs 250. The fractional level adds 40 of the 225 XP that level 3 needs, giving
		// 2 + 40/225.
		PlayerStats.instance.AddXP(100 + 150 + 40);
		Assert.Equal(2u, PlayerStats.instance.CurrentLevel);
		Assert.Equal(40u, PlayerStats.instance.CurrentXP);
		Assert.Equal(250u, PlayerStats.instance.GetXpRequired(2));
		Assert.Equal(2 + 40f / 225, PlayerStats.instance.GetPlayerLevel(290), 4);
		// The step from level 19 to level 20 costs 750 XP.
		Assert.Equal(750u, PlayerStats.instance.GetXpRequired(20) - PlayerStats.instance.GetXpRequired(19));
	}
}
