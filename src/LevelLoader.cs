using System.Collections;
using UnityEngine;

public class LevelLoader : MonoBehaviour
{
	public const string kHeroPrefabPath = "Characters/Hero_";

	private static LevelLoader m_instance = null;
	/// <summary>
	/// With none in the scene, a persistent LevelLoader is made, so its coroutines outlive scene
	/// loads.
	/// </summary>
	public static LevelLoader instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(LevelLoader)) as LevelLoader;
			}
			if(m_instance == null)
			{
				GameObject loader = new GameObject("LevelLoader");
				DontDestroyOnLoad(loader);
				m_instance = loader.AddComponent<LevelLoader>();
			}
			return m_instance;
		}
	}

	// The enemy's record, its prefabs loaded, held until the fight no longer needs it.
	private DataBundleRecordHandle<EnemyData> m_enemyRecord = null;

	// A gauntlet begins with nothing gathered, at full health and shield.
	public void BeginGauntlet(Gauntlet gauntlet)
	{
		GatheredLoot.instance.ClearAllGatheredLoot();
		PlayerStats.instance.initializeStats(true);
		CurrentGauntlet.instance.gauntlet = gauntlet;
		gauntlet.currentRound = 0;
		// levelData must hold at least one fight.
		StartCoroutine(LoadRound(gauntlet.levelData[0]));
	}

	private IEnumerator LoadRound(LevelLoaderData fight)
	{
		Debug.Log("LevelLoader: " + fight.environmentSceneName + ", " + fight.heroDatabaseKey + " hero against " + fight.gauntletEnemy.enemyData.enemyTypeKey + " level " + fight.gauntletEnemy.level);
		// The scene swaps at the end of this frame; waiting one frame keeps the hero and enemy out
		// of the scene being torn down.
		Application.LoadLevel(fight.environmentSceneName);
		yield return null;

		// Releases the previous round's enemy record before taking this round's.
		FreeEnemy();
		m_enemyRecord = new DataBundleRecordHandle<EnemyData>(EnemyDatabase.instance.enemyTable, fight.gauntletEnemy.enemyData.enemyTypeKey.ToString());
		// The enemy prefab is read from the record, so spawning waits for the load.
		while(!m_enemyRecord.IsLoaded)
		{
			yield return null;
		}
		Instantiate(Resources.Load(kHeroPrefabPath + fight.heroDatabaseKey));
		Instantiate(m_enemyRecord.Data.enemyPrefab);
		// The loading screen stays up until both fighters exist.
		LoadingScreen.instance.Close();
	}

	// The gauntlet was won: it counts as played, its enemies' classes are known, the key piece found in it is the
	// tier's, the next gauntlet of the tier opens (after the behemoth, which takes the keys back, the next tier) and
	// becomes the current one. The gauntlet menu is told what to show.
	public void LoadNextGauntlet()
	{
		Gauntlet won = CurrentGauntlet.instance.gauntlet;
		// Only season 0 is used.
		PlayerTierData tierData = PlayerStats.instance.TierData[won.tier, 0];
		tierData.TimesPlayed[won.mission]++;
		EKeyPiece key = GatheredLoot.instance.key;
		if(key != EKeyPiece.None)
		{
			tierData.Key1 |= key == EKeyPiece.First;
			tierData.Key2 |= key == EKeyPiece.Second;
			tierData.Key3 |= key == EKeyPiece.Third;
			// The pieces are marked before the behemoth check below, so a piece found in the
			// behemoth's gauntlet is taken back with the rest.
			AddUnlockEffect(GauntletUnlockEffect.EEffectType.VirusGet, won.tier, (int)key - 1);
			GatheredLoot.instance.key = EKeyPiece.None;
		}
		// The effect is queued only when the next gauntlet is newly opened and is not the
		// behemoth's; the count below still rises.
		if(won.mission + 1 < GauntletList.kBehemothMission && tierData.GauntletUnlocked < won.mission + 2)
		{
			AddUnlockEffect(GauntletUnlockEffect.EEffectType.GauntletUnlock, won.tier, won.mission + 1);
		}
		// GauntletUnlocked counts open gauntlets: winning mission 2 opens at least 4, never more
		// than kGauntlets, and it never goes down.
		tierData.GauntletUnlocked = Mathf.Max(tierData.GauntletUnlocked, Mathf.Min(won.mission + 2, GauntletList.kGauntlets));
		foreach(LevelLoaderData fight in won.levelData)
		{
			PlayerStats.instance.HighestLevelEnemyDefeated = Mathf.Max(PlayerStats.instance.HighestLevelEnemyDefeated, fight.gauntletEnemy.level);
			PlayerStats.instance.EnemyClassUnlocked[(int)fight.gauntletEnemy.enemyData.enemyClass] = true;
		}

		int nextTier = won.tier;
		int nextMission = won.mission + 1;
		if(won.mission == GauntletList.kBehemothMission)
		{
			tierData.Key1 = tierData.Key2 = tierData.Key3 = false;
			AddUnlockEffect(GauntletUnlockEffect.EEffectType.VirusReturn, won.tier, won.mission);
			PlayerStats.instance.PlaythroughNum[won.tier]++;
			nextMission = 0;
			// After the last tier the next gauntlet is the same tier's first.
			if(won.tier + 1 < GauntletList.kTiers)
			{
				nextTier = won.tier + 1;
				if(PlayerStats.instance.TierData[nextTier, 0].GauntletUnlocked == 0)
				{
					AddUnlockEffect(GauntletUnlockEffect.EEffectType.GauntletUnlock, nextTier, 0);
				}
				// At least the next tier's first gauntlet is open.
				PlayerStats.instance.TierData[nextTier, 0].GauntletUnlocked = Mathf.Max(PlayerStats.instance.TierData[nextTier, 0].GauntletUnlocked, 1);
			}
		}
		CurrentGauntlet.instance.SetCurrentGauntlet(nextTier, won.playthrough, nextMission);
	}

	/// <summary>
	/// Effects queue in order for the gauntlet menu to show.
	/// </summary>
	private static void AddUnlockEffect(GauntletUnlockEffect.EEffectType effect, int tier, int gauntlet)
	{
		GauntletUnlockEffect unlock = new GauntletUnlockEffect();
		unlock.Effect = effect;
		unlock.Tier = tier;
		unlock.Gauntlet = gauntlet;
		PlayerStats.instance.GauntletUnlocks.Add(unlock);
	}

	// The round's fight is won and scavenged: the next round's fight loads, or the gauntlet complete screen shows.
	// The combat tutorial was the player's first fight, so the daily bonus may come from now on.
	public void OnRoundWon()
	{
		DeathDomeDailyData.Instance.m_After2ndFight = true;
		Gauntlet gauntlet = CurrentGauntlet.instance.gauntlet;
		if(gauntlet.currentRound + 1 < gauntlet.levelData.Count)
		{
			// currentRound advances before the load, so it names the round now under way.
			StartCoroutine(LoadRound(gauntlet.levelData[++gauntlet.currentRound]));
		}
		else
		{
			InGameMenuHelper.instance.DisplayGauntletCompleteScreen();
		}
	}

	public void FreeEnemy()
	{
		if(m_enemyRecord != null)
		{
			m_enemyRecord.Dispose();
			m_enemyRecord = null;
		}
	}
}
