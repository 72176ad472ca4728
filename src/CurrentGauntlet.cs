/*
 * Holds, as a singleton made on first use, the gauntlet being played and the points of interest
 * and scavenge points gathered along it. SetCurrentGauntlet rebuilds the gauntlet from the tier
 * table, turning each filled enemy slot of each matching row into a fight; MakeEnemy scales that
 * fight's enemy stats, and WeaknessOf looks up an elemental weakness. The other methods read the
 * fight at gauntlet.currentRound, so play moves on only when that index is advanced elsewhere.
 */
using System.Collections.Generic;
using UnityEngine;

public class CurrentGauntlet
{
	private static CurrentGauntlet m_instance = null;
	public static CurrentGauntlet instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = new CurrentGauntlet();
			}
			return m_instance;
		}
	}

	public Gauntlet gauntlet = new Gauntlet();
	/// <summary>
	/// Emptied, together with scavangePointsCollected, by clearUsedPOIList.
	/// </summary>
	public List<string> usedPOIs = new List<string>();
	public int scavangePointsCollected = 0;

	// Builds the gauntlet of the tier's mission from the tier table: one fight per enemy, in the tier's level.
	public void SetCurrentGauntlet(int tier, int season, int mission)
	{
		// The new gauntlet is built separately and assigned only at the end, so readers of
		// gauntlet keep seeing the previous one until the build is done.
		Gauntlet next = new Gauntlet();
		next.tier = tier;
		next.mission = mission;
		next.playthrough = season;
		next.levelData = new List<LevelLoaderData>();
		// Every row matching both tier and mission adds fights, in table order, and that order
		// becomes the fight order.
		foreach(TierData tierData in TierDatabase.iter())
		{
			if(tierData.Tier != tier || tierData.Mission != mission)
			{
				continue;
			}
			LevelData level = LevelList.instance.GetLevel(tierData.Level);
			// Each row has five fixed slots. A slot of None is skipped, so a row with enemies in
			// slots 0 and 2 yields two fights.
			EEnemyType[] enemies = { tierData.Enemy0, tierData.Enemy1, tierData.Enemy2, tierData.Enemy3, tierData.Enemy4 };
			int[] levels = { tierData.Enemy0Level, tierData.Enemy1Level, tierData.Enemy2Level, tierData.Enemy3Level, tierData.Enemy4Level };
			for(int i = 0; i < enemies.Length; ++i)
			{
				if(enemies[i] == EEnemyType.None)
				{
					continue;
				}
				LevelLoaderData fight = new LevelLoaderData();
				fight.environmentScene = tierData.Level;
				// Falls back to the enum's name when the level list has no entry for it.
				fight.environmentSceneName = level != null ? level.levelString : tierData.Level.ToString();
				// Every fight of the behemoth mission is a boss fight and uses the super hero
				// record.
				fight.isBoss = mission == GauntletList.kBehemothMission;
				fight.heroDatabaseKey = fight.isBoss ? EHeroType.Super : EHeroType.Normal;
				fight.gauntletEnemy = MakeEnemy(enemies[i], levels[i], tier);
				fight.weakness = WeaknessOf(tier, mission);
				next.levelData.Add(fight);
			}
		}
		// With no fights the gauntlet is still assigned, empty, and its weakness keeps its
		// default.
		if(next.levelData.Count == 0)
		{
			Debug.LogError("CurrentGauntlet: no fights for tier " + tier + " mission " + mission);
		}
		else
		{
			// All fights here share one tier and mission and so one weakness, which is copied from
			// the first fight.
			next.weakness = next.levelData[0].weakness;
		}
		gauntlet = next;
	}

	// The enemy's armour, damage and hit points at its level, scaled from the player's health at that level.
	public GauntletEnemy MakeEnemy(EEnemyType type, int level, int tier)
	{
		GauntletEnemy enemy = new GauntletEnemy();
		enemy.enemyData = DataBundleRuntime.Instance.InitializeRecord<EnemyData>(EnemyDatabase.instance.enemyTable, type.ToString());
		enemy.level = level;
		float damagePercentOfPlayer = CombatNumbersTable.instance.GetValue(ECombatNumber.EnemyDamagePercentOfPlayerHP);
		// Example: a base HP of 200 and a percent of 0.25 give 50, and an enemy with damagePercent
		// 150 then hits for 75.
		int playerHPDamage = Mathf.RoundToInt(PlayerStats.instance.BasePlayerHPAtLevel(level) * damagePercentOfPlayer);
		enemy.ac = Mathf.RoundToInt(enemy.enemyData.armor);
		enemy.damage = Mathf.RoundToInt(playerHPDamage * (enemy.enemyData.damagePercent / 100.0f));
		// Passes tier + 1 as the second argument. An hpPercent of 50 halves the value the table
		// returns.
		enemy.hitPoints = Mathf.RoundToInt(PlayerStats.instance.MaxHPForEnemyLevel(level, tier + 1) * (enemy.enemyData.hpPercent / 100.0f));
		return enemy;
	}

	// The element the gauntlet's enemies are weak to, if it is an elemental gauntlet.
	private static EnemyElementWeakness WeaknessOf(int tier, int mission)
	{
		// The first entry matching tier and mission wins. With no match, None is returned.
		foreach(ElementalGauntlet elemental in GauntletList.instance.elementalGauntlets)
		{
			if(elemental.tier == tier && elemental.mission == mission)
			{
				return elemental.element;
			}
		}
		return EnemyElementWeakness.None;
	}

	// The fight being fought, if the gauntlet has one.
	public LevelLoaderData? GetCurrentLevelData()
	{
		// Null when no gauntlet or fight list is set, or when the round index lies outside the
		// list, as it does once it runs past the last fight.
		if(gauntlet == null || gauntlet.levelData == null || gauntlet.currentRound < 0 || gauntlet.currentRound >= gauntlet.levelData.Count)
		{
			return null;
		}
		return gauntlet.levelData[gauntlet.currentRound];
	}

	public int CompletedFightsInGauntlet()
	{
		// The zero-based round index doubles as the count of fights before the current one.
		return gauntlet.currentRound;
	}

	public int TotalFightsInGauntlet()
	{
		return gauntlet.levelData != null ? gauntlet.levelData.Count : 0;
	}

	public void clearUsedPOIList()
	{
		usedPOIs.Clear();
		scavangePointsCollected = 0;
	}
}
