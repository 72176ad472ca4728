using System.Collections;
using UnityEngine;

// Loads a gauntlet's fights: the fight's level, then the hero (Resources/Characters/Hero_<EHeroType>) and the
// enemy prefab of its record. Lives on its own object through every scene.
public class LevelLoader : MonoBehaviour
{
	public const string kHeroPrefabPath = "Characters/Hero_";

	private static LevelLoader m_instance = null;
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

	public void BeginGauntlet(Gauntlet gauntlet)
	{
		CurrentGauntlet.instance.gauntlet = gauntlet;
		gauntlet.currentRound = 0;
		StartCoroutine(LoadRound(gauntlet.levelData[0]));
	}

	private IEnumerator LoadRound(LevelLoaderData fight)
	{
		Debug.Log("LevelLoader: " + fight.environmentSceneName + ", " + fight.heroDatabaseKey + " hero against " + fight.gauntletEnemy.enemyData.enemyTypeKey + " level " + fight.gauntletEnemy.level);
		Application.LoadLevel(fight.environmentSceneName);
		yield return null;

		FreeEnemy();
		m_enemyRecord = new DataBundleRecordHandle<EnemyData>(EnemyDatabase.instance.enemyTable, fight.gauntletEnemy.enemyData.enemyTypeKey.ToString());
		while(!m_enemyRecord.IsLoaded)
		{
			yield return null;
		}
		Instantiate(Resources.Load(kHeroPrefabPath + fight.heroDatabaseKey));
		Instantiate(m_enemyRecord.Data.enemyPrefab);
		LoadingScreen.instance.Close();
	}

	// The gauntlet was won: it counts as played, the next gauntlet of the tier opens (after the behemoth, the next
	// tier) and becomes the current one.
	public void LoadNextGauntlet()
	{
		Gauntlet won = CurrentGauntlet.instance.gauntlet;
		PlayerTierData tierData = PlayerStats.instance.TierData[won.tier, 0];
		tierData.TimesPlayed[won.mission]++;
		tierData.GauntletUnlocked = Mathf.Max(tierData.GauntletUnlocked, Mathf.Min(won.mission + 2, GauntletList.kGauntlets));

		int nextTier = won.tier;
		int nextMission = won.mission + 1;
		if(won.mission == GauntletList.kBehemothMission)
		{
			PlayerStats.instance.PlaythroughNum[won.tier]++;
			nextMission = 0;
			if(won.tier + 1 < GauntletList.kTiers)
			{
				nextTier = won.tier + 1;
				PlayerStats.instance.TierData[nextTier, 0].GauntletUnlocked = Mathf.Max(PlayerStats.instance.TierData[nextTier, 0].GauntletUnlocked, 1);
			}
		}
		CurrentGauntlet.instance.SetCurrentGauntlet(nextTier, won.playthrough, nextMission);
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
