/// <summary>
/// Looks up a consumable's ComponentData in the Consumables table, using its UID as the record key.
/// </summary>
public static class ConsumableDatabase
{
	public static DataBundleRecordTable consumableTable = "Consumables";

	public static ComponentData GetComponentData(int uid)
	{
		return DataBundleRuntime.Instance.InitializeRecord<ComponentData>(consumableTable, uid.ToString());
	}
}
