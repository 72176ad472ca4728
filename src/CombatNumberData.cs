/// <summary>
/// One tuning-number record, keyed by its ECombatNumber.
/// </summary>
[DataBundleClass]
public class CombatNumberData
{
	[DataBundleKey] public ECombatNumber number;
	public float value;
}
