/*
 * Builds an in-game debug menu out of runtime-created text buttons that edit save data,
 * currencies, items, unlocks and language, and that can assemble and launch a one-level gauntlet.
 * Every page is rebuilt from scratch: ClearButtons destroys the previous page's buttons, then
 * CreateTextButton adds new ones that call a handler on this object by method name. Several steps
 * share state held in fields: the page offset for list pages, the chosen item UID, and a
 * LevelLoaderData filled in over the level → enemy → hero → enemy level sequence. The language
 * choice is only stored here and takes effect in ReturnToMain, which must set the language index
 * before it copies the bundle files for that language.
 */
using UnityEngine;
using System.Collections;
using ICSharpCode.SharpZipLib.Zip;
using System.Collections.Generic;
using System.IO;


public class CheatMenuMain : MonoBehaviour {

    /// <summary>
    /// Buttons of the current page only; ClearButtons destroys and empties this list each time a
    /// page is rebuilt.
    /// </summary>
    List<GameObject> mButtons = new List<GameObject>();

    /// <summary>
    /// Filled in step by step by the create-gauntlet sequence: scene names in OnLevelSelected,
    /// enemy data in LoadSelectedEnemy, then stats and hero type in OnEnemyLevelSelected before it
    /// is launched.
    /// </summary>
    LevelLoaderData mGeneratedGauntlet;
    /// <summary>
    /// Set by the hero selection page and read when the gauntlet is finalized in
    /// OnEnemyLevelSelected.
    /// </summary>
    bool mUseSuperHero;
    /// <summary>
    /// Index of the first record shown on a paged list, in steps of five; the item and enemy lists
    /// share it, so entry points reset it to 0.
    /// </summary>
    int mSelectionIndex;
    /// <summary>
    /// UID of the item chosen on an item list page, kept until a rarity is picked for it.
    /// </summary>
    int mIDSelected;

    /// <summary>
    /// Language cycled by SetLanguage; differs from mStartedLanguage only until ReturnToMain
    /// applies it.
    /// </summary>
    int mCurrentLanguage = 0;
    int mStartedLanguage = 0;
    /// <summary>
	// Use this for initialization
	/// </summary>
    void Start()
    {
        // Remembering the starting index lets ReturnToMain skip the bundle reload when the
        // language was not changed.
        mStartedLanguage = LanguageConfig.LanguageIndex;
        mCurrentLanguage = mStartedLanguage;
        // When no GameObject named Immortal is found, game setup runs to completion in a coroutine
        // before any button is built; otherwise the menu is built immediately.
        if (GameObject.Find("Immortal") == null)
        {
            StartCoroutine(loadDataScene());
        }
        else
        {
            CreateReturnButton();
            PopulateMainMenu();
        }
    }
    IEnumerator loadDataScene()
    {
        // Waiting on the nested coroutine keeps the menu from reading databases such as
        // PlayerStats before setup finishes.
        yield return StartCoroutine(InitialGameSetup.SetupGame());
        CreateReturnButton();
        PopulateMainMenu();
    }
	
    /// <summary>
	// Update is called once per frame
	/// </summary>
	void Update () {
	
	}

    /// <summary>
    /// Adds the two persistent navigation buttons shown on every page.
    /// </summary>
    void CreateReturnButton()
    {
        CreateTextButton("Return To Menu", new Vector3(-460, -340, 1), "ReturnToMain");
        CreateTextButton("Return To Main Cheat Menu", new Vector3(80, -340, 1), "OnCheatUsed");
        // Dropping these two buttons from the list keeps ClearButtons from destroying them, so
        // they survive every page rebuild.
        mButtons.Clear();
    }

    void ReturnToMain()
    {
        // The language change is applied only on leaving, and only when it differs from the
        // language active at Start.
        if (mCurrentLanguage != mStartedLanguage)
        {
            //Do everything that Language Selection does:
            LanguageConfig.CurrentLanguage = LanguageConfig.SupportedToSystem[mCurrentLanguage];
            // The index must be set before CopyDataBundleFiles, which picks its language folder
            // from LanguageConfig.LanguageIndex.
            LanguageConfig.LanguageIndex = mCurrentLanguage;
            LanguageConfig.LoadFonts(false);
            string srcPath = Application.streamingAssetsPath + "/AssetBundles";
            // forceUpdate true overwrites existing copies so the newly chosen language's files
            // replace the old ones.
            CopyDataBundleFiles(srcPath, true);
            DataBundleRuntime.Initialize();
         }

        GauntletCard.fightStarted = false;
        // Loading the menu scene follows the language work, so the next scene starts with the new
        // fonts and data bundle.
        Application.LoadLevel(InitialGameSetup.GetMenuSceneName());
        ClearButtons();
    }

    /// <summary>
    /// Shared by every cheat action and by the persistent return button: it rebuilds the main cheat
    /// page.
    /// </summary>
    void OnCheatUsed()
    {
        PopulateMainMenu();
    }

