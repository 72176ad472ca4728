/*
 * Drives the hero's side of a clash. On entry it shows tap-now text, starts the clash animation
 * and sets its normalized time directly to a computed goal. Each Update then forwards taps to the
 * clash manager and eases the normalized time toward a goal taken from the manager's progress and
 * sine value. OnHeroWinsClash plays the win outro, and once its animDoneCallback arrives, Update
 * returns Idle. OnEnemyWinsClash queues Recoil instead; otherwise Update returns -1.
 */
using UnityEngine;

public class HeroStateClash : HeroState
{
    private bool playingWinOutro = false;
    private bool outroFinished = false;

    private float goalTime;
    private float currentTime;

    /// <summary>
    /// Normalized-time units per second the animation may move toward its goal; at 60 fps that is
    /// about 0.008 per frame.
    /// </summary>
    private float interpolationSpeed = 0.5f;
    /// <summary>
    /// Share of the goal taken by the sine value; the remaining 0.95 comes from progress.
    /// </summary>
    private float sineValueWeight = 0.05f;

    public HeroStateClash(HeroFSM parent)
        : base(parent, HeroStateID.Clash)
    {
    }

    public override void OnEnter(int previousState)
    {
        FullScreenTextController.instance.DoTapNowText(1.5f);

        playingWinOutro = false;
        outroFinished = false;
        parentController.animPlayer.PlayAnim("clash", 0, 0);
        parentController.animPlayer.currAnimNormalizedTime = 0.5f;
        UpdateAnimPlayback(true);
    }

    public override int Update()
    {
        if (!playingWinOutro)
        {
            //Check to see if the hero has tapped the screen
            UpdateTapCount();

            //Update the progress of the animation based on the current time
            UpdateAnimPlayback(false);
        }
        else if(outroFinished)
        {
            return HeroStateID.Idle;
        }
        
        return -1;
    }

    private void UpdateTapCount()
    {
        if (parentController.heroInput.tapCount > 0)
        {
            CombatManager.Get().mClashManager.IncrimentHeroTapCount(parentController.heroInput.tapCount);
            // Reset after forwarding, so each tap is counted only once.
            parentController.heroInput.tapCount = 0;
        }
    }

    private void UpdateAnimPlayback(bool onEnter)
    {
        UpdateGoalTime();

        if (onEnter)
        {
            // On entry the time jumps straight to the goal instead of easing.
            currentTime = goalTime;
        }
        else
        {
            float amountToMove = Time.deltaTime * interpolationSpeed;
            // Snaps when within one step, so the time does not overshoot and oscillate around the
            // goal.
            if (Mathf.Abs(goalTime - currentTime) < amountToMove)
            {
                currentTime = goalTime;
            }
            else if (currentTime > goalTime)
            {
                currentTime -= amountToMove;
            }
            else
            {
                currentTime += amountToMove;
            }
        }

        parentController.animPlayer.currAnimNormalizedTime = currentTime;
    }

    private void UpdateGoalTime()
    {
        float linearInterp = CombatManager.Get().mClashManager.GetHeroProgressInterpolant();

        float amount = linearInterp;

        // With progress 0 and sine 0 the goal is 0.5; progress 1 gives 0.5 - 0.4 * 0.95 = 0.12,
        // and progress -1 gives 0.88. Higher hero progress moves time lower.
        goalTime = 0.5f + 0.4f * ((1 - sineValueWeight) * (-amount) + (sineValueWeight) * (CombatManager.Get().mClashManager.GetSineValue()));

        // The value is only logged here, not clamped.
        if (goalTime > 1.0f || goalTime < 0.0f)
        {
            Debug.LogWarning("GoalTime outside of bounds at " + goalTime);
        }
    }

    public override void animDoneCallback(string animName)
    {
        if (playingWinOutro)
            outroFinished = true;
    }

    /// <summary>
    /// Maps the magnitude piecewise and restores the sign: 0.25 gives 0.4, 0.5 gives 0.8, 0.6 gives
    /// 0.96 + 0.04 = 1.0, and 1 gives 1.0 + 0.2 = 1.2.
    /// </summary>
    private float ConvertToNonLinearInterpolation(float interp)
    {
        float absVal = Mathf.Abs(interp);
        float firstHalf = (absVal / 0.5f) * 0.8f;
        float secondHalf = ((absVal - 0.5f) / 0.5f) * 0.2f;

        firstHalf = Mathf.Min(Mathf.Max(firstHalf, 0.0f), 1.0f);
        secondHalf = Mathf.Min(Mathf.Max(secondHalf, 0.0f), 1.0f);

        float sum = firstHalf + secondHalf;
        if (interp < 0.0f)
            sum *= -1.0f;

        return sum;
    }


    public void OnHeroWinsClash()
    {
        parentController.animPlayer.PlayAnim("clash_win");
        playingWinOutro = true;
        CameraController.Get().OnHeroAction(HeroActionsEnum.eHA_SwipeRight, true);
    }

    public void OnEnemyWinsClash()
    {
        parentController.animPlayer.PlayAnim("clash_lose");
        // Leaves playingWinOutro false; leaving the state depends on the queued change to Recoil.
        parent.QueueStateChange(HeroStateID.Recoil);
    }


}
