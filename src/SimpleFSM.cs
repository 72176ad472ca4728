using System.Collections.Generic;

/// <summary>
/// States are keyed by stateID; adding a second state with the same ID replaces the first.
/// </summary>
public class SimpleFSM
{
	public const int kNoState = -1;

	private Dictionary<int, SFState> mStates = new Dictionary<int, SFState>();
	private SFState mCurrentState = null;
	private int mQueuedState = kNoState;

	public void AddState(SFState state)
	{
		mStates[state.stateID] = state;
	}

	public SFState GetStateFromID(int stateID)
	{
		SFState state;
		return mStates.TryGetValue(stateID, out state) ? state : null;
	}

	public SFState GetCurrentState()
	{
		return mCurrentState;
	}

	public int GetCurrentStateID()
	{
		return mCurrentState != null ? mCurrentState.stateID : kNoState;
	}

	// Called after every change, with the state left and the state entered.
	protected virtual void OnStateChange(int previous, int next)
	{
	}

	public void QueueStateChange(int stateID)
	{
		// Only the last change queued before Update is kept.
		mQueuedState = stateID;
	}

	// Changes state now; without exitAndEnter the states' OnExit and OnEnter are left to the caller.
	public void ForceStateChangeImmediate(int stateID, bool exitAndEnter)
	{
		mQueuedState = kNoState;
		ChangeState(stateID, exitAndEnter);
	}

	// Runs a queued change, then the current state; a state's answer other than -1 is the state to go to.
	public virtual void Update()
	{
		if (mQueuedState != kNoState)
		{
			int queued = mQueuedState;
			// Cleared before the change, so a change queued in OnExit or OnEnter runs next Update.
			mQueuedState = kNoState;
			ChangeState(queued, true);
		}

		if (mCurrentState != null)
		{
			// A state entered from the queue is updated in the same call.
			int next = mCurrentState.Update();
			if (next != kNoState)
			{
				ChangeState(next, true);
			}
		}
	}

	private void ChangeState(int stateID, bool exitAndEnter)
	{
		SFState next = GetStateFromID(stateID);
		// An unknown ID leaves the current state and skips OnStateChange.
		if (next == null)
		{
			UnityEngine.Debug.LogError(GetType().Name + ": no state " + stateID);
			return;
		}

		int previous = GetCurrentStateID();
		if (exitAndEnter && mCurrentState != null)
		{
			// OnExit gets the next ID; OnEnter gets the previous one, kNoState at first.
			mCurrentState.OnExit(stateID);
		}
		mCurrentState = next;
		if (exitAndEnter)
		{
			next.OnEnter(previous);
		}
		OnStateChange(previous, stateID);
	}
}