    void ClearSave()
    {
        // The save is initialized with local and cloud targets before the main save and its "alt"
        // variant are deleted.
        SaveManager.InitializeSave(GlobalData.kSaveName, SaveTarget.Local | SaveTarget.Cloud);
        SaveManager.DeleteSave(GlobalData.kSaveName);
        SaveManager.DeleteSave(GlobalData.kSaveName + "alt");
        Debug.LogWarning("Deleted Save file!");

        //Make sure stats and inventory are wiped
        PlayerStats.instance.Reset();
        // The in-memory singletons are reset as well, so current stats, inventory, gauntlet list
        // and achievements match the deleted save.
        PlayerInventory.instance.Reset();
        GauntletList.instance.ResetGauntletList();
        Achievements.Reset();
    }

    /// <summary>
    /// Removes from the front until empty; entries already null are skipped for Destroy but still
    /// removed.
    /// </summary>
    void ClearButtons()
    {
        while (mButtons.Count > 0)
        {
            if (mButtons[0] != null)
            {
                Destroy(mButtons[0]);
            }
            mButtons.RemoveAt(0);
        }
    }

    /// <summary>
    /// For each tier only column 0 of TierData is touched, since the inner loop runs once with
    /// index 0.
    /// </summary>
    void UnlockGauntelets()
    {
        for (int tier = 0; tier < GauntletList.kTiers; ++tier )
        {
            for (int index = 0; index <= 0; ++index )
            {
                if (PlayerStats.instance.TierData[tier, index] == null)
                    continue;

                // Null tier entries are skipped; each existing one gets GauntletUnlocked set to 4.
                PlayerStats.instance.TierData[tier, index].GauntletUnlocked = 4;
            }
        }
        for (int i = 0; i < PlayerStats.instance.EnemyClassUnlocked.Length; i++)
        {
            PlayerStats.instance.EnemyClassUnlocked[i] = true;
        }
        // Changes are saved at once, then the initialized flag is cleared and the gauntlet list
        // rebuilt so it reflects the new unlock values.
        SaveManager.Save(GlobalData.kSaveName);
        InitialGameSetup.m_Initialized = false;
        GauntletList.instance.ResetGauntletList();
    }
    /// <summary>
    /// Mirrors UnlockGauntelets: column 0 of every tier goes to 0, then tier 0 alone is set back to
    /// 1.
    /// </summary>
    void LockGauntlets()
    {
        for (int tier = 0; tier < GauntletList.kTiers; ++tier)
        {
            for (int index = 0; index <= 0; ++index)
            {
                if (PlayerStats.instance.TierData[tier, index] == null)
                    continue;

                PlayerStats.instance.TierData[tier, index].GauntletUnlocked = 0;
            }
        }
        PlayerStats.instance.TierData[0, 0].GauntletUnlocked = 1;
        SaveManager.Save(GlobalData.kSaveName);
        InitialGameSetup.m_Initialized = false;
        GauntletList.instance.ResetGauntletList();
    }

    /// <summary>
    /// Sets all three keys on column 0 of each non-null tier, then saves and rebuilds the gauntlet
    /// list the same way as the unlock cheats.
    /// </summary>
    void GetBossKeys()
    {
         for (int tier = 0; tier < GauntletList.kTiers; ++tier )
         {
             if (PlayerStats.instance.TierData[tier, 0] == null)
                 continue;

             PlayerStats.instance.TierData[tier, 0].Key1 = true;
             PlayerStats.instance.TierData[tier, 0].Key2 = true;
             PlayerStats.instance.TierData[tier, 0].Key3 = true;
         }
         SaveManager.Save(GlobalData.kSaveName);
         InitialGameSetup.m_Initialized = false;
         GauntletList.instance.ResetGauntletList();
    }

    /// <summary>
    /// Builds a parent object with a button child and a text child; callers locate both through
    /// GetComponentInChildren.
    /// </summary>
    GameObject CreateButtonBase()
    {
        GameObject topButtonObj = new GameObject("topButtonObj");
        GameObject buttonObj    = new GameObject("buttonObj");
        GameObject textObj      = new GameObject("text");

        textObj.transform.parent    = topButtonObj.transform;
        buttonObj.transform.parent  = topButtonObj.transform;

        BriteviaButton button   = buttonObj.AddComponent<BriteviaButton>();
        button.EnabledColor = Color.gray;
        button.Size         = new Vector2(200, 50);

        BriteviaText text   = textObj.AddComponent<BriteviaText>();
        text.Localize   = false;
        text.GlyphScale = 0.666f;
        text.Size       = new Vector2(1000, 58); //So text doesnt break UI buttons properly (0.05/lineCount %)
        // The text sits 20 units toward negative z relative to the parent, apart from the button
        // child at the parent's origin.
        textObj.transform.localPosition   = Vector3.back * 20;

        return topButtonObj;
    }

