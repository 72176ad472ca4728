// The first combat tutorial's lessons in order: block (0), dodge (1), parry (2), waiting for the outro (3), the outro (4).
public class IronGiantTutorialFSM : SimpleFSM
{
	public IronGiantTutorialBrain parentBrain;

	public IronGiantTutorialFSM(IronGiantTutorialBrain brain)
	{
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
