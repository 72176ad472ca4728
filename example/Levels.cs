// The example host's level table: the objects each scene holds that the code finds by name, tag or type (art blank).
using UnityEngine;

/// <summary>
/// Build picks a layout by the level's exact name, and the private helpers create objects, attach
/// components and set their fields, so each level exists only as code. Program installs Build as
/// Engine.LevelContent.
/// </summary>
public static class Levels
{
	public static void Build(string level)
	{
		// Names match exactly and case-sensitively, so a name spelled with other capitals falls to
		// the default branch.
		switch (level)
		{
			case "Init": new GameObject("InitialGameSetup").AddComponent<InitialGameSetup>(); break;
			case "MainMenu": MainMenu(); break;
			case "Cheat": new GameObject("CheatMenu").AddComponent<CheatMenuMain>(); break;
			case "Options": Options(); break;
			case "Store": Store(); break;
			case "TapJoy": new GameObject("TapJoyScene").AddComponent<TapJoySceneScript>(); break;
			// StartScene holds only an empty root object, and MainMenu names it for an additive,
			// asynchronous load at its end.
			case "StartScene": new GameObject("StartScene"); break;
			// The two blank levels each hold one ResourceUnloadAndLoadLevel whose LevelName is set
			// here: the menu scene name InitialGameSetup.GetMenuSceneName returns, or Store on the
			// next line.
			case "blankInventory": new GameObject("blankInventory").AddComponent<ResourceUnloadAndLoadLevel>().LevelName = InitialGameSetup.GetMenuSceneName(); break;
			case "blankStore": new GameObject("blankStore").AddComponent<ResourceUnloadAndLoadLevel>().LevelName = "Store"; break;
			case "PlayHavenTest": new GameObject("TestSceneManager").AddComponent<TestSceneManager>(); break;
			case "AnimationTest": AnimationTest(); break;
			// All five fight levels share one layout, so a new fight level needs only its name
			// added to this case.
			case "TutorialCity": case "Ruins": case "Cathedral": case "Airport": case "Skyscraper": Fight(); break;
			// An unknown name builds nothing and only logs the error.
			default: Debug.LogError("Level '" + level + "' couldn't be loaded because it has not been added to the build settings."); break;
		}
	}

	// A fight's level: the scene's camera (the combat camera carries it), the fatality marker, the pause manager, the
	// scavenging after a win, and the fight's UI (HUD, menus and their camera).
	static void Fight()
	{
		// The fight's objects are bare roots found by name, apart from the components added here
		// and the two prefab copies at the end.
		new GameObject("Environment");
		GameObject mainCamera = new GameObject("Main Camera");
		// The MainCamera tag lets Camera.main find this camera, and Program's ScreenPoint falls
		// back to Camera.main for objects whose hierarchy has no camera of its own.
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>().fieldOfView = 45;
		new GameObject("defaultFatalityMarker");
		new GameObject("ScenePauseManager").AddComponent<ScenePauseManager>();
		new GameObject("ScavengeGrabManager").AddComponent<ScavengeGrabManager>();
		// CombatUI and ScavengePoints are loaded from Resources and instantiated as root objects,
		// so their content lives in the prefabs rather than being built here.
		Object.Instantiate(Resources.Load("Combat/CombatUI"));
		Object.Instantiate(Resources.Load("Combat/ScavengePoints"));
	}

	// A debug scene: a hero and an enemy playing their clips with the fight's classes removed.
	static void AnimationTest()
	{
		// Component.tag writes the tag on the GameObject, so the new object carries MainCamera
		// even though the call chain ends on the Camera.
		new GameObject("Main Camera").AddComponent<Camera>().tag = "MainCamera";
		// The cast assumes both resources load as GameObjects, and each copy gets its overrider
		// added after instantiation.
		foreach (string prefab in new string[] { "Characters/Hero_Normal", "Enemies/Doctor" })
		{
			((GameObject)Object.Instantiate(Resources.Load(prefab))).AddComponent<HeroEnemyAnimationOverrider>();
		}
	}

