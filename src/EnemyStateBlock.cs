/// <summary>
/// Block state. Entering resets the blow count and plays block_start. Each connecting blow plays
/// block_hit, or shield_bash once the count reaches the controller's blocksBeforeShieldBash (3 by
/// default, so on the third blow). When block_start or block_hit ends, it holds in block_idle while
/// the hero attacks or else plays block_to_idle. Any other block clip ending makes the next update
/// return Idle. block_idle itself is left as soon as the hero stops attacking.
/// </summary>
public class EnemyStateBlock : EnemyState
{
	private string mCurrentBlockAnim = string.Empty;
	private int mBlockedAttacks = 0;
	private bool mFinished = false;

	public EnemyStateBlock(EnemyFSM parent)
		: base(parent, EnemyStateID.Block)
	{
	}

	public override void OnEnter(int previousState)
	{
		mBlockedAttacks = 0;
		mFinished = false;
		PlayBlockAnim("block_start");
	}

	public override int Update()
	{
		if (mFinished)
		{
			return EnemyStateID.Idle;
		}
		if (mCurrentBlockAnim == "block_idle" && !IsHeroAttacking())
		{
			PlayBlockAnim("block_to_idle");
		}
		return -1;
	}

	public void OnHeroAttackBlockedConnects()
	{
		mBlockedAttacks++;
		PlayBlockAnim(mBlockedAttacks >= parentController.blocksBeforeShieldBash ? "shield_bash" : "block_hit");
	}

	public bool IsBlockingFirstAttack()
	{
		return mBlockedAttacks <= 1;
	}

	public string GetCurrentBlockAnim()
	{
		return mCurrentBlockAnim;
	}

	public override void animDoneCallback(string animName)
	{
		if (animName != mCurrentBlockAnim)
		{
			return;
		}
		if (animName == "block_start" || animName == "block_hit")
		{
			PlayBlockAnim(IsHeroAttacking() ? "block_idle" : "block_to_idle");
		}
		else
		{
			mFinished = true;
		}
	}

	private bool IsHeroAttacking()
	{
		return CombatManager.Get().hero.heroFSM.GetCurrentStateID() == HeroStateID.Attack;
	}

	private void PlayBlockAnim(string animName)
	{
		mCurrentBlockAnim = animName;
		parentController.animPlayer.PlayAnim(animName, 0.1f);
	}
}
