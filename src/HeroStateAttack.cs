/*
 * Drives one hero sword swing from input to finish. OnEnter reads the swipe, decides whether it is
 * a flourish, turns the direction into an animation name and plays it. Update reports start and
 * unresolved frames to CombatManager and hands over to the next requested action once the anim
 * ends. Outside callers report the outcome through the On* methods, which set attackResolution
 * and, for blocks and parries, swap in the "_blocked" anim at the same playback time. Two
 * Initialize methods preset the fields for special swings, and static helpers convert between
 * swipe actions, directions and anim names.
 */
using UnityEngine;
using System;

public class HeroStateAttack : HeroState
{
    private EHeroAttackDirections attackDirection = EHeroAttackDirections.HERO_ATTACK_DIRECTION_COUNT;
    private EHeroAttackResolutionEnum attackResolution = EHeroAttackResolutionEnum.HERO_ATTACK_RESOLUTION_COUNT;
	
	private string	attackAnimationName;
	
	private bool	attackAnimFinished;
	
	/// <summary>
	/// Delays CombatManager.OnHeroAttackStart to the first Update instead of OnEnter.
	/// </summary>
	private bool	mFirstUpdate;
	
	private bool	mAttackingOpening;

    private bool mDoingFlourish;
    private bool mDoingPerfectAttack;
    private bool mDoingStabInterrupt;

    public HeroStateAttack(HeroFSM parent) : base(parent, HeroStateID.Attack) { }
   
    public override void OnEnter(int previousState)
    {        
        // A stab interrupt keeps what InitializeForStabInterrupt set. Returning from DodgeWindup,
        // Clash or BlockWindup resumes the earlier swing by replaying its saved anim without
        // reading input again.
        if (!mDoingStabInterrupt)
        {
            if ((previousState != HeroStateID.DodgeWindup) && (previousState != HeroStateID.Clash) && (previousState != HeroStateID.BlockWindup))
            {
                // Flourish is decided first because the camera call, the diagonal filter and the
                // "_ender" suffix all read mDoingFlourish.
                mDoingFlourish = ShouldDoFlourish();

                attackAnimFinished = false;

                mFirstUpdate = true;

                mAttackingOpening = false;

                mDoingPerfectAttack = false;

                attackResolution = EHeroAttackResolutionEnum.Unresolved;

                // The camera reads the current attack input, so it must run before
                // DetectAttackDirection pops that input.
                UpdateCombatCamera();

                attackDirection = DetectAttackDirection();

                attackAnimationName = DetermineAttackAnimation();
            }
        }

        // Played on every entry, including resumed and preset swings.
        parentHeroFSM.parentController.animPlayer.PlayAnim(attackAnimationName, 0.1f, parentController.GetAnimSpeedMultiplier());

        if (mDoingFlourish)
        {
            // A flourish clears pending attacks and sets the action lockout, which Update may lift
            // again.
            parentController.heroInput.ClearAttacksAndWaitForActionLockout();
        }
    }
	
	public override int Update()
	{
        if (mFirstUpdate)
        {
            mFirstUpdate = false;

            CombatManager.Get().OnHeroAttackStart();
        }
        else if ((!mAttackingOpening) && (attackResolution == EHeroAttackResolutionEnum.Unresolved))
        {
            CombatManager.Get().OnHeroAttackUnresolvedUpdate();
        }

		if (attackAnimFinished)
		{
            int actionRequested = parentController.CheckForRequestedAction(false);

            // With nothing requested after the anim ends, the hero falls back to Idle.
            if (actionRequested == -1)
            {
                actionRequested = HeroStateID.Idle;
            }

            return actionRequested;
        }

        bool checkForQueuedActionsGoCurrentlyUnused = true;

        // A flourish during the outro break, or a perfect attack while the enemy is still in
        // break, lifts the lockout. The request check is then polled with false instead of true.
        if ((mDoingFlourish && (CombatManager.Get().mCurrentCombatState == CombatStateEnum.OutroBreak)) ||
            (mDoingPerfectAttack && CombatManager.Get().IsEnemyInBreakState()))
        {
            parentController.heroInput.UnlockAttackWaitForActionLockout();
            checkForQueuedActionsGoCurrentlyUnused = false;
        }

        return parentController.CheckForRequestedAction(checkForQueuedActionsGoCurrentlyUnused);
	}
	
