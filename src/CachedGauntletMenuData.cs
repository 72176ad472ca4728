/// <summary>
/// Plain holder for a single fight count, with no behaviour.
/// </summary>
public class CachedGauntletMenuData
{
	public int NumFights;
}
