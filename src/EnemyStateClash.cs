/// <summary>
/// Clash state. While undecided, the clash clip is scrubbed to 0.5 plus 0.4 times the hero's
/// progress, so full progress shows 0.9. A hero win plays clash_lose, and the next update returns
/// Break. An enemy win plays clash_win and moves to Attack once that clip ends. Update returns NONE
/// until then.
/// </summary>
public class EnemyStateClash : EnemyState
{
	private string mResultAnimName = string.Empty;
	private int mNextState = EnemyStateID.NONE;

	public EnemyStateClash(EnemyFSM parent)
		: base(parent, EnemyStateID.Clash)
	{
	}

	public override void OnEnter(int previousState)
	{
		mResultAnimName = string.Empty;
		mNextState = EnemyStateID.NONE;
		parentController.animPlayer.PlayAnim("clash", 0.0f, 0.0f);
	}

	public override int Update()
	{
		if (mResultAnimName.Length == 0)
		{
			parentController.animPlayer.currAnimNormalizedTime = 0.5f + 0.4f * CombatManager.Get().mClashManager.GetHeroProgressInterpolant();
		}
		return mNextState;
	}

	public void OnHeroWinsClash()
	{
		PlayResult("clash_lose");
		mNextState = EnemyStateID.Break;
	}

	public void OnEnemyWinsClash()
	{
		PlayResult("clash_win");
	}

	public override void animDoneCallback(string animName)
	{
		if (animName == "clash_win" && mResultAnimName == animName)
		{
			mNextState = EnemyStateID.Attack;
		}
	}

	public string GetResultAnimName()
	{
		return mResultAnimName;
	}

	private void PlayResult(string animName)
	{
		mResultAnimName = animName;
		parentController.animPlayer.PlayAnim(animName, 0.1f);
	}
}
