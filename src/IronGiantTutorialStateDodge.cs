/*
 * Runs the dodge lesson, which must be passed on two attacks before it moves on to the Parry
 * lesson. For each attack it waits for an unresolved enemy attack and pauses both fighters when
 * the hit is close. It then shows a prompt that differs between the first and second attack and
 * unlocks only dodge input. A dodge request is accepted only if the combat manager says that
 * direction avoids the attack. The hero is then forced into Dodge and both fighters are unpaused.
 * Any resolution of the attack counts as a pass. mMoveIndex counts the passes.
 */
using System;
using UnityEngine;

public class IronGiantTutorialStateDodge : IronGiantTutorialState
{
	private enum DodgeState
	{
		WaitForAttackStart,
		AttackActivePrePause,
		PauseForInput,
		WaitingForResolution,
		GoToNextTutorialState,
		DODGE_STATE_COUNT
	}
	/// <summary>
	/// Starts at the count value, which Update ignores, until OnEnter sets WaitForAttackStart.
	/// </summary>
	IronGiantTutorialStateDodge.DodgeState mCurrentState = IronGiantTutorialStateDodge.DodgeState.DODGE_STATE_COUNT;
	/// <summary>
	/// Number of attacks dodged so far in this lesson. It selects the prompt and ends the lesson at
	/// 2.
	/// </summary>
	int mMoveIndex;
	private GameObject mBump;
	public IronGiantTutorialStateDodge(IronGiantTutorialFSM parent) : base(parent, (int)IronGiantTutorialStateEnum.Dodge)
	{
	}

	public override void OnEnter(int previousState)
	{
		this.StartWaitForAttackStart();
		this.LockOutInput();
		// Reset on every entry, so re-entering the lesson starts again from the first prompt and
		// the shown dodge buttons.
		this.mMoveIndex = 0;
	}

	public override int Update()
	{
		switch (this.mCurrentState)
		{
		case IronGiantTutorialStateDodge.DodgeState.WaitForAttackStart:
			this.UpdateWaitForAttackStart();
			break;
		case IronGiantTutorialStateDodge.DodgeState.AttackActivePrePause:
			this.UpdateAttackActivePrePause();
			break;
		case IronGiantTutorialStateDodge.DodgeState.PauseForInput:
			this.UpdatePauseForInput();
			break;
		case IronGiantTutorialStateDodge.DodgeState.WaitingForResolution:
			this.UpdateWaitForResolution();
			break;
		}
		if (this.mCurrentState == IronGiantTutorialStateDodge.DodgeState.GoToNextTutorialState)
		{
			// Returns the Parry state id once both dodges are done, and -1 otherwise.
			return (int)IronGiantTutorialStateEnum.Parry;
		}
		return -1;
	}
	private void LockOutInput()
	{
		CombatManager.Get().hero.heroInput.attackLockout = true;
		CombatManager.Get().hero.heroInput.dodgeLockout = true;
		CombatManager.Get().hero.heroInput.rageLockout = true;
		CombatManager.Get().hero.heroInput.blockLockout = true;
	}
	private void UnlockDodgeInput()
	{
		CombatManager.Get().hero.heroInput.dodgeLockout = false;
	}

	private void StartWaitForAttackStart()
	{
		this.mCurrentState = IronGiantTutorialStateDodge.DodgeState.WaitForAttackStart;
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
		this.mCurrentState = IronGiantTutorialStateDodge.DodgeState.AttackActivePrePause;
	}

	private void UpdateAttackActivePrePause()
	{
		// Pauses once the attack is 0.25 or less from landing, a little later than the block
		// lesson's 0.3.
		if (this.parentBrain.mController.enemyFSM.getAttackState().GetAnimTimeTillAttackLand() <= 0.25f)
		{
			this.StartPauseForInput();
		}
	}

