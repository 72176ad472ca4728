/*
 * Base for the enemy FSM's states. It keeps the owning FSM and its controller and offers animation
 * callbacks that do nothing unless overridden.
 */
using System;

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
