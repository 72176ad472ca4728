// One tuning number of the combat numbers table, keyed by its ECombatNumber name.
[DataBundleClass]
public class CombatNumberData
{
	[DataBundleKey] public ECombatNumber number;
	public float value;
}
