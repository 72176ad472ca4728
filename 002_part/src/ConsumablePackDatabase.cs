using UnityEngine;

// One line of a consumable pack: which consumable and how many.
[DataBundleClass]
public class ConsumablePackDatabase
{
	public DataBundleRecordKey ConsumableLookup;
	public int Quanity;
}
