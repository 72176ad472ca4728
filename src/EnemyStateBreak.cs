/*
 * Runs the enemy's stunned break window. OnEnter picks the stun animation and break length from
 * how the break began. Update counts the break down and asks the brain which state follows, while
 * animDoneCallback chains the stun animations into the brain's break idle. Hero hits during the
 * break arrive through OnPlayerAttack, which swaps in recoil animations. Callers set rageCaused,
 * reviveBreak and outroBreak before entry. The attack-now prompt shows at once or, when the brain
 * asks, waits until the enemy has left range and come back.
 */
using UnityEngine;

public class EnemyStateBreak : EnemyState
{
    private float							mTimeToRecover;
	
	private string							mCurrentStunAnim;

    private bool playBreakStartOnCurrentAnimFinish;
    private bool playAttackNowWhenInRange;
    private bool hasEnemyGoneOutOfRange;

    public bool rageCaused;

    public bool outroBreak;

    public bool reviveBreak;

    public bool hasProcBeenUsed;
	
    public EnemyStateBreak(EnemyFSM parent)
        : base(parent, EnemyStateID.Break)
    {
    }
	
	public override void OnEnter(int previousState)
	{
        parentController.brain.OnEnterBreakState();
        BeginAttackOpeningFx();
		
		mTimeToRecover = parentController.brain.GetDefaultBreakLength();
        playBreakStartOnCurrentAnimFinish = false;
        playAttackNowWhenInRange = false;
        hasEnemyGoneOutOfRange = false;

        hasProcBeenUsed = false;

        // The prompt is skipped for outro breaks and when no FullScreenTextController instance
        // exists.
        if (FullScreenTextController.instance && !outroBreak)
        {
            if (parentController.brain.WaitForEnemyToGoOutOfRangeForAttackNowPrompt())
            {
                playAttackNowWhenInRange = true;
            }
            else
            {
                CombatManager.Get().mCombatSFXTheme.PlaySoundEvent("AttackNow");
                FullScreenTextController.instance.DoAttackNowText(1.5f);
                HitEffectPostProcController.instance.BeginEnemyBreak();
            }
        }

        // Order matters: rage beats revive, which beats the previous-state cases. Re-entering from
        // Break with no flag set keeps the old mCurrentStunAnim and plays nothing new.
        if (rageCaused)
        {
            mCurrentStunAnim = parentController.brain.GetRageStartRecoilAnim();
            parentEnemyFSM.parentController.animPlayer.PlayAnim(mCurrentStunAnim, 0.0f);
        }
        else if (reviveBreak)
        {
            mTimeToRecover = CombatNumbersTable.instance.GetValue(ECombatNumber.BreakLengthOnRevive);
            mCurrentStunAnim = parentController.brain.GoToBreakAnimOnRevive();
            parentEnemyFSM.parentController.animPlayer.PlayAnim(mCurrentStunAnim, 0.0f);
        }
        else if (previousState == EnemyStateID.Attack && !outroBreak)
		{
            // The attack anim is left playing; animDoneCallback sees it end and moves on to
            // break_start or the idle anim.
            mCurrentStunAnim = parentEnemyFSM.getAttackState().GetCurrentAttackAnimName();
            playBreakStartOnCurrentAnimFinish = parentController.brain.RequireBreakIntroFromAttackState();
            // Overrides the default length read above with one based on how the attack resolved.
            mTimeToRecover = parentController.brain.GetBreakLengthBasedOnResolutions(parentEnemyFSM.getAttackState().GetAttackResults());
		}
        else if (previousState == EnemyStateID.Clash)
        {
            mCurrentStunAnim = parentEnemyFSM.getClashState().GetResultAnimName();

            // A clash result anim always finishes into break_start.
            playBreakStartOnCurrentAnimFinish = true;
        }
        else if (previousState != EnemyStateID.Break)
        {
            mCurrentStunAnim = "break_start";                                       //break_start
            parentEnemyFSM.parentController.animPlayer.PlayAnim(mCurrentStunAnim);
        }

        if (outroBreak)
        {
            CombatManager.Get().mTimeDilator.EnterState(ETimeDilationState.Outrobreak);
        }

        parentController.brain.ResetExhaustionAndSuccessOnBreak();
	}
	
	public override int Update()
	{
        if (playAttackNowWhenInRange)
        {
            UpdatePlayAttackNowWhenInRange();
        }

        // Rage, outro and revive breaks never tick here. A rage break ends when OnRageFinish
        // zeroes the timer, and any break can end through brain.CancelBreak.
        if ( (!outroBreak) && (!rageCaused) && (!reviveBreak) )
		{
			// Dividing by timeScale turns scaled frame time back into real time, so slow motion
			// doesn't stretch the break. For example, deltaTime 0.008 at timeScale 0.5 takes 0.016
			// s off.
			float currentTimeLost = Time.deltaTime / Time.timeScale;	//we must fix this timer that we wrote to run on a real timeScale;
						
			mTimeToRecover -= currentTimeLost;	
		}
		
		if (mTimeToRecover <= 0.0f && !outroBreak)//if we're out of the stun and not on the outro break...
		{
            // The break-to-idle anim plays only from the idle pose unless the brain forces it.
            if ((mCurrentStunAnim == parentController.brain.GetBreakIdleAnimName()) || parentController.brain.ForcePlayingBreakToIdleOnExitBreak())	//if we're at the end of the remorse anim stuff, reset.
            {
                parentController.enemyFSM.getIdleState().dontOverrideAnim = true;
                parentController.animPlayer.PlayAnim(parentController.brain.BreakToIdleAnim());
            }

            return parentController.brain.GoToStateAfterBreak();
		}
        else if (parentController.brain.CancelBreak())
        {
            if (parentController.brain.ForcePlayingBreakToIdleOnExitBreak())
            {
                parentEnemyFSM.parentController.animPlayer.PlayAnim(parentController.brain.BreakToIdleAnim());
            }

            return parentController.brain.GoToStateAfterBreakCanceled();
        }

		// -1 keeps the FSM in this state.
		return -1;		//we're still in transition
	}
	
