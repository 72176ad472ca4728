using UnityEngine;

public static class LanguageConfig
{
	/// <summary>
	/// Each entry lines up with the one at the same index in SupportedToSystem; LanguageIndex must
	/// stay within both.
	/// </summary>
	public static string[] SupportedLanguages = { "English" };
	// The device (system) language of each supported language.
	public static string[] SupportedToSystem = { "English" };

	public static int LanguageIndex = 0;
	public static string CurrentLanguage = "English";

	// The current language's font set, loaded from Resources/Fonts/<language>.
	private static GameObject m_Fonts = null;
	private static string m_fontsLanguage = null;

	public static void LoadFonts(bool forceReload)
	{
		string language = SupportedLanguages[LanguageIndex];
		// A missing font asset leaves m_Fonts null, so the next call tries the load again.
		if(m_Fonts != null && m_fontsLanguage == language && !forceReload)
		{
			return;
		}
		m_Fonts = Resources.Load("Fonts/" + language, typeof(GameObject)) as GameObject;
		m_fontsLanguage = language;
		Debug.Log("LanguageConfig: fonts loaded for " + language);
	}
}
