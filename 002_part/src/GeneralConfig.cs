// Settings of this build of the game.
public static class GeneralConfig
{
	public static bool LogOutput = true;
	public static string Version = "2.15";
}
