// A gauntlet whose enemies share an elemental weakness (the ElementalGauntlets table).
[DataBundleClass]
public class ElementalGauntlet
{
	public int tier;
	public int mission;
	public EnemyElementWeakness element = EnemyElementWeakness.None;
}
