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
			case "Cheat": new GameObject("CheatMenu"); break;
			case "Options": new GameObject("OptionsMenu"); break;
			case "StartScene": new GameObject("StartScene"); break;
			default: Debug.LogError("Level '" + level + "' couldn't be loaded because it has not been added to the build settings."); break;
		}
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

		new GameObject("CheatButton").AddComponent<GoToCheatMenu>();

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
