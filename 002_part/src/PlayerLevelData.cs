// The experience it takes to go from a player level to the next (the PlayerLevels table, one record per level).
[DataBundleClass]
public class PlayerLevelData
{
	[DataBundleKey] public int Level;
	public int XpToNextLevel;
}
