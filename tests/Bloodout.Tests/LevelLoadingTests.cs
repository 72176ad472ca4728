/*
 * Checks scene loading: the main menu loads the start scene beside itself, the cheat and options
 * buttons switch levels, and ResourceUnloadAndLoadLevel loads its level one frame after it is
 * added.
 */
using UnityEngine;
using Xunit;

public class LevelLoadingTests
{
	/// <summary>
	/// Counts OnLevelWasLoaded calls in a static field, which the test resets before the load it
	/// measures.
	/// </summary>
	class LevelListener : MonoBehaviour
	{
		public static int loads;
		void OnLevelWasLoaded(int level) { ++loads; }
	}

	[Fact]
	public void TheMenuLoadsTheStartSceneBesideItself()
	{
		Game.Open();
		Application.LoadLevel("MainMenu");
		Engine.Run(3);
		Assert.NotNull(GameObject.Find("StartScene"));
		Assert.NotNull(GameObject.Find("Menu_Main"));
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void CheatAndOptionsButtonsLoadTheirLevels()
	{
		Game.Open();
		Application.LoadLevel("MainMenu");
		// DontDestroyOnLoad keeps this object through the load, so its listener counts exactly the
		// one load the cheat button causes.
		GameObject keep = new GameObject("Keep");
		Object.DontDestroyOnLoad(keep);
		keep.AddComponent<LevelListener>();
		LevelListener.loads = 0;
		GameObject.Find("CheatButton").SendMessage("GoToCheat");
		Engine.Run(1);
		Assert.Equal("Cheat", Application.loadedLevelName);
		Assert.Null(GameObject.Find("Menu_Main"));
		Assert.NotNull(GameObject.Find("Keep"));
		Assert.Equal(1, LevelListener.loads);

		// GoToOptions loads its level without any frame being run.
		new GameObject("Options").AddComponent<GoToCheatMenu>().GoToOptions();
		Assert.Equal("Options", Application.loadedLevelName);
	}

	[Fact]
	public void ResourceUnloadLoadsItsLevelAFrameLater()
	{
		Game.Open();
		Application.LoadLevel("Cheat");
		// The level set on the loader is still not loaded after the first frame and is loaded
		// after the second.
		new GameObject("Loader").AddComponent<ResourceUnloadAndLoadLevel>().LevelName = "Options";
		Engine.Run(1);
		Assert.Equal("Cheat", Application.loadedLevelName);
		Engine.Run(1);
		Assert.Equal("Options", Application.loadedLevelName);
	}
}
