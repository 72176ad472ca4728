using System;

// A state of the enemy's state machine, with the enemy's controller at hand and its animation callbacks.
public class EnemyState : SFState
{
	public EnemyFSM parentEnemyFSM;
	public EnemyController parentController;

	public EnemyState(EnemyFSM parent, int stateID)
		: base(parent, stateID)
	{
		parentEnemyFSM = parent;
		parentController = parent.parentController;
	}

	public virtual void animStartedCallback(String animName)
	{
	}

	public virtual void animDoneCallback(String animName)
	{
	}
}
