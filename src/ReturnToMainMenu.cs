/*
 * Ends a gauntlet and loads the menu scene. On a win it may report an achievement, logs the win
 * and keeps the gathered equipment. On a loss it gathers fight stats, logs the loss and clears the
 * gathered loot. It then saves, resets setup and enemy state, shows the loading screen and loads
 * the scene.
 */
using UnityEngine;

[System.Serializable]
public class ReturnToMainMenu : MonoBehaviour {

	public bool wonGauntlet;
	
	public void BackToMainMenu()
	{
		GauntletCard.fightStarted = false;
		string returnLevel = InitialGameSetup.GetMenuSceneName();
		
		if(wonGauntlet) 
		{
			// The achievement is reported only when the gauntlet was won without collecting any
			// scavenge points.
			if (CurrentGauntlet.instance.scavangePointsCollected == 0)
			{
				Achievements.ReportProgressIncremental(AchievementTable.instance.GetData("DDOME_ACHIEVE_ONE_MANS_TRASH"),1);	
				Debug.Log("got one mans trash");
			}
			
			Analytics.instance.LogEvent("gauntletwon", AnalyticsEventData.instance.GetCompressedStringFromEventData());
			PlayerInventory.instance.GetAllGatheredEquipment();
		} 
		else 
		{	
			CombatStats.instance.GatherFightEndStats();
			Analytics.instance.LogEvent("gauntletlost", AnalyticsEventData.instance.GetCompressedStringFromEventData());
			GatheredLoot.instance.ClearAllGatheredLoot();
		}
		
		// On playthrough 0 of tier 1, mission 0, with the store tutorial not yet done, the player
		// goes to "blankStore" instead. The flag is set before the save below, so this happens
		// once.
		if(CurrentGauntlet.instance.gauntlet.tier == 1 && CurrentGauntlet.instance.gauntlet.mission == 0 && 
		   CurrentGauntlet.instance.gauntlet.playthrough == 0 && ApplicationSettings.instance.StoreTutorialComplete == false)
		{
			returnLevel = "blankStore";
			ApplicationSettings.instance.StoreTutorialComplete = true;
		}
		
		SaveManager.Save(GlobalData.kSaveName);
		InitialGameSetup.m_Initialized = false;
		
		LevelLoader.instance.FreeEnemy();
		CurrentGauntlet.instance.clearUsedPOIList();	
		
		LoadingScreen.instance.Open();
		Application.LoadLevel(returnLevel);

	}
}
