// What the gauntlet menu shows of one gauntlet.
public class CachedGauntletMenuData
{
	public int NumFights;
}
