/*
 * Tracks one randomly chosen fatality objective per fight. GenerateObjectives picks a type the
 * enemy's brain allows and a required count from the combat numbers table. DisplayObjectives
 * writes the objective to the FatalityObjective text, OnMoveResolution counts matching attack
 * results, and WereObjectivesMet compares the tally. FATALITY_OBJECTIVE_COUNT stands for "no
 * objective", and every method except GenerateObjectives tests for it first.
 */
using System.Collections.Generic;
using UnityEngine;

public class FatalityObjectiveTracker
{
	public FatalityObjectiveType objective = FatalityObjectiveType.FATALITY_OBJECTIVE_COUNT;
	public int required = 0;
	public int achieved = 0;

	public void GenerateObjectives()
	{
		// Resetting first means that an early return leaves no objective and a zero tally; the
		// stale required value is then ignored.
		objective = FatalityObjectiveType.FATALITY_OBJECTIVE_COUNT;
		achieved = 0;
		EnemyBrainBase brain = CombatManager.Get().enemy.brain;
		if (!brain.AreFatalitiesAllowed())
		{
			return;
		}
		List<FatalityObjectiveType> allowed = new List<FatalityObjectiveType>();
		// Walks every type below the count sentinel and keeps the ones the brain allows.
		for (FatalityObjectiveType type = 0; type < FatalityObjectiveType.FATALITY_OBJECTIVE_COUNT; ++type)
		{
			if (brain.IsFatalityTypeAllowed(type))
			{
				allowed.Add(type);
			}
		}
		if (allowed.Count == 0)
		{
			return;
		}
		// Integer Random.Range excludes its maximum, so the result is an index from 0 to Count-1.
		objective = allowed[Random.Range(0, allowed.Count)];
		// The ranges are in FatalityObjectiveType order, a minimum and a maximum each.
		ECombatNumber min = ECombatNumber.Fatality_MinRangeParry + 2 * (int)objective;
		// One is added because integer Random.Range excludes its maximum: a table min of 3 and max
		// of 5 yields 3, 4 or 5.
		required = Random.Range((int)CombatNumbersTable.instance.GetValue(min), (int)CombatNumbersTable.instance.GetValue(min + 1) + 1);
	}

	public void DisplayObjectives()
	{
		if (objective == FatalityObjectiveType.FATALITY_OBJECTIVE_COUNT)
		{
			return;
		}
		string text = string.Format(StringUtils.GetStringFromStringTag("Fatality_" + objective), required);
		GameObject display = GameObject.Find("FatalityObjective");
		if (display != null)
		{
			display.GetComponent<BriteviaText>().Text = text;
		}
		Debug.Log("Fatality objective: " + text);
	}

	public void OnMoveResolution(EnemyAttackResults result)
	{
		if (objective == FatalityObjectiveType.FATALITY_OBJECTIVE_COUNT)
		{
			return;
		}
		bool counts = false;
		switch (objective)
		{
			// The plain count objectives also accept the perfect variant, while the perfect-only
			// objectives accept just that one result.
			case FatalityObjectiveType.ParryCount: counts = result == EnemyAttackResults.Parried || result == EnemyAttackResults.PerfectParry; break;
			case FatalityObjectiveType.DodgeCount: counts = result == EnemyAttackResults.Dodged || result == EnemyAttackResults.PerfectDodge; break;
			case FatalityObjectiveType.BlockCount: counts = result == EnemyAttackResults.Blocked || result == EnemyAttackResults.PerfectBlock; break;
			case FatalityObjectiveType.PerfectParryCount: counts = result == EnemyAttackResults.PerfectParry; break;
			case FatalityObjectiveType.PerfectDodgeCount: counts = result == EnemyAttackResults.PerfectDodge; break;
			case FatalityObjectiveType.PerfectBlockCount: counts = result == EnemyAttackResults.PerfectBlock; break;
		}
		if (counts)
		{
			achieved++;
		}
	}

	public bool WereObjectivesMet()
	{
		// Without an objective this is never met, whatever the tally.
		return objective != FatalityObjectiveType.FATALITY_OBJECTIVE_COUNT && achieved >= required;
	}
}
