/*
 * Drives an enemy that cycles between a weak phase and a juiced-up phase. While weak, it uses weak
 * moves and an idle_weak look. Taking enough damage since the weak phase began flags a juice-up,
 * which plays at the end of the current attack combo or break. Juicing up sets how many standard
 * moves to do, scaled by lost health. Each resolved standard move counts toward that number, and
 * reaching it or using rage flags a power-down back to the weak phase. The two flags
 * mForceTransitionOnAttackEnd and mTransitionOnBreakEnd carry a pending switch until
 * GoToStateAfterComboFinished or BreakToIdleAnim acts on it. Animation messages start and stop the
 * charge and power-down particle effects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class JuicerBrain : EnemyBrainBase
{
	/// <summary>
	/// Weak leads to JuicingUp, which gives one premade combo. Then DoStandardMoves runs until the
	/// power-down returns the enemy to Weak. JUICER_STATE_COUNT is the value before Start runs.
	/// </summary>
	private enum EJuicerState
	{
		Weak,
		JuicingUp,
		DoStandardMoves,
		JUICER_STATE_COUNT
	}
	/// <summary>
	/// Slot indexes into mJuicedEffects. JUICER_EFFECTS_COUNT is the list size.
	/// </summary>
	private enum EJuiceEffects
	{
		EHeadCharge,
		EChestCharge,
		EHeadCaugh,
		JUICER_EFFECTS_COUNT
	}
	private JuicerBrain.EJuicerState mCurrentJuicerState = JuicerBrain.EJuicerState.JUICER_STATE_COUNT;
	private JuicerBrainData mData;
	/// <summary>
	/// Set when a switch should happen as the break ends. BreakToIdleAnim and
	/// ForcePlayingBreakToIdleOnExitBreak read it.
	/// </summary>
	private bool mTransitionOnBreakEnd;
	/// <summary>
	/// Set when a switch should happen as soon as the current attack combo finishes.
	/// GoToStateAfterComboFinished consumes it.
	/// </summary>
	private bool mForceTransitionOnAttackEnd;
	/// <summary>
	/// Health fraction when the last weak phase began. Damage counted toward juicing is measured
	/// from this value.
	/// </summary>
	private float mHPFractionOnWeakStart = 1f;
	private int mJuicedMovesDone;
	/// <summary>
	/// Target number of standard moves for the current juiced phase. It is set by
	/// ResetMoveCounterAndFindMoveCount.
	/// </summary>
	private int mAttacksTillPowerDown;
	private List<GameObject> mJuicedEffects;
	public JuicerBrain()
	{
	}
	public override void Start()
	{
		this.mData = this.mController.GetComponent<JuicerBrainData>();
		if (this.mData == null)
		{
			UnityEngine.Debug.LogError("Juicer doesn't have the JuicerBrainData monobehaviour!");
		}
		this.mCurrentJuicerState = JuicerBrain.EJuicerState.Weak;
		this.InitJuicingEffects();
	}

	private void InitJuicingEffects()
	{
		// Pre-filled with null slots so each effect can be stored at its enum index. Any effect
		// missing from the data stays null, and SetEffectStopOrPlay skips it.
		this.mJuicedEffects = new List<GameObject>(new GameObject[(int)JuicerBrain.EJuiceEffects.JUICER_EFFECTS_COUNT]);
		if (this.mData.headChargeEffect != null)
		{
			GameObject effect = UnityEngine.Object.Instantiate(this.mData.headChargeEffect) as GameObject;
			PaperDollUtility.AttachChild(effect, this.mData.headEffectBone.transform, false);
			this.mJuicedEffects[(int)JuicerBrain.EJuiceEffects.EHeadCharge] = effect;
		}
		if (this.mData.chestChargeEffect != null)
		{
			GameObject effect = UnityEngine.Object.Instantiate(this.mData.chestChargeEffect) as GameObject;
			PaperDollUtility.AttachChild(effect, this.mData.chestEffectBone.transform, false);
			this.mJuicedEffects[(int)JuicerBrain.EJuiceEffects.EChestCharge] = effect;
		}
		if (this.mData.powerdownEffect != null)
		{
			GameObject effect = UnityEngine.Object.Instantiate(this.mData.powerdownEffect) as GameObject;
			// The power-down effect shares the head bone with the head charge effect.
			PaperDollUtility.AttachChild(effect, this.mData.headEffectBone.transform, false);
			this.mJuicedEffects[(int)JuicerBrain.EJuiceEffects.EHeadCaugh] = effect;
		}
		// All effects start stopped. They play only on animation messages.
		for (int i = 0; i < (int)JuicerBrain.EJuiceEffects.JUICER_EFFECTS_COUNT; i++)
		{
			this.SetEffectStopOrPlay((JuicerBrain.EJuiceEffects)i, false);
		}
	}

	public override void OnDestroy()
	{
		this.DestroyJuicingEffects();
		base.OnDestroy();
	}

	private void DestroyJuicingEffects()
	{
		foreach (GameObject current in this.mJuicedEffects)
		{
			UnityEngine.Object.Destroy(current);
		}
		this.mJuicedEffects.Clear();
	}

	private void SetEffectStopOrPlay(JuicerBrain.EJuiceEffects effectType, bool play)
	{
		GameObject effect = this.mJuicedEffects[(int)effectType];
		if (effect != null)
		{
			ParticleSystem[] componentsInChildren = effect.GetComponentsInChildren<ParticleSystem>();
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				ParticleSystem particleSystem = componentsInChildren[i];
				if (play)
				{
					particleSystem.Play();
				}
				else
				{
					particleSystem.Stop();
				}
			}
		}
	}

	private int PlayJuiceUpAndIdle()
	{
		// Clears both pending flags first, so a switch that has been triggered is not run a second
		// time from the break path.
		this.OnTransitionTriggered();
		this.ResetMoveCounterAndFindMoveCount();
		this.mController.animPlayer.PlayAnim(this.mData.juiceUpAnimName, 0f);
		// Set so that entering Idle does not override the juice-up animation just started. It is
		// returned as the next enemy state.
		this.mController.enemyFSM.getIdleState().dontOverrideAnim = true;
		this.mCurrentJuicerState = JuicerBrain.EJuicerState.JuicingUp;
		return EnemyStateID.Idle;
	}

	private int PlayPowerDownAndIdle()
	{
		this.OnTransitionTriggered();
		this.mController.animPlayer.PlayAnim(this.mData.powerDownAnimName, 0f);
		this.mController.enemyFSM.getIdleState().dontOverrideAnim = true;
		// Starts a new weak phase from the current health. For example, 60/100 stores 0.6 as the
		// baseline for the next juice-up damage check.
		this.mHPFractionOnWeakStart = (float)EnemyStats.instance.Health / EnemyStats.instance.MaxHealth;
		this.mCurrentJuicerState = JuicerBrain.EJuicerState.Weak;
		return EnemyStateID.Idle;
	}

	private void ForceTransitionImmediately()
	{
		// Clearing the attack set cuts the rest of the combo short, so the flagged switch comes at
		// the end of the current move.
		this.mController.enemyFSM.getAttackState().ClearAttackSet();
		this.mForceTransitionOnAttackEnd = true;
	}

	private void DoJuiceUpOnBreakEnd()
	{
		this.mTransitionOnBreakEnd = true;
	}

	/// <summary>
	/// Sets both flags because the power-down may be reached either from a break or from the end of
	/// an attack, and whichever path comes first clears both.
	/// </summary>
	private void DoPowerDownOnBreakOrPostMove()
	{
		this.mController.enemyFSM.getAttackState().ClearAttackSet();
		this.mForceTransitionOnAttackEnd = true;
		this.mTransitionOnBreakEnd = true;
	}

	private void OnTransitionTriggered()
	{
		this.mTransitionOnBreakEnd = false;
		this.mForceTransitionOnAttackEnd = false;
	}

	private void ResetMoveCounterAndFindMoveCount()
	{
		this.mJuicedMovesDone = 0;
		float hpFraction = (float)EnemyStats.instance.Health / EnemyStats.instance.MaxHealth;
		// Worked example: HP 80/100 gives a fraction of 0.2 lost. With hpForFullAdditionalAttacks
		// at 0.5, that is 0.4 of the extra attacks. With a base of 3 and 2 extra for this
		// difficulty, 3 + 0.8 = 3.8, which truncates to 3. At HP 40/100, (0.6 / 0.5) is capped at
		// 1, which gives 5.
		float additionalAttacksFraction = Mathf.Min(1f, (1f - hpFraction) / this.mData.hpForFullAdditionalAttacks);
		this.mAttacksTillPowerDown = (int)(this.mData.attacksTillPowerDownByDifficulty[(int)this.personality] + this.mData.additionalAttacksTillPowerDownByDifficulty[(int)this.personality] * additionalAttacksFraction);
	}

	private bool IsLastStandardAttack()
	{
		// True only in DoStandardMoves once the done count exactly equals the target. This happens
		// after EnemyMoveResolved has counted the final move.
		return this.mCurrentJuicerState == JuicerBrain.EJuicerState.DoStandardMoves && this.mAttacksTillPowerDown == this.mJuicedMovesDone;
	}

	public override void PassMessageToBrain(string message)
	{
		// Messages not handled here are passed on to the base brain.
		if (message == "spawnJuiceUpEffect")
		{
			this.SetEffectStopOrPlay(JuicerBrain.EJuiceEffects.EHeadCharge, true);
			this.SetEffectStopOrPlay(JuicerBrain.EJuiceEffects.EChestCharge, true);
		}
		else if (message == "spawnPowerDownEffect")
		{
			this.SetEffectStopOrPlay(JuicerBrain.EJuiceEffects.EHeadCharge, false);
			this.SetEffectStopOrPlay(JuicerBrain.EJuiceEffects.EChestCharge, false);
			this.SetEffectStopOrPlay(JuicerBrain.EJuiceEffects.EHeadCaugh, true);
		}
		else if (message == "StartPowerDown")
		{
			CameraController.Get().PlayCinematicAnimation("juicer_power_down");
			// Locks camera action animations for the power-down cinematic until EndPowerDown
			// releases the lock.
			CameraController.Get().actionAnimLockout = true;
		}
		else if (message == "EndPowerDown")
		{
			CameraController.Get().actionAnimLockout = false;
		}
		else
		{
			base.PassMessageToBrain(message);
		}
	}

	public override EnemyMoveCombo generateCombo()
	{
		if (this.mCurrentJuicerState == JuicerBrain.EJuicerState.Weak)
		{
			return this.GenerateWeakCombo();
		}
		if (this.mCurrentJuicerState == JuicerBrain.EJuicerState.JuicingUp)
		{
			// The first combo after juicing up moves straight into DoStandardMoves and uses a
			// premade combo instead of the standard move IDs.
			this.mCurrentJuicerState = JuicerBrain.EJuicerState.DoStandardMoves;
			return this.mController.moveList.generateComboFromPremade(false);
		}
		if (this.mCurrentJuicerState == JuicerBrain.EJuicerState.DoStandardMoves)
		{
			return this.GenerateStandardCombo();
		}
		// Reached only before Start has set a phase.
		return null;
	}

	private EnemyMoveCombo GenerateWeakCombo()
	{
		return this.mController.moveList.generateComboFromMoves(this.mData.weakMoveIDs, 3);
	}

	private EnemyMoveCombo GenerateStandardCombo()
	{
		return this.mController.moveList.generateComboFromMoves(this.mData.standardMoveIDs, 3);
	}

	public override int GoToStateAfterComboFinished()
	{
		if (this.mForceTransitionOnAttackEnd)
		{
			// The flag is consumed whatever the phase. In JuicingUp no switch happens here, and
			// the base result is returned.
			this.mForceTransitionOnAttackEnd = false;
			if (this.mCurrentJuicerState == JuicerBrain.EJuicerState.Weak)
			{
				return this.PlayJuiceUpAndIdle();
			}
			if (this.mCurrentJuicerState == JuicerBrain.EJuicerState.DoStandardMoves)
			{
				return this.PlayPowerDownAndIdle();
			}
		}
		return base.GoToStateAfterComboFinished();
	}

	public override bool DoRiposteOpeningOnPerfectDodge(bool isCombo, bool isLastInCombo)
	{
		// Perfect-dodge openings are offered only in the Weak and DoStandardMoves phases, and only
		// after a single move or the last move of a combo.
		return (this.mCurrentJuicerState == JuicerBrain.EJuicerState.Weak || this.mCurrentJuicerState == JuicerBrain.EJuicerState.DoStandardMoves) && (!isCombo || isLastInCombo);
	}

	public override bool DoStabOpeningOnPerfectBlock(bool isCombo, bool isLastInCombo)
	{
		return (this.mCurrentJuicerState == JuicerBrain.EJuicerState.Weak || this.mCurrentJuicerState == JuicerBrain.EJuicerState.DoStandardMoves) && (!isCombo || isLastInCombo);
	}

	public override bool BlockIncomingPlayerAttacksOnIdle()
	{
		return false;
	}

	public override bool DoRiposteOpeningOnPerfectParry(bool isCombo, bool isLastInCombo)
	{
		return (this.mCurrentJuicerState == JuicerBrain.EJuicerState.Weak || this.mCurrentJuicerState == JuicerBrain.EJuicerState.DoStandardMoves) && (!isCombo || isLastInCombo);
	}

	public override bool DoesParryCauseClash()
	{
		return false;
	}

	public override bool GoToBreakIfDodgeOpeningHit()
	{
		// While weak, the break depends on the base brain's exhaustion or success check. While
		// juiced, only the final standard attack opens a break. The block, parry and
		// move-resolution openings below all reuse this rule.
		return (this.mCurrentJuicerState == JuicerBrain.EJuicerState.Weak && this.IsExhaustedOrSuccessHighEnoughForBreak()) || this.IsLastStandardAttack();
	}

	public override bool GoToBreakIfParryOpeningHit()
	{
		return this.GoToBreakIfDodgeOpeningHit();
	}

	public override bool GoToBreakIfBlockOpeningHit()
	{
		return this.GoToBreakIfDodgeOpeningHit();
	}

	public override bool DoAttackOpeningOnMoveResolution()
	{
		return this.GoToBreakIfDodgeOpeningHit();
	}

	public override float GetTimeToIdle()
	{
		return 0.01f;
	}

	public override bool PlayIdleOnNonIdleAnimFinished()
	{
		return false;
	}

	public override string GetIdleAnimName()
	{
		if (this.mCurrentJuicerState == JuicerBrain.EJuicerState.Weak)
		{
			return "idle_weak";
		}
		return "idle";
	}

	public override void OnRageUsed()
	{
		if (this.mCurrentJuicerState == JuicerBrain.EJuicerState.DoStandardMoves || this.mCurrentJuicerState == JuicerBrain.EJuicerState.JuicingUp)
		{
			this.DoPowerDownOnBreakOrPostMove();
		}
	}

	public override bool AllowFlourishAnims()
	{
		return false;
	}

	public override string BreakToIdleAnim()
	{
		// A pending switch is skipped when a rage-caused break happens in the weak phase, so rage
		// cannot trigger a juice-up. ForcePlayingBreakToIdleOnExitBreak uses the same condition so
		// the two stay in step.
		if (this.mTransitionOnBreakEnd && (!this.mController.enemyFSM.getBreakState().rageCaused || this.mCurrentJuicerState != JuicerBrain.EJuicerState.Weak))
		{
			this.OnTransitionTriggered();
			if (this.mCurrentJuicerState == JuicerBrain.EJuicerState.Weak)
			{
				// Unlike PlayJuiceUpAndIdle, this path returns the animation name and lets the
				// break state play it.
				this.ResetMoveCounterAndFindMoveCount();
				this.mCurrentJuicerState = JuicerBrain.EJuicerState.JuicingUp;
				return this.mData.juiceUpAnimName;
			}
			if (this.mCurrentJuicerState == JuicerBrain.EJuicerState.DoStandardMoves || this.mCurrentJuicerState == JuicerBrain.EJuicerState.JuicingUp)
			{
				// Records a new weak baseline, the same as PlayPowerDownAndIdle.
				this.mHPFractionOnWeakStart = (float)EnemyStats.instance.Health / EnemyStats.instance.MaxHealth;
				this.mCurrentJuicerState = JuicerBrain.EJuicerState.Weak;
				return this.mData.powerDownAnimName;
			}
		}
		return base.BreakToIdleAnim();
	}

	public override bool ForcePlayingBreakToIdleOnExitBreak()
	{
		return (!this.mController.enemyFSM.getBreakState().rageCaused || this.mCurrentJuicerState != JuicerBrain.EJuicerState.Weak) && this.mTransitionOnBreakEnd;
	}

	public override string OverrideBreakRecoilAnims(EHeroAttackDirections direction)
	{
		string animName = EnemyStateBreak.findRecoilAnimForAttack(direction);
		if (this.mCurrentJuicerState == JuicerBrain.EJuicerState.Weak)
		{
			// Weak-phase recoils use the same direction animation with _weak appended. For
			// example, a base name X becomes X_weak.
			animName += "_weak";
		}
		return animName;
	}

	public override string OpeningAttackedRecoilAnimOverride(bool goingToBreak)
	{
		EHeroAttackDirections heroAttackDirection = CombatManager.Get().GetHeroAttackDirection();
		return this.OverrideBreakRecoilAnims(heroAttackDirection);
	}

	public override string StabRecoilAnimOverride(bool goingToBreak)
	{
		string animName = "stab_react";
		if (this.mCurrentJuicerState == JuicerBrain.EJuicerState.Weak)
		{
			animName += "_weak";
		}
		return animName;
	}

	public override void OnEnemyTakesDamage(float enemyHPFraction, int damageDone)
	{
		if (this.mCurrentJuicerState == JuicerBrain.EJuicerState.Weak)
		{
			// Example: a baseline of 0.7 with damageToTriggerJuicing 0.1 triggers once the health
			// fraction drops to 0.6 or lower. In states other than Attack or Break, nothing is
			// flagged, but the check runs again on the next hit.
			if (this.mHPFractionOnWeakStart - enemyHPFraction >= this.mData.damageToTriggerJuicing)
			{
				if (this.mController.enemyFSM.GetCurrentStateID() == EnemyStateID.Attack)
				{
					this.ForceTransitionImmediately();
				}
				else if (this.mController.enemyFSM.GetCurrentStateID() == EnemyStateID.Break)
				{
					this.DoJuiceUpOnBreakEnd();
				}
			}
		}
	}

	public override void EnemyMoveResolved(EnemyAttackResults result, EnemyMove move)
	{
		if (this.mCurrentJuicerState == JuicerBrain.EJuicerState.DoStandardMoves)
		{
			// Counts every resolved standard move, whatever the result, toward the power-down
			// target.
			this.mJuicedMovesDone++;
			if (this.mJuicedMovesDone >= this.mAttacksTillPowerDown)
			{
				this.DoPowerDownOnBreakOrPostMove();
			}
		}
		base.EnemyMoveResolved(result, move);
	}

	public override string GetReactReviveAnim()
	{
		if (this.mCurrentJuicerState == JuicerBrain.EJuicerState.Weak)
		{
			return "react_revive_weak";
		}
		return "react_revive";
	}

	public override int GetVictoryAnimIndex()
	{
		if (this.mCurrentJuicerState == JuicerBrain.EJuicerState.Weak)
		{
			return 1;
		}
		return 0;
	}

	public override string GetVictoryIdleAnimName()
	{
		if (this.mCurrentJuicerState == JuicerBrain.EJuicerState.Weak)
		{
			return "idle_weak";
		}
		return base.GetVictoryIdleAnimName();
	}

	public override void OnEnemyStateChange(int previousState, int nextState)
	{
		if (nextState == EnemyStateID.Break)
		{
			// During the outro break, all three effects stop so none keep playing over the ending.
			if (CombatManager.Get().mCurrentCombatState == CombatStateEnum.OutroBreak)
			{
				this.SetEffectStopOrPlay(JuicerBrain.EJuiceEffects.EHeadCharge, false);
				this.SetEffectStopOrPlay(JuicerBrain.EJuiceEffects.EChestCharge, false);
				this.SetEffectStopOrPlay(JuicerBrain.EJuiceEffects.EHeadCaugh, false);
			}
		}
	}
}
