/*
 * Runs the attack-opening tutorial step. It waits until the enemy attack is open for a counter,
 * then pauses the enemy once at most 1.0 s of the opening remains. It pauses the hero once it
 * returns to Idle, unlocks only attack input and spawns a bump prefab. A swipe unpauses both
 * sides. The step then waits until the enemy has entered Break and is idling again, after which
 * Update returns the Rage state ID instead of -1.
 */
using UnityEngine;

public class AdvancedTutorialStateAttackOpening : AdvancedTutorialState
{
	private enum EAttackOpeningState
	{
		WaitForAttackStart,
		WaitForAttackOpeningStart,
		PauseForAttackOpeningSwipe,
		WaitForBreakToFinish,
		MoveToNextTutorial,
		ATTACK_OPENING_STATE_COUNT,
	}
	/// <summary>
	/// The COUNT value has no case in Update, so nothing advances until OnEnter or generateCombo
	/// sets a real sub-state.
	/// </summary>
	private EAttackOpeningState mCurrentState = EAttackOpeningState.ATTACK_OPENING_STATE_COUNT;
    private GameObject mBump;
    /// <summary>
    /// Set once the enemy is seen in Break, so the later Idle check cannot match the idle the enemy
    /// was in before the break.
    /// </summary>
    private bool mBreakStarted = false;
    public AdvancedTutorialStateAttackOpening(AdvancedTutorialFSM parent)
        : base(parent, (int)AdvancedTutorialBrain.AdvancedTutorialStates.AttackOpening)
	{
	}

    public override void OnEnter(int previousState)
    {
        StartWaitForAttackOpeningStart();
    }

	/// <summary>
	/// Runs the handler for the current sub-state, then reports a transition. It returns -1 to stay
	/// in this step, and the Rage ID once MoveToNextTutorial is reached.
	/// </summary>
	public override int Update()
	{
		switch(mCurrentState)
		{
		case EAttackOpeningState.WaitForAttackOpeningStart:
			UpdateWaitForAttackOpeningStart();
		    break;
		case EAttackOpeningState.PauseForAttackOpeningSwipe:
		    UpdatePauseForAttackOpeningSwipe();
			break;
		case EAttackOpeningState.WaitForBreakToFinish:
			UpdateWaitForBreakToFinish();
			break;
		}
		
		if (mCurrentState == EAttackOpeningState.MoveToNextTutorial)
		{
		    return (int)AdvancedTutorialBrain.AdvancedTutorialStates.Rage;
		}
		return -1;
	}
	
	public override void OnExit(int nextState)
	{
	}

	/// <summary>
	/// True only while the step is still waiting for the enemy's attack opening to begin.
	/// </summary>
	public bool DoOpening()
	{
	    return mCurrentState == EAttackOpeningState.WaitForAttackOpeningStart;
	}

	private void StartWaitForAttackStart()
	{
	    mCurrentState = EAttackOpeningState.WaitForAttackStart;
	}

	
	private void StartWaitForAttackOpeningStart()
	{
	    mCurrentState = EAttackOpeningState.WaitForAttackOpeningStart;
	}

	
	private void UpdateWaitForAttackOpeningStart()
	{
        // Both checks are needed: the enemy must be in its Attack state and that attack must
        // report it is open for attack.
        if ((parentBrain.mController.enemyFSM.GetCurrentStateID() == EnemyStateID.Attack)
             && (parentBrain.mController.enemyFSM.getAttackState().IsOpenForAttack()))
		{
		    StartPauseForAttackOpeningSwipe();
		}
	}

	private void StartPauseForAttackOpeningSwipe()
	{
	    mCurrentState = EAttackOpeningState.PauseForAttackOpeningSwipe;
	}

