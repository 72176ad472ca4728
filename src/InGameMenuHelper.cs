using UnityEngine;

public class InGameMenuHelper : MonoBehaviour
{
	public static InGameMenuHelper instance = null;

	public GameObject reviveScreen;
	private GameObject mReviveScreen;
	public GauntletCompleteMenuScript gauntletCompleteScreen;

	void Awake()
	{
		instance = this;
		// The template stays hidden; only the copies made by DisplayReviveScreen are shown.
		reviveScreen.SetActiveRecursively(false);
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	// Each death opens a fresh copy of the level's hidden revive screen, which sets itself up when it starts.
	public void DisplayReviveScreen()
	{
		ShowHUD(false);
		mReviveScreen = PaperDollUtility.InstantiateChild(reviveScreen, reviveScreen.transform.parent, false);
		mReviveScreen.name = reviveScreen.name;
		mReviveScreen.SetActiveRecursively(true);
	}

	public void CloseReviveOpenCombat()
	{
		// Destroys the copy opened last; the template is left in place for the next death.
		Destroy(mReviveScreen);
		ShowHUD(true);
	}

	// The win screen's continue: the camera's loot clip plays, then the scavenging.
	public void ContinueAfterVictory()
	{
		GetComponent<InCombatScreenManager>().summaryScreen.SetActiveRecursively(false);
		CameraController.Get().PlayScavangeIntro();
	}

	// The menu camera moves to the gauntlet complete screen, which shows what was gathered; while the daily bonus
	// lasts, the fight spends one of its fights and its popup tells how many are left.
	public void DisplayGauntletCompleteScreen()
	{
		gauntletCompleteScreen.gameObject.SetActiveRecursively(true);
		gauntletCompleteScreen.m_transitionManager.Transition(gauntletCompleteScreen.gameObject, gauntletCompleteScreen.m_transitionTime);
		gauntletCompleteScreen.StartCoroutine(gauntletCompleteScreen.SetupGauntletCompletedMenu());
		// The counter drops only while today's award was given and fights remain, so it never goes
		// below 0.
		if (DeathDomeDailyData.Instance.DidAwardToday && DeathDomeDailyData.Instance.DailyBonusFightsLeft > 0)
		{
			DeathDomeDailyData.Instance.DailyBonusFightsLeft--;
			PaperDollUtility.InstantiateChild(gauntletCompleteScreen.m_DDD_FightSuccessfull_Popup_pf, gauntletCompleteScreen.transform, true);
		}
	}

	private void ShowHUD(bool show)
	{
		// The HUD may not exist in this scene; if so, nothing is toggled.
		if (HUDVisible.Exists())
		{
			HUDVisible.instance.gameObject.SetActiveRecursively(show);
		}
	}
}
