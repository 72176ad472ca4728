/*
 * Checks the options scene and popups: the notifications toggle with its on and off objects, the
 * about and cloud popups, and the credits popup that lists its lines and blocks input until
 * popped. It also covers the front-end helpers that reload MainMenu on a chosen menu, and a test
 * scene whose buttons answer taps inside screen rectangles.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class OptionsAndPopupTests
{
	static void OpenOptions()
	{
		Game.Boot();
		Application.LoadLevel("Options");
		Engine.Run(2);
	}

	static string Text(GameObject root, string child)
	{
		return root.transform.Find(child).GetComponent<BriteviaText>().Text;
	}

	[Fact]
	public void OptionsToggleNotificationsAndShowAboutAndTheCloudPopup()
	{
		OpenOptions();
		Assert.Null(GameObject.Find("Hax"));
		// The toggle is checked against whatever the starting state is, so the test does not rely
		// on a default.
		bool enabled = ANotificationManager.IsEnabled();
		Assert.Equal(enabled, GameObject.Find("NotificationsOn") != null);
		Game.Press("Notifications");
		Assert.Equal(!enabled, ANotificationManager.IsEnabled());
		Assert.Equal(!enabled, GameObject.Find("NotificationsOn") != null);
		Assert.Equal(enabled, GameObject.Find("NotificationsOff") != null);

		Game.Press("About");
		GameObject about = GameObject.Find("Popup_About(Clone)");
		Assert.Equal("v2.15", Text(about, "Glu Legal 1"));
		Assert.Equal("Bloodout. All rights reserved.<N><N>google-2.15", Text(about, "Glu Legal 3"));

		Game.Press("Cloud");
		Assert.NotNull(GameObject.Find("Popup_ICloud_Disabled"));
	}

	[Fact]
	public void TheTextPopupShowsItsLinesAndHoldsTheInputWhileOpen()
	{
		OpenOptions();
		BriteviaActionSender.SendBriteviaAction("POPUP_CREDITS", null);
		Engine.Run(1);
		BriteviaScrollList lines = GameObject.Find("Popup_Credits/Lines").GetComponent<BriteviaScrollList>();
		Assert.Equal(new[] { "BLOODOUT", "Version 2.15", "Tapjoy app: bloodout-android", "Thanks for playing!" },
			lines.Items.Select(item => item.gameObject.GetComponent<BriteviaText>().Text));
		// While the credits popup is open, a press on About returns Blocked. Once QUEUEMACHINE_POP
		// closes the popup, the same press returns Handled.
		Assert.Equal(InputRouter.InputResponse.Blocked, Program.FindButton("About").Press());

		BriteviaActionSender.SendBriteviaAction("QUEUEMACHINE_POP", null);
		Assert.Equal(InputRouter.InputResponse.Handled, Program.FindButton("About").Press());
	}

	[Fact]
	public void FrontEndHelpersReloadTheMenuSceneOnTheirMenu()
	{
		Game.Boot();
		Application.LoadLevel("Cheat");
		FrontendMenuHelper.OpenGauntletSelect();
		// The loading screen is open as soon as the helper is called, and MainMenu is loaded
		// within two frames.
		Assert.True(LoadingScreen.instance.IsOpen());
		Engine.Run(2);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("Menu_GauntletSelect"));
		// Gauntlet select opens here without the stats bar, while inventory brings it.
		Assert.Null(GameObject.Find("Menu_Stats"));

		FrontendMenuHelper.OpenInventory();
		Engine.Run(2);
		Assert.NotNull(GameObject.Find("Menu_Inventory"));
		Assert.NotNull(GameObject.Find("Menu_Stats"));
	}

	[Fact]
	public void PlayHavenTestButtonsAnswerTapsInTheirRectangles()
	{
		Game.Open();
		Application.LoadLevel("PlayHavenTest");
		Engine.Run(1);
		Tap(new Vector2(100, Screen.height - 150));
		Assert.Equal("game_launch", PlayHavenInterface.ContentRequests.Last());
		// The lower rectangle needs two taps before Initialized reads true.
		Tap(new Vector2(100, Screen.height - 50));
		Assert.False(PlayHavenInterface.Initialized);
		Tap(new Vector2(100, Screen.height - 50));
		Assert.True(PlayHavenInterface.Initialized);
	}

	/// <summary>
	/// A tap is a Began touch then an Ended touch, each followed by its own frame so both phases
	/// are seen.
	/// </summary>
	static void Tap(Vector2 point)
	{
		Engine.Touch(point, TouchPhase.Began);
		Engine.Frame();
		Engine.Touch(point, TouchPhase.Ended);
		Engine.Frame();
	}
}