	/// <summary>
	/// The front end: an orthographic camera, three menus placed side by side on x, the parallax
	/// driver, the cheat button, the front end's UI, fog, and finally an additive, asynchronous
	/// load of StartScene.
	/// </summary>
	static void MainMenu()
	{
		GameObject ortho = new GameObject("OrthoCamera");
		ortho.tag = "OrthoCamera";
		Camera camera = ortho.AddComponent<Camera>();
		camera.orthographic = true;
		// An orthographic size is half the view's height, so 384 shows 768 units, which is the
		// height of the 1024 by 768 pages GauntletSelect lays out.
		camera.orthographicSize = 384;
		ortho.AddComponent<AutoOrthohack>();
		ortho.AddComponent<TransitionManager>();
		new GameObject("BackgroundOrthoCamera").AddComponent<Camera>();

		// Menu puts each menu at its own x, 2000 apart: main at 0, options at 2000 and store at
		// 4000.
		GameObject mainMenu = Menu("Menu_Main", Vector3.zero);
		// InitialMenu's menu field refers back to the object it sits on.
		mainMenu.AddComponent<InitialMenu>().menu = mainMenu;
		Menu("Menu_Options", new Vector3(2000, 0, 0));
		GameObject store = Menu("Menu_Store", new Vector3(4000, 0, 0));
		store.AddComponent<ResourceUnloadAndLoadLevel>().LevelName = "Store";
		// The store menu is switched off after its components are added, so it starts hidden with
		// LevelName already set to Store.
		store.active = false;

		GameObject paralax = new GameObject("Paralax");
		MainMenuUpdate update = new GameObject("MainMenuUpdate").AddComponent<MainMenuUpdate>();
		// MainMenuUpdate gets the Paralax transform and a distance of 20 along x, and Program's
		// status line prints Paralax's position after each run of frames.
		update.paralaxSprite = paralax.transform;
		update.paralaxDistance = new Vector3(20, 0, 0);

		GameObject cheat = new GameObject("CheatButton");
		cheat.AddComponent<GoToCheatMenu>();
		// The button's handler is its own object and its method is GoToCheat, which matches the
		// GoToCheatMenu added beside it.
		Button(cheat, cheat, "GoToCheat");

		// The front end's UI: input, popup queue, tabs, the inventory and gauntlet select menus, stats, popups.
		new GameObject("InputManager").AddComponent<InputManager>();
		new GameObject("BriteviaPopupQueueMachine_FrontEnd").AddComponent<BriteviaPopupQueueMachine>();
		new GameObject("FrontendMenuHelper").AddComponent<FrontendMenuHelper>();
		TabsFrontEndScript tabs = new GameObject("Tabs").AddComponent<TabsFrontEndScript>();
		// The tab buttons get no handler and no method, and the chained assignment gives both the
		// same yellow selected colour.
		tabs.inventoryTab = Button(Child("InventoryTab", tabs.gameObject), null, null);
		tabs.gauntletSelectTab = Button(Child("GauntletSelectTab", tabs.gameObject), null, null);
		tabs.inventoryTab.SelectedColor = tabs.gauntletSelectTab.SelectedColor = Color.yellow;
		GameObject frontEnd = new GameObject("FrontEnd");
		// Passing false makes the menu start inactive, and the select menu, gauntlet select,
		// upsell, stats and popups below start inactive the same way.
		GameObject inventory = Child("Menu_Inventory", frontEnd, false);
		EquipmentSelectMenuScript equipment = inventory.AddComponent<EquipmentSelectMenuScript>();
		equipment.m_scrollList = Child("EquipmentList", inventory).AddComponent<BriteviaScrollList>();
		// The card prefab is loaded once and reused for the select menu's list below.
		equipment.m_cardPrefab = (GameObject)Resources.Load("Cards/EquipmentCard");
		Child("Menu_EquipmentSelect_Weapon", inventory);
		// The inventory's body: a button for each kind of equipment opening its list (holding the purchase tutorial), and
		// the new-item hints.
		GameObject select = Child("Menu_EquipmentSelect", frontEnd, false);
		EquipmentSelectMenuScript selectMenu = select.AddComponent<EquipmentSelectMenuScript>();
		selectMenu.m_scrollList = Child("EquipmentList", select).AddComponent<BriteviaScrollList>();
		selectMenu.m_cardPrefab = equipment.m_cardPrefab;
		GameObject body = Child("Body", frontEnd);
		// This makes one body button per item type, weapon then shield. Each is named by its type,
		// holds the purchase tutorial prefab and sends OnBodyButtonPressed to itself.
		foreach (EItemType type in new[] { EItemType.eIT_WeaponBase, EItemType.eIT_Shield })
		{
			GameObject part = Child(type == EItemType.eIT_Shield ? "ShieldBodyButton" : "WeaponBodyButton", body);
			InventoryBodyButtonScript bodyButton = part.AddComponent<InventoryBodyButtonScript>();
			bodyButton.m_itemType = type;
			bodyButton.m_inventoryPurchaseTutorial = Prefab("Tutorials/InventoryPurchaseTutorial");
			Button(part, part, "OnBodyButtonPressed");
		}
		GameObject hints = Child("NewItemHints", body);
		MenuTutorialNewItemScript hint = hints.AddComponent<MenuTutorialNewItemScript>();
		Button(Child("NextHint", hints), hints, "OnTutorialButtonReleased");
		// The eight hint objects follow the order of parts, and the field assignments below depend
		// on that index order: index 2, Charm, fills m_tutorialTrinket. Adding a part means
		// growing this array and assigning its field.
		GameObject[] hinted = new GameObject[8];
		string[] parts = { "Weapon", "Shield", "Charm", "Shoulders", "Torso", "Legs", "Boots", "Arms" };
		for (int i = 0; i < parts.Length; i++)
		{
			hinted[i] = Child("New" + parts[i], hints);
			// ToLower puts the part into the sentence in lower case, for example: New charm! Tap
			// it to have a look.
			Text(hinted[i]).Text = "New " + parts[i].ToLower() + "! Tap it to have a look";
		}
		hint.m_tutorialWeapon = hinted[0]; hint.m_tutorialShield = hinted[1]; hint.m_tutorialTrinket = hinted[2]; hint.m_tutorialShoulders = hinted[3];
		hint.m_tutorialTorso = hinted[4]; hint.m_tutorialLegs = hinted[5]; hint.m_tutorialBoots = hinted[6]; hint.m_tutorialArms = hinted[7];
		// Both helpers fill menus that start inactive under FrontEnd.
		GauntletSelect(Child("Menu_GauntletSelect", frontEnd, false));
		WeaponUpsell(Child("Menu_WeaponUpsell", frontEnd, false));
		new GameObject("GauntletSelect2").AddComponent<GauntletSelect2Script>();
		new GameObject("DeathDomeDailyUtilities").AddComponent<DeathDomeDailyUtilities>().deathDomeDailyPopupMenu_pf = Prefab("Popups/Popup_DeathDomeDaily");
		Child("Menu_Stats", new GameObject("Stats"), false);
		GameObject popups = new GameObject("Popups");
		// These five popups are bare inactive objects, found by name.
		foreach (string popup in new[] { "Popup_Equipment_FullStats", "Popup_Purchase_Equipment", "Popup_StoreItemData", "Popup_StoreItemData_2SC", "Popup_StoreItemData_HC" })
			Child(popup, popups, false);
		GameObject tapjoy = Child("Popup_TapJoy_Confirmation", popups, false);
		tapjoy.AddComponent<TapJoyUtilities>();
		// The confirmation popup gets its Body text as bodyText, and Store builds a popup of the
		// same name in the same way.
		tapjoy.AddComponent<Popup_TapJoy_Confirmation_Script>().bodyText = Text(Child("Body", tapjoy));

		RenderSettingsOverride fog = new GameObject("FogVolume").AddComponent<RenderSettingsOverride>();
		// FogVolume's RenderSettingsOverride holds linear gray fog from 100 to 2000 units, with
		// white ambient light.
		fog.fog = true;
		fog.fogMode = FogMode.Linear;
		fog.fogColor = Color.gray;
		fog.linearFogStart = 100;
		fog.linearFogEnd = 2000;
		fog.ambientLight = Color.white;

		// As the last step, a LoadLevelAdditive names StartScene, with IsAsync set.
		LoadLevelAdditive additive = new GameObject("LoadStartScene").AddComponent<LoadLevelAdditive>();
		additive.LevelName = "StartScene";
		additive.IsAsync = true;
	}

