/*
 * Checks the main menu's camera and scene effects. Both cameras move to a menu's _CameraPosition,
 * a locked menu follows the camera, and TransitionManager moves the camera at once or over time.
 * The parallax sprite sways, and a fog volume applies its render settings and restores the menu's
 * fog when destroyed.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	static void OpenMainMenu()
	{
		Game.Open();
		Application.LoadLevel("MainMenu");
		Engine.Run(2);
	}

	[Fact]
	public void TheMenuPlacesBothCamerasAtItsCameraPosition()
	{
		Game.Open();
		Application.LoadLevel("MainMenu");
		// The camera position is moved before the first frame. Both cameras take its x and y, with
		// z at -100.
		GameObject.Find("Menu_Main").transform.FindChild("_CameraPosition").localPosition = new Vector3(10, 20, 0);
		Engine.Run(1);
		Assert.Equal(new Vector3(10, 20, -100), GameObject.Find("OrthoCamera").transform.position);
		Assert.Equal(new Vector3(10, 20, -100), GameObject.Find("BackgroundOrthoCamera").transform.position);
	}

	[Fact]
	public void ALockedMenuFollowsTheCamera()
	{
		OpenMainMenu();
		GameObject.Find("Menu_Options").GetComponent<MenuBase>().lockToCamera = true;
		GameObject.Find("OrthoCamera").transform.position = new Vector3(5, 6, 7);
		Engine.Run(1);
		Assert.Equal(new Vector3(5, 6, 7), GameObject.Find("Menu_Options").transform.position);
		Assert.Equal(new Vector3(0, 0, 0), GameObject.Find("Menu_Main").transform.position);
	}

	[Fact]
	public void TransitionMovesTheCameraAtOnceOrOverTime()
	{
		OpenMainMenu();
		TransitionManager transition = GameObject.Find("OrthoCamera").GetComponent<TransitionManager>();
		// A zero duration moves the camera with no frame run. Menu_Options sits at x 2000.
		transition.Transition(GameObject.Find("Menu_Options"), 0.0f);
		Assert.Equal(new Vector3(2000, 0, 0), transition.transform.position);

		// Over one second, the camera is between the two menus after 10 frames and back at the
		// origin after 30 more.
		transition.Transition(GameObject.Find("Menu_Main"), 1.0f);
		Engine.Run(10);
		float halfway = transition.transform.position.x;
		Assert.True(halfway > 0 && halfway < 2000);
		Engine.Run(30);
		Assert.Equal(Vector3.zero, transition.transform.position);
	}

	[Fact]
	public void TheParallaxSpriteSwaysWithTime()
	{
		OpenMainMenu();
		Transform paralax = GameObject.Find("Paralax").transform;
		float before = paralax.position.x;
		Engine.Run(5);
		Assert.NotEqual(before, paralax.position.x);
		// The sway stays within 20 units either side of zero.
		Assert.InRange(paralax.position.x, -20f, 20f);
	}

	[Fact]
	public void FogSettingsApplyAndAreRestored()
	{
		OpenMainMenu();
		Assert.True(RenderSettings.fog);
		Assert.Equal(FogMode.Linear, RenderSettings.fogMode);
		Assert.Equal(2000f, RenderSettings.fogEndDistance);

		GameObject volume = new GameObject("Fog");
		// The volume is built inactive so its settings are filled in before activation applies
		// them. Destroying it brings back the menu's fog, whose colour is gray.
		volume.active = false;
		FogModifier fog = volume.AddComponent<FogModifier>();
		fog.fog = false;
		fog.fogDensity = 0.5f;
		fog.fogColor = Color.red;
		volume.active = true;
		Assert.False(RenderSettings.fog);
		Assert.Equal(Color.red, RenderSettings.fogColor);
		Object.Destroy(volume);
		Engine.Run(1);
		Assert.True(RenderSettings.fog);
		Assert.Equal(Color.gray, RenderSettings.fogColor);
	}
}