    /// <summary>
    /// The callback is a method name on this GameObject, so renaming a handler in this class
    /// requires updating the string that names it; data is passed to that handler as its argument.
    /// </summary>
    GameObject CreateTextButton(string text, Vector3 position, string callbackFunction = null, BriteviaSendMessageSupport.Argument data = null)
    {
        GameObject button   = CreateButtonBase();
        BriteviaButton innerBtn = button.GetComponentInChildren<BriteviaButton>();
        BriteviaText btnText    = button.GetComponentInChildren<BriteviaText>();
        btnText.Text        = text;

        // Every button is shifted 100 units right and 20 along z from the requested position.
        button.transform.position   = position + new Vector3(100, 0, 20);
        button.name                 = text + "_UI_Button";
        button.transform.parent     = this.gameObject.transform;

        innerBtn.Handler    = this.gameObject;
        innerBtn.onPress    = callbackFunction;
        innerBtn.onPressArg = data;

        // Registering the button here is what lets the next ClearButtons destroy it.
        mButtons.Add(button);
        return button;
    }


    void PopulateMainMenu()
    {
        ClearButtons();
        CreateTextButton("Gimme!", new Vector3(-450, 305, 1), "PopulateGiveMenu");
        CreateTextButton("Create Gauntlet", new Vector3(-450, 220, 1), "PopulateLevelSelectMenu");
        CreateTextButton("Reset Save Data", new Vector3(-450, 145, 1), "ClearSave");
        CreateTextButton("Unlock All Gauntlets", new Vector3(-450, 75, 1), "UnlockGauntelets");
        CreateTextButton("Lock All Gauntlets", new Vector3(-450, 0, 1), "LockGauntlets");
        CreateTextButton("Get All Boss Keys", new Vector3(-450, -75, 1), "GetBossKeys");
        // The asterisk marks the label while the localization test flag is on.
        if (StringUtils.m_TestLoc) { CreateTextButton("*Test Localization", new Vector3(-450, -150, 1), "TestLocalization"); }
        else { CreateTextButton("Test Localization", new Vector3(-450, -150, 1), "TestLocalization"); }
        // The label shows the pending language, which may differ from the active one until
        // ReturnToMain.
        CreateTextButton("Current Loc Language is " + LanguageConfig.SupportedLanguages[mCurrentLanguage], new Vector3(-450, -225, 1), "SetLanguage");
    }

    void PopulateGiveMenu()
    {
        ClearButtons();
        // No callback is given, so this button only acts as a page heading.
        CreateTextButton("Gimme!", new Vector3(-450, 305, 1));

        Vector3 buttonPos = new Vector3(-200, 305, 1);
        Vector3 downOffset = new Vector3(0, -120, 0);
        CreateTextButton("Soft Moneys", buttonPos, "GiveSoftCurrency");
        buttonPos += downOffset;
         CreateTextButton("Hard Moneys", buttonPos, "GiveHardCurrency");
        buttonPos += downOffset;
        CreateTextButton("Give TapJoy Points", buttonPos, "GiveTapJoyPoints");
        buttonPos += downOffset;
        CreateTextButton("Items", buttonPos, "PopulateItemCategoryMenu");
        buttonPos += downOffset;
        // CurrentLevel is shown plus one; for example a stored level of 0 reads "Level: ( 1 )".
        CreateTextButton("Level: ( " + (PlayerStats.instance.CurrentLevel + 1) + " ) ", buttonPos, "GiveLevel");
    }

    void GiveLevel()
    {
        if (PlayerStats.Exists())
        {
            // Adds exactly the XP GetXPToLevel reports, presumably one level's worth; nothing
            // happens when PlayerStats does not exist.
            PlayerStats.instance.AddXP(PlayerStats.instance.GetXPToLevel());
        }

        OnCheatUsed();
    }

    void GiveSoftCurrency()
    {
        // Adds directly to the inventory field, with no wallet involved, unlike GiveHardCurrency.
        PlayerInventory.instance.currencySoft += 10000;
        OnCheatUsed();
    }

    void GiveHardCurrency()
    {
        // Add through wallet but don't trigger events
	    if(GWalletHelper.AddCurrency(10000, "CREDIT_IN_GAME_AWARD", "Cheat Menu - Add Currency") == false)
	    {
            // No currency on wallet, give it anyway
		    PlayerInventory.instance.currencyHard += 10000;
	    }

        OnCheatUsed();
    }

    void GiveTapJoyPoints()
    {
        TapjoyInterface.DebugGivePoints(50);
        OnCheatUsed();
    }

    void TestLocalization()
    {
        // Flips the static flag and rebuilds the page so the label prefix updates.
        StringUtils.m_TestLoc = !StringUtils.m_TestLoc;
        PopulateMainMenu();
    }

    void SetLanguage()
    {
        // Cycles with wrap-around: with three supported languages the index goes 0, 1, 2, 0.
        mCurrentLanguage++;
        if (mCurrentLanguage >= LanguageConfig.SupportedLanguages.Length)
        {
            mCurrentLanguage = 0;
        }
        PopulateMainMenu();
    }

    void PopulateItemCategoryMenu()
    {
        ClearButtons();
        // Each category list starts at its first page.
        mSelectionIndex = 0;

        Vector3 buttonPos = new Vector3(-340, 305, 1);
        Vector3 downOffset = new Vector3(0, -75, 0);
        CreateTextButton("Armor", buttonPos, "PopulateArmorMenu");
        buttonPos += downOffset;
        CreateTextButton("Shield", buttonPos, "PopulateShieldMenu");
        buttonPos += downOffset;
        CreateTextButton("Trinket", buttonPos, "PopulateTrinketMenu");
        buttonPos += downOffset;
        CreateTextButton("Weapon", buttonPos, "PopulateWeaponMenu");
        buttonPos += downOffset;
    }

