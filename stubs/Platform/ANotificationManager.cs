// Stands in for the Android notification service: keeps whether notifications are on (in PlayerPrefs); none is sent.
using UnityEngine;

public static class ANotificationManager
{
	const string kKey = "ANotificationManager.Enabled";

	public static bool IsEnabled()
	{
		return PlayerPrefs.GetInt(kKey, 1) == 1;
	}

	public static void ToggleEnabled(bool enabled)
	{
		PlayerPrefs.SetInt(kKey, enabled ? 1 : 0);
		PlayerPrefs.Save();
		Debug.Log("ANotificationManager: notifications " + (enabled ? "on" : "off"));
	}
}
