/*
 * Runs a hero side dodge in four phases: a start anim, a hold while the button stays down, a
 * recover anim, then a return to Idle. animDoneCallback advances Start to Hold and Return to
 * Finished. Update drains the hold timer, ends the hold on release or timeout, and watches for an
 * interrupting stab. The controller's dodgeActive is true only during Hold, and the camera is told
 * when the dodge starts and when recovery begins.
 */
using UnityEngine;
using System;

public class HeroStateDodge : HeroState
{
    private enum EHeroDodgeState
    {
        Start,
        Hold,
        Return,
        Finished,
        HERO_DODGE_STATE_COUNT
    }

    private string mDodgeAnimation;

    private EHeroDodgeDirection mDodgeDirection = EHeroDodgeDirection.HERO_DODGE_DIRECTION_COUNT;

    private EHeroDodgeState mDodgeState = EHeroDodgeState.HERO_DODGE_STATE_COUNT;
    /// <summary>
    /// One second of real time, spent only during Hold and reset in OnEnter.
    /// </summary>
    private float mDodgeTimer = 0.0f;
    /// <summary>
    /// Once false, it stays false until the next OnEnter, and Update then only polls for the next
    /// action.
    /// </summary>
    private bool mDodgeStillHeld = true;
	
	public HeroStateDodge(HeroFSM parent) : base(parent, HeroStateID.Dodge) {}

    public override void OnEnter(int previousState)
    {
        mDodgeDirection = DetermineDodgeDirectionFromInput();

        StartDodge();

        mDodgeStillHeld = true;

        mDodgeTimer = 1f;

        parentController.heroInput.ClearAttackInput();

        UpdateCombatCameraOnStart();
    }

    public override int Update()
    {
        if (mDodgeState == EHeroDodgeState.Finished)
        {
            return HeroStateID.Idle;
        }        

        if (mDodgeState == EHeroDodgeState.Hold)
        {
            // Dividing by timeScale makes this a real-time countdown. For example, a button held
            // for 1.5 s still starts recovery after 1 s of Hold.
            mDodgeTimer -= Time.deltaTime / Time.timeScale;
        }

        // Checked in every phase before the hold logic, so a requested interrupting stab can cut
        // the dodge short at any point.
        if (CombatManager.Get().IsEnemyInAttackState() &&
            CombatManager.Get().enemy.enemyFSM.getAttackState().IsInterruptingStabOpeningActive() && 
            parentController.IsInterruptingStabRequested())
        {
            return parentController.DoInterruptingStab();
        }

        if (mDodgeStillHeld)
        {
            // The Start phase counts as held whatever the input, so letting go early only takes
            // effect once Hold begins.
            mDodgeStillHeld = (((mDodgeState == EHeroDodgeState.Start) || IsDodgeBeingHeld()) && (mDodgeTimer > 0.0f));

            if (!mDodgeStillHeld)
            {
                ReturnFromDodge();
            }           
        }
        else
        {
            // During recovery, the result of CheckForRequestedAction(true) is returned each frame,
            // so a requested action may end the dodge before Finished.
            return parentController.CheckForRequestedAction(true);
        }

        return -1;
    }

    public override void OnExit(int nextState)
    {
        // Also cleared here, because leaving during Hold, for a stab for example, skips
        // ReturnFromDodge.
        parentController.dodgeActive = false;
    }

    public override void animDoneCallback(string animName)
    {
        // Matches against the current phase's anim; other finished anims are ignored.
        if (animName.Contains(mDodgeAnimation))
        {
            if (mDodgeState == EHeroDodgeState.Start)
            {
                HoldDodge();
            }
            else if (mDodgeState == EHeroDodgeState.Return)//playing returning anim
            {
                mDodgeState = EHeroDodgeState.Finished;
            }
        }
    }

    public static EHeroDodgeDirection DetermineDodgeDirectionFromInput()
    {
        OnTouchHitTypeEnum onTouchType = CombatManager.Get().hero.heroInput.GetTouchInputType();

        if (onTouchType == OnTouchHitTypeEnum.DodgeLeftButton)
        {
            return EHeroDodgeDirection.DodgeLeft;
        }
        else if (onTouchType == OnTouchHitTypeEnum.DodgeRightButton)
        {
            return EHeroDodgeDirection.DodgeRight;
        }
        else
        {
            // With no dodge button touched, the count marker is returned; StartDodge then uses the
            // right-side anims.
            return EHeroDodgeDirection.HERO_DODGE_DIRECTION_COUNT;
        }
    }

