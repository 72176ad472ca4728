// Stands in for the ads and offer-wall plug-in (PlayHaven placements, the Tapjoy offer wall): records what it is
// asked and shows nothing; the offer wall opens and closes empty (TapjoyInterface).
using System.Collections.Generic;
using UnityEngine;

public static class AAds
{
	public static readonly List<string> Requests = new List<string>();

	public static class PlayHaven
	{
		public static void Show(string placement)
		{
			Requests.Add("PlayHaven " + placement);
			Debug.Log("AAds.PlayHaven.Show " + placement + ": no ads on this device");
		}
	}

	public static class Tapjoy
	{
		public static void Launch(bool showOffers)
		{
			Requests.Add("Tapjoy " + showOffers);
			Debug.Log("AAds.Tapjoy.Launch");
			TapjoyInterface.OpenOfferWall();
		}
	}
}
