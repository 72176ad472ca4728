/*
 * Idle state. On entry it plays the normal or tired idle animation unless either one is already
 * playing, and it updates the combat camera unless the hero is coming from Clash. Each Update
 * returns the controller's requested-action result.
 */
using UnityEngine;

public class HeroStateIdle : HeroState
{
    public HeroStateIdle(HeroFSM parent)
        : base(parent, HeroStateID.Idle)
    {
    }

    public override void OnEnter(int previousState)
    {
        if (!parentController.animPlayer.IsPlaying("idle") && !parentController.animPlayer.IsPlaying("idle_tired"))
        {
            // The float cast keeps the ratio fractional; for example, 24 of 100 health gives 0.24,
            // which picks the tired idle.
            if (PlayerStats.instance.Health / (float)PlayerStats.instance.MaxHealth < 0.25f)
            {
                parentController.animPlayer.PlayAnim("idle_tired", 0.3f, parentController.GetAnimSpeedMultiplier());
            }
            else
            {
                parentController.animPlayer.PlayAnim("idle", 0.3f, parentController.GetAnimSpeedMultiplier());
            }

        }
        // Coming from Clash skips the idle camera; the clash win has already sent its own camera
        // action.
        if (previousState != HeroStateID.Clash)
        {
            UpdateCombatCamera();
        }
    }

    public override int Update()
    {
        return parentController.CheckForRequestedAction(true);
    }

    private void UpdateCombatCamera()
    {
        if (CameraController.Get() != null)
            CameraController.Get().OnHeroIdle();
    }

}
