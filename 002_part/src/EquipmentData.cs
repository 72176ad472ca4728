using UnityEngine;

[DataBundleClass]
public class EquipmentData
{
	[DataBundleKey] public int UID;
	public EItemType type;
	[DataBundleSchemaFilter(typeof(TaggedString))] public DataBundleRecordKey itemNameLookup;
	public EItemPrefix2 prefix2 = EItemPrefix2.none;
	public EItemSuffix suffix = EItemSuffix.none;
	public ERarity minRarity = ERarity.Common;
	public ERarity maxRarity = ERarity.Legendary;

	public int power;
	public float levelScalar;
	public int cLvlReq;
	public int hardCost;
	public int softCost;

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

	// base stats
	public float hp;
	public float ac;
	public float block;
	public float critChance;
	public float baseDamage;
	public float reactiveDamage;
	public float fireDamage;
	public float fireProc;
	public float shockDamage;
	public float shockProc;
	public float radiationDamage;
	public float radiationProc;
	public float poisonDamage;
	public float poisonProc;
	public float xpBonus;
	public float rageBonus;
	public float moneyBonus;
	public float findBonus;

	// The kind of item as the cards name it (string ItemType_<type>).
	public string GetTypeName()
	{
		return StringUtils.GetStringFromStringTag("ItemType_" + type);
	}

	public float GetStat(EStatType stat)
	{
		switch(stat)
		{
			case EStatType.HP: return hp;
			case EStatType.AC: return ac;
			case EStatType.Block: return block;
			case EStatType.CritChance: return critChance;
			case EStatType.BaseDamage: return baseDamage;
			case EStatType.ReactiveDamage: return reactiveDamage;
			case EStatType.FireDamage: return fireDamage;
			case EStatType.FireProc: return fireProc;
			case EStatType.ShockDamage: return shockDamage;
			case EStatType.ShockProc: return shockProc;
			case EStatType.RadiationDamage: return radiationDamage;
			case EStatType.RadiationProc: return radiationProc;
			case EStatType.PoisonDamage: return poisonDamage;
			case EStatType.PoisonProc: return poisonProc;
			case EStatType.XPBonus: return xpBonus;
			case EStatType.RageBonus: return rageBonus;
			case EStatType.MoneyBonus: return moneyBonus;
			case EStatType.FindBonus: return findBonus;
			// the Death Dome Daily bonuses come from the daily award, not from items
			default: return 0;
		}
	}
}
