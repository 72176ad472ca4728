// A fight's environment: the level and the scene that holds it.
[DataBundleClass]
public class LevelData
{
	[DataBundleKey] public ELevelName name;
	public string levelString;
}
