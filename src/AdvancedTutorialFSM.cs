/// <summary>
/// State machine whose constructor stores the owning brain before registering the five tutorial
/// states, because each state's constructor copies parentBrain from it. GetCurrentTutorialState
/// returns null when the current state is not an AdvancedTutorialState.
/// </summary>
public class AdvancedTutorialFSM : SimpleFSM
{
	public AdvancedTutorialBrain parentBrain;

	public AdvancedTutorialFSM(AdvancedTutorialBrain brain)
	{
		parentBrain = brain;
		AddState(new AdvancedTutorialStateDodge(this));
		AddState(new AdvancedTutorialStateParry(this));
		AddState(new AdvancedTutorialStateAttackOpening(this));
		AddState(new AdvancedTutorialStateRage(this));
		AddState(new AdvancedTutorialStateFight(this));
	}

	public AdvancedTutorialState GetCurrentTutorialState()
	{
		return GetCurrentState() as AdvancedTutorialState;
	}
}
