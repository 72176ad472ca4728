/*
 * Sets up the enemy's state machine with six states, each given this FSM, and forwards animation
 * events to the current state. State changes go out through an optional callback. The typed
 * getters fetch states by ID and cast with as, so they give null if the state under that ID has
 * another type.
 */
using UnityEngine;

public class EnemyFSM : SimpleFSM
{
    public EnemyController parentController;

    public delegate void OnStateChangeCallback(int previousState, int nextState);
    public OnStateChangeCallback stateChangeCallback;

    public EnemyFSM(EnemyController parent)
    {
        parentController = parent;

        AddState(new EnemyStateIdle(this));
        AddState(new EnemyStateAttack(this));
        AddState(new EnemyStateBreak(this));
        AddState(new EnemyStateBlock(this));
        AddState(new EnemyStateClash(this));
        AddState(new EnemyStateAnimPlay(this));
    }

    /// <summary>
    /// If no callback is set, state changes go unreported.
    /// </summary>
    protected override void OnStateChange(int previous, int next)
    {
        if (stateChangeCallback != null)
        {
            stateChangeCallback(previous, next);
        }
    }

    public EnemyState GetEnemyStateFromStateID(int stateID)
    {
        return GetStateFromID(stateID) as EnemyState;
    }

    public EnemyState GetCurrentEnemyState()
    {
        return GetCurrentState() as EnemyState;
    }

    public EnemyStateIdle getIdleState()
    {
        return GetStateFromID(EnemyStateID.Idle) as EnemyStateIdle;
    }

    public EnemyStateAttack getAttackState()
    {
        return GetStateFromID(EnemyStateID.Attack) as EnemyStateAttack;
    }

    public EnemyStateBreak getBreakState()
    {
        return GetStateFromID(EnemyStateID.Break) as EnemyStateBreak;
    }

    public EnemyStateBlock getBlockState()
    {
        return GetStateFromID(EnemyStateID.Block) as EnemyStateBlock;
    }

    public EnemyStateClash getClashState()
    {
        return GetStateFromID(EnemyStateID.Clash) as EnemyStateClash;
    }

    public EnemyStateAnimPlay getAnimPlayState()
    {
        return GetStateFromID(EnemyStateID.AnimPlay) as EnemyStateAnimPlay;
    }

    /// <summary>
    /// Assumes a current EnemyState exists; if there is none, this throws.
    /// </summary>
    public void animStartedCallback(string animName)
    {
        GetCurrentEnemyState().animStartedCallback(animName);
    }

    /// <summary>
    /// The current state handles the finished clip before the brain is told.
    /// </summary>
    public void animDoneCallback(string animName)
    {
        GetCurrentEnemyState().animDoneCallback(animName);
        parentController.brain.OnAnimDoneCallback(animName);
    }

}
