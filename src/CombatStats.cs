/*
 * Counts what happens in the current fight: attack results, combat events, landed attacks by
 * reason and by move, and the best hit. When the fight ends, that record becomes the last fight's.
 * Counters are indexed by enum value, so each enum's count member sizes its array. The share of
 * attacks avoided also sets a randomised scalar for enemy animation speed.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombatStats
{
	public class FightEvents
	{
		public int[] attackResults = new int[(int)EnemyAttackResult.Type.TYPE_COUNT];
		public int[] combatEvents = new int[(int)CombatEvents.Type.TYPE_COUNT];
		public int[] landedAttackReasons = new int[(int)ELandedAttackReason.COUNT];
		public Dictionary<int, int> landedAttacksByMove = new Dictionary<int, int>();
		public uint highestDamageAttack = 0;
		public bool fatality = false;

		/// <summary>
		/// Every dodge, block and parry, perfect or not.
		/// </summary>
		public int AvoidedAttacks()
		{
			return attackResults[(int)EnemyAttackResult.Type.Dodge] + attackResults[(int)EnemyAttackResult.Type.PerfectDodge]
				+ attackResults[(int)EnemyAttackResult.Type.Block] + attackResults[(int)EnemyAttackResult.Type.PerfectBlock]
				+ attackResults[(int)EnemyAttackResult.Type.Parry] + attackResults[(int)EnemyAttackResult.Type.PerfectParry];
		}
	}

	private static CombatStats mInstance = null;
	public static CombatStats instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new CombatStats();
			}
			return mInstance;
		}
	}

	public FightEvents currentFightEvents = new FightEvents();
	public FightEvents lastFightEvents = new FightEvents();

	// The best hit of the fight: setting it keeps the higher.
	public uint highestDamageAttack
	{
		get { return currentFightEvents.highestDamageAttack; }
		// Only ever rises; e.g. setting 50 while 80 is held keeps 80.
		set { currentFightEvents.highestDamageAttack = (uint)Mathf.Max((int)value, (int)currentFightEvents.highestDamageAttack); }
	}

	public void AddAttackResult(EnemyAttackResult.Type result)
	{
		currentFightEvents.attackResults[(int)result]++;
	}

	public void AddCombatEvent(CombatEvents.Type combatEvent)
	{
		currentFightEvents.combatEvents[(int)combatEvent]++;
	}

	public void AddLandedAttack(int moveID, ELandedAttackReason reason)
	{
		currentFightEvents.landedAttackReasons[(int)reason]++;
		int count;
		// For an unseen move, TryGetValue leaves count at 0, so that move's first hit stores 1.
		currentFightEvents.landedAttacksByMove.TryGetValue(moveID, out count);
		currentFightEvents.landedAttacksByMove[moveID] = count + 1;
	}

	// Between the skill scalars by the share of attacks the hero avoided (half before any), varied a little each time.
	public float EnemyAnimSpeedScalar()
	{
		int avoided = currentFightEvents.AvoidedAttacks();
		int total = avoided + currentFightEvents.attackResults[(int)EnemyAttackResult.Type.PlayerHit];
		// E.g. 3 avoided and 1 hit give skill 0.75, putting the scalar three quarters of the way
		// from min to max before variance.
		float skill = total > 0 ? (float)avoided / total : 0.5f;
		CombatNumbersTable numbers = CombatNumbersTable.instance;
		float scalar = Mathf.Lerp(numbers.GetValue(ECombatNumber.SkillAnimScalarMin), numbers.GetValue(ECombatNumber.SkillAnimScalarMax), skill);
		// The variance is a random fraction added to 1; a range of -0.1 to 0.1 yields 0.9 to 1.1
		// times the scalar.
		return scalar * (1.0f + Random.Range(numbers.GetValue(ECombatNumber.SkillAnimVarianceMin), numbers.GetValue(ECombatNumber.SkillAnimVarianceMax)));
	}

	// The fight is over: its record is kept as the last fight's and a new one begins.
	public void GatherFightEndStats()
	{
		// The finished record moves over and counting starts on a new object, so lastFightEvents
		// stays fixed.
		lastFightEvents = currentFightEvents;
		currentFightEvents = new FightEvents();
		// The analytics event carries a text summary, the best hit, and 1 or 0 for a fatality.
		Analytics.instance.LogCustomEvent("dashboard_FightStats", "Avoided " + lastFightEvents.AvoidedAttacks() + " Hit " + lastFightEvents.attackResults[(int)EnemyAttackResult.Type.PlayerHit]
			+ " BestHit " + lastFightEvents.highestDamageAttack, (int)lastFightEvents.highestDamageAttack, lastFightEvents.fatality ? 1 : 0);
	}
}
