/// <summary>
/// A bundle record keyed by ELevelName; levelString is used as the fight's scene name.
/// </summary>
[DataBundleClass]
public class LevelData
{
	[DataBundleKey] public ELevelName name;
	public string levelString;
}
