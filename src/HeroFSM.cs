/// <summary>
/// State machine for the hero, built on SimpleFSM. The constructor registers one instance of each
/// of twelve hero states, each given this machine. Every state change sets the controller's
/// actionLockout, which is true only on entering Attack or Recoil. Animation start and done
/// callbacks go to the current state, and are dropped when that state is not a HeroState. The typed
/// getters look a state up by ID and cast it with as, so a mismatch yields null. The parry opening
/// state is fetched under AttackWindup, and the dodge and block openings are fetched under their
/// own windup IDs.
/// </summary>
public class HeroFSM : SimpleFSM
{
	public HeroController parentController;

	public HeroFSM(HeroController parent)
	{
		parentController = parent;

		AddState(new HeroStateIdle(this));
		AddState(new HeroStateAttack(this));
		AddState(new HeroStateDodge(this));
		AddState(new HeroStateRecoil(this));
		AddState(new HeroStateBlock(this));
		AddState(new HeroStateClash(this));
		AddState(new HeroStateAnimPlay(this));
		AddState(new HeroStateKnockBack(this));
		AddState(new HeroStateDodgeOpening(this));
		AddState(new HeroStateParryOpening(this));
		AddState(new HeroStateBlockOpening(this));
		AddState(new HeroStateRage(this));
	}

	// An attack or a recoil can't be cut short: the next action waits until it ends (the states lift this where they allow).
	protected override void OnStateChange(int previous, int next)
	{
		parentController.actionLockout = next == HeroStateID.Attack || next == HeroStateID.Recoil;
	}

	public HeroState GetCurrentHeroState()
	{
		return GetCurrentState() as HeroState;
	}

	public void animStartedCallback(string animName)
	{
		if (GetCurrentHeroState() != null)
		{
			GetCurrentHeroState().animStartedCallback(animName);
		}
	}

	public void animDoneCallback(string animName)
	{
		if (GetCurrentHeroState() != null)
		{
			GetCurrentHeroState().animDoneCallback(animName);
		}
	}

	public HeroStateAttack getAttackState()
	{
		return GetStateFromID(HeroStateID.Attack) as HeroStateAttack;
	}

	public HeroStateDodge getDodgeState()
	{
		return GetStateFromID(HeroStateID.Dodge) as HeroStateDodge;
	}

	public HeroStateRecoil getRecoilState()
	{
		return GetStateFromID(HeroStateID.Recoil) as HeroStateRecoil;
	}

	public HeroStateBlock getBlockState()
	{
		return GetStateFromID(HeroStateID.Block) as HeroStateBlock;
	}

	public HeroStateClash getClashState()
	{
		return GetStateFromID(HeroStateID.Clash) as HeroStateClash;
	}

	public HeroStateAnimPlay getAnimPlayState()
	{
		return GetStateFromID(HeroStateID.AnimPlay) as HeroStateAnimPlay;
	}

	public HeroStateDodgeOpening getDodgeOpeningState()
	{
		return GetStateFromID(HeroStateID.DodgeWindup) as HeroStateDodgeOpening;
	}

	public HeroStateParryOpening getParryOpeningState()
	{
		return GetStateFromID(HeroStateID.AttackWindup) as HeroStateParryOpening;
	}

	public HeroStateBlockOpening getBlockOpeningState()
	{
		return GetStateFromID(HeroStateID.BlockWindup) as HeroStateBlockOpening;
	}

	public HeroStateRage getRageState()
	{
		return GetStateFromID(HeroStateID.Rage) as HeroStateRage;
	}
}
