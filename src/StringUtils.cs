public static class StringUtils
{
	public const string kStringTable = "LocalizedStrings";

	// Localization test: every localized string comes back wrapped in '*', so text that is not localized stands out.
	public static bool m_TestLoc = false;

	public static string GetStringFromStringTag(string tag)
	{
		// The tag becomes a record key in the LocalizedStrings table, so it must name a string
		// record there.
		return GetStringFromStringRef(DataBundleRuntime.TableRecordKey(kStringTable, tag));
	}

	public static string GetStringFromStringRef(string stringRef)
	{
		return GetStringFromStringRef(new DataBundleRecordKey(stringRef));
	}

	// A missing string shows its reference.
	public static string GetStringFromStringRef(this DataBundleRecordKey stringRef)
	{
		// A null or empty reference gives an empty string rather than its text.
		if(stringRef == null || string.IsNullOrEmpty(stringRef.ToString()))
		{
			return string.Empty;
		}
		TaggedString found = stringRef.InitializeRecord<TaggedString>();
		if(found == null || found.text == null)
		{
			return stringRef.ToString();
		}
		return m_TestLoc ? "*" + found.text + "*" : found.text;
	}
}
