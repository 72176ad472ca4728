/// <summary>
/// Runs the hero's dodge opening. On entry it reads the dodge side from input, plays that side's
/// start animation and tells the camera and CombatManager. It then loops the side's idle animation
/// until the enemy's blow lands, when it prompts a riposte swipe and opens the window kept by
/// HeroStateOpening. The base Update then either starts the attack state in the riposte direction
/// or returns to Idle through OnNoRiposte.
/// </summary>
public class HeroStateDodgeOpening : HeroStateOpening
{
	/// <summary>
	/// Both fields start at the enum's count value and are set later, the dodge side in OnEnter and
	/// the riposte side when the blow lands.
	/// </summary>
	private EHeroDodgeDirection mDodgeDirection = EHeroDodgeDirection.HERO_DODGE_DIRECTION_COUNT;
	private EHeroAttackDirections mRiposteDirection = EHeroAttackDirections.HERO_ATTACK_DIRECTION_COUNT;
	private string mDodgeAnimation;

	public HeroStateDodgeOpening(HeroFSM parent)
		: base(parent, HeroStateID.DodgeWindup)
	{
	}

	public override void OnEnter(int previousState)
	{
		mDodgeDirection = HeroStateDodge.DetermineDodgeDirectionFromInput();
		// Any direction other than DodgeLeft, the count value included, takes the right-hand
		// animations and camera action.
		bool left = mDodgeDirection == EHeroDodgeDirection.DodgeLeft;
		mDodgeAnimation = parentController.mAnimContainer.GetAnimName(left ? HeroAnimEnum.Dodge_Left_Start : HeroAnimEnum.Dodge_Right_Start);
		parentController.animPlayer.PlayAnim(mDodgeAnimation, 0.1f, parentController.GetAnimSpeedMultiplier());
		// Cleared so a leftover attack input is not taken as the riposte swipe once
		// CheckForSwipedRiposte starts reading input.
		parentController.heroInput.ClearAttackInput();
		CameraController.Get().OnHeroAction(left ? HeroActionsEnum.eHA_DodgeLeft : HeroActionsEnum.eHA_DodgeRight, false);

		CombatManager.Get().OnHeroInitiatesDodgeOpening();
	}

	public override void animDoneCallback(string animName)
	{
		// mDodgeAnimation always holds the name last played, so after the switch the idle
		// animation's own end matches too and replays it; the loop stops once OpenRiposteWindow
		// makes mWindowLeft non-negative.
		if (animName == mDodgeAnimation && mWindowLeft < 0.0f)
		{
			bool left = mDodgeDirection == EHeroDodgeDirection.DodgeLeft;
			mDodgeAnimation = parentController.mAnimContainer.GetAnimName(left ? HeroAnimEnum.Dodge_Left_Idle : HeroAnimEnum.Dodge_Right_Idle);
			parentController.animPlayer.PlayAnim(mDodgeAnimation, 0.1f, parentController.GetAnimSpeedMultiplier());
		}
	}

	// The blow went by: the riposte comes from the side the hero dodged to.
	public void OnEnemyAttackLandsDuringDodgeOpening()
	{
		// The riposte side is the reverse of the dodge side: a left dodge asks for a Right swipe,
		// any other dodge for a Left one.
		mRiposteDirection = mDodgeDirection == EHeroDodgeDirection.DodgeLeft ? EHeroAttackDirections.Right : EHeroAttackDirections.Left;
		parentController.mInputPrompter.CreateSwipeInputPrompt(mRiposteDirection);
		OpenRiposteWindow();
	}

	protected override int CheckForRiposte()
	{
		return CheckForSwipedRiposte();
	}

	protected override int StartRiposte()
	{
		// Consumes the swipe that matched the prompt.
		parentController.heroInput.PopCurrentAttackInput();
		CombatManager.Get().OnHeroStartsAttackFromDodgeOpening();
		// The attack state is primed with the riposte animation and direction before Attack is
		// returned as the next state.
		parentHeroFSM.getAttackState().InitializeForOpeningAttack(HeroStateAttack.GetAttackAnimationFromAttackDirection(mRiposteDirection), mRiposteDirection);
		return HeroStateID.Attack;
	}

	protected override void OnNoRiposte()
	{
		// Reached through EndWithoutRiposte: on a wrong swipe, when the window runs out, or when
		// the enemy leaves its attack state before the blow lands.
		CombatManager.Get().OnHeroDoesNoAttackFromDodgeOpening();
	}
}
