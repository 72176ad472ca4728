/*
 * Runs the rage tutorial step as a chain of pauses with a bump each. When the enemy is idle, it
 * tops up rage and waits for the rage button. It waits for the rage countdown, then waits for
 * attack input with attack unlocked after 1 s. Next it waits for the outro input stage and a
 * correct final swipe. After the hero leaves Rage, it shows a free-fight bump for 3 s. Update then
 * returns the Fight state ID.
 */
using UnityEngine;

public class AdvancedTutorialStateRage : AdvancedTutorialState
{
	private enum ERageState
	{
		WaitForEnemyIdle,
		PauseForRageStart,
		WaitForRageBegin,
		PauseForAttackInput,
		WaitForFinalRageAttack,
		PauseForFinalRageInput,
		WaitForRageFinish,
		PauseForFreeFightBump,
		GoToNextTutorial,
		RAGE_STATE_COUNT,
	}
	/// <summary>
	/// COUNT is unhandled in Update, so nothing runs until OnEnter sets WaitForEnemyIdle.
	/// </summary>
	private ERageState mCurrentState = ERageState.RAGE_STATE_COUNT;
    private GameObject mBump;
    /// <summary>
    /// Used two ways: as a 1.0 s countdown before attack input opens, and as a count-up to 3 s for
    /// the free-fight bump.
    /// </summary>
    private float mTimer;

    public AdvancedTutorialStateRage(AdvancedTutorialFSM parent)
        : base(parent, (int)AdvancedTutorialBrain.AdvancedTutorialStates.Rage)
	{
	}

	public override void OnEnter(int previousState)
	{
	    // All input is locked first; each pause reopens only the input it teaches.
	    LockoutInput();
	    StartWaitForEnemyIdle();
	}

	public override int Update()
	{
		switch(mCurrentState)
		{
		case ERageState.WaitForEnemyIdle:
			UpdateWaitForEnemyIdle();
		    break;
		case ERageState.PauseForRageStart:
		    UpdatePauseForRageStart();
			break;
		case ERageState.WaitForRageBegin:
			UpdateWaitForRageBegin();
			break;
		case ERageState.PauseForAttackInput:
			UpdatePauseForAttackInput();
			break;
		case ERageState.WaitForFinalRageAttack:
			UpdateWaitForFinalRageAttack();
			break;
		case ERageState.PauseForFinalRageInput:
			UpdatePauseForFinalRageInput();
			break;
		case ERageState.WaitForRageFinish:
			UpdateWaitForRageEnd();
			break;
		case ERageState.PauseForFreeFightBump:
			UpdatePauseForFreeFightBump();
			break;
		}
		
		if (mCurrentState == ERageState.GoToNextTutorial)
		{
		    return (int)AdvancedTutorialBrain.AdvancedTutorialStates.Fight;
		}
		return -1;
	}
	
	public override void OnExit(int nextState)
	{
	}

	private void StartWaitForEnemyIdle()
	{
	    mCurrentState = ERageState.WaitForEnemyIdle;
	}

	
	private void UpdateWaitForEnemyIdle()
	{
        if (parentBrain.mController.enemyFSM.GetCurrentStateID() == EnemyStateID.Idle)
		{
			// Rage is raised to the activation minimum before the prompt, so pressing the rage
			// button can work.
			FillRageIfNotHighEnough();
		    StartPauseForRageStart();
		}
	}

	private void StartPauseForRageStart()
	{
	    mCurrentState = ERageState.PauseForRageStart;
		CombatManager.Get().hero.SetPaused(true);
		CombatManager.Get().enemy.SetPaused(true);
		
		UnlockRageInput();
		LoadBump();
	}

	
	private void UpdatePauseForRageStart()
	{
	    CombatManager.Get().hero.heroInput.Update();
	    // The rage button press is forwarded to the hero directly, since the hero is paused when
	    // it happens.
	    if (CombatManager.Get().hero.heroInput.rageButtonTriggered)
	    {
	        CombatManager.Get().hero.OnRageButtonTriggered();
	        StartWaitForRageBegin();
	    }
	}
	
	private void StartWaitForRageBegin()
	{
	    mCurrentState = ERageState.WaitForRageBegin;
	    CombatManager.Get().hero.SetPaused(false);
	    CombatManager.Get().enemy.SetPaused(false);
	    DestroyBump();
		// Locking input after unpausing keeps the player from acting while rage starts up.
		LockoutInput();
	}
	
	private void UpdateWaitForRageBegin()
	{
	    // Waits until the hero's rage state reports its countdown has begun before pausing for the
	    // attack prompt.
	    if (CombatManager.Get().hero.heroFSM.getRageState().HasRageCountdownStarted())
	    {
	        StartPauseForAttackInput();
	    }
	}
	
	private void StartPauseForAttackInput()
	{
	    mCurrentState = ERageState.PauseForAttackInput;
		CombatManager.Get().hero.SetPaused(true);
		CombatManager.Get().enemy.SetPaused(true);
		// Attack input stays locked for 1.0 s of this pause; at 60 fps that is about 60 frames of
		// deltaTime.
		mTimer = 1.0f;
	    LoadBump();
	}

	private void UpdatePauseForAttackInput()
	{
	    // Counts down only while positive. The frame it reaches zero or less unlocks attack input,
	    // and the outer test then stops further counting, so the unlock happens once.
	    if (mTimer > 0)
	    {
	        mTimer -= Time.deltaTime;

	        if (mTimer <= 0)
	        {
	            UnlockAttackInput();
	        }
	    }

	    CombatManager.Get().hero.heroInput.Update();
	    // Any attack input other than eHA_NoInput unpauses both sides and removes the bump.
	    if (CombatManager.Get().hero.heroInput.GetCurrentAttackInput() != HeroActionsEnum.eHA_NoInput)
	    {
	        StartWaitForFinalRageAttack();
	    }
	}
	
