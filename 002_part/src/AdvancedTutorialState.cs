// A lesson of the advanced combat tutorial: a state of the tutorial brain's machine that also picks the enemy's attacks
// while it runs (null leaves them to the enemy's own moves).
public class AdvancedTutorialState : SFState
{
	public AdvancedTutorialBrain parentBrain;

	public AdvancedTutorialState(AdvancedTutorialFSM parent, int stateID) : base(parent, stateID)
	{
		parentBrain = parent.parentBrain;
	}

	public virtual EnemyMoveCombo generateCombo()
	{
		return null;
	}
}
