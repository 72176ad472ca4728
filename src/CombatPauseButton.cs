/*
 * Toggles pause from a HUD button and pushes the single paused flag to the combat manager, the
 * pause menu, the scavenging camera panner and the point-of-interest pointer, so all of them
 * change together. Unpausing also saves both locally and to the cloud. OnApplicationPause reuses
 * the same toggle, so leaving the app during an active fight pauses the game, but only when it is
 * not already paused, the pause button is shown and no movie is playing.
 */
using UnityEngine;

public class CombatPauseButton : MonoBehaviour
{
	private bool paused = false;

    public GameObject pauseMenu;
	private GameObject instantiatedPause;

	public void Pause()
	{
        // Check if the pause button is visible. The button may be hidden because
        // the player has restarted and the HUDVisible script is preventing the button
        // from showing up.
        if (HUDVisible.Exists() && !HUDVisible.instance.IsButtonVisible(HUDVisible.HudIconsEnum.Pause_Button))
        {
            return;
        }

		// The toggle comes after the visibility check, so presses on a hidden button leave the
		// state unchanged.
		paused = !paused;
        
		if(CombatManager.Get() != null)
		{
			CombatManager.Get().SetPaused(paused);
        }

        if (paused)
        {
            pauseMenu.SetActiveRecursively(true);
		}
		else
		{
            pauseMenu.SetActiveRecursively(false);

			SaveManager.Save( GlobalData.kSaveName, SaveTarget.Local | SaveTarget.Cloud );
		}
		
		if (CameraController.Get() != null)
		{
			ScavengingCameraPanner panner = CameraController.Get().GetComponent<ScavengingCameraPanner>();
			if (panner != null)
			{
				panner.paused = paused;
			}
		}

		ScavengingPOIPointer pOIPointer = ScavengingPOIPointer.Get();
		if (pOIPointer != null)
		{
			pOIPointer.SetPauseMenuActive(paused);
		}
	}

    public void OnApplicationPause(bool pause)
    {
        if (paused == true)
        {
            return;
        }

        if (CombatManager.Get() == null ||
            CombatManager.Get().IsFightActive() == false)
        {
            return;
        }

        if (HUDVisible.Exists() == false ||
            HUDVisible.instance.isPauseButtonVisible() == false)
        {
            return;
        }

        if (MoviePlayer.instance.IsPlaying())
        {
            return;
        }

        Pause();
    }
}
