/// <summary>
/// Runs the iron giant tutorial on top of the base enemy brain. Start builds the tutorial state
/// machine before the base Start. Until that machine has a state, Update waits for combat to reach
/// the Combat state and then forces the Block state; after that it ticks the machine every frame,
/// and the base brain updates every frame as well. Combos come from the current tutorial state,
/// falling back to the base brain.
/// </summary>
public class IronGiantTutorialBrain : EnemyBrainBase
{
	public IronGiantTutorialBrainData mTutorialData;
	private IronGiantTutorialFSM mTutorialFSM;

	public override void Start()
	{
		// The tutorial data is fetched from the controller's object.
		mTutorialData = mController.GetComponent<IronGiantTutorialBrainData>();
		mTutorialFSM = new IronGiantTutorialFSM(this);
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
			// This runs on the first frame combat reaches Combat; after it the machine has a state
			// and the first branch is taken.
			mTutorialFSM.ForceStateChangeImmediate((int)IronGiantTutorialStateEnum.Block, true);
		}
		base.Update();
	}

	public override EnemyMoveCombo generateCombo()
	{
		IronGiantTutorialState state = mTutorialFSM.GetCurrentTutorialState();
		EnemyMoveCombo combo = state != null ? state.generateCombo() : null;
		// A null from the state, or no state at all, hands combo choice to the base brain.
		return combo ?? base.generateCombo();
	}

	public override int GoToStateAfterComboFinished()
	{
		// Every finished combo sends the enemy back to Idle.
		return EnemyStateID.Idle;
	}
}
