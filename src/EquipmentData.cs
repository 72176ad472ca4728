/*
 * Data-bundle record for one equipment item: its key, type, name lookup, affixes, rarity range,
 * costs, level requirement, three component slots with models, card art and a top-right badge. It
 * extends ItemStats. GetTypeName turns the item type into display text through the string tag
 * table.
 */
using UnityEngine;

[DataBundleClass]
public class EquipmentData : ItemStats
{
	[DataBundleKey] public int UID;
	public EItemType type;
	[DataBundleSchemaFilter(typeof(TaggedString))] public DataBundleRecordKey itemNameLookup;
	public EItemPrefix2 prefix2 = EItemPrefix2.none;
	public EItemSuffix suffix = EItemSuffix.none;
	/// <summary>
	/// Together with maxRarity, this defaults to the full span from Common through Legendary.
	/// </summary>
	public ERarity minRarity = ERarity.Common;
	public ERarity maxRarity = ERarity.Legendary;

	public int power;
	public float levelScalar;
	public int cLvlReq;
	public int hardCost;
	public int softCost;

	/// <summary>
	/// Each of the three component types defaults to None.
	/// </summary>
	public EComponentTypes compType1 = EComponentTypes.None;
	public EComponentTypes compType2 = EComponentTypes.None;
	public EComponentTypes compType3 = EComponentTypes.None;
	public GameObject compModel1;
	public GameObject compModel2;
	public GameObject compModel3;
	public GameObject modelArt;

	// The badge on the card's top right corner, with its text.
	public GameObject badgeTopRight;
	[DataBundleSchemaFilter(typeof(TaggedString))] public DataBundleRecordKey badgeTopRightTextLookup;
	public float badgeTopRightTextScale;

	// The kind of item as the cards name it (string ItemType_<type>).
	public string GetTypeName()
	{
		// The enum value's name is appended, so a type of eIT_Armor looks up the tag
		// ItemType_eIT_Armor.
		return StringUtils.GetStringFromStringTag("ItemType_" + type);
	}
}