    /// <summary>
    /// Shows a "Give All" button and up to five armor records starting at mSelectionIndex; for
    /// example with mSelectionIndex 10, records 10 to 14 are listed.
    /// </summary>
    void PopulateArmorMenu()
    {
        ClearButtons();

        Vector3 buttonPos = new Vector3(-340, 305, 1);
        Vector3 downOffset = new Vector3(0, -75, 0);
        CreateTextButton("Give All", buttonPos, "GiveAllArmor");
        buttonPos += downOffset;

        int count = 0;
        foreach (EquipmentData data in EquipmentDatabase.instance.armorTable.EnumerateRecords<EquipmentData>())
        {
            // All records are enumerated and counted, but only those inside the current
            // five-record window get buttons.
            if (count >= mSelectionIndex && count < mSelectionIndex + 5)
            {
                // Labels read prefix2, name, suffix, each affix only when not none; with no
                // prefix2 and a suffix this gives "Name Suffix".
                string labelName = "";
                if (data.prefix2 != EItemPrefix2.none)
                    labelName += data.prefix2.ToString() + " ";
                labelName += StringUtils.GetStringFromStringRef(data.itemNameLookup);
                if (data.suffix != EItemSuffix.none)
                    labelName += " " + data.suffix.ToString();

                // The UID passed here reaches OnItemUIDSelected as its int argument.
                CreateTextButton(labelName, buttonPos, "OnItemUIDSelected", data.UID);
                buttonPos += downOffset;
            }
            count++;
        }

        CreateTextButton("Next Page", new Vector3(70, -280, 1), "NextArmorMenu");
        CreateTextButton("Previous Page", new Vector3(-350, -280, 1), "PreviousArmorMenu");
    }

    void NextArmorMenu()
    {
        // Advances with no upper bound; past the last record the page shows only Give All and the
        // navigation buttons.
        mSelectionIndex += 5;
        PopulateArmorMenu();
    }
    void PreviousArmorMenu()
    {
        // The page is neither changed nor rebuilt on the first page.
        if (mSelectionIndex >= 5)
        {
            mSelectionIndex -= 5;
            PopulateArmorMenu();
        }
    }

    /// <summary>
    /// Same layout and paging as the armor list, drawn from the shield table.
    /// </summary>
    void PopulateShieldMenu()
    {
        ClearButtons();

        Vector3 buttonPos = new Vector3(-340, 305, 1);
        Vector3 downOffset = new Vector3(0, -75, 0);
        CreateTextButton("Give All", buttonPos, "GiveAllShields");
        buttonPos += downOffset;

        int count = 0;
        foreach (EquipmentData data in EquipmentDatabase.instance.shieldTable.EnumerateRecords<EquipmentData>())
        {
            if (count >= mSelectionIndex && count < mSelectionIndex + 5) 
            {
                string labelName = "";
                if (data.prefix2 != EItemPrefix2.none)
                    labelName += data.prefix2.ToString() + " ";
                labelName += StringUtils.GetStringFromStringRef(data.itemNameLookup);
                if (data.suffix != EItemSuffix.none)
                    labelName += " " + data.suffix.ToString();
                
                CreateTextButton(labelName, buttonPos, "OnItemUIDSelected", data.UID);
                buttonPos += downOffset;
            }
            count++;
        }

        CreateTextButton("Next Page", new Vector3(70, -280, 1), "NextShieldMenu");
        CreateTextButton("Previous Page", new Vector3(-350, -280, 1), "PreviousShieldMenu");
    }

    void NextShieldMenu()
    {
        mSelectionIndex += 5;
        PopulateShieldMenu();
    }
    void PreviousShieldMenu()
    {
        if (mSelectionIndex >= 5)
        {
            mSelectionIndex -= 5;
            PopulateShieldMenu();
        }
    }

    /// <summary>
    /// Same paging as the other item lists but from the accessory table, and without a Give All
    /// button.
    /// </summary>
    void PopulateTrinketMenu()
    {
        ClearButtons();

        Vector3 buttonPos = new Vector3(-340, 305, 1);
        Vector3 downOffset = new Vector3(0, -75, 0);

        int count = 0;
        foreach (EquipmentData data in EquipmentDatabase.instance.accessoryTable.EnumerateRecords<EquipmentData>())
        {
            if (count >= mSelectionIndex && count < mSelectionIndex + 5)
            {
                string labelName = "";
                if (data.prefix2 != EItemPrefix2.none)
                    labelName += data.prefix2.ToString() + " ";
                labelName += StringUtils.GetStringFromStringRef(data.itemNameLookup);
                if (data.suffix != EItemSuffix.none)
                    labelName += " " + data.suffix.ToString();
                
                CreateTextButton(labelName, buttonPos, "OnItemUIDSelected", data.UID);
                buttonPos += downOffset;
            }
            count++;
        }

        CreateTextButton("Next Page", new Vector3(70, -280, 1), "NextTrinketMenu");
        CreateTextButton("Previous Page", new Vector3(-350, -280, 1), "PreviousTrinketMenu");
    }

