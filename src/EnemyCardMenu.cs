/*
 * Enemy intro card, kept in a static instance while it exists. EnableContinueButton fills in the
 * current fight's enemy name and level, shows the continue button and clears the combat manager's
 * intro-finished flag. OnContinue sets that flag again and hides the card.
 */
using UnityEngine;

public class EnemyCardMenu : MonoBehaviour
{
	public static EnemyCardMenu instance = null;

	public BriteviaText nameText;
	public BriteviaText levelText;
	public GameObject continueButton;

	private bool mContinueShown = false;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		// Only the registered card clears the field, so a newer card that has already woken stays
		// registered.
		if (instance == this)
		{
			instance = null;
		}
	}

	// The fight is loaded: the card shows its enemy, and the intro waits for the continue button.
	public void EnableContinueButton()
	{
		// Runs once per card; later calls leave the text and flag alone.
		if (mContinueShown)
		{
			return;
		}
		mContinueShown = true;
		LevelLoaderData? fight = CurrentGauntlet.instance.GetCurrentLevelData();
		if (fight.HasValue)
		{
			nameText.Text = StringUtils.GetStringFromStringTag("Enemy_" + fight.Value.gauntletEnemy.enemyData.enemyClass);
			levelText.Text = string.Format(StringUtils.GetStringFromStringTag("EnemyCard_Level"), fight.Value.gauntletEnemy.level);
		}
		continueButton.SetActiveRecursively(true);
		CombatManager.Get().enemyIntroCardFinished = false;
		Debug.Log("EnemyCard: " + nameText.Text + ", " + levelText.Text);
	}

	public void OnContinue()
	{
		if (!mContinueShown)
		{
			return;
		}
		CombatManager.Get().enemyIntroCardFinished = true;
		gameObject.SetActiveRecursively(false);
	}
}
