using UnityEngine;

[DataBundleClass]
public class StoreEquipmentPackData
{
	public EStoreEquipmentPack packType = EStoreEquipmentPack.None;
	/// <summary>
	/// Total cards shown: for Super and Elite, the visible card plus numItems - 1 covers.
	/// </summary>
	public int numItems;
	// Tables of EquipmentGroup records: the covered cards, and the card shown before buying.
	public DataBundleRecordKey hiddenEquipment;
	public DataBundleRecordKey visibleEquipment;
}