    void NextTrinketMenu()
    {
        mSelectionIndex += 5;
        PopulateTrinketMenu();
    }
    void PreviousTrinketMenu()
    {
        if (mSelectionIndex >= 5)
        {
            mSelectionIndex -= 5;
            PopulateTrinketMenu();
        }
    }

    /// <summary>
    /// Same paging as the other item lists; weapon labels also begin with the record's UID.
    /// </summary>
    void PopulateWeaponMenu()
    {
        ClearButtons();

        Vector3 buttonPos = new Vector3(-340, 305, 1);
        Vector3 downOffset = new Vector3(0, -75, 0);
        CreateTextButton("Give All", buttonPos, "GiveAllWeapons");
        buttonPos += downOffset;

        int count = 0;
        foreach (EquipmentData data in EquipmentDatabase.instance.weaponTable.EnumerateRecords<EquipmentData>())
        {
            if (count >= mSelectionIndex && count < mSelectionIndex + 5) 
            {
                // For example UID 42 with no affixes yields "UID 42 " followed by the looked-up
                // name.
                string labelName = "UID " + data.UID.ToString() + " ";
                if (data.prefix2 != EItemPrefix2.none)
                    labelName += data.prefix2.ToString() + " ";
                labelName += StringUtils.GetStringFromStringRef(data.itemNameLookup);
                if (data.suffix != EItemSuffix.none)
                    labelName += " " + data.suffix.ToString();
                
                CreateTextButton(labelName, buttonPos, "OnItemUIDSelected", data.UID);
                buttonPos += downOffset;
            }
            count++;
        }

        CreateTextButton("Next Page", new Vector3(70, -280, 1), "NextWeaponMenu");
        CreateTextButton("Previous Page", new Vector3(-350, -280, 1), "PreviousWeaponMenu");
    }

    void NextWeaponMenu()
    {
        mSelectionIndex += 5;
        PopulateWeaponMenu();
    }
    void PreviousWeaponMenu()
    {
        if (mSelectionIndex >= 5)
        {
            mSelectionIndex -= 5;
            PopulateWeaponMenu();
        }
    }

    /// <summary>
    /// Each armor record yields a new item at Legendary rarity before returning to the main cheat
    /// page.
    /// </summary>
    void GiveAllArmor()
    {
        foreach (EquipmentData data in EquipmentDatabase.instance.armorTable.EnumerateRecords<EquipmentData>())
        {
            GenerateItem(data.UID, ERarity.Legendary);
        }
        OnCheatUsed();
    }

    void GiveAllWeapons()
    {
        foreach (EquipmentData data in EquipmentDatabase.instance.weaponTable.EnumerateRecords<EquipmentData>())
        {
            GenerateItem(data.UID, ERarity.Legendary);
        }
        OnCheatUsed();
    }

    void GiveAllShields()
    {
        foreach (EquipmentData data in EquipmentDatabase.instance.shieldTable.EnumerateRecords<EquipmentData>())
        {
            GenerateItem(data.UID, ERarity.Legendary);
        }
        OnCheatUsed();
    }

    /// <summary>
    /// Stores the UID so OnItemRaritySelected can build the item after the rarity page.
    /// </summary>
    void OnItemUIDSelected(int itemUID)
    {
        mIDSelected = itemUID;
        PopulateItemRarityMenu();
    }

    /// <summary>
    /// Offers only rarities inside the item's minRarity to maxRarity range, relying on the enum's
    /// order; for min Uncommon and max Epic the buttons are Uncommon, Rare and Epic.
    /// </summary>
    void PopulateItemRarityMenu()
    {
        ClearButtons();
        
        Vector3 buttonPos = new Vector3(-340, 305, 1);
        Vector3 downOffset = new Vector3(0, -75, 0);
        // The database is keyed by the UID as a string.
        EquipmentData equipmentData = EquipmentDatabase.instance.GetEquipmentDataForUID(mIDSelected.ToString());
        
        if (equipmentData.minRarity <= ERarity.Common && ERarity.Common <= equipmentData.maxRarity)
        {
            CreateTextButton("Common", buttonPos, "OnItemRaritySelected", (int)ERarity.Common);
            buttonPos += downOffset;
        }
        if (equipmentData.minRarity <= ERarity.Uncommon && ERarity.Uncommon <= equipmentData.maxRarity)
        {
            CreateTextButton("Uncommon", buttonPos, "OnItemRaritySelected", (int)ERarity.Uncommon);
            buttonPos += downOffset;
        }
        if (equipmentData.minRarity <= ERarity.Rare && ERarity.Rare <= equipmentData.maxRarity)
        {
            CreateTextButton("Rare", buttonPos, "OnItemRaritySelected", (int)ERarity.Rare);
            buttonPos += downOffset;
        }
        if (equipmentData.minRarity <= ERarity.Epic && ERarity.Epic <= equipmentData.maxRarity)
        {
            CreateTextButton("Epic", buttonPos, "OnItemRaritySelected", (int)ERarity.Epic);
            buttonPos += downOffset;
        }
        if (equipmentData.minRarity <= ERarity.Legendary && ERarity.Legendary <= equipmentData.maxRarity)
        {
            CreateTextButton("Legendary", buttonPos, "OnItemRaritySelected", (int)ERarity.Legendary);
            buttonPos += downOffset;
        }
    }