	// The gauntlet select menu: the tiers' map pages (one shown at a time) with their page dots (a tap views the
	// page), and the grid of gauntlet cards, each kept hidden until the menu shows.
	static void GauntletSelect(GameObject menu)
	{
		menu.AddComponent<BriteviaTweener>();
		GauntletSelectScript select = menu.AddComponent<GauntletSelectScript>();
		select.scrollList = Child("Maps", menu).AddComponent<BriteviaScrollList>();
		// The page size and the icon size are both 1024 by 768, so one map page fills the 768-unit
		// view.
		select.scrollList.Size = select.scrollList.iconSize = new Vector2(1024, 768);
		select.mapPrefab = Prefab("Menus/GauntletSelectTier");
		// There is one page dot per tier, named from 1 but passing a zero-based page: Page1's
		// press sends SetCurrentPage to the menu with argument 0.
		for (int page = 0; page < GauntletList.kTiers; page++)
		{
			GameObject dot = Child("Page" + (page + 1), menu);
			Button(dot, menu, "SetCurrentPage").onPressArg = page;
			// Dots are added in page order, so pageIndicators[i] is page i's dot.
			select.pageIndicators.Add(dot);
			Child("SPRITE_dot_full", dot);
		}
		GameObject cards = Child("Cards", menu);
		// This makes kTiers times kGauntlets cards, named from 1 but holding zero-based indices,
		// so tier 0, gauntlet 2 is GauntletCard_1_3.
		for (int tier = 0; tier < GauntletList.kTiers; tier++)
			for (int gauntlet = 0; gauntlet < GauntletList.kGauntlets; gauntlet++)
			{
				GauntletCard card = ((GameObject)Object.Instantiate(Prefab("Menus/GauntletCard"))).GetComponent<GauntletCard>();
				card.name = "GauntletCard_" + (tier + 1) + "_" + (gauntlet + 1);
				// Each copy made from the prefab is moved under Cards and switched off together
				// with all its children.
				card.transform.parent = cards.transform;
				card.tier = tier;
				card.gauntlet = gauntlet;
				card.gameObject.SetActiveRecursively(false);
			}
	}

