/*
 * Runs the hero's rage mode as a sub-state machine driven by Update, animation-done callbacks and
 * OnAttackLands. OnEnter plays the intro and hides the combat buttons; when the intro animation
 * ends, rage time dilation and the post-process start and the rage meter begins to drain. In the
 * free attack section each swipe plays one attack, and when it lands the combo multiplier rises
 * and the prompt input speed value drops toward a floor. Once rage is empty or the enemy dies, the
 * outro plays a back animation and a timed pause, then shows a random-direction arrow. A matching
 * swipe plays the finisher, after which the hero is forced to Idle.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class HeroStateRage : HeroState
{
    /// <summary>
    /// Sub-states in the order a normal rage passes through them.
    /// </summary>
    public enum EHeroRageState
    {
        intro = 0,
        freeAttackSection = 1,
        outro = 2,
        outroPausePreInput = 3,
        outroInput = 4,
        outroAttack = 5,
        RAGE_STATE_COUNT = 6,
    }

    /// <summary>
    /// In DoOutroFinisherMove, full forces a critical outro, none resets the combo multiplier, and
    /// part changes neither.
    /// </summary>
    private enum EFinalSwipeBonus
    {
        full = 0,
        part = 1,
        none = 2,
    }

    /// <summary>
    /// RAGE_STATE_COUNT marks that no sub-state is active before OnEnter runs.
    /// </summary>
    private HeroStateRage.EHeroRageState mCurrentState = HeroStateRage.EHeroRageState.RAGE_STATE_COUNT;
    private EHeroAttackDirections mAttackDirection = EHeroAttackDirections.HERO_ATTACK_DIRECTION_COUNT;
    /// <summary>
    /// Working copy of PlayerStats.Rage, drained in UpdateRageTimer and written back on each
    /// update.
    /// </summary>
    private float mRageValue;
    private float mComboMultiplier;
    private bool mCountdownStarted;
    private GameObject mCurrentSwipeArrow;
    private EHeroAttackDirections mCurrentSwipeDirection = EHeroAttackDirections.HERO_ATTACK_DIRECTION_COUNT;
    private float mCurrentInputSpeed;
    private bool mSwipeIsCorrect;
    private float mOutroIdleTimer;
    private bool mForceCritOnOutro;
    /// <summary>
    /// Default only; OnEnter overwrites this and the drain rate below from CombatNumbersTable.
    /// </summary>
    private float mOutroIdleTime = 3f;
    private float mRageConsumedPerSec = 10f;

    public HeroStateRage(HeroFSM parent) : base(parent, HeroStateID.Rage)
    {
    }

    public override void OnEnter(int previousState)
    {
        // Drain stays off until the intro animation finishes.
        mCountdownStarted = false;
        mForceCritOnOutro = false;
        StartIntro();
        ResetComboMultiplier();
        ResetInputSpeed();

        // Table values are read on each entry, so a changed table affects the next rage.
        mOutroIdleTime = CombatNumbersTable.instance.GetValue(ECombatNumber.RageOutroIdleTime);
        mRageConsumedPerSec = CombatNumbersTable.instance.GetValue(ECombatNumber.RageConsumedPerSecond);

        CameraController.Get().PlayCinematicAnimation(new string[] { "rage_start", "rage_idle" });
        CombatManager.Get().enemy.OnRageActivated();

        //Hide HUD
        HUDVisible.instance.SetButtonVisible(HUDVisible.HudIconsEnum.Block_Button, false);
        HUDVisible.instance.SetButtonVisible(HUDVisible.HudIconsEnum.Left_Dodge_Button, false);
        HUDVisible.instance.SetButtonVisible(HUDVisible.HudIconsEnum.Right_Dodge_Button, false);
        HUDVisible.instance.SetButtonVisible(HUDVisible.HudIconsEnum.Gun_Button, false);
        HUDVisible.instance.UpdateRageButtonUsable(false, false);
        this.parentController.mCombatFXManager.SpawnFluxActivateEffect();
    }

    /// <summary>
    /// Rage drains in every sub-state once the countdown has started; input is handled only in the
    /// states that accept it.
    /// </summary>
    public override int Update()
    {
        UpdateRageTimer();
        if (mCurrentState == HeroStateRage.EHeroRageState.freeAttackSection)
        {
            UpdateFreeAttackInput();
        }
        else if (mCurrentState == HeroStateRage.EHeroRageState.outroPausePreInput)
        {
            // Uses scaled deltaTime, so the pause lasts longer while time dilation slows the game.
            mOutroIdleTimer -= Time.deltaTime;
            if (mOutroIdleTimer <= 0f)
            {
                StartOutroIdle();
            }
        }
        else if (mCurrentState == HeroStateRage.EHeroRageState.outroInput)
        {
            UpdateFinalInput();
        }
        return -1;
    }

    /// <summary>
    /// Restores the four buttons that OnEnter hid.
    /// </summary>
    public override void OnExit(int nextState)
    {
        HUDVisible.instance.SetButtonVisible(HUDVisible.HudIconsEnum.Block_Button, true);
        HUDVisible.instance.SetButtonVisible(HUDVisible.HudIconsEnum.Left_Dodge_Button, true);
        HUDVisible.instance.SetButtonVisible(HUDVisible.HudIconsEnum.Right_Dodge_Button, true);
        HUDVisible.instance.SetButtonVisible(HUDVisible.HudIconsEnum.Gun_Button, true);
    }

    public HeroStateRage.EHeroRageState GetCurrentRageState()
    {
        return mCurrentState;
    }

    /// <summary>
    /// True only when an attack input is pending and the prompter reports it matches the arrow
    /// shown in DisplayFinalInputPrompt.
    /// </summary>
    public bool IsCurrentSwipeInputCorrectForFinalAttack()
    {
        return (this.parentController.heroInput.GetCurrentAttackInput() != HeroActionsEnum.eHA_NoInput) && this.parentController.mInputPrompter.IsCurrentSwipeDirectionCorrectForDirection(mCurrentSwipeDirection);
    }

    void StartIntro()
    {
        mCurrentState = HeroStateRage.EHeroRageState.intro;
        mRageValue = PlayerStats.instance.Rage;
        this.parentController.animPlayer.PlayAnim("rage_intro", 0f);
    }

    /// <summary>
    /// Reached from animDoneCallback when the intro animation completes.
    /// </summary>
    void OnRageIntroFinishes()
    {
        CombatManager.Get().mTimeDilator.EnterState(ETimeDilationState.Rage);
        this.parentController.StartCoroutine(RagePostProcController.instance.EnableRage(true));
        mCountdownStarted = true;
        StartFreeAttackSection();
    }

    void StartFreeAttackSection()
    {
        // With no rage left, the free section is skipped and the outro begins at once.
        if (mRageValue <= 0f)
        {
            ExitRage();
            return;
        }
        mCurrentState = HeroStateRage.EHeroRageState.freeAttackSection;
        // Clearing the lockout lets the next swipe start an attack.
        this.parentController.actionLockout = false;
    }

    void DisplayFinalInputPrompt()
    {
        // Clears stale input so a swipe made before the arrow appeared cannot satisfy it.
        this.parentController.heroInput.ClearAttackInput();
        EHeroAttackDirections direction = GenerateRandomSwipeDirection();
        mCurrentSwipeArrow = this.parentController.mInputPrompter.CreateFluxArrowPrompt(direction, mCurrentInputSpeed);
        HeroFluxArrowController component = mCurrentSwipeArrow.GetComponent<HeroFluxArrowController>();
        // The arrow loops instead of destroying itself, so it stays until DestroyCurrentPrompt is
        // called.
        component.destroyOnEnd = false;
        component.repeatOnEnd = true;
        mCurrentSwipeDirection = direction;
    }

    void UpdateRageTimer()
    {
        if (!mCountdownStarted)
        {
            return;
        }
        // Dividing by timeScale makes the drain follow real time: at timeScale 0.5 and deltaTime
        // 0.01, 0.02 real seconds pass, removing 0.2 at 10 per second.
        mRageValue -= Time.deltaTime / Time.timeScale * mRageConsumedPerSec;
        // mRageValue may go negative, but the stored stat is clamped to 0.
        if (mRageValue <= 0f)
        {
            PlayerStats.instance.Rage = 0f;
        }
        else
        {
            PlayerStats.instance.Rage = mRageValue;
        }
    }

    void UpdateFinalInput()
    {
        if (this.parentController.heroInput.GetCurrentAttackInput() != HeroActionsEnum.eHA_NoInput)
        {
            if (this.parentController.mInputPrompter.IsCurrentSwipeDirectionCorrectForDirection(mCurrentSwipeDirection) == true)
            {
                DoOutroFinisherMove(EFinalSwipeBonus.full);
            }
            else
            {
                // A wrong swipe only clears the input so the player can try again; no rage penalty
                // is applied here.
                this.parentController.heroInput.ClearAttackInput();
            }
        }
    }

    void UpdateFreeAttackInput()
    {
        // Checked before input so an empty meter ends rage even while an attack is pending.
        if (mRageValue <= 0f)
        {
            ExitRage();
            return;
        }
        // DoRageAttack sets actionLockout, and OnAttackLands clears it via StartFreeAttackSection,
        // so only one rage attack runs at a time.
        if ((this.parentController.heroInput.GetCurrentAttackInput() != HeroActionsEnum.eHA_NoInput) && !this.parentController.actionLockout)
        {
            OnPlayerDoesRegularRageSwipe();
        }
    }

    void OnPlayerDoesRegularRageSwipe()
    {
        EHeroAttackDirections direction = HeroStateAttack.ConvertActionToAttackDirection(this.parentController.heroInput.GetCurrentAttackInput());
        // Pops the input after reading its direction so the same swipe is not handled twice.
        this.parentController.heroInput.PopCurrentAttackInput();
        DoRageAttack(direction);
        mSwipeIsCorrect = true;
    }

    void DoRageAttack(EHeroAttackDirections direction)
    {
        mAttackDirection = direction;
        this.parentController.actionLockout = true;
        string attackAnimationFromAttackDirection = HeroStateAttack.GetAttackAnimationFromAttackDirection(direction);
        // AttackAnimSpeedScale returns 1, so the hero's normal animation speed multiplier is used
        // unchanged.
        this.parentController.animPlayer.PlayAnim(attackAnimationFromAttackDirection, 0f, this.parentController.GetAnimSpeedMultiplier() * this.AttackAnimSpeedScale());
    }

    void BeginRageOutro()
    {
        mCurrentState = HeroStateRage.EHeroRageState.outro;
        this.parentController.animPlayer.PlayAnim("rage_outro_back", 0f);
        CameraController.Get().OnHeroPerfectActionAnim("rage_end_back");
        // Sets the outro direction reported by GetAttackDirection to Down.
        mAttackDirection = EHeroAttackDirections.Down;
        CombatManager.Get().mTimeDilator.ExitStateIfStarted(ETimeDilationState.Rage);
    }

    void StartOutroPreInputPause()
    {
        mCurrentState = HeroStateRage.EHeroRageState.outroPausePreInput;
        // The pause length comes from the table and counts down in Update.
        mOutroIdleTimer = CombatNumbersTable.instance.GetValue(ECombatNumber.RageOutroPreInputIdleTime);
        this.parentController.animPlayer.PlayAnim("rage_outro_idle", 0f);
        CameraController.Get().OnHeroPerfectActionAnim("rage_end_idle");
    }

    void StartOutroIdle()
    {
        // Enters outroInput, where Update polls UpdateFinalInput until a matching swipe arrives.
        mCurrentState = HeroStateRage.EHeroRageState.outroInput;
        this.parentController.actionLockout = false;
        mOutroIdleTimer = mOutroIdleTime;
        this.parentController.heroInput.ClearAttackInput();
        DisplayFinalInputPrompt();
    }

    /// <summary>
    /// Animation names are chosen from the current attack input, so they must be read before
    /// ClearAttacksAndWaitForActionLockout clears it at the end.
    /// </summary>
    void DoOutroFinisherMove(EFinalSwipeBonus bonus)
    {
        mCurrentState = HeroStateRage.EHeroRageState.outroAttack;
        mOutroIdleTimer = 0f;
        this.parentController.mInputPrompter.DestroyCurrentPrompt();
        this.parentController.animPlayer.PlayAnim(GetRageOutroAnimName(), 0f);
        CameraController.Get().OnHeroPerfectActionAnim(GetRageOutroCameraAnimName());
        switch (bonus)
        {
            case EFinalSwipeBonus.full:
            {
                mForceCritOnOutro = true;
                break;
            }
            case EFinalSwipeBonus.none:
            {
                mComboMultiplier = CombatNumbersTable.instance.GetValue(ECombatNumber.RageStartingComboMultiplier);
                break;
            }
        }
        this.parentController.heroInput.ClearAttacksAndWaitForActionLockout();
    }

    /// <summary>
    /// Undoes the rage presentation, then forces the hero FSM into Idle.
    /// </summary>
    void OnRageOutroFinishes()
    {
        CombatManager.Get().enemy.enemyFSM.getBreakState().OnRageFinish();
        this.parentController.StartCoroutine(RagePostProcController.instance.EnableRage(false));
        CameraController.Get().actionAnimLockout = false;
        CameraController.Get().OnHeroIdle();
        DisableRageSound();
        parentHeroFSM.ForceStateChangeImmediate(HeroStateID.Idle, true);
    }

    void DisableRageSound()
    {
        // Silences the rage loop by zeroing its volume; nothing happens when the child or its
        // controller is missing.
        Transform transform = parentController.gameObject.transform.FindChild("SFX_Combat_RageLoop");
        if (transform != null)
        {
            AudioSourceVolumeController component = transform.gameObject.GetComponent<AudioSourceVolumeController>();
            if (component != null)
            {
                component.Volume = 0.0f;
            }
        }
    }

    /// <summary>
    /// Starts the outro and removes any prompt and the multiplier display still on screen.
    /// </summary>
    void ExitRage()
    {
        this.BeginRageOutro();
        this.parentController.mInputPrompter.DestroyCurrentPrompt();
        this.parentController.mInputPrompter.HideMultiplier();
    }

    void IncrementComboMultiplier()
    {
        mComboMultiplier += CombatNumbersTable.instance.GetValue(ECombatNumber.RageComboMultiplierIncriment);
        // Each increment at or above 1.8 reports progress again; with a start of 1.0 and a step of
        // 0.2, the fourth increment reaches 1.8.
        if (mComboMultiplier >= 1.8f)
        {
            Achievements.ReportProgressIncremental(AchievementTable.instance.GetData("DDOME_ACHIEVE_MASTER_FLUX"), 1);
        }
        this.parentController.mInputPrompter.ShowMultiplier(mComboMultiplier);
    }

    void ResetComboMultiplier()
    {
        mComboMultiplier = CombatNumbersTable.instance.GetValue(ECombatNumber.RageStartingComboMultiplier);
        this.parentController.mInputPrompter.HideMultiplier();
    }

    void IncrimentInputSpeed()
    {
        // Lowers the value by the table step, and Mathf.Max keeps it at or above
        // RageInputSpeedMax; from 1.0 with step 0.1 and limit 0.5 it goes 0.9, 0.8, and so on,
        // stopping at 0.5.
        mCurrentInputSpeed -= CombatNumbersTable.instance.GetValue(ECombatNumber.RageInputSpeedIncriment);
        mCurrentInputSpeed = Mathf.Max(mCurrentInputSpeed, CombatNumbersTable.instance.GetValue(ECombatNumber.RageInputSpeedMax));
    }

    void ResetInputSpeed()
    {
        mCurrentInputSpeed = CombatNumbersTable.instance.GetValue(ECombatNumber.RageStartingInputSpeed);
    }

    void ApplyRagePenaltyForIncorrect()
    {
        // Removes 15 from the working rage value, which UpdateRageTimer writes back to
        // PlayerStats.
        mRageValue -= 15f;
    }

    void ApplyRagePenaltyForTooLate()
    {
        mRageValue -= 15f;
    }

    public void OnAttackLands()
    {
        // Ignored unless the hero FSM is currently in this rage state.
        if (this.parentHeroFSM.GetCurrentStateID() != this.stateID)
        {
            return;
        }
        if (!this.IsDoingOutro())
        {
            if (mSwipeIsCorrect)
            {
                this.IncrementComboMultiplier();
                this.IncrimentInputSpeed();
            }
            // Returning to the free section clears the action lockout so the next swipe is
            // accepted.
            this.StartFreeAttackSection();
        }
        else
        {
            // During the finisher, a landing hit spawns the outro effect on the enemy.
            this.parentController.mCombatFXManager.SpawnRageOutroFinisherEffect();
        }
    }

    /// <summary>
    /// Skips the outro: the time dilation is left at once and the teardown in OnRageOutroFinishes
    /// runs directly.
    /// </summary>
    public void CancelRage()
    {
        CombatManager.Get().mTimeDilator.ExitStateIfStarted(ETimeDilationState.Rage);
        OnRageOutroFinishes();
    }

    public void OnEnemyKilledOnNonOutro()
    {
        ExitRage();
    }

    public EHeroAttackDirections GetAttackDirection()
    {
        return mAttackDirection;
    }

    public float GetComboMultiplier()
    {
        return mComboMultiplier;
    }

    public bool IsDoingIntro()
    {
        return mCurrentState == EHeroRageState.intro;
    }

    public bool IsDoingOutro()
    {
        return mCurrentState == EHeroRageState.outroAttack;
    }

    public bool ForceCrit()
    {
        // A critical is forced only during the finisher and only after a full bonus.
        return mCurrentState == HeroStateRage.EHeroRageState.outroAttack && mForceCritOnOutro;
    }

    public GameObject GetSwipeArrow()
    {
        return mCurrentSwipeArrow;
    }

    public bool HasRageCountdownStarted()
    {
        return mCountdownStarted;
    }

    public EHeroAttackDirections GetSwipeArrowDirection()
    {
        return mCurrentSwipeDirection;
    }

    private float AttackAnimSpeedScale()
    {
        return 1f;
    }

    private EHeroAttackDirections GenerateRandomSwipeDirection()
    {
        EHeroAttackDirections result = EHeroAttackDirections.HERO_ATTACK_DIRECTION_COUNT;
        // Random.Range with integer bounds excludes the upper bound, so 0 to 7 map evenly onto the
        // eight directions and the default result is never returned.
        int min = Random.Range(0, 8);
        switch (min)
        {
            case 0:
            {
                result = EHeroAttackDirections.Up;
                break;
            }
            case 1:
            {
                result = EHeroAttackDirections.UpRight;
                break;
            }
            case 2:
            {
                result = EHeroAttackDirections.Right;
                break;
            }
            case 3:
            {
                result = EHeroAttackDirections.DownRight;
                break;
            }
            case 4:
            {
                result = EHeroAttackDirections.Down;
                break;
            }
            case 5:
            {
                result = EHeroAttackDirections.DownLeft;
                break;
            }
            case 6:
            {
                result = EHeroAttackDirections.Left;
                break;
            }
            case 7:
            {
                result = EHeroAttackDirections.UpLeft;
                break;
            }
        }
        return result;
    }

    private string GetRageOutroAnimName()
    {
        // Up and UpRight give the up outro, Right and DownRight the right one, Left and UpLeft the
        // left one; any other input, including Down, DownLeft or none, gives the plain outro.
        switch (this.parentController.heroInput.GetCurrentAttackInput())
        {
            case HeroActionsEnum.eHA_SwipeUp:
            case HeroActionsEnum.eHA_SwipeUpRight:
            {
                return "rage_outro_up";
            }
            case HeroActionsEnum.eHA_SwipeDownRight:
            case HeroActionsEnum.eHA_SwipeRight:
            {
                return "rage_outro_right";
            }
            case HeroActionsEnum.eHA_SwipeUpLeft:
            case HeroActionsEnum.eHA_SwipeLeft:
            {
                return "rage_outro_left";
            }
        }
        return "rage_outro";
    }

    private string GetRageOutroCameraAnimName()
    {
        // Uses the same grouping as GetRageOutroAnimName so the camera and hero animations agree.
        switch (this.parentController.heroInput.GetCurrentAttackInput())
        {
            case HeroActionsEnum.eHA_SwipeUp:
            case HeroActionsEnum.eHA_SwipeUpRight:
            {
                return "rage_end_up";
            }
            case HeroActionsEnum.eHA_SwipeDownRight:
            case HeroActionsEnum.eHA_SwipeRight:
            {
                return "rage_end_right";
            }
            case HeroActionsEnum.eHA_SwipeUpLeft:
            case HeroActionsEnum.eHA_SwipeLeft:
            {
                return "rage_end_left";
            }
        }
        return "rage_end";
    }

    public override void animDoneCallback(string animName)
    {
        // The intro ends on any finished animation, but the outro only reacts to the back
        // animation; completions of free attack animations are ignored here, since that section
        // advances through OnAttackLands.
        if (mCurrentState == EHeroRageState.intro)
        {
            OnRageIntroFinishes();
        }
        else if (mCurrentState == EHeroRageState.outro)
        {
            if (animName == "rage_outro_back")
            {
                StartOutroPreInputPause();
            }
        }
        else if (mCurrentState == EHeroRageState.outroAttack)
        {
            OnRageOutroFinishes();
        }
    }
}