	private void UpdatePauseForAttackOpeningSwipe()
	{
        // The enemy keeps animating until 1.0 s or less of the opening is left, then freezes. The
        // IsPaused check makes the pause happen once rather than every frame.
        if (!CombatManager.Get().enemy.IsPaused() && CombatManager.Get().enemy.enemyFSM.getAttackState().GetTimeLeftForAttackOpening() <= 1.0f)
        {
            CombatManager.Get().enemy.SetPaused(true);
        }

        // While the hero is unpaused, actions are locked out so it can only finish its current
        // action. It is paused only once back in Idle, and then attack input is reopened.
        if (!CombatManager.Get().hero.IsPaused())
        {
            CombatManager.Get().hero.actionLockout = true;
            if (CombatManager.Get().hero.heroFSM.GetCurrentStateID() == HeroStateID.Idle)
            {
                CombatManager.Get().hero.SetPaused(true);
                CombatManager.Get().hero.actionLockout = false;
                UnlockAttackInput();
                LoadBump();   
            }
        }
		else
		{
		    // While paused, input is polled here each frame. Any attack input other than
		    // eHA_NoInput counts as the swipe and ends the pause.
		    CombatManager.Get().hero.heroInput.Update();
			if (CombatManager.Get().hero.heroInput.GetCurrentAttackInput() != HeroActionsEnum.eHA_NoInput)
			{
				StartWaitForBreakToFinish();
			}
		}
	}


	  
	private void StartWaitForBreakToFinish()
	{
        // The bump is removed before both characters resume, so the prompt does not linger during
        // the break.
        if (mBump != null)
		{
	        Object.Destroy(mBump);
	        mBump = null;
	    }
	    CombatManager.Get().hero.SetPaused(false);
	    CombatManager.Get().enemy.SetPaused(false);
	    mCurrentState = EAttackOpeningState.WaitForBreakToFinish;
        // Cleared so the wait must first observe a fresh Break state.
        mBreakStarted = false;
    }

	private void UpdateWaitForBreakToFinish()
	{
        // Two phases. First wait to see Break. Then, once the enemy is Idle and actively idling,
        // finish the step. If it is Idle but not yet idling, lock all input; the attackLockout
        // test makes that happen only once.
        if (mBreakStarted == true)
        {
            if (parentBrain.mController.enemyFSM.GetCurrentStateID() == EnemyStateID.Idle)
            {
                if (parentBrain.mController.enemyFSM.getIdleState().IsIdling() == true)
                {
                    GoToNextTutorial();
                }
                else if (CombatManager.Get().hero.heroInput.attackLockout == false)
                {
                    LockoutInput();
                }
            }
        }
        else
        {
            if (parentBrain.mController.enemyFSM.GetCurrentStateID() == EnemyStateID.Break)
            {
                mBreakStarted = true;
            }
        }
	}

	private void GoToNextTutorial()
	{
        Analytics.instance.LogCustomEvent("Dashboard_TutorialStepCompleted", "CombatTutorialAttackOpeningCompleted", 5, 0);
	    mCurrentState = EAttackOpeningState.MoveToNextTutorial;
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
		// Clearing pending attack input means only a swipe made after the pause can end the wait.
		CombatManager.Get().hero.heroInput.ClearAttackInput();
	}


	private void LoadBump()
	{
	    // Any bump already on screen is destroyed first, so at most one is alive.
	    if (mBump != null)
		{
	        Object.Destroy(mBump);
	        mBump = null;
	    }
        mBump = Object.Instantiate(parentBrain.mData.attackOpeningBump) as GameObject;
	}


	#region AdvancedTutorialState_Overrides
	/// <summary>
	/// Every new combo resets the step to wait for the opening again, and the combo is always the
	/// single move "attack_tr_to_bl".
	/// </summary>
	public override EnemyMoveCombo generateCombo()
	{
	    StartWaitForAttackOpeningStart();
	    string[] moveList = { "attack_tr_to_bl" };
		return parentBrain.mController.moveList.generateComboFromName(moveList);
	}
	#endregion
}
