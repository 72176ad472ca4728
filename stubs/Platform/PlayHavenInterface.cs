// Stands in for the PlayHaven plug-in: records its session and content requests and shows nothing.
using System.Collections.Generic;
using UnityEngine;

public static class PlayHavenInterface
{
	public static bool Initialized { get; private set; }
	public static readonly List<string> ContentRequests = new List<string>();

	public static void Init(string appToken, string secretKey)
	{
		Initialized = true;
		Debug.Log("PlayHavenInterface.Init " + appToken);
	}

	public static void Destroy()
	{
		Initialized = false;
		Debug.Log("PlayHavenInterface.Destroy");
	}

	public static void StartPublisherContentRequest(string placement, bool getCachedContentIfAvailable, bool sendOpenCallback)
	{
		ContentRequests.Add(placement);
		Debug.Log("PlayHavenInterface.StartPublisherContentRequest " + placement + (Initialized ? ": nothing to show" : ": not initialized"));
	}
}
