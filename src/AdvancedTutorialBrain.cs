/// <summary>
/// An enemy brain that layers a tutorial state machine over the base brain. The machine starts in
/// Dodge once combat begins and is stepped every frame after that. Combos come from the current
/// lesson when it gives one, and from the base otherwise. Openings come from the opening lesson,
/// and only the Fight state hands openings and post-combo states back to the base; in every other
/// state a combo ends in Idle.
/// </summary>
public class AdvancedTutorialBrain : EnemyBrainBase
{
	public enum AdvancedTutorialStates
	{
		Dodge,
		Parry,
		AttackOpening,
		Rage,
		Fight,
	}

	public AdvancedTutorialBrainData mData;
	private AdvancedTutorialFSM mTutorialFSM;

	public override void Start()
	{
		mData = mController.GetComponent<AdvancedTutorialBrainData>();
		mTutorialFSM = new AdvancedTutorialFSM(this);
		base.Start();
	}

	public override void Update()
	{
		if (mTutorialFSM.GetCurrentStateID() != SimpleFSM.kNoState)
		{
			mTutorialFSM.Update();
		}
		else if (CombatManager.Get().mCurrentCombatState == CombatStateEnum.Combat)
		{
			mTutorialFSM.ForceStateChangeImmediate((int)AdvancedTutorialStates.Dodge, true);
		}
		base.Update();
	}

	public override EnemyMoveCombo generateCombo()
	{
		AdvancedTutorialState state = mTutorialFSM.GetCurrentTutorialState();
		EnemyMoveCombo combo = state != null ? state.generateCombo() : null;
		return combo ?? base.generateCombo();
	}

	public override bool DoAttackOpeningOnMoveResolution()
	{
		AdvancedTutorialStateAttackOpening openingLesson = mTutorialFSM.GetCurrentState() as AdvancedTutorialStateAttackOpening;
		if (openingLesson != null)
		{
			return openingLesson.DoOpening();
		}
		return mTutorialFSM.GetCurrentStateID() == (int)AdvancedTutorialStates.Fight && base.DoAttackOpeningOnMoveResolution();
	}

	public override int GoToStateAfterComboFinished()
	{
		if (mTutorialFSM.GetCurrentStateID() == (int)AdvancedTutorialStates.Fight)
		{
			return base.GoToStateAfterComboFinished();
		}
		return EnemyStateID.Idle;
	}
}
