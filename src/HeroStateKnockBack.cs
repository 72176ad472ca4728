/*
 * Knock-back state. On entry it plays the shield knock-back animation, triggers a downward camera
 * recoil, and clears attacks while waiting for action lockout. Update returns Idle once that
 * animation finishes, but a requested action can leave the state earlier.
 */
using UnityEngine;

public class HeroStateKnockBack : HeroState
{
    private bool animFinished = false;
    private string currentAnim = string.Empty;

    public HeroStateKnockBack(HeroFSM parent) : base(parent, HeroStateID.Knockback) { }

    public override void OnEnter(int previousState)
    {
        // Reset on each entry, so re-entering waits for the animation again.
        animFinished = false;
        currentAnim = "sheild_knock_back";
        parentController.animPlayer.PlayAnim(currentAnim, .1f, parentController.GetAnimSpeedMultiplier());

        if (CameraController.Get() != null)
            CameraController.Get().OnHeroRecoil(EEnemyAttackDirections.Down, null);

        parentController.heroInput.ClearAttacksAndWaitForActionLockout();
    }

    public override int Update()
    {
        if (animFinished == true)
            return HeroStateID.Idle;

        return parentController.CheckForRequestedAction(true);
    }

    public override void animDoneCallback(string animName)
    {
        // Uses a substring match, so any finished animation whose name contains the current one
        // counts.
        if (animName.Contains(currentAnim))
        {
            animFinished = true;
        }
    }
}
