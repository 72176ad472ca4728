// Stands in for the Android Java bridge (build properties, app info, links, backup service) of a "google" build.
using UnityEngine;

public static class AJavaTools
{
	public static class Backup
	{
		// How many times the game told the backup service its data changed.
		public static int DataChangedCount = 0;

		public static void DataChanged()
		{
			++DataChangedCount;
			Debug.Log("AJavaTools.Backup.DataChanged (" + DataChangedCount + ")");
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
			return "https://play.google.com/store/apps/developer?id=Glu+Mobile";
		}
	}
}