	public override void OnExit(int nextState)
	{
        // Cleared so the next entry runs the full setup unless InitializeForStabInterrupt is
        // called again.
        mDoingStabInterrupt = false;

        // The null check lets exit run when no CombatManager exists.
        if (CombatManager.Get() != null)
        {
            CombatManager.Get().OnPlayerAttackFinish();
        }
	}

    public void OnHeroAttackScratch()
    {
        attackResolution = EHeroAttackResolutionEnum.Scratch;
    }

    public void OnHeroAttackBlockedStart()
    {
        attackResolution = EHeroAttackResolutionEnum.Blocked;
    }

    public void OnHeroAttackParried()
    {
        attackResolution = EHeroAttackResolutionEnum.Parried;
    }

    public void OnHeroAttackBlockedConnects()
    {
        attackResolution = EHeroAttackResolutionEnum.Blocked;

        float animSpeedMultipler = 1.0f;
        // Runs at half speed except while the enemy is blocking its first attack. For example,
        // with an anim speed multiplier of 1.2, a later blocked hit plays at 0.6.
        if (!CombatManager.Get().IsEnemyBlockingFirstAttack())
        {
            animSpeedMultipler = 0.5f;
        }

        // Changing attackAnimationName also makes animDoneCallback wait for the blocked anim to
        // finish.
        attackAnimationName = GetBlockedAnimName();

        // Time is read before the switch and written back after it, so the blocked anim carries on
        // from the same point instead of its start.
        float time = parentController.animPlayer.currAnimState.time;
        parentController.animPlayer.PlayAnim(attackAnimationName, 0.05f, animSpeedMultipler * parentController.GetAnimSpeedMultiplier());
        parentController.animPlayer.currAnimTime = time;

        parentController.heroInput.ClearAttackInput();

        //Clearing double just in case
        parentController.heroInput.ClearAttackInput();
    }

    public void OnHeroAttackLands()
    {
        attackResolution = EHeroAttackResolutionEnum.Land;
    }

    public void OnParryStart()
    {
        attackResolution = EHeroAttackResolutionEnum.Parry;
    }

    public void OnParryConnects()
    {
        // Same time-preserving swap as OnHeroAttackBlockedConnects, but attackResolution and speed
        // stay unchanged.
        attackAnimationName = GetBlockedAnimName();

        float time = parentController.animPlayer.currAnimState.time;

        parentController.animPlayer.PlayAnim(attackAnimationName, 0.0f, parentController.GetAnimSpeedMultiplier());

        parentController.animPlayer.currAnimTime = time;
    }

    public void OnAttackParriedConnects()
    {
        // Force keyframe to be inbounds with anim in case sequence machine changes hero attack anim between frames
        attackAnimationName = GetBlockedAnimName();

        float time = parentController.animPlayer.currAnimState.time;

        // Since we're playing to get the attack frame, we need to sample at 100% thus the play and sample using speed multiplier
        parentController.animPlayer.PlayAnim(attackAnimationName, 0.0f, parentController.GetAnimSpeedMultiplier());
        parentController.animPlayer.currAnimTime = time;
        parentController.animPlayer.jointAnimation.Sample();
    }

    public void OnAttackingOpeningStarts()
    {
        mAttackingOpening = true;
    }

    public void OnHeroAttackMiss()
    {
        attackResolution = EHeroAttackResolutionEnum.Miss;

        parentController.heroInput.ClearAttackInput();
    }

    public void OnClash()
    {
        attackResolution = EHeroAttackResolutionEnum.CausedClash;
    }
	
	/// <summary>
	/// Presets a swing with a given anim and direction. mDoingPerfectAttack is set true only here;
	/// Update uses it to lift the lockout while the enemy is in break.
	/// </summary>
	public void InitializeForOpeningAttack(string animName, EHeroAttackDirections direction)
	{
        mDoingFlourish = false;

        attackAnimFinished = false;
       
        mFirstUpdate = true;
       
        mAttackingOpening = false;

        mDoingPerfectAttack = true;

        mDoingStabInterrupt = false;

        attackResolution = EHeroAttackResolutionEnum.Unresolved;

        attackDirection = direction;

        attackAnimationName = animName;
    }

