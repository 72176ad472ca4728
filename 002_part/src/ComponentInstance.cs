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
			levelMult *= 0.25f;
		}

		return baseType.GetStat(stat) * Mathf.Pow((1 + ItemWorth.instance.StatBoostPerLevel), (level + (upgradeLevel * EquipmentInstance.kLevelPerUpgradeLevel)) * levelMult);
	}
}
