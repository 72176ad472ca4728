/*
 * Runs the parry tutorial step with all input locked. Once an unresolved enemy attack opens its
 * parry window, it pauses both characters, unlocks attack input and spawns a bump. Only a swipe
 * whose direction parries the current move forces the hero into Attack and unpauses. A Parried or
 * PerfectParry result makes Update return the AttackOpening state ID.
 */
using UnityEngine;

public class AdvancedTutorialStateParry : AdvancedTutorialState
{
	private enum EParryState
	{
	    WaitForAttackStart,
	    AttackActivePrePause,
		PauseForInput,
		WaitingForResolution,
		GoToNextTutorialState,
		PARRY_STATE_COUNT,
	}
	/// <summary>
	/// COUNT is unhandled in Update, so nothing runs until OnEnter sets WaitForAttackStart.
	/// </summary>
	private EParryState mCurrentState = EParryState.PARRY_STATE_COUNT;
    private GameObject mBump;
	
	public AdvancedTutorialStateParry(AdvancedTutorialFSM parent)
		: base(parent, (int)AdvancedTutorialBrain.AdvancedTutorialStates.Parry)
	{
	}
	
	public override void OnEnter(int previousState)
	{
		LockoutInput();
		mCurrentState = EParryState.WaitForAttackStart;
	}
	
	public override int Update()
	{
		switch(mCurrentState)
		{
		case EParryState.WaitForAttackStart:
			UpdateWaitForAttackStart();
		    break;
		case EParryState.AttackActivePrePause:
		    UpdateAttackActivePrePause();
			break;
		case EParryState.PauseForInput:
			UpdatePauseForInput();
			break;
		case EParryState.WaitingForResolution:
			UpdateWaitForResolution();
			break;
		}
		
		if (mCurrentState == EParryState.GoToNextTutorialState)
		{
		    // Parry hands over to the attack-opening step.
		    return (int)AdvancedTutorialBrain.AdvancedTutorialStates.AttackOpening;
		}
		return -1;
	}
	
	public override void OnExit(int nextState)
	{
	}

	private void UpdateWaitForAttackStart()
	{
        if ((parentBrain.mController.enemyFSM.GetCurrentStateID() == EnemyStateID.Attack) 
             && (parentBrain.mController.enemyFSM.getAttackState().GetEnemyAttackResolution() == EnemyAttackResults.Unresolved))
		{
		    GoToAttackActivePrePause();
		}
	}

	private void GoToAttackActivePrePause()
	{
		mCurrentState = EParryState.AttackActivePrePause;
	}

	private void UpdateAttackActivePrePause()
	{
	    // The pause starts the first frame the enemy attack reports its parry window open.
	    if (parentBrain.mController.enemyFSM.getAttackState().IsParryWindowOpen())
		{
	        GoToPauseForInput();
		}
	}
	
	
	/// <summary>
	/// Freezes both characters, reopens only attack input and shows the bump. Pending attack input
	/// is then cleared so an earlier swipe cannot count as the parry.
	/// </summary>
	private void GoToPauseForInput()
	{
		mCurrentState = EParryState.PauseForInput;
		CombatManager.Get().hero.SetPaused(true);
		CombatManager.Get().enemy.SetPaused(true);
		
		UnlockAttackInput();
		LoadBump();
		CombatManager.Get().hero.heroInput.ClearAttackInput();
	}
	
	private void UpdatePauseForInput()
	{
	    CombatManager.Get().hero.heroInput.Update();
	    // Each swipe is converted to an attack direction and tested against the current enemy
	    // move. A wrong direction is cleared, so the player can try again while still paused.
	    if (CombatManager.Get().hero.heroInput.GetCurrentAttackInput() != HeroActionsEnum.eHA_NoInput)
	    {
	        HeroActionsEnum heroAction = CombatManager.Get().hero.heroInput.GetCurrentAttackInput();
	        
            if (parentBrain.mController.enemyFSM.getAttackState().GetCurrentMove().IsAttackParry(HeroStateAttack.ConvertActionToAttackDirection(heroAction)))
			{
	            GoToWaitForResolution();
	        }
	        else
	        {
	            CombatManager.Get().hero.heroInput.ClearAttackInput();
	        }
	    }
	}
	
	
	
	private void GoToWaitForResolution()
	{
		mCurrentState = EParryState.WaitingForResolution;
		// Forcing the hero into Attack before unpausing makes the parry swing play as soon as the
		// enemy resumes. All input is then locked again.
		CombatManager.Get().hero.heroFSM.ForceStateChangeImmediate( HeroStateID.Attack, true );
		CombatManager.Get().hero.SetPaused(false);
		CombatManager.Get().enemy.SetPaused(false);
	    DestroyBump();
		LockoutInput();
	}
	
	private void UpdateWaitForResolution()
	{
	    EnemyAttackResults resolution = parentBrain.mController.enemyFSM.getAttackState().GetEnemyAttackResolution();
		
		// Only Parried or PerfectParry advance; other resolved results leave the step waiting.
		if (resolution != EnemyAttackResults.Unresolved)
		{
			if ((resolution == EnemyAttackResults.Parried)
				 || (resolution == EnemyAttackResults.PerfectParry))
			{
				GoToNextTutorial();
			}
		}
	}
	
	private void GoToNextTutorial()
	{
	    Analytics.instance.LogCustomEvent("Dashboard_TutorialStepCompleted", "CombatTutorialParryCompleted", 4, 0);
		mCurrentState = EParryState.GoToNextTutorialState;
	}
	
	
	private void LockoutInput()
	{
		CombatManager.Get().hero.heroInput.rageLockout = true;
		CombatManager.Get().hero.heroInput.attackLockout = true;
		CombatManager.Get().hero.heroInput.blockLockout = true;
		CombatManager.Get().hero.heroInput.dodgeLockout = true;
	}
	
	private void UnlockAttackInput()
	{
		CombatManager.Get().hero.heroInput.attackLockout = false;
	}
	
	
	private void LoadBump()
	{
	    // Spawns the parry prompt from the brain's data; DestroyBump removes it after the correct
	    // swipe.
	    mBump = Object.Instantiate(parentBrain.mData.parryBump) as GameObject;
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
	/// The enemy's combo is always the single move "attack_tr_to_bl".
	/// </summary>
	public override EnemyMoveCombo generateCombo()
	{
	    string[] moveList = { "attack_tr_to_bl" };
		return parentBrain.mController.moveList.generateComboFromName(moveList);
	}
	#endregion
}