    /// <summary>
    /// Presets the downward "stab". mDoingStabInterrupt makes OnEnter keep these values instead of
    /// reading input.
    /// </summary>
    public void InitializeForStabInterrupt()
    {
        mDoingFlourish = false;

        attackAnimFinished = false;

        mFirstUpdate = true;

        mAttackingOpening = false;

        mDoingPerfectAttack = false;

        mDoingStabInterrupt = true;

        attackResolution = EHeroAttackResolutionEnum.Unresolved;

        attackDirection = EHeroAttackDirections.Down;

        attackAnimationName = "stab";
    }

    public bool IsAttackResolved()
    {
        return attackResolution != EHeroAttackResolutionEnum.Unresolved;
    }

    public EHeroAttackResolutionEnum GetAttackResolutionType()
    {
        return attackResolution;
    }

    public EHeroAttackDirections GetAttackDirection()
    {
        return attackDirection;
    }

    public bool IsDoingStabInterrupt()
    {
        return mDoingStabInterrupt;
    }

    public static EHeroAttackDirections GetAttackDirectionFromInput()
    {
        // Only peeks at the input; DetectAttackDirection pops it afterwards.
        HeroActionsEnum action = CombatManager.Get().hero.heroInput.GetCurrentAttackInput();

        return ConvertActionToAttackDirection(action);
    }

    private EHeroAttackDirections DetectAttackDirection()
    {
        EHeroAttackDirections result = GetAttackDirectionFromInput();

        parentHeroFSM.parentController.heroInput.PopCurrentAttackInput();
        // A flourish collapses diagonals: DownLeft becomes Left and UpRight becomes Right, while
        // Up and Down pass through.
        if (mDoingFlourish && result != EHeroAttackDirections.HERO_ATTACK_DIRECTION_COUNT)
        {
            // Don't allow diagonal attacks for flourishes
            switch (result)
            {
                case EHeroAttackDirections.UpLeft:
                case EHeroAttackDirections.DownLeft:
                    result = EHeroAttackDirections.Left;
                    break;

                case EHeroAttackDirections.DownRight:
                case EHeroAttackDirections.UpRight:
                    result = EHeroAttackDirections.Right;
                    break;
            }
        }

        return result;
    }

    /// <summary>
    /// Inverse of ConvertAttackDirectionToAction for the eight swipes; any other action gives the
    /// direction count marker.
    /// </summary>
    public static EHeroAttackDirections ConvertActionToAttackDirection(HeroActionsEnum action)
    {
        switch (action)
        {
            case HeroActionsEnum.eHA_SwipeUp:
                return EHeroAttackDirections.Up;

            case HeroActionsEnum.eHA_SwipeUpLeft:
                return EHeroAttackDirections.UpLeft;

            case HeroActionsEnum.eHA_SwipeLeft:
                return EHeroAttackDirections.Left;

            case HeroActionsEnum.eHA_SwipeDownLeft:
                return EHeroAttackDirections.DownLeft;

            case HeroActionsEnum.eHA_SwipeDown:
                return EHeroAttackDirections.Down;

            case HeroActionsEnum.eHA_SwipeDownRight:
                return EHeroAttackDirections.DownRight;

            case HeroActionsEnum.eHA_SwipeRight:
                return EHeroAttackDirections.Right;

            case HeroActionsEnum.eHA_SwipeUpRight:
                return EHeroAttackDirections.UpRight;
        }

        return EHeroAttackDirections.HERO_ATTACK_DIRECTION_COUNT;
    }

    /// <summary>
    /// Any value other than the eight directions gives HERO_ACTIONS_COUNT.
    /// </summary>
    public static HeroActionsEnum ConvertAttackDirectionToAction(EHeroAttackDirections attackDirection)
    {
        switch (attackDirection)
        {
            case EHeroAttackDirections.Up:
                return HeroActionsEnum.eHA_SwipeUp;

            case EHeroAttackDirections.UpLeft:
                return HeroActionsEnum.eHA_SwipeUpLeft;

            case EHeroAttackDirections.Left:
                return HeroActionsEnum.eHA_SwipeLeft;

            case EHeroAttackDirections.DownLeft:
                return HeroActionsEnum.eHA_SwipeDownLeft;

            case EHeroAttackDirections.Down:
                return HeroActionsEnum.eHA_SwipeDown;

            case EHeroAttackDirections.DownRight:
                return HeroActionsEnum.eHA_SwipeDownRight;

            case EHeroAttackDirections.Right:
                return HeroActionsEnum.eHA_SwipeRight;

            case EHeroAttackDirections.UpRight:
                return HeroActionsEnum.eHA_SwipeUpRight;
        }

        return HeroActionsEnum.HERO_ACTIONS_COUNT;
    }