	public override void OnExit(int nextState)
	{
        // Called on every exit, outro or not, through the IfStarted variant.
        CombatManager.Get().mTimeDilator.ExitStateIfStarted(ETimeDilationState.Outrobreak);

        // Only these two flags are cleared; outroBreak keeps its value until a caller changes it.
        rageCaused = false;
        reviveBreak = false;

        EndAttackOpeningFx();
	}

    public override void animDoneCallback(string animName)
    {
        // Uses Contains rather than equality, so any finished anim whose name holds the current
        // stun name counts, and other anims are ignored.
        if (animName.Contains(mCurrentStunAnim))
        {
            if (playBreakStartOnCurrentAnimFinish)
            {
                playBreakStartOnCurrentAnimFinish = false;
                mCurrentStunAnim = "break_start";
                parentEnemyFSM.parentController.animPlayer.PlayAnim(mCurrentStunAnim);
            }
            else if(mCurrentStunAnim != parentController.brain.GetBreakIdleAnimName())
            {
                mCurrentStunAnim = parentController.brain.GetBreakIdleAnimName();

                // If the timer has already run out, the idle name is only recorded. Update's exit
                // check then matches it and plays break-to-idle.
                if (mTimeToRecover > 0.0f)
                {
                    parentEnemyFSM.parentController.animPlayer.PlayAnim(mCurrentStunAnim);
                }
            }
        }
    }

    public void OnPlayerAttack()
	{
        playBreakStartOnCurrentAnimFinish = false;
		
		if (!CombatManager.Get().IsHeroInRageState() && !outroBreak)
		{
			CombatStats.instance.AddCombatEvent(CombatEvents.Type.BreakAttack);
		}
		
		EHeroAttackDirections direction = CombatManager.Get().GetHeroAttackDirection();

        // A null from the brain means no override, so the direction table is used. That table
        // returns an empty string, not null, for an unknown direction.
        mCurrentStunAnim = parentController.brain.OverrideBreakRecoilAnims(direction);

        if(mCurrentStunAnim == null)
        {
            mCurrentStunAnim = findRecoilAnimForAttack(direction);
        }        
				
        parentEnemyFSM.parentController.animPlayer.PlayAnim(mCurrentStunAnim, 0.0f);
		
		// A flourish on a living enemy replaces the recoil with the brain's flourish-to-idle anim
		// when allowed. The opening effects end either way.
		if (CombatManager.Get().IsHeroAttackFlourish() && (!CombatManager.Get().IsEnemyDead()))
		{
            if (parentController.brain.AllowFlourishAnims())
            {
                mCurrentStunAnim = parentController.brain.BreakFlourishToIdleAnim();
                parentEnemyFSM.parentController.animPlayer.PlayAnim(mCurrentStunAnim, 0.1f);
            }

            EndAttackOpeningFx();
		}
	}

	public static string findRecoilAnimForAttack(EHeroAttackDirections direction)
	{
		switch (direction)
		{
		// Left and right are swapped between direction and anim name; for example, UpLeft gives
		// recoil_up_right.
		case EHeroAttackDirections.Up: return "recoil_up";
		case EHeroAttackDirections.UpLeft: return "recoil_up_right";
		case EHeroAttackDirections.Left: return "recoil_right";
		case EHeroAttackDirections.DownLeft: return "recoil_down_right";
		case EHeroAttackDirections.Down: return "recoil_down";
		case EHeroAttackDirections.DownRight: return "recoil_down_left";
		case EHeroAttackDirections.Right: return "recoil_left";
		case EHeroAttackDirections.UpRight: return "recoil_up_left";
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// With 0.8 s left this returns true, and with 1.5 s it returns false. Passing false skips the
	/// brain's flourish check; when that check runs and fails, the result is always false.
	/// </summary>
	public bool IsTooLateForMoreBreakAttacks(bool checkForFlourishAllowed = true)	//don't set to flourish if we're clashin' or somethin', kiddo
	{
        if (!checkForFlourishAllowed || parentController.brain.AllowFlourishAnims())
        {
            return (mTimeToRecover <= 1.0f);
        }

        return false;
	}

    public void OnRageFinish()
    {
        if (rageCaused)
        {
            // Update's next pass sees the zero timer and leaves the break.
            mTimeToRecover = 0.0f;
        }
    }

    private void UpdatePlayAttackNowWhenInRange()
    {
        // Runs in two phases: first wait for outOfRange to become true, then for it to turn false
        // again. Only then is the prompt shown once and the flag cleared.
        if (hasEnemyGoneOutOfRange)
        {
            if (!parentController.outOfRange)
            {
                CombatManager.Get().mCombatSFXTheme.PlaySoundEvent("AttackNow");
                FullScreenTextController.instance.DoAttackNowText(1.5f);
                HitEffectPostProcController.instance.BeginEnemyBreak();
                playAttackNowWhenInRange = false;
            }
        }
        else
        {
            if (parentController.outOfRange)
            {
                hasEnemyGoneOutOfRange = true;
            }
        }
    }

    private void BeginAttackOpeningFx()
    {
        parentController.combatFXManager.BeginOpenAttackFx();
    }

    private void EndAttackOpeningFx()
    {
        parentController.combatFXManager.EndOpenAttackFx();
    }
}
