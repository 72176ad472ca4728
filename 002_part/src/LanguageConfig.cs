using UnityEngine;

// The languages the game ships (one folder of data files each) and the one in use.
public static class LanguageConfig
{
	public static string[] SupportedLanguages = { "English" };
	// The device (system) language of each supported language.
	public static string[] SupportedToSystem = { "English" };

	public static int LanguageIndex = 0;
	public static string CurrentLanguage = "English";

	// The current language's font set, loaded from Resources/Fonts/<language>.
	public static GameObject Fonts = null;
	private static string m_fontsLanguage = null;

	public static void LoadFonts(bool forceReload)
	{
		string language = SupportedLanguages[LanguageIndex];
		if(Fonts != null && m_fontsLanguage == language && !forceReload)
		{
			return;
		}
		Fonts = Resources.Load("Fonts/" + language, typeof(GameObject)) as GameObject;
		m_fontsLanguage = language;
		Debug.Log("LanguageConfig: fonts loaded for " + language);
	}
}
