using UnityEngine;

public static class GWalletHelper
{
	public static bool AddCurrency(int amount, string type, string reason)
	{
		// On an unsupported device nothing is credited and the method returns false.
		if(!GWallet.IsDeviceSupported())
		{
			return false;
		}
		return GWallet.Credit(amount, type, reason);
	}

	public static bool SubtractCurrency(int amount, string type, string reason)
	{
		if(!GWallet.IsDeviceSupported())
		{
			return false;
		}
		return GWallet.Debit(amount, type, reason);
	}

	// The hard currency the player holds.
	public static int GetBalance()
	{
		// Off supported devices, the balance comes from PlayerInventory.
		return GWallet.IsDeviceSupported() ? GWallet.GetBalance() : PlayerInventory.instance.currencyHard;
	}

	// The wallet's ad banner at the placement, at x, y and height on the screen.
	public static void ShowAd(string placement, int x, int y, int height)
	{
		GWallet.ShowAd(placement, x, y, height);
	}

	// Soft currency lives in PlayerInventory; the wallet only hears of what was spent.
	public static void SubtractSoftCurrency(int amount, string type, string reason)
	{
		Debug.Log(string.Format("GWalletHelper.SubtractSoftCurrency {0} {1} {2}", amount, type, reason));
		// This is logged on every device, but the wallet is told only where it is supported.
		if(GWallet.IsDeviceSupported())
		{
			GWallet.LogSoftCurrencyDebit(amount, type, reason);
		}
	}
}
