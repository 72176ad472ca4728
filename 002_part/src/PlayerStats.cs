using UnityEngine;

// The player's level, experience, health, rage, block and gauntlet progress.
public class PlayerStats : MonoBehaviour, ISaveable
{
	public const int kSeasons = 1;

	private static PlayerStats m_instance = null;
	public static PlayerStats instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(PlayerStats)) as PlayerStats;
			}
			return m_instance;
		}
	}

	public static bool Exists()
	{
		return instance != null;
	}

	public uint CurrentLevel = 0;
	public uint CurrentXP = 0;
	public int Health = 0;
	public int MaxHealth = 0;
	public int Block = 0;
	public int MaxBlock = 0;
	public float Rage = 0.0f;
	public float MaxRage = 100.0f;
	public PlayerTierData[,] TierData = NewTierData();

	private static PlayerTierData[,] NewTierData()
	{
		PlayerTierData[,] tierData = new PlayerTierData[GauntletList.kTiers, kSeasons];
		for(int tier = 0; tier < GauntletList.kTiers; ++tier)
		{
			for(int season = 0; season < kSeasons; ++season)
			{
				tierData[tier, season] = new PlayerTierData();
			}
		}
		// The first gauntlet is always open.
		tierData[0, 0].GauntletUnlocked = 1;
		return tierData;
	}

	// Back to a new player's stats.
	public void Reset()
	{
		CurrentLevel = 0;
		CurrentXP = 0;
		Rage = 0.0f;
		TierData = NewTierData();
		initializeStats(true);
	}

	public int BasePlayerHPAtLevel(int level)
	{
		return Mathf.RoundToInt(CombatNumbersTable.instance.GetValue(ECombatNumber.HeroStat_StartingHealth) * Mathf.Pow(1 + ItemWorth.instance.StatBoostPerLevel, level));
	}

	// Works out the maximum health and block from the level and the equipped items; refill restores both to full.
	public void initializeStats(bool refill)
	{
		float equippedHP = 0;
		float equippedBlock = 0;
		foreach(EquipmentInstance item in PlayerEquipped.instance.equipped)
		{
			equippedHP += item.GetStat(EStatType.HP);
			equippedBlock += item.GetStat(EStatType.Block);
		}
		MaxHealth = BasePlayerHPAtLevel((int)CurrentLevel) + Mathf.RoundToInt(equippedHP);
		MaxBlock = Mathf.RoundToInt(equippedBlock);
		if(refill || Health > MaxHealth)
		{
			Health = MaxHealth;
		}
		if(refill || Block > MaxBlock)
		{
			Block = MaxBlock;
		}
	}

	public void Save(SaveData sd)
	{
		sd.WriteData((int)CurrentLevel);
		sd.WriteData((int)CurrentXP);
		sd.WriteData(Health);
		sd.WriteData(Block);
		sd.WriteData(Rage);
		foreach(PlayerTierData tierData in TierData)
		{
			sd.WriteData(tierData.GauntletUnlocked);
			sd.WriteData(tierData.TimesPlayed.Length);
			foreach(int timesPlayed in tierData.TimesPlayed)
			{
				sd.WriteData(timesPlayed);
			}
			sd.WriteData(tierData.Key1);
			sd.WriteData(tierData.Key2);
			sd.WriteData(tierData.Key3);
		}
	}

	public void Load(SaveData sd)
	{
		CurrentLevel = (uint)sd.ReadData_Int();
		CurrentXP = (uint)sd.ReadData_Int();
		Health = sd.ReadData_Int();
		Block = sd.ReadData_Int();
		Rage = sd.ReadData_Float();
		foreach(PlayerTierData tierData in TierData)
		{
			tierData.GauntletUnlocked = sd.ReadData_Int();
			int gauntlets = sd.ReadData_Int();
			for(int i = 0; i < gauntlets; ++i)
			{
				tierData.TimesPlayed[i] = sd.ReadData_Int();
			}
			tierData.Key1 = sd.ReadData_Bool();
			tierData.Key2 = sd.ReadData_Bool();
			tierData.Key3 = sd.ReadData_Bool();
		}
	}
}
