// Stands in for the Android billing plug-in: takes purchase requests and answers none of them (nothing is paid
// on this device), so a purchase stays unfinished.
using System.Collections.Generic;
using UnityEngine;

public static class AInAppPurchase
{
	public static readonly List<string> Requests = new List<string>();

	public static void Init(string listenerObjectName)
	{
		Debug.Log("AInAppPurchase.Init " + listenerObjectName);
	}

	public static void Register()
	{
		Debug.Log("AInAppPurchase.Register");
	}

	public static void Unregister()
	{
		Debug.Log("AInAppPurchase.Unregister");
	}

	public static void Destroy()
	{
		Debug.Log("AInAppPurchase.Destroy");
	}

	public static void RequestPurchase(string productId, string payload)
	{
		Requests.Add(productId);
		Debug.Log("AInAppPurchase.RequestPurchase " + productId + ": no billing on this device, the purchase does not complete");
	}
}
