// Stands in for the hard currency wallet server, which does not support this device: nothing is credited, debited or held there.
using UnityEngine;

public static class GWallet
{
	public static bool IsDeviceSupported()
	{
		return false;
	}

	public static bool Credit(int amount, string type, string reason)
	{
		Debug.Log(string.Format("GWallet: not supported on this device, credit {0} {1} {2} refused.", amount, type, reason));
		return false;
	}

	public static bool Debit(int amount, string type, string reason)
	{
		Debug.Log(string.Format("GWallet: not supported on this device, debit {0} {1} {2} refused.", amount, type, reason));
		return false;
	}

	public static int GetBalance()
	{
		Debug.Log("GWallet: not supported on this device, no balance held.");
		return 0;
	}

	public static void ShowAd(string placement, int x, int y, int height)
	{
		Debug.Log(string.Format("GWallet: not supported on this device, no ad for {0}.", placement));
	}

	public static void HideAd()
	{
		Debug.Log("GWallet: not supported on this device, no ad to hide.");
	}

	public static void LogSoftCurrencyDebit(int amount, string type, string reason)
	{
		Debug.Log(string.Format("GWallet: not supported on this device, soft currency debit {0} {1} {2} not logged.", amount, type, reason));
	}
}
