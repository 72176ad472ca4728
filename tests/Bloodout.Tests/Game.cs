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
		string path = Path.Combine(Path.GetTempPath(), "bloodout-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(path);
		return path;
	}

	// An empty world with the host's levels.
	public static void Open(string saveFolder = null)
	{
		Engine.PersistentDataPath = saveFolder ?? NewSaveFolder();
		Engine.Reset();
		Engine.LevelContent = Levels.Build;
	}

	// Starts the game in its first scene and runs it until the menu is up.
	public static void Boot(string saveFolder = null)
	{
		Open(saveFolder);
		InitialGameSetup.m_Initialized = false;
		Engine.Start("Init");
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == InitialGameSetup.GetMenuSceneName(), 300));
	}

	// Taps the Britevia button the example's "press BUTTON" line would tap, then runs a frame.
	public static void Press(string button)
	{
		Assert.Equal(InputRouter.InputResponse.Handled, Program.FindButton(button).Press());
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
