// Stands in for the Britevia UI framework's global action handler: the scene's handler of the actions that
// nothing up the sender's hierarchy consumed (the game's GlobalActions).
using UnityEngine;

public abstract class BriteviaGlobalActionHandler : MonoBehaviour
{
	// True when the action is consumed; false lets the default handling go on.
	public abstract bool HandleGlobalAction(string action, GameObject sender, object data);
}