	// The weapon upsell: the recommended weapon's card beside the one equipped, the gauntlet's power and weakness.
	static void WeaponUpsell(GameObject menu)
	{
		// The upsell sits in its own inactive child, and both card prefab fields hold the same
		// ArmamentCard found in the EquipmentCard prefab's children.
		WeaponUpsellMenu upsell = Child("WeaponUpsell", menu, false).AddComponent<WeaponUpsellMenu>();
		upsell.m_recommendedItemPrefab = upsell.m_ownedItemPrefab = Prefab("Cards/EquipmentCard").GetComponentInChildren<ArmamentCard>();
		upsell.recommendedObj = Child("Recommended", upsell.gameObject);
		upsell.ownedObj = Child("Owned", upsell.gameObject);
		// Power gets an empty text, while the four weakness labels below get fixed wording.
		upsell.powerText = Text(Child("Power", upsell.gameObject));
		(upsell.bluntText = Text(Child("Blunt", upsell.gameObject))).Text = "Any weapon";
		(upsell.fireText = Text(Child("Fire", upsell.gameObject))).Text = "Weak to fire";
		(upsell.shockText = Text(Child("Shock", upsell.gameObject))).Text = "Weak to shock";
		(upsell.poisonText = Text(Child("Poison", upsell.gameObject))).Text = "Weak to poison";
		// Both buttons send their methods to the upsell's object, where WeaponUpsellMenu sits.
		Button(Child("ContinueButton", upsell.gameObject), upsell.gameObject, "OnContinueTapped");
		Button(Child("InventoryButton", upsell.gameObject), upsell.gameObject, "OnInventoryTapped");
	}

	/// <summary>
	/// The options scene: the input manager, the options menu with its notification toggles, cheat
	/// button and five action buttons, the reset button, and two inactive popups.
	/// </summary>
	static void Options()
	{
		new GameObject("InputManager").AddComponent<InputManager>();
		GameObject options = new GameObject("OptionsMenu");
		OptionsPauseMenu menu = options.AddComponent<OptionsPauseMenu>();
		menu.notifications_on = Child("NotificationsOn", options);
		menu.notifications_off = Child("NotificationsOff", options);
		menu.aboutPopup = (GameObject)Resources.Load("Popups/Popup_About");
		// The Hax child carries both a GoToCheatMenu and a button naming GoToCheat that is handled
		// by itself, wired the same way as the main menu's CheatButton.
		menu.haxButton = Child("Hax", options);
		menu.haxButton.AddComponent<GoToCheatMenu>();
		Button(menu.haxButton, menu.haxButton, "GoToCheat");
		// Each pair is a child name and the method its button sends to the options object; for
		// example, About sends ShowAboutPopup.
		foreach (string[] b in new[] { new[] { "Notifications", "ToggleNotifications" }, new[] { "About", "ShowAboutPopup" }, new[] { "Cloud", "ShowCloudSavePopup" },
			new[] { "Achievements", "ShowAchievementsUI" }, new[] { "Leaderboard", "ShowLeaderboardUI" } })
			Button(Child(b[0], options), options, b[1]);
		GameObject reset = Child("ResetTutorials", options);
		// AddComponent returns the component, whose gameObject is reset itself, so the reset
		// button sends ResetTutorials to its own object.
		Button(reset, reset.AddComponent<ResetTutorialsButton>().gameObject, "ResetTutorials");
		GameObject popups = new GameObject("Popups");
		Child("Popup_ICloud_Disabled", popups, false);
		GameObject credits = Child("Popup_Credits", popups, false);
		TextPopup text = credits.AddComponent<TextPopup>();
		// TextPopup gets the popup's own name as its Text, and the Lines child's scroll list as
		// its ScrollList.
		text.Text = "Popup_Credits";
		text.ScrollList = Child("Lines", credits).AddComponent<BriteviaScrollList>();
	}