	private void StartPauseForInput()
	{
		this.mCurrentState = IronGiantTutorialStateDodge.DodgeState.PauseForInput;
		// Both fighters are paused through SetPaused here, rather than by zeroing the animation
		// speed as the block lesson does.
		CombatManager.Get().hero.SetPaused(true);
		CombatManager.Get().enemy.SetPaused(true);
		this.LoadBump();
		// The dodge buttons are turned on only for the first attack. They stay visible through the
		// second, because nothing here hides them again.
		if (this.mMoveIndex == 0)
		{
			HUDVisible.instance.SetButtonVisible(HUDVisible.HudIconsEnum.Left_Dodge_Button, true);
			HUDVisible.instance.SetButtonVisible(HUDVisible.HudIconsEnum.Right_Dodge_Button, true);
		}
		this.UnlockDodgeInput();
	}

	private void UpdatePauseForInput()
	{
		// Updates the hero input explicitly during the pause before checking for a dodge request.
		CombatManager.Get().hero.heroInput.Update();
		if (CombatManager.Get().hero.heroInput.IsDodgeRequested())
		{
			EHeroDodgeDirection dodgeDirection = HeroStateDodge.DetermineDodgeDirectionFromInput();
			// A dodge in a direction that would not avoid the attack is ignored. The pause and
			// prompt stay until the player picks a working direction.
			if (CombatManager.Get().WillHeroDodgeAvoidAttack(dodgeDirection))
			{
				this.StartWaitingForResolution();
			}
		}
	}

	private void StartWaitingForResolution()
	{
		CombatManager.Get().hero.heroFSM.ForceStateChangeImmediate(HeroStateID.Dodge, true);
		CombatManager.Get().hero.SetPaused(false);
		CombatManager.Get().enemy.SetPaused(false);
		if (this.mBump != null)
		{
			UnityEngine.Object.Destroy(this.mBump);
			this.mBump = null;
		}
		// Resets the enemy animation speed along with the unpause. This is the same speed the
		// block lesson sets to 0.
		this.parentBrain.mController.animPlayer.currAnimSpeed = 1f;
		this.mCurrentState = IronGiantTutorialStateDodge.DodgeState.WaitingForResolution;
	}

	private void UpdateWaitForResolution()
	{
		EnemyAttackResults enemyAttackResolution = this.parentBrain.mController.enemyFSM.getAttackState().GetEnemyAttackResolution();
		// Any resolved result counts, since the dodge direction was already checked before the
		// hero was released.
		if (enemyAttackResolution != EnemyAttackResults.Unresolved)
		{
			this.OnSuccess();
		}
	}

	private void OnSuccess()
	{
		this.mMoveIndex++;
		// The second pass ends the lesson. After the first pass it waits for the next attack of
		// the two-move combo.
		if (this.mMoveIndex == 2)
		{
			this.GoToNextTutorial();
		}
		else
		{
			this.mCurrentState = IronGiantTutorialStateDodge.DodgeState.WaitForAttackStart;
		}
		// Applied after either branch, so the dodge input unlocked for the pause is locked again
		// before the next attack.
		this.LockOutInput();
	}

	private void GoToNextTutorial()
	{
		this.mCurrentState = IronGiantTutorialStateDodge.DodgeState.GoToNextTutorialState;
	}

	public override void OnExit(int nextState)
	{
	}

	public override EnemyMoveCombo generateCombo()
	{
		// Two moves, one for each required dodge. The first bump is shown for head_slam and the
		// direction bump for attack_l_to_r.
		string[] comboMoveIDs = new string[]
		{
			"head_slam",
			"attack_l_to_r"
		};
		return this.parentBrain.mController.moveList.generateComboFromName(comboMoveIDs);
	}

	private void LoadBump()
	{
		// Only indexes 0 and 1 pick a prompt prefab, which matches the two passes counted in
		// OnSuccess.
		if (this.mMoveIndex == 0)
		{
			this.mBump = (UnityEngine.Object.Instantiate(this.parentTutorialFSM.parentBrain.mTutorialData.dodgeBump) as GameObject);
		}
		else if (this.mMoveIndex == 1)
		{
			this.mBump = (UnityEngine.Object.Instantiate(this.parentTutorialFSM.parentBrain.mTutorialData.dodgeDirectionBump) as GameObject);
		}
		if (this.mCurrentState > IronGiantTutorialStateDodge.DodgeState.PauseForInput)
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
