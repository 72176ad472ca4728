/*
 * Runs the dodge tutorial step with all input locked. Once an enemy attack is under way and
 * unresolved, it waits until the attack is 0.3 s or less from landing, then pauses both
 * characters. It shows both dodge buttons, unlocks only dodge and spawns a bump. A dodge in a
 * direction that would avoid the attack forces the hero into Dodge and unpauses. A Dodged or
 * PerfectDodge result makes Update return the Parry state ID.
 */
using UnityEngine;

public class AdvancedTutorialStateDodge : AdvancedTutorialState
{
	private enum EDodgeState
	{
	    WaitForAttackStart,
	    AttackActivePrePause,
		PauseForInput,
		WaitingForResolution,
		GoToNextTutorialState,
		DODGE_STATE_COUNT,
	}
	/// <summary>
	/// COUNT is unhandled in Update, so the step is idle until OnEnter sets WaitForAttackStart.
	/// </summary>
	private EDodgeState mCurrentState = EDodgeState.DODGE_STATE_COUNT;
    private GameObject mBump;
	
	public AdvancedTutorialStateDodge(AdvancedTutorialFSM parent)
		: base(parent, (int)AdvancedTutorialBrain.AdvancedTutorialStates.Dodge)
	{
	}
	
	public override void OnEnter(int previousState)
	{
		// All four input kinds are locked on entry; only dodge is reopened later, during the
		// pause.
		LockoutInput();
		mCurrentState = EDodgeState.WaitForAttackStart;
	}
	
	public override int Update()
	{
		switch(mCurrentState)
		{
		case EDodgeState.WaitForAttackStart:
			UpdateWaitForAttackStart();
		    break;
		case EDodgeState.AttackActivePrePause:
		    UpdateAttackActivePrePause();
			break;
		case EDodgeState.PauseForInput:
			UpdatePauseForInput();
			break;
		case EDodgeState.WaitingForResolution:
			UpdateWaitForResolution();
			break;
		}
		
		if (mCurrentState == EDodgeState.GoToNextTutorialState)
		{
		    return (int)AdvancedTutorialBrain.AdvancedTutorialStates.Parry;
		}
		return -1;
	}
	
	public override void OnExit(int nextState)
	{
	}

	private void UpdateWaitForAttackStart()
	{
        // Requiring an Unresolved result keeps an attack that has already been dodged or hit from
        // triggering the pause.
        if ((parentBrain.mController.enemyFSM.GetCurrentStateID() == EnemyStateID.Attack) 
             && (parentBrain.mController.enemyFSM.getAttackState().GetEnemyAttackResolution() == EnemyAttackResults.Unresolved))
		{
		    GoToAttackActivePrePause();
		}
	}

	private void GoToAttackActivePrePause()
	{
		mCurrentState = EDodgeState.AttackActivePrePause;
	}

	private void UpdateAttackActivePrePause()
	{
	    // Were 300ms from attack
	    if (parentBrain.mController.enemyFSM.getAttackState().GetAnimTimeTillAttackLand() <= 0.3f)
		{
	        GoToPauseForInput();
		}
	}
	
	
	/// <summary>
	/// Pauses hero and enemy, reveals the left and right dodge buttons, and unlocks dodge before
	/// spawning the prompt bump.
	/// </summary>
	private void GoToPauseForInput()
	{
		mCurrentState = EDodgeState.PauseForInput;
		CombatManager.Get().hero.SetPaused(true);
		CombatManager.Get().enemy.SetPaused(true);
		HUDVisible.instance.SetButtonVisible(HUDVisible.HudIconsEnum.Left_Dodge_Button, true);
		HUDVisible.instance.SetButtonVisible(HUDVisible.HudIconsEnum.Right_Dodge_Button, true);
		
		UnlockDodgeInput();
		LoadBump();
	}
	
	private void UpdatePauseForInput()
	{
	    // Input is polled here directly while both characters are paused.
	    CombatManager.Get().hero.heroInput.Update();
		if (CombatManager.Get().hero.heroInput.IsDodgeRequested())
	    {
	        // A dodge request only counts if its direction, read from the input, would avoid the
	        // attack; otherwise the pause simply continues.
	        if (CombatManager.Get().WillHeroDodgeAvoidAttack(HeroStateDodge.DetermineDodgeDirectionFromInput()))
			{
	            GoToWaitForResolution();
	        }
	    }
	}
	
	
	
	private void GoToWaitForResolution()
	{
		mCurrentState = EDodgeState.WaitingForResolution;
		// The hero is forced into Dodge before unpausing, so the dodge is already active when the
		// attack resumes. Input is then locked again.
		CombatManager.Get().hero.heroFSM.ForceStateChangeImmediate( HeroStateID.Dodge, true );
		CombatManager.Get().hero.SetPaused(false);
		CombatManager.Get().enemy.SetPaused(false);
	    DestroyBump();
		LockoutInput();
	}
	
	private void UpdateWaitForResolution()
	{
	    EnemyAttackResults resolution = parentBrain.mController.enemyFSM.getAttackState().GetEnemyAttackResolution();
		
		// Unresolved keeps waiting. Only Dodged or PerfectDodge move on; any other result leaves
		// the step in WaitingForResolution.
		if (resolution != EnemyAttackResults.Unresolved)
		{
			if ((resolution == EnemyAttackResults.Dodged)
				 || (resolution == EnemyAttackResults.PerfectDodge))
			{
				GoToNextTutorial();
			}
		}
	}
	
	private void GoToNextTutorial()
	{
	    Analytics.instance.LogCustomEvent("Dashboard_TutorialStepCompleted", "CombatTutorialDodgeCompleted", 3, 0);
		mCurrentState = EDodgeState.GoToNextTutorialState;
	}
	
	
	private void LockoutInput()
	{
		CombatManager.Get().hero.heroInput.rageLockout = true;
		CombatManager.Get().hero.heroInput.attackLockout = true;
		CombatManager.Get().hero.heroInput.blockLockout = true;
		CombatManager.Get().hero.heroInput.dodgeLockout = true;
	}
	
	private void UnlockDodgeInput()
	{
		CombatManager.Get().hero.heroInput.dodgeLockout = false;
	}
	
	
	private void LoadBump()
	{
	    // Spawns the dodge prompt from the brain's data; DestroyBump removes it when the pause
	    // ends.
	    mBump = Object.Instantiate(parentBrain.mData.dodgeBump) as GameObject;
	}
	
	private void DestroyBump()
	{
	    if (mBump != null)
		{
	        Object.Destroy(mBump);
	        mBump = null;
	    }
	}
	
	#region AdvancedTutorialState_Overrides
	/// <summary>
	/// The tutorial attack is always the single move "attack_tr_to_bl".
	/// </summary>
	public override EnemyMoveCombo generateCombo()
	{
	    string[] moveList = { "attack_tr_to_bl" };
		return parentBrain.mController.moveList.generateComboFromName(moveList);
	}
	#endregion
}
