// The example host's level table: the objects each scene holds that the code finds by name, tag or type (art blank).
using UnityEngine;

public static class Levels
{
	public static void Build(string level)
	{
		switch (level)
		{
			case "Init": new GameObject("InitialGameSetup").AddComponent<InitialGameSetup>(); break;
			case "MainMenu": MainMenu(); break;
			case "Cheat": new GameObject("CheatMenu").AddComponent<CheatMenuMain>(); break;
			case "Options": Options(); break;
			case "StartScene": new GameObject("StartScene"); break;
			case "PlayHavenTest": new GameObject("TestSceneManager").AddComponent<TestSceneManager>(); break;
			case "TutorialCity": case "Ruins": case "Cathedral": case "Airport": case "Skyscraper": Fight(); break;
			default: Debug.LogError("Level '" + level + "' couldn't be loaded because it has not been added to the build settings."); break;
		}
	}

	// A fight's level: the scene's camera (the combat camera carries it), the fatality marker, the pause manager, and the
	// fight's UI (HUD, menus and their camera).
	static void Fight()
	{
		new GameObject("Environment");
		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>().fieldOfView = 45;
		new GameObject("defaultFatalityMarker");
		new GameObject("ScenePauseManager").AddComponent<ScenePauseManager>();
		Object.Instantiate(Resources.Load("Combat/CombatUI"));
	}

	static void MainMenu()
	{
		GameObject ortho = new GameObject("OrthoCamera");
		ortho.tag = "OrthoCamera";
		Camera camera = ortho.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 384;
		ortho.AddComponent<AutoOrthohack>();
		ortho.AddComponent<TransitionManager>();
		new GameObject("BackgroundOrthoCamera").AddComponent<Camera>();

		GameObject mainMenu = Menu("Menu_Main", Vector3.zero);
		mainMenu.AddComponent<InitialMenu>().menu = mainMenu;
		Menu("Menu_Options", new Vector3(2000, 0, 0));

		GameObject paralax = new GameObject("Paralax");
		MainMenuUpdate update = new GameObject("MainMenuUpdate").AddComponent<MainMenuUpdate>();
		update.paralaxSprite = paralax.transform;
		update.paralaxDistance = new Vector3(20, 0, 0);

		GameObject cheat = new GameObject("CheatButton");
		cheat.AddComponent<GoToCheatMenu>();
		Button(cheat, cheat, "GoToCheat");

		// The front end's UI: input, popup queue, tabs, the inventory and gauntlet select menus, stats, popups.
		new GameObject("InputManager").AddComponent<InputManager>();
		new GameObject("BriteviaPopupQueueMachine_FrontEnd").AddComponent<BriteviaPopupQueueMachine>();
		new GameObject("FrontendMenuHelper").AddComponent<FrontendMenuHelper>();
		TabsFrontEndScript tabs = new GameObject("Tabs").AddComponent<TabsFrontEndScript>();
		tabs.inventoryTab = Button(Child("InventoryTab", tabs.gameObject), null, null);
		tabs.gauntletSelectTab = Button(Child("GauntletSelectTab", tabs.gameObject), null, null);
		tabs.inventoryTab.SelectedColor = tabs.gauntletSelectTab.SelectedColor = Color.yellow;
		GameObject frontEnd = new GameObject("FrontEnd");
		GameObject inventory = Child("Menu_Inventory", frontEnd, false);
		EquipmentSelectMenuScript equipment = inventory.AddComponent<EquipmentSelectMenuScript>();
		equipment.m_scrollList = Child("EquipmentList", inventory).AddComponent<BriteviaScrollList>();
		equipment.m_cardPrefab = (GameObject)Resources.Load("Cards/EquipmentCard");
		Child("Menu_GauntletSelect", frontEnd, false);
		Child("Menu_Stats", new GameObject("Stats"), false);
		GameObject popups = new GameObject("Popups");
		foreach (string popup in new[] { "Popup_Equipment_FullStats", "Popup_Purchase_Equipment", "Popup_StoreItemData", "Popup_StoreItemData_2SC", "Popup_StoreItemData_HC" })
			Child(popup, popups, false);

		RenderSettingsOverride fog = new GameObject("FogVolume").AddComponent<RenderSettingsOverride>();
		fog.fog = true;
		fog.fogMode = FogMode.Linear;
		fog.fogColor = Color.gray;
		fog.linearFogStart = 100;
		fog.linearFogEnd = 2000;
		fog.ambientLight = Color.white;

		LoadLevelAdditive additive = new GameObject("LoadStartScene").AddComponent<LoadLevelAdditive>();
		additive.LevelName = "StartScene";
		additive.IsAsync = true;
	}

	static void Options()
	{
		new GameObject("InputManager").AddComponent<InputManager>();
		GameObject options = new GameObject("OptionsMenu");
		OptionsPauseMenu menu = options.AddComponent<OptionsPauseMenu>();
		menu.notifications_on = Child("NotificationsOn", options);
		menu.notifications_off = Child("NotificationsOff", options);
		menu.aboutPopup = (GameObject)Resources.Load("Popups/Popup_About");
		menu.haxButton = Child("Hax", options);
		menu.haxButton.AddComponent<GoToCheatMenu>();
		Button(menu.haxButton, menu.haxButton, "GoToCheat");
		foreach (string[] b in new[] { new[] { "Notifications", "ToggleNotifications" }, new[] { "About", "ShowAboutPopup" }, new[] { "Cloud", "ShowCloudSavePopup" },
			new[] { "Achievements", "ShowAchievementsUI" }, new[] { "Leaderboard", "ShowLeaderboardUI" } })
			Button(Child(b[0], options), options, b[1]);
		GameObject popups = new GameObject("Popups");
		Child("Popup_ICloud_Disabled", popups, false);
		GameObject credits = Child("Popup_Credits", popups, false);
		TextPopup text = credits.AddComponent<TextPopup>();
		text.Text = "Popup_Credits";
		text.ScrollList = Child("Lines", credits).AddComponent<BriteviaScrollList>();
	}

	static GameObject Child(string name, GameObject parent, bool active = true)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.active = active;
		return child;
	}

	static BriteviaButton Button(GameObject obj, GameObject handler, string method)
	{
		BriteviaButton button = obj.AddComponent<BriteviaButton>();
		button.Handler = handler;
		button.onPress = method;
		return button;
	}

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
