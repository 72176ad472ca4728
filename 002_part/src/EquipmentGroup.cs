using UnityEngine;

// One item a pack can drop: from which enemy level, how often, and how often at each rarity.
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
