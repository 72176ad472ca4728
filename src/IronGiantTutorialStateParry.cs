/*
 * Runs the parry lesson, the last interactive step before WaitForOutro. It waits for an unresolved
 * enemy attack and pauses both fighters when the hit is only 0.075 away. It then shows the parry
 * prompt and unlocks only attack input. An attack input whose direction parries the enemy's
 * current move forces the hero into Attack and unpauses everything. Any other direction is cleared
 * and the pause continues. Any resolution of the attack ends the lesson.
 */
using System;
using UnityEngine;

public class IronGiantTutorialStateParry : IronGiantTutorialState
{
	private enum ParryState
	{
		WaitForAttackStart,
		AttackActivePrePause,
		PauseForInput,
		WaitingForResolution,
		GoToNextTutorialState,
		PARRY_STATE_COUNT
	}
	/// <summary>
	/// Starts at the count value, which Update ignores, until OnEnter sets WaitForAttackStart.
	/// </summary>
	IronGiantTutorialStateParry.ParryState mCurrentState = IronGiantTutorialStateParry.ParryState.PARRY_STATE_COUNT;
	/// <summary>
	/// Prompt object that exists only during the pause.
	/// </summary>
	private GameObject mBump;
	public IronGiantTutorialStateParry(IronGiantTutorialFSM parent) : base(parent, (int)IronGiantTutorialStateEnum.Parry)
	{
	}

	public override void OnEnter(int previousState)
	{
		this.StartWaitForAttackStart();
	}

	public override int Update()
	{
		switch (this.mCurrentState)
		{
		case IronGiantTutorialStateParry.ParryState.WaitForAttackStart:
			this.UpdateWaitForAttackStart();
			break;
		case IronGiantTutorialStateParry.ParryState.AttackActivePrePause:
			this.UpdateAttackActivePrePause();
			break;
		case IronGiantTutorialStateParry.ParryState.PauseForInput:
			this.UpdatePauseForInput();
			break;
		case IronGiantTutorialStateParry.ParryState.WaitingForResolution:
			this.UpdateWaitForResolution();
			break;
		}
		if (this.mCurrentState == IronGiantTutorialStateParry.ParryState.GoToNextTutorialState)
		{
			// Returns the WaitForOutro state id after the single parry, and -1 otherwise.
			return (int)IronGiantTutorialStateEnum.WaitForOutro;
		}
		return -1;
	}

	public override void OnExit(int nextState)
	{
	}
	private void LockOutInput()
	{
		CombatManager.Get().hero.heroInput.attackLockout = true;
		CombatManager.Get().hero.heroInput.dodgeLockout = true;
		CombatManager.Get().hero.heroInput.rageLockout = true;
		CombatManager.Get().hero.heroInput.blockLockout = true;
	}
	private void UnlockAttackInput()
	{
		CombatManager.Get().hero.heroInput.attackLockout = false;
	}

	/// <summary>
	/// Input is locked here, in the wait step itself, so entering the lesson also locks every
	/// input.
	/// </summary>
	private void StartWaitForAttackStart()
	{
		this.LockOutInput();
		this.mCurrentState = IronGiantTutorialStateParry.ParryState.WaitForAttackStart;
	}

	private void UpdateWaitForAttackStart()
	{
		if (this.parentBrain.mController.enemyFSM.GetCurrentStateID() == EnemyStateID.Attack)
		{
			if (this.parentBrain.mController.enemyFSM.getAttackState().GetEnemyAttackResolution() == EnemyAttackResults.Unresolved)
			{
				this.StartAttackActivePrePause();
			}
		}
	}

	private void StartAttackActivePrePause()
	{
		this.mCurrentState = IronGiantTutorialStateParry.ParryState.AttackActivePrePause;
	}

	private void UpdateAttackActivePrePause()
	{
		// 0.075 is the tightest of the three lessons' thresholds, so the pause comes almost at the
		// moment of impact.
		if (this.parentBrain.mController.enemyFSM.getAttackState().GetAnimTimeTillAttackLand() <= 0.075f)
		{
			this.StartPauseForInput();
		}
	}

	private void StartPauseForInput()
	{
		CombatManager.Get().hero.SetPaused(true);
		CombatManager.Get().enemy.SetPaused(true);
		this.mCurrentState = IronGiantTutorialStateParry.ParryState.PauseForInput;
		this.LoadBump();
		// Only attack input is freed, because the parry is done with a directional attack.
		this.UnlockAttackInput();
	}

	private void UpdatePauseForInput()
	{
		// Updates the hero input explicitly during the pause before reading the attack input.
		CombatManager.Get().hero.heroInput.Update();
		HeroActionsEnum currentAttackInput = CombatManager.Get().hero.heroInput.GetCurrentAttackInput();
		if (currentAttackInput != HeroActionsEnum.eHA_NoInput)
		{
			EHeroAttackDirections attackDirection = HeroStateAttack.ConvertActionToAttackDirection(currentAttackInput);
			// The check asks the enemy's current move whether this direction parries it, so the
			// correct swing depends on the move in generateCombo.
			if (this.parentBrain.mController.enemyFSM.getAttackState().GetCurrentMove().IsAttackParry(attackDirection))
			{
				this.StartWaitingForResolution();
			}
			else
			{
				// Clearing the wrong input lets the next frame read a fresh attempt instead of the
				// same rejected direction.
				CombatManager.Get().hero.heroInput.ClearAttackInput();
			}
		}
	}

	private void StartWaitingForResolution()
	{
		// Forcing Attack before unpausing means the hero's swing starts on the same frame that the
		// enemy resumes.
		CombatManager.Get().hero.heroFSM.ForceStateChangeImmediate(HeroStateID.Attack, true);
		if (this.mBump != null)
		{
			UnityEngine.Object.Destroy(this.mBump);
			this.mBump = null;
		}
		CombatManager.Get().hero.SetPaused(false);
		CombatManager.Get().enemy.SetPaused(false);
		this.mCurrentState = IronGiantTutorialStateParry.ParryState.WaitingForResolution;
	}

	private void UpdateWaitForResolution()
	{
		EnemyAttackResults enemyAttackResolution = this.parentBrain.mController.enemyFSM.getAttackState().GetEnemyAttackResolution();
		// Any resolved result finishes the lesson, since the direction was checked before the hero
		// was released.
		if (enemyAttackResolution != EnemyAttackResults.Unresolved)
		{
			this.GoToNextTutorial();
		}
	}

	private void GoToNextTutorial()
	{
		this.mCurrentState = IronGiantTutorialStateParry.ParryState.GoToNextTutorialState;
	}

	public override EnemyMoveCombo generateCombo()
	{
		// The same single move as the block lesson, so the player parries a known direction.
		string[] comboMoveIDs = new string[]
		{
			"attack_tr_to_bl"
		};
		return this.parentBrain.mController.moveList.generateComboFromName(comboMoveIDs);
	}

	private void LoadBump()
	{
		this.mBump = (UnityEngine.Object.Instantiate(this.parentTutorialFSM.parentBrain.mTutorialData.parryBump) as GameObject);
		// Compares enum order. Values after PauseForInput drop the new prompt at once.
		if (this.mCurrentState > IronGiantTutorialStateParry.ParryState.PauseForInput)
		{
			UnityEngine.Object.Destroy(this.mBump);
			this.mBump = null;
		}
		else
		{
			this.mBump.SetActiveRecursively(true);
		}
	}
}
