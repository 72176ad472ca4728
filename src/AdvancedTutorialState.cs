/// <summary>
/// Base tutorial state that copies the FSM's brain when it is built; generateCombo returns null
/// unless a subclass overrides it.
/// </summary>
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
