/*
 * Victory screen coroutine. It grants the fight's reward, then fills the experience, time and
 * best-hit texts from GatheredLoot, the fight timer and the last fight's stats. The fatality text
 * is shown only after a fatality. Finally it transitions the menu in through the OrthoCamera's
 * TransitionManager and waits out the transition time.
 */
using System.Collections;
using UnityEngine;

public class CombatVictoryMenuScript : MonoBehaviour
{
	public static CombatVictoryMenuScript instance = null;

	public BriteviaText xpText;
	public BriteviaText timeText;
	public BriteviaText bestHitText;
	public BriteviaText fatalityText;
	public float transitionTime = 0.5f;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public IEnumerator SetupMenu()
	{
		// Runs before the texts are built, since the XP text reads GatheredLoot.
		GiveFightReward();
		// lastFightEvents holds this fight only after CombatStats.GatherFightEndStats has run.
		CombatStats.FightEvents fight = CombatStats.instance.lastFightEvents;
		int seconds = Mathf.FloorToInt(CombatManager.Get().fightTimer);
		xpText.Text = string.Format(StringUtils.GetStringFromStringTag("Victory_XP"), GatheredLoot.instance.XP);
		// Minutes, then zero-padded seconds; e.g. 125 seconds gives 2 and 05.
		timeText.Text = string.Format(StringUtils.GetStringFromStringTag("Victory_Time"), seconds / 60, (seconds % 60).ToString("00"));
		bestHitText.Text = string.Format(StringUtils.GetStringFromStringTag("Victory_BestHit"), fight.highestDamageAttack);
		fatalityText.gameObject.active = fight.fatality;
		Debug.Log("Victory: " + xpText.Text + ", " + timeText.Text + ", " + bestHitText.Text + (fight.fatality ? ", fatality" : ""));

		GameObject.Find("OrthoCamera").GetComponent<TransitionManager>().Transition(gameObject, transitionTime);
		yield return new WaitForSeconds(transitionTime);
	}

	// A won fight gives the enemy's experience; the last fight of one of a tier's first three gauntlets gives its key
	// piece while the tier lacks it.
	private void GiveFightReward()
	{
		Gauntlet gauntlet = CurrentGauntlet.instance.gauntlet;
		GatheredLoot.instance.GiveXP((uint)PlayerStats.instance.XpForEnemy(gauntlet.levelData[gauntlet.currentRound].gauntletEnemy.level));
		PlayerTierData tierData = PlayerStats.instance.TierData[gauntlet.tier, 0];
		bool[] held = { tierData.Key1, tierData.Key2, tierData.Key3 };
		// The key piece is given only on the last round, for missions 0 to 2, while that key is
		// missing. E.g. mission 1 with Key2 missing sets piece (EKeyPiece)2; mission 3 and up get
		// nothing.
		if(gauntlet.currentRound == gauntlet.levelData.Count - 1 && gauntlet.mission < held.Length && !held[gauntlet.mission])
		{
			GatheredLoot.instance.key = (EKeyPiece)(gauntlet.mission + 1);
		}
	}
}
