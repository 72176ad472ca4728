/*
 * Record for one store card: its kind, hard and soft prices, quantity, equipment or pack keys,
 * name keys, description, icon and product.
 */
using UnityEngine;

[DataBundleClass]
public class StoreItemData
{
	public EStoreCardType cardType = EStoreCardType.StoreCard_Num;
	public int hardCost;
	public int softCost;
	public int itemQuantity;
	public int equipmentUID;
	public ERarity rarity;
	public DataBundleRecordKey equipmentPack;
	public DataBundleRecordKey consumablePack;
	/// <summary>
	/// Keys limited to TaggedString records; StoreCard reads them for the card's two name parts.
	/// </summary>
	[DataBundleSchemaFilter(typeof(TaggedString))] public DataBundleRecordKey itemNameLookup;
	[DataBundleSchemaFilter(typeof(TaggedString))] public DataBundleRecordKey itemName2Lookup;
	public string itemDescription;
	public GameObject iconArtPath;
	// The real-money product a currency pack is bought as.
	public GeneralConfig.EIAPProductIDs productID;
}
