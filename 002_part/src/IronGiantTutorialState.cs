// A lesson of the first combat tutorial: a state of the tutorial brain's machine that also picks the enemy's attacks
// while it runs (null leaves them to the enemy's own moves).
public class IronGiantTutorialState : SFState
{
	public IronGiantTutorialFSM parentTutorialFSM;
	public IronGiantTutorialBrain parentBrain;

	public IronGiantTutorialState(IronGiantTutorialFSM parent, int stateID) : base(parent, stateID)
	{
		parentTutorialFSM = parent;
		parentBrain = parent.parentBrain;
	}

	public virtual EnemyMoveCombo generateCombo()
	{
		return null;
	}
}
