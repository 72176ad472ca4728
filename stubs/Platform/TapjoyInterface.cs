// Stands in for the Tapjoy plug-in: keeps the points given to the player; its offer wall never opens here.
using UnityEngine;

public static class TapjoyInterface
{
	public static int Points { get; private set; }

	public static void DebugGivePoints(int points)
	{
		Points += points;
		Debug.Log("TapjoyInterface: +" + points + " points, " + Points + " held");
	}

	public static bool InterfaceIsOpen()
	{
		return false;
	}
}
