// Stands in for the Android billing plug-in: answers each purchase request at once with a message to the listener
// object named at Init, as the plug-in does. No billing runs on this device, so the answer is "not paid" and no
// purchase completes; only a test may set AnswerPaid to have it answer paid.
using System.Collections.Generic;
using UnityEngine;

public static class AInAppPurchase
{
	public static readonly List<string> Requests = new List<string>();

	// For tests only: answer purchase requests as paid.
	public static bool AnswerPaid = false;

	private static string m_listenerObjectName;

	public static void Init(string listenerObjectName)
	{
		m_listenerObjectName = listenerObjectName;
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
		m_listenerObjectName = null;
		Debug.Log("AInAppPurchase.Destroy");
	}

	public static void RequestPurchase(string productId, string payload)
	{
		Requests.Add(productId);
		GameObject listener = m_listenerObjectName != null ? GameObject.Find(m_listenerObjectName) : null;
		if(listener == null)
		{
			Debug.LogWarning("AInAppPurchase.RequestPurchase " + productId + ": no listener to answer");
			return;
		}
		if(AnswerPaid)
		{
			Debug.Log("AInAppPurchase.RequestPurchase " + productId + ": paid");
			listener.SendMessage("OnPurchaseSucceeded", productId);
		}
		else
		{
			Debug.Log("AInAppPurchase.RequestPurchase " + productId + ": no billing on this device, not paid");
			listener.SendMessage("OnPurchaseFailed", productId);
		}
	}
}
