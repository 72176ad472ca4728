/*
 * Drives a started fight through the pause button, the pause menu, the loot-lost popup, and the
 * app going to the background and back. While paused, the enemy and camera animation times and the
 * fight timer stay frozen. Resuming writes the save file and lets the timer run again, and a
 * hidden pause button or a finished fight stays unpaused.
 */
using System.IO;
using UnityEngine;
using Xunit;

// Pausing the fight: its button and menu, the loot-lost popup, the app going to the background.
public class PauseTests
{
	[Fact]
	public void ThePauseButtonHoldsTheFightUnderItsMenuWhoseLootLostPopupComesAndGoesAndResumingSaves()
	{
		Fight.Start();
		Game.Press("PauseButton");
		GameObject menu = GameObject.Find("PauseMenu");
		Assert.True(menu && Fight.Combat.IsCombatPaused() && Fight.Hero.IsPaused() && Fight.Enemy.IsPaused());
		float enemyClip = Fight.Enemy.animPlayer.currAnimTime, cameraClip = CameraController.Get().animPlayer.currAnimTime;
		float fightTime = Fight.Combat.fightTimer;
		// Thirty paused frames leave both animation times and the fight timer unchanged.
		Engine.Run(30);
		Assert.Equal(enemyClip, Fight.Enemy.animPlayer.currAnimTime);
		Assert.Equal(cameraClip, CameraController.Get().animPlayer.currAnimTime);
		Assert.Equal(fightTime, Fight.Combat.fightTimer);

		// Quit hides the menu and the HUD pause button behind the loot-lost popup, and its back
		// button restores both.
		Game.Press("PauseMenu/QuitButton");
		Assert.False(menu.active);
		Assert.False(HUDVisible.instance.isPauseButtonVisible());
		Game.Press("Popup_LootLost(Clone)/BackButton");
		Assert.Null(GameObject.Find("Popup_LootLost(Clone)"));
		Assert.True(menu.active);
		Assert.True(HUDVisible.instance.isPauseButtonVisible());

		string save = Path.Combine(Engine.PersistentDataPath, GlobalData.kSaveName);
		// The save is deleted first, so its existence afterwards shows that resuming wrote it.
		File.Delete(save);
		Game.Press("ResumeButton");
		Assert.True(File.Exists(save));
		Assert.False(menu.active || Fight.Combat.IsCombatPaused() || Fight.Enemy.IsPaused());
		Engine.Run(30);
		Assert.True(Fight.Combat.fightTimer > fightTime);

		// Going to the background and back leaves the fight paused under its menu.
		Engine.Pause(true);
		Engine.Pause(false);
		Assert.True(menu.active && Fight.Combat.IsCombatPaused());
	}

	[Fact]
	public void AHiddenPauseButtonOrAFinishedFightIsNotPaused()
	{
		Fight.Start();
		GameObject button = HUDVisible.instance.hudIcons[(int)HUDVisible.HudIconsEnum.Pause_Button];
		HUDVisible.instance.SetButtonVisible(HUDVisible.HudIconsEnum.Pause_Button, false);
		// With the button hidden, neither its Pause call nor the app pausing pauses combat.
		button.GetComponent<CombatPauseButton>().Pause();
		Engine.Pause(true);
		Assert.False(Fight.Combat.IsCombatPaused());

		HUDVisible.instance.SetButtonVisible(HUDVisible.HudIconsEnum.Pause_Button, true);
		Fight.Combat.mCurrentCombatState = CombatStateEnum.Finished;
		Engine.Pause(true);
		Assert.False(Fight.Combat.IsCombatPaused());
	}
}
