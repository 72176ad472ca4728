/// <summary>
/// Record type for a data-bundle table, keyed by player level, that gives the experience needed to
/// go from that level to the next.
/// </summary>
[DataBundleClass]
public class PlayerLevelData
{
	[DataBundleKey] public int Level;
	public int XpToNextLevel;
}