	// The store: the list of its cards, the category buttons, the popups its scripts find by name or hold, the
	// equipment pack popups (the reveal counts down a step a frame) and the currency suggestion and Tapjoy popups.
	static void Store()
	{
		// The store gets its own input manager and popup queue, then an orthographic camera under
		// OrthoMenuSetup left at the default size.
		new GameObject("InputManager").AddComponent<InputManager>();
		new GameObject("BriteviaPopupQueueMachine_Store").AddComponent<BriteviaPopupQueueMachine>();
		GameObject ortho = Child("OrthoCamera", new GameObject("OrthoMenuSetup"));
		ortho.AddComponent<Camera>().orthographic = true;

		GameObject root = new GameObject("Store");
		StoreUtilities store = root.AddComponent<StoreUtilities>();
		// All four store components sit on the Store root, and storeScriptRef and
		// storePurchaseItemScriptRef both point at that root.
		StoreProcess process = root.AddComponent<StoreProcess>();
		// The connection screen is made before StorePopupManager so its Text child can be handed
		// over at once; its OK button is wired further down.
		GameObject connection = Screen("PopupConnectionStatusBox", root, 2);
		root.AddComponent<StorePopupManager>().ConnectionText = Text(Child("Text", connection));
		root.AddComponent<StorePurchaseItem>();
		store.storeScriptRef = store.storePurchaseItemScriptRef = root;
		store.transitionManager = ortho.AddComponent<TransitionManager>();
		// The chained assignment zeroes all three delay fields together.
		store.delayBtwnRvls_sec = store.delayExplosionStartTime_sec = store.delayExplTime_mlsec = 0;

		// Rows place each screen 1000 units lower than the last: 0 is the menu, 1 cancel, 2
		// connection, 3 affirmation, 4 currency, and 5 to 7 the three pack popups.
		store.storeRef = store.storeMenuRef = Screen("Menu_Store", root, 0);
		store.storeMainScrollList = Child("ItemList", store.storeRef).AddComponent<BriteviaScrollList>();
		// The main list is 1024 by 400 and holds 200 by 300 cards.
		store.storeMainScrollList.Size = new Vector2(1024, 400);
		store.storeMainScrollList.iconSize = new Vector2(200, 300);
		GameObject categories = Child("Categories", store.storeRef);
		// Each category button sends its own name as the method to the root, so GotoRevive sends
		// GotoRevive.
		foreach (string category in new[] { "GotoRevive", "GotoBloodBucks", "GotoEquipment", "GotoTapJoy", "GotoSale" })
			Button(Child(category, categories), root, category);
		process.MaxTransitionPerFrame = new Vector2(400, 0);
		process.CoinCard = Prefab("Store/CoinCard");
		process.BloodBuckCard = Prefab("Store/BloodBuckCard");
		process.ReviveCard = Prefab("Store/ReviveCard");
		process.EquipPackCard = Prefab("Store/EquipPackCard");
		process.TapJoyCard = Prefab("Store/TapJoyCard");
		process.SingleEquipmentCard = Prefab("Store/SingleEquipmentCard");
		process.SingleConsumableCard = Prefab("Store/SingleConsumableCard");
		process.MultiConsumableCard = Prefab("Store/MultiConsumableCard");
		process.DoublerCard = Prefab("Store/DoublerCard");
		// These are three pairs of two-slot arrays, left at their defaults of zero and null.
		store.deathDiamondPackAmounts = new int[2];
		store.deathDiamondImages = new GameObject[2];
		store.coinPackAmounts = new int[2];
		store.coinImages = new GameObject[2];
		store.reviveAmounts = new int[2];
		store.reviveEffects_pf = new GameObject[2];
		store.ownedBadge_pf = Prefab("Store/OwnedBadge");
		store.freePackTimer_pf = Prefab("Store/FreePackTimer");
		store.nonFreePackTimer_pf = Prefab("Store/PackTimer");
		store.explosionOnly_pf = Prefab("Store/Explosion");

		// The cancel and connection popups share PopupButtonPressed on the root.
		Button(Child("OKButton", Screen("PopupPurchaseCancel", root, 1)), root, "PopupButtonPressed");
		Button(Child("OKButton", connection), root, "PopupButtonPressed");
		store.purchaseAffirmationPopupRef = Screen("PopupPurchaseAffirmation", root, 3);
		store.purchaseAffirmationMessageRef = Text(Child("Message", store.purchaseAffirmationPopupRef));
		store.purchaseAffirmationIconRef = Child("Currency_Icon", store.purchaseAffirmationPopupRef);
		Child("Revive_FX", store.purchaseAffirmationPopupRef);
		GameObject models = Child("3dModelPositions", store.purchaseAffirmationPopupRef);
		// The model positions script sits on the affirmation popup and holds the three transforms
		// under 3dModelPositions.
		Equipment3DModelTransform_Script places = store.purchaseAffirmationPopupRef.AddComponent<Equipment3DModelTransform_Script>();
		places.consumableTransform = Child("Consumable", models).transform;
		places.consumablePackTransform = Child("ConsumablePack", models).transform;
		places.doublerTransform = Child("Doubler", models).transform;
		Button(Child("OKButton", store.purchaseAffirmationPopupRef), root, "SuccessfulPurchasePopupButtonPressed");
		GameObject currency = Screen("PopupPurchaseCurrency", root, 4);
		currency.AddComponent<PurchaseCurrencyScript>();
		Button(Child("CancelButton", currency), currency, "CancelButtonPressed");

		store.freeRevealPopupRef = PackPopup(Screen("PopupFreeScratchToReveal", root, 5));
		store.superRevealPopupRef = PackPopup(Screen("PopupSuperScratchToReveal", root, 6));
		// The Elite pack's popup also shows the multi-type consumable packs; its back button leaves both.
		GameObject elite = Screen("PopupEliteScratchToReveal", root, 7);
		elite.AddComponent<MultiTypeConsumableMenuScript>();
		store.eliteRevealPopupRef = PackPopup(elite);
		// This reads the StoreEquipmentPackMenu that PackPopup added, so it has to come after the
		// PackPopup call; the arrow gets that same scroll list.
		elite.AddComponent<PopupElitePack_Arrow_BriteviaButton>().scrollList = elite.GetComponent<StoreEquipmentPackMenu>().m_scrollList;
		store.elitePackScrollList = Child("ConsumableList", store.eliteRevealPopupRef).AddComponent<BriteviaScrollList>();
		// transform.Find reaches the GetButton child that PackPopup created, so this line also
		// depends on that call.
		store.eliteRevealBuyButtonLabel = Text(Child("BuyLabel", elite.transform.Find("GetButton").gameObject));

		GameObject popups = Child("Popups", root);
		// These two popups are position markers, and only their transforms are kept.
		store.popupCurrencyShortage_Ref = Child("CurrencyShortage_Position", popups).transform;
		store.popupCurrencyShortage_MultiTypeConsumable_Ref = Child("CurrencyShortage_MultiTypeConsumable_Position", popups).transform;
		store.popupHCurrencyShortage_Ref = Child("Popup_StoreItemData_HC", popups, false).transform;
		// The TapJoy button has no handler, and the HC suggestion script is added on the button's
		// own object.
		Button(Child("TapJoyButton", store.popupHCurrencyShortage_Ref.gameObject), null, "HC_Suggestion_TapJoyButtonPressed").gameObject.AddComponent<TapJoyButton_HCSuggestionScript>();
		Child("Popup_StoreItemData", popups, false);
		Child("Popup_StoreItemData_MultiTypeConsumable", popups, false);
		Child("Popup_Purchase_Equipment", popups, false);
		// The five purchase result popups start inactive and are kept as transforms.
		store.popupStoreItemData_IAP_Blocked_Ref = Child("Popup_StoreItemData_IAP_Blocked", popups, false).transform;
		store.popupStoreItemData_IAP_Cancelled_Ref = Child("Popup_StoreItemData_IAP_Cancelled", popups, false).transform;
		store.popupStoreItemData_IAP_Failed_Ref = Child("Popup_StoreItemData_IAP_Failed", popups, false).transform;
		store.popupStoreItemData_IAP_Success_Ref = Child("Popup_StoreItemData_IAP_Success", popups, false).transform;
		store.popupStoreItemData_IAP_Trying_Ref = Child("Popup_StoreItemData_IAP_Trying", popups, false).transform;
		Child("Popup_TapJoy_Waiting", popups, false).AddComponent<Popup_TapJoy_Waiting_Script>();
		GameObject confirmation = Child("Popup_TapJoy_Confirmation", popups, false);
		confirmation.AddComponent<Popup_TapJoy_Confirmation_Script>().bodyText = Text(Child("Body", confirmation));
		// The OK button has no handler and carries TapJoyRecursivePurchaseScript.
		Button(Child("OKButton", confirmation), null, "TapJoyConfirmationButtonPressed").gameObject.AddComponent<TapJoyRecursivePurchaseScript>();
	}

