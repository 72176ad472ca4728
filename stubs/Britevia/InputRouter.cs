// Stands in for the Britevia UI framework's input router: a tap goes to its target unless an exclusive input
// container (InputManager) outside the target holds the input; the IInputContainer components above the target
// may block it, then its IInputHandler components handle it.
using UnityEngine;

public static class InputRouter
{
	public enum InputResponse { Unhandled, Handled, Blocked }

	public static InputResponse Route(InputCrawl crawl)
	{
		InputManager manager = SingletonMonoBehaviour<InputManager>.Instance;
		GameObject exclusive = manager != null ? manager.ExclusiveContainer : null;
		if (exclusive != null && !IsUnder(crawl.target.transform, exclusive.transform))
		{
			Debug.Log("Britevia: input to " + crawl.target.name + " blocked, " + exclusive.name + " holds exclusive input");
			return InputResponse.Blocked;
		}
		InputResponse response;
		for (Transform t = crawl.target.transform; t != null; t = t.parent)
		{
			foreach (IInputContainer container in t.GetComponents<IInputContainer>())
			{
				container.FilterInput(crawl, crawl.target, out response);
				if (response == InputResponse.Blocked)
				{
					return response;
				}
			}
		}
		foreach (IInputHandler handler in crawl.target.GetComponents<IInputHandler>())
		{
			handler.HandleInput(crawl, out response);
			if (response != InputResponse.Unhandled)
			{
				return response;
			}
		}
		return InputResponse.Unhandled;
	}

	static bool IsUnder(Transform t, Transform ancestor)
	{
		for (; t != null; t = t.parent)
		{
			if (t == ancestor) return true;
		}
		return false;
	}
}
