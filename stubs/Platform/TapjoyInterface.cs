// Stands in for the Tapjoy plug-in: keeps the points given to the player; its offer wall (opened by
// AAds.Tapjoy.Launch) has no offers here, so it shows nothing, earns nothing and closes after a frame.
using UnityEngine;

public static class TapjoyInterface
{
	public static int Points { get; private set; }

	private static int m_offerWallOpenedFrame = -1;

	public static void DebugGivePoints(int points)
	{
		Points += points;
		Debug.Log("TapjoyInterface: +" + points + " points, " + Points + " held");
	}

	public static void OpenOfferWall()
	{
		m_offerWallOpenedFrame = Time.frameCount;
		Debug.Log("TapjoyInterface: offer wall open, no offers on this device");
	}

	public static bool InterfaceIsOpen()
	{
		if(m_offerWallOpenedFrame >= 0 && Time.frameCount > m_offerWallOpenedFrame + 1)
		{
			m_offerWallOpenedFrame = -1;
			Debug.Log("TapjoyInterface: offer wall closed");
		}
		return m_offerWallOpenedFrame >= 0;
	}
}
