/*
 * Data bundle record pairing a consumable lookup with a quantity.
 */
using UnityEngine;

[DataBundleClass]
public class ConsumablePackDatabase
{
	public DataBundleRecordKey ConsumableLookup;
	public int Quanity;
}