	// A popup of the equipment packs: its cards, header, back, get and (after a reveal) continue buttons.
	static GameObject PackPopup(GameObject popup)
	{
		StoreEquipmentPackMenu menu = popup.AddComponent<StoreEquipmentPackMenu>();
		// The chained assignment lets the menu and StoreEquipmentPurchaseItem share one scroll
		// list on the CardList child.
		menu.m_scrollList = popup.AddComponent<StoreEquipmentPurchaseItem>().m_scrollList = Child("CardList", popup).AddComponent<BriteviaScrollList>();
		menu.m_scratchCoverPrefab = Prefab("Store/ScratchCover");
		// No field keeps the header label, so it is reached only by its name.
		Text(Child("Popup_Header_Label_BriteviaText", popup));
		Button(Child("BackButton", popup), popup, "CancelButtonPressed");
		Button(Child("GetButton", popup), popup, "GetButtonPressed");
		// Continue starts inactive, unlike the back and get buttons.
		Button(Child("ContinueButton", popup, false), popup, "ContinueButtonPressed");
		return popup;
	}

	// A screen of the store at its own place, where the camera moves to show it.
	static GameObject Screen(string name, GameObject root, int row)
	{
		GameObject screen = Child(name, root);
		// Row r sits at y = -1000 r, so row 3 is at -3000, while x and z stay 0.
		screen.transform.position = new Vector3(0, -1000 * row, 0);
		return screen;
	}

