// Stands in for the Britevia UI framework's sound dispatch: the IBriteviaSoundHandler components up the sender's
// hierarchy play it; with none, the sound is logged. Nothing is heard.
using UnityEngine;

public static class BriteviaSoundSender
{
	public static void SendBriteviaSound(string sound, GameObject sender)
	{
		for (Transform t = sender != null ? sender.transform : null; t != null; t = t.parent)
		{
			foreach (IBriteviaSoundHandler handler in t.GetComponents<IBriteviaSoundHandler>())
			{
				if (handler.HandleSound(sound, sender)) return;
			}
		}
		Debug.Log("Britevia sound " + sound);
	}
}
