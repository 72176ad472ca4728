using UnityEngine;

// An equipment pack of the store: how many cards it holds and the groups its cards are drawn from.
[DataBundleClass]
public class StoreEquipmentPackData
{
	public EStoreEquipmentPack packType = EStoreEquipmentPack.None;
	public int numItems;
	// Tables of EquipmentGroup records: the covered cards, and the card shown before buying.
	public DataBundleRecordKey hiddenEquipment;
	public DataBundleRecordKey visibleEquipment;
}
