// Stands in for the Android Java bridge (build properties, app info, the more-games link, backup service) of a "google" build.
using UnityEngine;

public static class AJavaTools
{
	public static class Backup
	{
		public static void DataChanged()
		{
			Debug.Log("AJavaTools.Backup.DataChanged");
		}
	}

	public static class Properties
	{
		public static string GetBuildType()
		{
			return "google";
		}

		public static string GetBuildTag()
		{
			return GetBuildType() + "-" + GameInfo.GetVersionName();
		}
	}

	public static class GameInfo
	{
		// The installed package's version name (the game's GeneralConfig.Version).
		public static string GetVersionName()
		{
			return "2.15";
		}
	}

	public static class Internet
	{
		public static string GetMoreGamesURL()
		{
			return "market://search?q=pub:Bloodout";
		}
	}
}