    void OnItemRaritySelected(int itemRarity)
    {
        // The argument arrives as the int cast made when the rarity buttons were created.
        ERarity rarity = (ERarity)itemRarity;
        GenerateItem(mIDSelected, rarity);
        
        OnCheatUsed();
    }

    /// <summary>
    /// Builds a new inventory item from a base equipment record and a rarity, fills one component
    /// per component type the record lists, and adds it to the inventory flagged as new.
    /// </summary>
    void GenerateItem(int uid, ERarity rarity)
    {
        EquipmentInstance instance = new EquipmentInstance();
        // Each rarity maps to its start constant; Legendary uses kMythicStart. A rarity not listed
        // leaves the instance's default.
        switch (rarity)
        {
            case ERarity.Common:
                instance.rarity = EquipmentInstance.kCommonStart;
                break;
            case ERarity.Uncommon:
                instance.rarity = EquipmentInstance.kUncommonStart;
                break;
            case ERarity.Rare:
                instance.rarity = EquipmentInstance.kRareStart;
                break;
            case ERarity.Epic:
                instance.rarity = EquipmentInstance.kEpicStart;
                break;
            case ERarity.Legendary:
                instance.rarity = EquipmentInstance.kMythicStart;
                break;
        }
        instance.level = EquipmentInstance.ItemLevelForRarity(rarity);
        // The UID goes back to string form for the lookup, as in PopulateItemRarityMenu.
        instance.baseType = EquipmentDatabase.instance.GetEquipmentDataForUID(uid.ToString());

        // Slots whose type is None are skipped, so an item has between zero and three components
        // in slot order.
        List<EComponentTypes> compTypes = new List<EComponentTypes>();
        if (instance.baseType.compType1 != EComponentTypes.None)
            compTypes.Add(instance.baseType.compType1);
        if (instance.baseType.compType2 != EComponentTypes.None)
            compTypes.Add(instance.baseType.compType2);
        if (instance.baseType.compType3 != EComponentTypes.None)
            compTypes.Add(instance.baseType.compType3);

        // Items with no component types keep components unset rather than getting an empty list.
        if (compTypes.Count > 0)
        {
            instance.components = new List<ComponentInstance>();

            for (int i = 0; i < compTypes.Count; ++i)
            {
                instance.components.Add(new ComponentInstance());

                EComponentTypes componentType = compTypes[i];
                ComponentDatabase compDatabase = ComponentDatabase.instance;

                // The first component in the database whose type matches is used; with no match,
                // that slot's ComponentInstance keeps no base type.
                foreach (ComponentData component in compDatabase.iter())
                {
                    if (component.componentType == componentType)
                    {
                        instance.components[i].baseType = component;
                        instance.components[i].level = EquipmentInstance.ItemLevelForRarity(rarity);
                        // Component rarity is drawn by Random.Range between the item's rarity
                        // start and kRarityTotalRange, so a component is never below the item's
                        // start value.
                        instance.components[i].rarity = Random.Range(instance.rarity, EquipmentInstance.kRarityTotalRange);
                        break;
                    }
                }
            }
        }

        // Marked as new before it joins the player's equipment list.
        instance.isNew = true;
        PlayerInventory.instance.equipment.Add(instance);
    }

    /// <summary>
    /// First step of the create-gauntlet sequence; lists every level at 50-unit spacing with no
    /// paging.
    /// </summary>
    void PopulateLevelSelectMenu()
    {
        ClearButtons();
        mSelectionIndex = 0;

        Vector3 buttonPos = new Vector3(-340, 305, 1);
        Vector3 downOffset = new Vector3(0, -50, 0);

        foreach (LevelData ld in LevelList.instance.levels)
        {
            // The level string is wrapped in an Argument and handed back to OnLevelSelected for
            // matching.
            CreateTextButton(ld.levelString, buttonPos, "OnLevelSelected", new BriteviaSendMessageSupport.Argument(ld.levelString));
            buttonPos += downOffset;
        }
    }

    /// <summary>
    /// Second step: enemies paged five at a time through mSelectionIndex, with the enemy type key
    /// as each button's argument.
    /// </summary>
    void PopulateEnemySelectionMenu()
    {
        ClearButtons();

        Vector3 buttonPos = new Vector3(-340, 305, 1);
        Vector3 downOffset = new Vector3(0, -75, 0);

        int count = 0;
        foreach (EnemyData ed in EnemyDatabase.instance.enemyTable.EnumerateRecords<EnemyData>())
        {
            if (count >= mSelectionIndex && count < mSelectionIndex + 5) 
            {
                CreateTextButton(ed.enemyTypeKey.ToString(), buttonPos, "OnEnemySelected", (int)ed.enemyTypeKey);
                buttonPos += downOffset;
            }
            count++;
        }
        
        CreateTextButton("Next Page", new Vector3(70, -280, 1), "OnEnemyNextPage");
        CreateTextButton("Previous Page", new Vector3(-350, -280, 1), "OnEnemyPreviousPage");
    }