    public bool IsHeroReturningFromDodge()
    {
        return mDodgeState == EHeroDodgeState.Return;
    }

    private void StartDodge()
    {
        // Anything other than DodgeLeft, including the count marker, uses the right-side anims,
        // and HoldDodge and ReturnFromDodge follow the same rule.
        if (mDodgeDirection == EHeroDodgeDirection.DodgeLeft)
        {
            mDodgeAnimation = parentController.mAnimContainer.GetAnimName(HeroAnimEnum.Dodge_Left_Start);
        }
        else
        {
            mDodgeAnimation = parentController.mAnimContainer.GetAnimName(HeroAnimEnum.Dodge_Right_Start);
        }

        parentController.animPlayer.PlayAnim(mDodgeAnimation, 0.3f, parentController.GetAnimSpeedMultiplier());

        mDodgeState = EHeroDodgeState.Start;
    }

    private void HoldDodge()
    {
        if (mDodgeDirection == EHeroDodgeDirection.DodgeLeft)
        {
            mDodgeAnimation = parentController.mAnimContainer.GetAnimName(HeroAnimEnum.Dodge_Left_Idle);
        }
        else
        {
            mDodgeAnimation = parentController.mAnimContainer.GetAnimName(HeroAnimEnum.Dodge_Right_Idle);
        }

        parentController.animPlayer.PlayAnim(mDodgeAnimation, 0.3f, parentController.GetAnimSpeedMultiplier());

        mDodgeState = EHeroDodgeState.Hold;
        parentController.dodgeActive = true;
    }

    private void ReturnFromDodge()
    {
        if (mDodgeDirection == EHeroDodgeDirection.DodgeLeft)
        {
            mDodgeAnimation = parentController.mAnimContainer.GetAnimName(HeroAnimEnum.Dodge_Left_Recover);
        }
        else
        {
            mDodgeAnimation = parentController.mAnimContainer.GetAnimName(HeroAnimEnum.Dodge_Right_Recover);
        }

        parentController.animPlayer.PlayAnim(mDodgeAnimation, 0.3f, parentController.GetAnimSpeedMultiplier());

        mDodgeState = EHeroDodgeState.Return;
        parentController.dodgeActive = false;

        UpdateCombatCameraOnReturn();
    }

    public EHeroDodgeDirection GetDodgeDirection()
    {
        return mDodgeDirection;
    }

    private bool IsDodgeBeingHeld()
    {
        if (mDodgeDirection == EHeroDodgeDirection.DodgeLeft)
        {
            return parentController.heroInput.GetTouchInputType() == OnTouchHitTypeEnum.DodgeLeftButton;
        }
        else if (mDodgeDirection == EHeroDodgeDirection.DodgeRight)
        {
            return parentController.heroInput.GetTouchInputType() == OnTouchHitTypeEnum.DodgeRightButton;
        }

        // Without a direction nothing counts as held, so such a dodge starts recovering right
        // after its start anim.
        return false;
    }

    private void UpdateCombatCameraOnStart()
    {
        if (CameraController.Get() != null)
        {
            // Same rule as the anims: any direction but DodgeLeft is reported as a right dodge.
            if (mDodgeDirection == EHeroDodgeDirection.DodgeLeft)
            {
                CameraController.Get().OnHeroAction(HeroActionsEnum.eHA_DodgeLeft, false);
            }
            else
            {
                CameraController.Get().OnHeroAction(HeroActionsEnum.eHA_DodgeRight, false);
            }
        }
    }

    private void UpdateCombatCameraOnReturn()
    {
        if (CameraController.Get() != null)
        {
            if (mDodgeDirection == EHeroDodgeDirection.DodgeLeft)
            {
                CameraController.Get().OnHeroActionFinish(HeroActionsEnum.eHA_DodgeLeft);
            }
            else
            {
                CameraController.Get().OnHeroActionFinish(HeroActionsEnum.eHA_DodgeRight);
            }
        }
    }
}
