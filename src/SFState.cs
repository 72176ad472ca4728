/// <summary>
/// Base state for SimpleFSM. It stores its machine and ID and has overridable enter, update and
/// exit hooks that do nothing by default; the default Update returns -1.
/// </summary>
public class SFState
{
	public SimpleFSM parent;
	public int stateID;

	public SFState(SimpleFSM parent, int stateID)
	{
		this.parent = parent;
		this.stateID = stateID;
	}

	public virtual void OnEnter(int previousState)
	{
	}

	public virtual int Update()
	{
		return -1;
	}

	public virtual void OnExit(int nextState)
	{
	}
}