    /// <summary>
    /// Offers enemy level 1, then 5 through 50 in steps of 5, giving eleven buttons.
    /// </summary>
    void PopulateEnemyLevelSelectionMenu()
    {
        ClearButtons();

        Vector3 buttonPos = new Vector3(-340, 305, 1);
        Vector3 downOffset = new Vector3(0, -50, 0);

        CreateTextButton("EnemyLvl: 1", buttonPos, "OnEnemyLevelSelected", 1);
        buttonPos += downOffset;
        for( int i = 5; i <= 50; i += 5 )
        {
            CreateTextButton("EnemyLvl: " + i.ToString(), buttonPos, "OnEnemyLevelSelected", i);
            buttonPos += downOffset;
        }
    }

    /// <summary>
    /// Third step; the choice is only stored, then the enemy level page follows.
    /// </summary>
    void PopulateHeroSelectionMenu()
    {
        ClearButtons();
        CreateTextButton("Normal Hero", new Vector3(-340, 305, 1), "OnStandardHeroSelected");
        CreateTextButton("Super Hero", new Vector3(-340, 255, 1), "OnSuperHeroSelected");
    }

    /// <summary>
    /// The first level whose string matches fills the scene fields and advances; no match leaves
    /// the page as is.
    /// </summary>
    void OnLevelSelected(string levelString)
    {
        foreach (LevelData ld in LevelList.instance.levels)
        {
            if (ld.levelString == levelString)
            {
                mGeneratedGauntlet.environmentSceneName = ld.levelString;
                mGeneratedGauntlet.environmentScene     = ld.name;
                PopulateEnemySelectionMenu();
                break;
            }
        }
    }
    
    void OnEnemyNextPage()
    {
        mSelectionIndex += 5;
        PopulateEnemySelectionMenu();
    }
    void OnEnemyPreviousPage()
    {
        if (mSelectionIndex >= 5)
        {
            mSelectionIndex -= 5;
            PopulateEnemySelectionMenu();
        }
    }

    /// <summary>
    /// The page offset is reset and buttons cleared before loading, so nothing can be pressed while
    /// the record loads.
    /// </summary>
    void OnEnemySelected(int enemyType)
    {
        EEnemyType selectedEnemyType = (EEnemyType)enemyType;
        Debug.LogError(selectedEnemyType.ToString());
        mSelectionIndex = 0;
        ClearButtons();
        StartCoroutine(LoadSelectedEnemy(selectedEnemyType));
    }

    /// <summary>
    /// Polls the record handle once per frame until loaded, copies its data into a new
    /// GauntletEnemy, clears the three prefab references and disposes the handle before the hero
    /// page.
    /// </summary>
    IEnumerator LoadSelectedEnemy(EEnemyType selectedEnemyType)
    {
        DataBundleRecordHandle<EnemyData> enemyRecord = new DataBundleRecordHandle<EnemyData>(EnemyDatabase.instance.enemyTable, selectedEnemyType.ToString());
        while(!enemyRecord.IsLoaded)
        {
            yield return null;
        }
        // The enemy created here is what OnEnemyLevelSelected later fills with level, armor,
        // damage and hit points, so this step must come first.
        mGeneratedGauntlet.gauntletEnemy = new GauntletEnemy();
        mGeneratedGauntlet.gauntletEnemy.enemyData = enemyRecord.Data;
        //Soooo hacky
        mGeneratedGauntlet.gauntletEnemy.enemyData.enemyPrefab   = null;
        mGeneratedGauntlet.gauntletEnemy.enemyData.shieldPrefab  = null;
        mGeneratedGauntlet.gauntletEnemy.enemyData.weaponPrefab  = null;
        enemyRecord.Dispose();
        PopulateHeroSelectionMenu();
    }

