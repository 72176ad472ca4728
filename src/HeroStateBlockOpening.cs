/// <summary>
/// Hero state for the block opening. On entry it plays block_start, informs the camera controller
/// of a block and tells the combat manager. When block_start ends while the inherited mWindowLeft
/// is below zero, it switches to block_idle. CheckForRiposte reads and clears the stab-hit flag. On
/// a hit, StartRiposte sets up a downward stab and returns Attack; otherwise it returns -1.
/// OnNoRiposte reports the missed attack to the combat manager.
/// </summary>
public class HeroStateBlockOpening : HeroStateOpening
{
	private string mBlockAnimation;

	public HeroStateBlockOpening(HeroFSM parent)
		: base(parent, HeroStateID.BlockWindup)
	{
	}

	public override void OnEnter(int previousState)
	{
		mBlockAnimation = "block_start";
		parentController.animPlayer.PlayAnim(mBlockAnimation, 0.1f, parentController.GetAnimSpeedMultiplier());
		CameraController.Get().OnHeroAction(HeroActionsEnum.eHA_Block, false);

		CombatManager.Get().OnHeroInitiatesBlockOpening();
	}

	public override void animDoneCallback(string animName)
	{
		if (animName == "block_start" && mWindowLeft < 0.0f)
		{
			mBlockAnimation = "block_idle";
			parentController.animPlayer.PlayAnim(mBlockAnimation, 0.1f, parentController.GetAnimSpeedMultiplier());
		}
	}

	// The blow hits the shield: the hero pushes the enemy back and its stab point is prompted.
	public void OnEnemyAttackLandsDuringBlockOpening()
	{
		mBlockAnimation = "sheild_push";
		parentController.animPlayer.PlayAnim(mBlockAnimation, 0.0f, parentController.GetAnimSpeedMultiplier());
		CameraController.Get().OnHeroBlockRecoil();

		parentController.mInputPrompter.CreateStabInputPrompt(true);
		OpenRiposteWindow();
	}

	protected override int CheckForRiposte()
	{
		return parentController.heroInput.WasStabDetectorHit() ? StartRiposte() : -1;
	}

	protected override int StartRiposte()
	{
		CombatManager.Get().OnHeroStartsAttackFromBlockOpening();
		parentHeroFSM.getAttackState().InitializeForOpeningAttack("stab", EHeroAttackDirections.Down);
		return HeroStateID.Attack;
	}

	protected override void OnNoRiposte()
	{
		CombatManager.Get().OnHeroDoesNoAttackFromBlockOpening();
	}
}
