/// <summary>
/// Owns the five iron giant tutorial states and exposes the current one as a tutorial state. The
/// brain is stored before the states are built, and each state reads it from this machine.
/// </summary>
public class IronGiantTutorialFSM : SimpleFSM
{
	public IronGiantTutorialBrain parentBrain;

	public IronGiantTutorialFSM(IronGiantTutorialBrain brain)
	{
		// Assigned before AddState because IronGiantTutorialState's constructor copies
		// parent.parentBrain.
		parentBrain = brain;
		AddState(new IronGiantTutorialStateBlock(this));
		AddState(new IronGiantTutorialStateDodge(this));
		AddState(new IronGiantTutorialStateParry(this));
		AddState(new IronGiantTutorialStateWaitForOutro(this));
		AddState(new IronGiantTutorialStateOutro(this));
	}

	public IronGiantTutorialState GetCurrentTutorialState()
	{
		return GetCurrentState() as IronGiantTutorialState;
	}
}
