/*
 * Tracks one damage-over-time effect each for fire, poison and shock, and deals them in ticks
 * while combat runs. StartProc replaces that element's effect with a new total split over the
 * configured tick count. Update divides the damage left evenly over the ticks left and applies
 * each tick to the enemy.
 */
using UnityEngine;

public class CombatDOTManager
{
	private class Proc
	{
		public int damageLeft;
		public int ticksLeft;
		public float timeToNextTick;
	}

	/// <summary>
	/// Slots line up with mProcTypes by index; null means that element has no effect running.
	/// </summary>
	private Proc[] mProcs = new Proc[3];
	private EDamageTextTypes[] mProcTypes = { EDamageTextTypes.fireDamage, EDamageTextTypes.poisonDamage, EDamageTextTypes.shockDamage };

	public void StartProc(int damage, EDamageTextTypes type)
	{
		int ticks = Mathf.Max(1, (int)CombatNumbersTable.instance.GetValue(ECombatNumber.DOT_ProcTicks));
		Proc proc = new Proc();
		proc.damageLeft = damage;
		proc.ticksLeft = ticks;
		proc.timeToNextTick = CombatNumbersTable.instance.GetValue(ECombatNumber.DOT_DotLength) / ticks;
		mProcs[System.Array.IndexOf(mProcTypes, type)] = proc;
		Debug.Log("DOT: " + type + " " + damage + " over " + ticks + " ticks");
	}

	public void ResetProcInfo()
	{
		for (int i = 0; i < mProcs.Length; ++i)
		{
			mProcs[i] = null;
		}
	}

	public void Update()
	{
		CombatManager combat = CombatManager.Get();
		// While combat is paused or not in its Combat state, timers do not count down either.
		if (combat.mCurrentCombatState != CombatStateEnum.Combat || combat.IsCombatPaused() || EnemyStats.instance == null)
		{
			return;
		}
		float tickLength = CombatNumbersTable.instance.GetValue(ECombatNumber.DOT_DotLength) / Mathf.Max(1, (int)CombatNumbersTable.instance.GetValue(ECombatNumber.DOT_ProcTicks));
		for (int i = 0; i < mProcs.Length; ++i)
		{
			Proc proc = mProcs[i];
			if (proc == null)
			{
				continue;
			}
			proc.timeToNextTick -= Time.deltaTime;
			if (proc.timeToNextTick > 0.0f)
			{
				continue;
			}
			// Adding keeps the leftover time, so the tick schedule does not drift; at most one
			// tick lands per effect per frame.
			proc.timeToNextTick += tickLength;

			HeroDamageOutput tick = new HeroDamageOutput();
			// Integer division pushes the remainder to later ticks. E.g. 10 damage over 3 ticks
			// deals 3, then 3, then 4.
			tick.baseDamage = proc.damageLeft / proc.ticksLeft;
			proc.damageLeft -= tick.baseDamage;
			proc.ticksLeft--;
			if (proc.ticksLeft <= 0)
			{
				mProcs[i] = null;
			}
			combat.ApplyDamageToEnemy(tick, mProcTypes[i]);
			// Once the damage ends combat, no further tick of any element lands this frame.
			if (combat.mCurrentCombatState != CombatStateEnum.Combat)
			{
				return;
			}
		}
	}
}
