public static class GeneralConfig
{
	public static bool LogOutput = true;
	public static string Version = "2.15";

	// The accounts of the ad and offer-wall services.
	public static string TapJoyAppID = "bloodout-android";
	public static string PlayHavenToken = "bloodout-android-token";
	public static string PlayHavenSecret = "bloodout-android-secret";

	// The real-money products: currency packs of the store.
	public enum EIAPProductIDs
	{
		HardCurrencySmall,
		HardCurrencyLarge,
		SoftCurrencySmall,
		SoftCurrencyLarge,
	}
	/// <summary>
	/// Same order as EIAPProductIDs, one product ID per member. A new member needs its ID at the
	/// matching position.
	/// </summary>
	public static string[] IAPProductIDs = { "com.bloodout.hc_small", "com.bloodout.hc_large", "com.bloodout.sc_small", "com.bloodout.sc_large" };
}