	private void StartWaitForFinalRageAttack()
	{
	    CombatManager.Get().hero.SetPaused(false);
	    CombatManager.Get().enemy.SetPaused(false);
	    mCurrentState = ERageState.WaitForFinalRageAttack;
	    DestroyBump();
	}
	
	private void UpdateWaitForFinalRageAttack()
	{
	    // The pause for the finishing swipe starts when the hero's rage state reaches outroInput.
	    if (CombatManager.Get().hero.heroFSM.getRageState().GetCurrentRageState() == HeroStateRage.EHeroRageState.outroInput)
	    {
	        StartPauseForFinalRageInput();
	    }
	}	
	
	private void StartPauseForFinalRageInput()
	{
	    mCurrentState = ERageState.PauseForFinalRageInput;
	    CombatManager.Get().hero.SetPaused(true);
	    CombatManager.Get().enemy.SetPaused(true);
	    LoadBump();
	}
	
	private void UpdatePauseForFinalRageInput()
	{
	    CombatManager.Get().hero.heroInput.Update();
	    // Only a swipe the rage state accepts for the final attack ends the pause; any other swipe
	    // is cleared so the player can retry.
	    if (CombatManager.Get().hero.heroFSM.getRageState().IsCurrentSwipeInputCorrectForFinalAttack())
	    {
	        StartWaitForRageEnd();
	    }
	    else
	    {
	        CombatManager.Get().hero.heroInput.ClearAttackInput();
	    }
	}

	private void StartWaitForRageEnd()
	{
	    mCurrentState = ERageState.WaitForRageFinish;
	    CombatManager.Get().hero.SetPaused(false);
	    CombatManager.Get().enemy.SetPaused(false);
	    DestroyBump();
	}

	private void UpdateWaitForRageEnd()
	{
        // Rage is over once the hero's FSM has left the Rage state.
        if (CombatManager.Get().hero.heroFSM.GetCurrentStateID() != HeroStateID.Rage)
	    {
	        StartPauseForFreeFightBump();
	    }
	}
	
	private void StartPauseForFreeFightBump()
	{
	    mCurrentState = ERageState.PauseForFreeFightBump;
	    // Reset to zero because this timer counts up, unlike the earlier countdown.
	    mTimer = 0;
	    CombatManager.Get().hero.SetPaused(true);
	    CombatManager.Get().enemy.SetPaused(true);
	    LoadBump();
	}

	private void UpdatePauseForFreeFightBump()
	{
	    mTimer += Time.deltaTime;
	    // E.g. with deltaTime 0.5 the bump stays for six frames, since the timer reaches 3.0 on
	    // the sixth.
	    if (mTimer >= 3f)
	    {
	        GoToNextTutorial();
	    }
	}

	private void GoToNextTutorial()
	{
        Analytics.instance.LogCustomEvent("Dashboard_TutorialStepCompleted", "CombatTutorialRageCompleted", 6, 0);
	    // Both characters are unpaused and the bump destroyed before handing over to the free
	    // fight.
	    CombatManager.Get().hero.SetPaused(false);
	    CombatManager.Get().enemy.SetPaused(false);
	    mCurrentState = ERageState.GoToNextTutorial;
	    DestroyBump();
	}
	
	private void LockoutInput()
	{
	    CombatManager.Get().hero.heroInput.rageLockout = true;
	    CombatManager.Get().hero.heroInput.attackLockout = true;
	    CombatManager.Get().hero.heroInput.blockLockout = true;
	    CombatManager.Get().hero.heroInput.dodgeLockout = true;
	}
	
	private void UnlockRageInput()
	{
		CombatManager.Get().hero.heroInput.rageLockout = false;
		
		HUDVisible.instance.SetButtonVisible(HUDVisible.HudIconsEnum.Rage_button, true);
	}
	
	private void UnlockAttackInput()
	{
		CombatManager.Get().hero.heroInput.attackLockout = false;
	}
	
	private void FillRageIfNotHighEnough()
	{
        // Only raises rage to the minimum; a higher value is left as it is.
        if (PlayerStats.instance.Rage < PlayerStats.instance.MinimumRageToActivate())
		{
            PlayerStats.instance.Rage = PlayerStats.instance.MinimumRageToActivate();
		}
	}
	
	
	private void LoadBump()
	{
	    if (mBump != null)
		{
	        Object.Destroy(mBump);
	        mBump = null;
	    }

	    // The prefab is chosen from the current sub-state, so mCurrentState must be set before
	    // calling. In any other state the old bump is removed and none is spawned.
	    if (mCurrentState == ERageState.PauseForRageStart)
		{
	        mBump = Object.Instantiate(parentBrain.mData.rageBump) as GameObject;
	    }
		else if (mCurrentState == ERageState.PauseForAttackInput)
		{
	        mBump = Object.Instantiate(parentBrain.mData.rageAttackBump) as GameObject;
	    }
		else if (mCurrentState == ERageState.PauseForFinalRageInput)
		{
	        mBump = Object.Instantiate(parentBrain.mData.rageFinishBump) as GameObject;
	    }
		else if (mCurrentState == ERageState.PauseForFreeFightBump)
		{
            mBump = Object.Instantiate(parentBrain.mData.freeFightBump) as GameObject;
	    }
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
	public override EnemyMoveCombo generateCombo()
	{
	    string[] moveList = { "attack_tr_to_bl" };
		return parentBrain.mController.moveList.generateComboFromName(moveList);
	}
	#endregion
}