	/// <summary>
	/// Adds the text and returns it, so callers can set it or keep it in a field in one expression.
	/// </summary>
	static BriteviaText Text(GameObject obj)
	{
		return obj.AddComponent<BriteviaText>();
	}

	/// <summary>
	/// Returns the loaded asset itself, not a copy, so callers that need a scene object instantiate
	/// it.
	/// </summary>
	static GameObject Prefab(string path)
	{
		return (GameObject)Resources.Load(path);
	}

	/// <summary>
	/// Makes a new object under the parent; with active false it starts switched off, and the flag
	/// is set after parenting.
	/// </summary>
	static GameObject Child(string name, GameObject parent, bool active = true)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.active = active;
		return child;
	}

	/// <summary>
	/// Handler may be null, and method is the name the button holds in onPress; the button is
	/// returned so callers can set more fields on it.
	/// </summary>
	static BriteviaButton Button(GameObject obj, GameObject handler, string method)
	{
		BriteviaButton button = obj.AddComponent<BriteviaButton>();
		button.Handler = handler;
		button.onPress = method;
		return button;
	}

	/// <summary>
	/// Makes a root menu at the given position with MenuBase not locked to the camera, and adds a
	/// _CameraPosition child at the menu's origin.
	/// </summary>
	static GameObject Menu(string name, Vector3 position)
	{
		GameObject menu = new GameObject(name);
		menu.transform.position = position;
		menu.AddComponent<MenuBase>().lockToCamera = false;
		GameObject cameraPosition = new GameObject("_CameraPosition");
		cameraPosition.transform.parent = menu.transform;
		cameraPosition.transform.localPosition = Vector3.zero;
		return menu;
	}
}
