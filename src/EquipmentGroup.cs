/*
 * Data-bundle record pairing an equipment key with a minimum level, a drop rate and per-rarity
 * rates.
 */
using UnityEngine;

[DataBundleClass]
public class EquipmentGroup
{
	public DataBundleRecordKey equipment;
	public int minLevel;
	public int dropRate;
	public int commonRate;
	public int uncommonRate;
	public int rareRate;
	public int epicRate;
	public int legendaryRate;
}
