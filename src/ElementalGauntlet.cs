/// <summary>
/// Data record naming the element that a given tier and mission's gauntlet is weak to.
/// </summary>
[DataBundleClass]
public class ElementalGauntlet
{
	public int tier;
	public int mission;
	public EnemyElementWeakness element = EnemyElementWeakness.None;
}
