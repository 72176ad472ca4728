/// <summary>
/// Runs the hero's parry opening. On entry it reads the swing direction from input, consumes that
/// input, plays the swing and tells the camera and CombatManager. At the swing's hit frame it
/// switches to the blocked variant of the swing, prompts a swipe and opens the riposte window.
/// HeroStateOpening's Update then judges the swipe.
/// </summary>
public class HeroStateParryOpening : HeroStateOpening
{
	private EHeroAttackDirections mParryDirection = EHeroAttackDirections.HERO_ATTACK_DIRECTION_COUNT;

	public HeroStateParryOpening(HeroFSM parent)
		: base(parent, HeroStateID.AttackWindup)
	{
	}

	public override void OnEnter(int previousState)
	{
		mParryDirection = HeroStateAttack.GetAttackDirectionFromInput();
		parentController.heroInput.PopCurrentAttackInput();
		parentController.animPlayer.PlayAnim(HeroStateAttack.GetAttackAnimationFromAttackDirection(mParryDirection), 0.1f, parentController.GetAnimSpeedMultiplier());
		CameraController.Get().OnHeroAction(HeroStateAttack.ConvertAttackDirectionToAction(mParryDirection), false);

		CombatManager.Get().OnHeroInitiatesParryOpening();
	}

	// The swing's hit frame: the blades meet, the hero's blade bounces back and the riposte is prompted.
	public void OnHeroAttackLandsDuringParryOpening()
	{
		// A window that is already open means the hit was handled, so a repeat call neither
		// restarts the animation nor resets the window.
		if (mWindowLeft >= 0.0f)
		{
			return;
		}
		// The time is saved and restored around PlayAnim with no blend, so the blocked variant
		// picks up at the same point in the swing.
		float time = parentController.animPlayer.currAnimTime;
		parentController.animPlayer.PlayAnim(HeroStateAttack.GetAttackAnimationFromAttackDirection(mParryDirection) + "_blocked", 0.0f, parentController.GetAnimSpeedMultiplier());
		parentController.animPlayer.currAnimTime = time;
		parentController.PlayPerfectParryEffects();

		// The prompt direction is (d + 4) mod 8, so it stays within 0..7; for example 6 gives 10,
		// which wraps to 2.
		parentController.mInputPrompter.CreateSwipeInputPrompt((EHeroAttackDirections)(((int)mParryDirection + 4) % 8));
		OpenRiposteWindow();
	}

	protected override int CheckForRiposte()
	{
		return CheckForSwipedRiposte();
	}

	// The riposte is the swipe itself, played by the attack state.
	protected override int StartRiposte()
	{
		// The matched swipe input is not popped here.
		CombatManager.Get().OnHeroStartsAttackFromParryOpening();
		return HeroStateID.Attack;
	}

	protected override void OnNoRiposte()
	{
		CombatManager.Get().OnHeroDoesNoAttackFromParryOpening();
	}
}
