/*
 * Runs the enemy's idle state. On entry it picks an idle animation, an attack cooldown and an
 * optional taunt, all from the brain. Each frame it counts the cooldown down, but only while
 * actively idling. It hands control to the brain's chosen state once not taunting, not waiting on
 * the brain, and not otherwise held back. Animation-done callbacks release the brain wait, play
 * special exit or idle animations and end taunts.
 */
using UnityEngine;

public class EnemyStateIdle : EnemyState
{
    /// <summary>
    /// Seconds left before idle may end; the brain's -1 means idle ends only when the brain
    /// releases it.
    /// </summary>
    private float mAttackCooldown;
    private bool mIdling = false;
    public bool dontOverrideAnim = false;

    private bool mWaitingForBrainToEndIdle = false;
    /// <summary>
    /// True while a special exit animation plays; Update holds idle until it finishes.
    /// </summary>
    private bool mPlayingIdleExitAnim = false;

    private bool mTaunting = false;
    private float mTauntTimer = 0.0f;

    public EnemyStateIdle(EnemyFSM parent) : base(parent, EnemyStateID.Idle)
    {
    }

    public override void OnEnter(int previousState)
    {
        mIdling = true;
        mTauntTimer = 0.0f;
        mTaunting = false;

        // If an idle animation is not already playing, it is started unless told not to, or unless
        // a break-to-idle animation is playing. In that case mIdling stays false so the cooldown
        // waits for that animation.
        if (!parentController.animPlayer.IsPlaying(parentController.brain.GetIdleAnimName()))
        {
            // Override animation setting, needed if current state plays animation when it is resolved.
            if (dontOverrideAnim || parentController.animPlayer.IsPlaying("break_to_idle") || parentController.animPlayer.IsPlaying("break_recoil_to_idle"))
            {
                mIdling = false;
            }
            else
            {
                parentEnemyFSM.parentController.animPlayer.PlayAnim(parentController.brain.GetIdleAnimName());
            }
        }

        mAttackCooldown = parentController.brain.GetTimeToIdle();

        // -1 is a sentinel for waiting on the brain rather than a time.
        if ( mAttackCooldown == -1.0f)
        {
            mWaitingForBrainToEndIdle = true;
        }

        if (parentController.brain.ShouldTauntPlayer())
        {
            DoTaunt();
        }
    }
    
    /// <summary>
    /// Idle stays while taunting, while cooldown is above zero, or while the brain forbids
    /// attacking from idle.
    /// </summary>
    private bool WaitingToAttack()
    {
        if (mTaunting)
        {
            return true;
        }

        if (mAttackCooldown > 0.0f)
        {
            return true;
        }

        if(parentController.brain.ShouldNotAttackWhileIdle())
        {
            return true;
        }

        return false;
    }
    
    public override int Update()
    {
        // Taunting logic
        if (mTauntTimer > 0.0f && parentController.brain.ShouldTauntPlayer())
        {
            // While a taunt delay is pending and taunting is still wanted, Update only counts it
            // down, taunts again when it expires, and never leaves idle.
            mTauntTimer -= Time.deltaTime;
            if (mTauntTimer <= 0.0f)
            {
                DoTaunt();
            }

            return -1;
        }

        if (mWaitingForBrainToEndIdle || mPlayingIdleExitAnim)
        {
            return -1;
        }

        // The cooldown only runs while actively idling, so time spent taunting or finishing
        // another animation is not counted.
        if ( mIdling )
        {
            mAttackCooldown -= Time.deltaTime;
        }

        if (WaitingToAttack())
        {
            return -1;
        }

        // The brain decides which state follows idle.
        return parentController.brain.GoToStateAfterIdle();
    }
    
    public override void OnExit(int nextState)
    {
        dontOverrideAnim = false;
    }

    /// <summary>
    /// Marks the enemy as taunting with no delay, which holds idle until an animation-done callback
    /// clears it.
    /// </summary>
    public void DoingParry()
    {
        mTaunting = true;
        mTauntTimer = 0.0f;
    }

    public override void animDoneCallback(string animName)
    {
        parentController.brain.OnFinishedAnimInIdle();

        // When the special exit animation ends, the cooldown is zeroed so the next Update can
        // leave idle.
        if (mPlayingIdleExitAnim)
        {
            mPlayingIdleExitAnim = false;
            mAttackCooldown = 0.0f;
            return;
        }

        // Unless the brain wants to dodge, finishing any animation ends taunting and the brain
        // wait. It then plays the brain's special exit animation if it names one.
        if (!parentController.brain.DodgeIncommingAttackOnIdle())
        {
            mTaunting = false;
            mWaitingForBrainToEndIdle = false;

            string specialIdleExitAnim = parentController.brain.GetSpecialIdleExitAnimName();
            if (!string.IsNullOrEmpty(specialIdleExitAnim))
            {
                mPlayingIdleExitAnim = true;
                parentEnemyFSM.parentController.animPlayer.PlayAnim(specialIdleExitAnim);
                return;
            }
        }

        if (parentController.brain.IsParryingHeroAttack())
        {
            parentController.brain.OnFinishedParryingHeroAttack();
        }

        // Play Taunt/Idle Animations
        if (mTaunting)
        {
            mTaunting = false;
            parentController.animPlayer.PlayAnim(parentController.brain.GetIdleAnimName());
        }
        else if (!parentController.animPlayer.IsPlaying(parentController.brain.GetIdleAnimName()))
        {
            mIdling = true;

            // If we are told that we do idling from here...
            if ( parentController.brain.PlayIdleOnNonIdleAnimFinished() )
            {
                parentEnemyFSM.parentController.animPlayer.PlayAnim(parentController.brain.GetIdleAnimName());
            }
        }
    }

    public bool IsIdling() { return mIdling; }

    public void DoTaunt()
    {
        mTaunting = true;

        mTauntTimer = parentController.brain.GetTauntDelay();

        // Zeroing the cooldown is skipped when waiting on the brain, so only the brain can end
        // that idle.
        if (!mWaitingForBrainToEndIdle)
        {
            mAttackCooldown = 0.0f;
        }

        // Clearing mIdling stops the cooldown until an animation finishes and idling resumes.
        mIdling = false;

        parentEnemyFSM.parentController.animPlayer.PlayAnim(parentController.brain.GetTauntAnimName());
    }
}