    /// <summary>
    /// Final step: derives enemy stats from the chosen level, sets the hero type and starts a
    /// gauntlet of exactly one level.
    /// </summary>
    void OnEnemyLevelSelected(int level)
    {
        int enemyLevel = level;
        mGeneratedGauntlet.gauntletEnemy.level = enemyLevel;

        // The second argument to MaxHPForEnemyLevel is fixed at 1.
        int playerHP = PlayerStats.instance.MaxHPForEnemyLevel(mGeneratedGauntlet.gauntletEnemy.level, 1);
        float HPPercentOfPlayer = CombatNumbersTable.instance.GetValue(ECombatNumber.EnemyDamagePercentOfPlayerHP);
        // Damage base is the player's base HP at that level times a combat-table fraction; for
        // example base HP 200 with fraction 0.1 gives 20.
        int playerHPDamage = Mathf.RoundToInt(PlayerStats.instance.BasePlayerHPAtLevel(mGeneratedGauntlet.gauntletEnemy.level) * (HPPercentOfPlayer));
        //done with setup

        int enemyAC = Mathf.RoundToInt(mGeneratedGauntlet.gauntletEnemy.enemyData.armor);
        mGeneratedGauntlet.gauntletEnemy.ac = enemyAC;

        // damagePercent is read as a percentage: from a base of 20 with damagePercent 150 this
        // yields round(30.0) = 30.
        int damage = Mathf.RoundToInt(playerHPDamage * (mGeneratedGauntlet.gauntletEnemy.enemyData.damagePercent / 100.0f));
        mGeneratedGauntlet.gauntletEnemy.damage = damage;

        // Hit points scale the player HP for that level; for example 500 with hpPercent 80 gives
        // 400.
        int hitPoints = Mathf.RoundToInt(playerHP * (mGeneratedGauntlet.gauntletEnemy.enemyData.hpPercent / 100.0f));
        mGeneratedGauntlet.gauntletEnemy.hitPoints = hitPoints;

        // Only the super hero choice also marks the level as a boss; the normal choice sets the
        // hero type alone.
        if (mUseSuperHero)
        {
            mGeneratedGauntlet.isBoss = true;
            mGeneratedGauntlet.heroDatabaseKey = EHeroType.Super;
        }
        else
        {
            mGeneratedGauntlet.heroDatabaseKey = EHeroType.Normal;
        }

        Gauntlet gauntlet = new Gauntlet();
        gauntlet.levelData = new List<LevelLoaderData>();
        gauntlet.levelData.Add(mGeneratedGauntlet);
        // The gauntlet is stored on CurrentGauntlet before BeginGauntlet is called with it.
        CurrentGauntlet.instance.gauntlet = gauntlet;
        LevelLoader.instance.BeginGauntlet(gauntlet);
    }

    void OnStandardHeroSelected()
    {
        mUseSuperHero = false;
        PopulateEnemyLevelSelectionMenu();
    }

    void OnSuperHeroSelected()
    {
        mUseSuperHero = true;
        PopulateEnemyLevelSelectionMenu();
    }


    /// <summary>
    /// Copies four bundle files from the source folder into the language's folder under
    /// BundleDataPath, creating that folder if needed.
    /// </summary>
    void CopyDataBundleFiles(string srcPath, bool forceUpdate)
    {
        // The folder comes from the current LanguageConfig.LanguageIndex, so callers must set that
        // index first.
        string languageFolder = LanguageConfig.SupportedLanguages[LanguageConfig.LanguageIndex];
        srcPath = srcPath + "/" + languageFolder;

        string destDataPath = AssetBundleConfig.BundleDataPath + "/" + languageFolder;
        if (!Directory.Exists(destDataPath))
        {
            Directory.CreateDirectory(destDataPath);
        }

        // Copy DataBundle file
        string srcFile = srcPath + "/" + AssetBundleConfig.DataBundleName;
        // Each file is copied only when its source exists, and then only when forceUpdate is set
        // or no copy exists yet at the destination.
        if (File.Exists(srcFile))
        {
            if (forceUpdate || !File.Exists(AssetBundleConfig.BundleDataPath + "/" + languageFolder + "/" + AssetBundleConfig.DataBundleName))
            {
                BundleUtils.CopyFile(srcFile, AssetBundleConfig.BundleDataPath + "/" + languageFolder + "/" + AssetBundleConfig.DataBundleName);
            }
        }

        // Copy DataBundle string list file
        srcFile = srcPath + "/" + AssetBundleConfig.DataBundleStringList;
        // Same rule for the string list file.
        if (File.Exists(srcFile))
        {
            if (forceUpdate || !File.Exists(AssetBundleConfig.BundleDataPath + "/" + languageFolder + "/" + AssetBundleConfig.DataBundleStringList))
            {
                BundleUtils.CopyFile(srcFile, AssetBundleConfig.BundleDataPath + "/" + languageFolder + "/" + AssetBundleConfig.DataBundleStringList);
            }
        }

        // Copy Asset Info file
        srcFile = srcPath + "/" + AssetBundleConfig.BundleAssetInfoName;
        // Same rule for the asset info file.
        if (File.Exists(srcFile))
        {
            if (forceUpdate || !File.Exists(AssetBundleConfig.BundleDataPath + "/" + languageFolder + "/" + AssetBundleConfig.BundleAssetInfoName))
            {
                BundleUtils.CopyFile(srcFile, AssetBundleConfig.BundleDataPath + "/" + languageFolder + "/" + AssetBundleConfig.BundleAssetInfoName);
            }
        }

        // Copy Asset List file
        srcFile = srcPath + "/" + AssetBundleConfig.BundleAssetList;
        // Same rule for the asset list file; a missing source here is skipped without error.
        if (File.Exists(srcFile))
        {
            if (forceUpdate || !File.Exists(AssetBundleConfig.BundleDataPath + "/" + languageFolder + "/" + AssetBundleConfig.BundleAssetList))
            {
                BundleUtils.CopyFile(srcFile, AssetBundleConfig.BundleDataPath + "/" + languageFolder + "/" + AssetBundleConfig.BundleAssetList);
            }
        }
    }

}