    /// <summary>
    /// Uses the same table as GetAttackAnimationFromAttackDirection, plus "_ender" for flourishes;
    /// for example, Up gives attack_b_to_t_ender. The count marker gives null and no suffix.
    /// </summary>
    private string DetermineAttackAnimation()
    {
        string animName = null;

        switch (attackDirection)
        {
            case EHeroAttackDirections.Up:
                animName = "attack_b_to_t"; break;
            case EHeroAttackDirections.UpLeft:
                animName = "attack_br_to_tl"; break;
            case EHeroAttackDirections.Left:
                animName = "attack_r_to_l"; break;
            case EHeroAttackDirections.DownLeft:
                animName = "attack_tr_to_bl"; break;
            case EHeroAttackDirections.Down:
                animName = "attack_t_to_b"; break;
            case EHeroAttackDirections.DownRight:
                animName = "attack_tl_to_br"; break;
            case EHeroAttackDirections.Right:
                animName = "attack_l_to_r"; break;
            case EHeroAttackDirections.UpRight:
                animName = "attack_bl_to_tr"; break;
        }

        if(animName != null && mDoingFlourish)
        {
            animName += "_ender";
        }

        return animName;
    }

    public static string GetAttackAnimationFromAttackDirection(EHeroAttackDirections attackDirection)
    {
        switch (attackDirection)
        {
            case EHeroAttackDirections.Up:
                return "attack_b_to_t"; 
            case EHeroAttackDirections.UpLeft:
                return "attack_br_to_tl"; 
            case EHeroAttackDirections.Left:
                return "attack_r_to_l"; 
            case EHeroAttackDirections.DownLeft:
                return "attack_tr_to_bl";
            case EHeroAttackDirections.Down:
                return "attack_t_to_b"; 
            case EHeroAttackDirections.DownRight:
                return "attack_tl_to_br";
            case EHeroAttackDirections.Right:
                return "attack_l_to_r"; 
            case EHeroAttackDirections.UpRight:
                return "attack_bl_to_tr";
        }

        return null;
    }

    /// <summary>
    /// A flourish happens only when the enemy is in break and CombatManager reports it is too late
    /// for more break attacks.
    /// </summary>
    private bool ShouldDoFlourish()
    {
        return (CombatManager.Get().IsEnemyInBreakState() && CombatManager.Get().IsTooLateForMoreBreakAttacks());
    }

    /// <summary>
    /// Each name is the plain swing anim with "_blocked" appended; the count marker gives null.
    /// </summary>
    private string GetBlockedAnimName()
    {
        switch (attackDirection)
        {
            case EHeroAttackDirections.Up:
                return "attack_b_to_t_blocked";
            case EHeroAttackDirections.UpLeft:
                return "attack_br_to_tl_blocked";
            case EHeroAttackDirections.Left:
                return "attack_r_to_l_blocked";
            case EHeroAttackDirections.DownLeft:
                return "attack_tr_to_bl_blocked";
            case EHeroAttackDirections.Down:
                return "attack_t_to_b_blocked";
            case EHeroAttackDirections.DownRight:
                return "attack_tl_to_br_blocked";
            case EHeroAttackDirections.Right:
                return "attack_l_to_r_blocked";
            case EHeroAttackDirections.UpRight:
                return "attack_bl_to_tr_blocked";
        }

        return null;
    }

    private void UpdateCombatCamera()
    {
        if (CameraController.Get() != null)
        {
            CameraController.Get().OnHeroAction(parentController.heroInput.GetCurrentAttackInput(), mDoingFlourish);
        }
    }

    public bool IsDoingFlourishAttack()
    {
        return mDoingFlourish;
    }
	
	public override void animDoneCallback(string animName)
	{
		// Matches on the current name, which may have been switched to a blocked anim mid-swing.
		if (animName.Contains(attackAnimationName))
		{
			attackAnimFinished = true;
		}
	}
}
