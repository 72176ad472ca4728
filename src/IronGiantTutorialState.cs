/// <summary>
/// Base for the tutorial states; it caches the machine and brain. Its generateCombo returns null,
/// so the brain falls back on its own combos.
/// </summary>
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
