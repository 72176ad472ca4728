using UnityEngine;

[System.Serializable]
public class ComponentInstance
{
	public ComponentData baseType;
	public int level;
	public int rarity;
	public int upgradeLevel;

	// The component's stat grows with the item's level and upgrades as the item's own stats do.
	public float GetStat(EStatType stat)
	{
		if(baseType == null)
		{
			return 0;
		}

		float levelMult = baseType.levelScalar;
		//proc stats scale slower than normal
		if (stat == EStatType.FireProc || stat == EStatType.ShockProc || stat == EStatType.PoisonProc)
		{
			// Proc stats grow at a quarter of the per-level exponent.
			levelMult *= 0.25f;
		}

		// Each upgrade counts as kLevelPerUpgradeLevel levels; e.g. boost 0.1, level 4, no
		// upgrades and scalar 0.5 give base × 1.1^2 = 1.21 × base.
		return baseType.GetStat(stat) * Mathf.Pow((1 + ItemWorth.instance.StatBoostPerLevel), (level + (upgradeLevel * EquipmentInstance.kLevelPerUpgradeLevel)) * levelMult);
	}

	// The index-th stat the component gives (in EStatType order), named from the string table
	// (Stat_<type>, Stat2_<type>); null when it gives fewer.
	public StatDescription ExtraStat(int index)
	{
		for(EStatType stat = EStatType.HP; stat < EStatType.NONE; ++stat)
		{
			float value = GetStat(stat);
			// Zero stats are skipped without counting; index counts down only over the non-zero
			// ones, so index 0 is the first non-zero stat.
			if(value == 0 || index-- > 0)
			{
				continue;
			}
			// These are shown as plain amounts, the rest as percentages.
			bool flat = stat == EStatType.AC || stat == EStatType.Block || stat == EStatType.BaseDamage || stat == EStatType.ReactiveDamage ||
				stat == EStatType.FireDamage || stat == EStatType.ShockDamage || stat == EStatType.RadiationDamage || stat == EStatType.PoisonDamage;
			StatDescription description = new StatDescription();
			description.type = stat;
			description.StatName = StringUtils.GetStringFromStringTag("Stat_" + stat);
			description.StatName2 = StringUtils.GetStringFromStringTag("Stat2_" + stat);
			description.Value = value;
			description.ValueText = "+" + Mathf.RoundToInt(value).ToString() + (flat ? "" : "%");
			return description;
		}
		return null;
	}
}
