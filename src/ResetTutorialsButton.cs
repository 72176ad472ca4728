/*
 * Clears the six tutorial-complete flags in ApplicationSettings.
 */
using UnityEngine;

public class ResetTutorialsButton : MonoBehaviour 
{
	public void ResetTutorials()
	{
		Debug.Log("save RESET TUTORIALS!");
		ApplicationSettings.instance.AdvancedCombatTutorialComplete = false;
		ApplicationSettings.instance.CombatTutorialComplete = false;
		ApplicationSettings.instance.GauntletSelectTutorialComplete = false;
		ApplicationSettings.instance.ScavengingTutorialComplete = false;
		ApplicationSettings.instance.StoreTutorialComplete = false;
		ApplicationSettings.instance.UpgradingItemsTutorialComplete = false;
		// Saving right away keeps the reset even if the game quits before the next save.
		SaveManager.Save(GlobalData.kSaveName);
	}
}
