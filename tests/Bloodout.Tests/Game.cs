using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game as the example host does: its levels, a save folder of its own, frames.
static class Game
{
	public static string NewSaveFolder()
	{
		// Each call makes its own folder, so one test's save never reaches another's.
		string path = Path.Combine(Path.GetTempPath(), "bloodout-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(path);
		return path;
	}

	// An empty world with the host's levels.
	public static void Open(string saveFolder = null)
	{
		// The save path is set before Reset so the new world picks it up.
		Engine.PersistentDataPath = saveFolder ?? NewSaveFolder();
		Engine.Reset();
		Engine.LevelContent = Levels.Build;
	}

	// Sets the game up as its first scene does (data, save, player), without going on to a scene.
	public static void Setup(string saveFolder = null)
	{
		Open(saveFolder);
		// Cleared so SetupGame runs its full course again in this world. The loop gives each of
		// its steps one frame.
		InitialGameSetup.m_Initialized = false;
		for (System.Collections.IEnumerator setup = InitialGameSetup.SetupGame(); setup.MoveNext(); )
		{
			Engine.Frame();
		}
	}

	// Starts the game in its first scene and runs it until the menu is up, the combat and scavenging tutorials counted
	// as played.
	public static void Boot(string saveFolder = null)
	{
		Setup(saveFolder);
		// Both tutorials are counted as played before Init starts, so the boot can reach the menu.
		ApplicationSettings.instance.CombatTutorialComplete = true;
		ApplicationSettings.instance.ScavengingTutorialComplete = true;
		Engine.Start("Init");
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == InitialGameSetup.GetMenuSceneName(), 300));
	}

	// Taps the Britevia button the example's "press BUTTON" line would tap, then runs a frame.
	public static void Press(string button)
	{
		InputRouter.InputResponse response = InputRouter.InputResponse.Unhandled;
		// response stays Unhandled if the press never runs, which fails the check below.
		Engine.Hands(() => response = Program.FindButton(button).Press());
		Assert.Equal(InputRouter.InputResponse.Handled, response);
		Engine.Run(1);
	}

	public static object Cached(string key)
	{
		return SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.GetData(key);
	}

	public static EquipmentInstance Item(int uid, int rarity)
	{
		EquipmentInstance item = new EquipmentInstance();
		item.baseType = EquipmentDatabase.instance.GetEquipmentDataForUID(uid.ToString());
		item.rarity = rarity;
		return item;
	}
}
