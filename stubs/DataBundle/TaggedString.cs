// Stands in for the DataBundle data system's localized string record (the string lists' schema).
[DataBundleClass]
public class TaggedString
{
	public string text;
}
