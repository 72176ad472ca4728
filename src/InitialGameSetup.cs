/*
 * Boots the game. Start runs SetupGame, then begins the combat tutorial or loads the main menu.
 * SetupGame is a static coroutine guarded by two static flags, so concurrent callers wait and
 * later calls return at once. It builds the persistent "Immortal" object with the global
 * components, copies the current language's bundle files into the bundle data path and initialises
 * the bundle runtime. It then loads the local save, and a failed load creates and saves a new
 * player. The tutorial helpers build a one-round gauntlet against the enemy with the given brain.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class InitialGameSetup : MonoBehaviour
{
	/// <summary>
	/// Set only at the end of a full SetupGame run.
	/// </summary>
	public static bool m_Initialized = false;
	public static GameObject ActiveMenu = null;

	// A new player's equipment: weapon, armor and shield UIDs.
	public static readonly int[] kStartingEquipmentUIDs = { 100, 200, 300 };

	/// <summary>
	/// True while a SetupGame run is in progress.
	/// </summary>
	private static bool m_SettingUp = false;

	// A new player starts with the combat tutorial, whose outro leads to the menu.
	IEnumerator Start()
	{
		// Setup must finish first, because ApplicationSettings is created inside it.
		yield return StartCoroutine(SetupGame());
		if(!ApplicationSettings.instance.CombatTutorialComplete)
		{
			BuildAndStartTutorial();
		}
		else
		{
			Application.LoadLevel(GetMenuSceneName());
		}
	}

	public static string GetMenuSceneName()
	{
		return "MainMenu";
	}

	public static IEnumerator SetupGame()
	{
		// A second caller waits here, then sees m_Initialized and returns without setting up
		// again.
		while(m_SettingUp)
		{
			yield return null;
		}
		if(m_Initialized)
		{
			yield break;
		}
		m_SettingUp = true;

		// The objects that live through every scene.
		if(GameObject.Find("Immortal") == null)
		{
			// The name must stay "Immortal": ICInAppPurchase.GetInstance passes that name to the
			// adapter, and InAppPurchaseReceiver passes its game object's name.
			GameObject immortal = new GameObject("Immortal");
			DontDestroyOnLoad(immortal);
			immortal.AddComponent<GlobalData>();
			immortal.AddComponent<ApplicationUtilities>();
			immortal.AddComponent<ApplicationSettings>();
			immortal.AddComponent<PlayerStats>();
			immortal.AddComponent<PlayerInventory>();
			immortal.AddComponent<PlayerEquipped>();
			immortal.AddComponent<StoreData>();
			immortal.AddComponent<DeathDomeDailyData>();
			immortal.AddComponent<GlobalActions>();
			// AddComponent runs each component's Awake at once, so IAPManager initialises the
			// purchase plugin during this step.
			immortal.AddComponent<IAPManager>();
			immortal.AddComponent<InAppPurchaseReceiver>();
			immortal.AddComponent<ProcessIAP>();
		}

		// The data for the current language.
		string languageFolder = LanguageConfig.SupportedLanguages[LanguageConfig.LanguageIndex];
		string srcPath = Application.streamingAssetsPath + "/AssetBundles/" + languageFolder;
		string destPath = AssetBundleConfig.BundleDataPath + "/" + languageFolder;
		// CreateDirectory does nothing when the folder already exists.
		Directory.CreateDirectory(destPath);
		foreach(string fileName in new string[] { AssetBundleConfig.DataBundleName, AssetBundleConfig.DataBundleStringList, AssetBundleConfig.BundleAssetInfoName, AssetBundleConfig.BundleAssetList })
		{
			// Files missing from streaming assets are skipped.
			if(File.Exists(srcPath + "/" + fileName))
			{
				BundleUtils.CopyFile(srcPath + "/" + fileName, destPath + "/" + fileName);
			}
		}
		DataBundleRuntime.Initialize();

		// The save.
		SaveData saveData = SaveManager.InitializeSave(GlobalData.kSaveName, SaveTarget.Local | SaveTarget.Cloud);
		SaveManager.AddSaveHandler(GlobalData.kSaveName, GlobalData.Instance);
		IEnumerator load = SaveManager.Load(GlobalData.kSaveName, SaveTarget.Local);
		// Stepping the load enumerator by hand and yielding its values makes setup wait for the
		// load to end before checking the result.
		while(load.MoveNext())
		{
			yield return load.Current;
		}

		if(saveData.Result == SaveResult.Success)
		{
			PlayerStats.instance.initializeStats(false);
		}
		else
		{
			Debug.Log("InitialGameSetup: no save found, starting a new player.");
			StartNewPlayer();
			// The new player is saved at once, so the next start finds a save.
			SaveManager.Save(GlobalData.kSaveName);
		}

		m_Initialized = true;
		m_SettingUp = false;
	}

	// A new player: starting currency, the starting equipment on, full health.
	private static void StartNewPlayer()
	{
		PlayerInventory.instance.Reset();
		PlayerEquipped.instance.equipped.Clear();
		// The table values are cast to int, which drops any fraction.
		PlayerInventory.instance.currencySoft = (int)CombatNumbersTable.instance.GetValue(ECombatNumber.HeroInventory_StartingSC);
		PlayerInventory.instance.currencyHard = (int)CombatNumbersTable.instance.GetValue(ECombatNumber.HeroInventory_StartingHC);
		foreach(int uid in kStartingEquipmentUIDs)
		{
			EquipmentInstance item = new EquipmentInstance();
			// UIDs are looked up as strings, for example 100 as "100".
			item.baseType = EquipmentDatabase.instance.GetEquipmentDataForUID(uid.ToString());
			item.rarity = EquipmentInstance.kCommonStart;
			item.level = EquipmentInstance.ItemLevelForRarity(ERarity.Common);
			item.SetupComponents(ERarity.Common);
			PlayerInventory.instance.equipment.Add(item);
			PlayerEquipped.instance.SetCurrentlyEquipped(item);
		}
		PlayerStats.instance.Reset();
	}

	// The combat tutorials: one fight in the tutorial city against the enemy whose brain teaches it.
	public static void BuildAndStartTutorial()
	{
		StartTutorialFight(EnemyBrainTypes.IronGiantTutorial);
	}

	public static void BuildAndStartAdvancedTutorial()
	{
		StartTutorialFight(EnemyBrainTypes.AdvancedTutorial);
	}

	private static void StartTutorialFight(EnemyBrainTypes brain)
	{
		// Only the first enemy record with the given brain is used; the method returns after
		// starting that fight.
		foreach(EnemyData enemy in EnemyDatabase.instance.enemyTable.EnumerateRecords<EnemyData>())
		{
			if(enemy.enemyBrain != brain)
			{
				continue;
			}
			LevelData level = LevelList.instance.GetLevel(ELevelName.TutorialCity);
			LevelLoaderData fight = new LevelLoaderData();
			fight.environmentScene = ELevelName.TutorialCity;
			// When the level record is missing, the scene name falls back to the enum's name,
			// "TutorialCity".
			fight.environmentSceneName = level != null ? level.levelString : ELevelName.TutorialCity.ToString();
			fight.heroDatabaseKey = EHeroType.Normal;
			fight.weakness = EnemyElementWeakness.None;
			fight.gauntletEnemy = CurrentGauntlet.instance.MakeEnemy(enemy.enemyTypeKey, 1, 0);
			Gauntlet gauntlet = new Gauntlet();
			gauntlet.levelData = new System.Collections.Generic.List<LevelLoaderData>();
			gauntlet.levelData.Add(fight);
			// The gauntlet holds this single fight.
			LevelLoader.instance.BeginGauntlet(gauntlet);
			return;
		}
		Debug.LogError("InitialGameSetup: no enemy with the " + brain + " brain");
	}

	// Brings the player's health in line with the level and equipment after the inventory changed.
	public static void UpdateCurrencyAndHp()
	{
		PlayerStats.instance.initializeStats(false);
	}
}
