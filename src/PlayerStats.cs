using System.Collections.Generic;
using UnityEngine;

public class PlayerStats : MonoBehaviour, ISaveable
{
	/// <summary>
	/// TierData's second index; only season 0 is used in these files.
	/// </summary>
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
	// Rage stays between none and MaxRage.
	public float Rage { get { return m_rage; } set { m_rage = Mathf.Clamp(value, 0.0f, MaxRage); } }
	private float m_rage = 0.0f;
	/// <summary>
	/// Lowering MaxRage does not clamp a Rage already set.
	/// </summary>
	public float MaxRage = 100.0f;
	// The level of the strongest enemy in a gauntlet the player won.
	public int HighestLevelEnemyDefeated = 0;
	public PlayerTierData[,] TierData = NewTierData();
	// Per tier: how many times its behemoth was beaten.
	public int[] PlaythroughNum = new int[GauntletList.kTiers];
	public bool[] EnemyClassUnlocked = new bool[(int)EEnemyClass.Count];
	// The changes the gauntlet menu has yet to show, first first.
	public List<GauntletUnlockEffect> GauntletUnlocks = new List<GauntletUnlockEffect>();

	public DataBundleRecordTable levelTable = "PlayerLevels";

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
		HighestLevelEnemyDefeated = 0;
		TierData = NewTierData();
		PlaythroughNum = new int[GauntletList.kTiers];
		EnemyClassUnlocked = new bool[(int)EEnemyClass.Count];
		GauntletUnlocks.Clear();
		initializeStats(true);
	}

	// The experience from the level to the next; levels past the table take what its last level takes.
	private uint XpToNextLevel(uint level)
	{
		// Stops at the matching level; with no match, xp keeps the last record's value. At least
		// 1, so the level loops always end.
		int xp = 0;
		foreach(PlayerLevelData data in levelTable.EnumerateRecords<PlayerLevelData>())
		{
			xp = data.XpToNextLevel;
			if(data.Level == level)
			{
				break;
			}
		}
		return (uint)Mathf.Max(xp, 1);
	}

	public uint GetXPToLevel()
	{
		return XpToNextLevel(CurrentLevel);
	}

	// The experience it takes from a new player to the level.
	public uint GetXpRequired(uint level)
	{
		uint xp = 0;
		// With 100 for level 0 and 150 for level 1, level 2 needs 250.
		for(uint l = 0; l < level; ++l)
		{
			xp += XpToNextLevel(l);
		}
		return xp;
	}

	// The level a total of experience reaches, with the part of the next level made.
	public float GetPlayerLevel(uint totalXp)
	{
		uint level = 0;
		// With those numbers, 300 gives 2 plus 50 over what level 2 takes.
		while(totalXp >= XpToNextLevel(level))
		{
			totalXp -= XpToNextLevel(level);
			++level;
		}
		return level + (float)totalXp / XpToNextLevel(level);
	}

	public void AddXP(uint xp)
	{
		CurrentXP += xp;
		uint levelBefore = CurrentLevel;
		// One call can raise several levels.
		while(CurrentXP >= GetXPToLevel())
		{
			CurrentXP -= GetXPToLevel();
			++CurrentLevel;
		}
		if(CurrentLevel != levelBefore)
		{
			// Saved before initializeStats changes MaxHealth, for the level-up menu; health is not
			// refilled.
			SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("PRE_LEVEL_UP_MAX_HEALTH", MaxHealth);
			Debug.Log("PlayerStats: level " + CurrentLevel);
			initializeStats(false);
		}
	}

	// An enemy's full health at its level: the player's health there, scaled for the tier (1 to 5).
	public int MaxHPForEnemyLevel(int level, int tier)
	{
		// The tier, clamped to 1..5, is added to EnemyHPScalarTier1, so the five tier scalars must
		// be consecutive in the enum: tier 3 uses the third.
		int scalar = (int)ECombatNumber.EnemyHPScalarTier1 + (int)Mathf.Clamp(tier, 1, 5) - 1;
		return Mathf.RoundToInt(BasePlayerHPAtLevel(level) * CombatNumbersTable.instance.GetValue((ECombatNumber)scalar));
	}

	// The colour of a tier's icons (the tier table's tint).
	public Color GetTierTint(int tier)
	{
		foreach(TierData tierData in TierDatabase.iter())
		{
			if(tierData.Tier == tier)
			{
				return tierData.Tint;
			}
		}
		// With no record for the tier the tint is white.
		return Color.white;
	}

	// Against no weakness any weapon will do; else the weapon must deal or proc that element.
	public bool WeaponIsGoodAgainstWeakness(EnemyElementWeakness weakness, EquipmentInstance weapon)
	{
		switch(weakness)
		{
			case EnemyElementWeakness.Fire: return weapon.GetStat(EStatType.FireDamage) > 0 || weapon.GetStat(EStatType.FireProc) > 0;
			case EnemyElementWeakness.Shock: return weapon.GetStat(EStatType.ShockDamage) > 0 || weapon.GetStat(EStatType.ShockProc) > 0;
			case EnemyElementWeakness.Poison: return weapon.GetStat(EStatType.PoisonDamage) > 0 || weapon.GetStat(EStatType.PoisonProc) > 0;
			default: return true;
		}
	}

	// A weapon is weak when its power is below what the furthest gauntlet open to the player recommends.
	public bool IsWeaponWeak(EquipmentInstance weapon)
	{
		float recommended = 0;
		foreach(TierData tierData in TierDatabase.iter())
		{
			// A record counts when its tier is in range and its mission is open; the highest
			// recommendation wins, 0 when none does.
			if(tierData.Tier >= 0 && tierData.Tier < GauntletList.kTiers && tierData.Mission < TierData[tierData.Tier, 0].GauntletUnlocked)
			{
				recommended = Mathf.Max(recommended, tierData.RecommendedWeaponPower);
			}
		}
		return weapon.GetItemWorth() < recommended;
	}

	public int BasePlayerHPAtLevel(int level)
	{
		// Starting health grown by the per-level boost: 100 with a 0.1 boost is 121 at level 2.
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
		// PlayerEquipped must be in the scene.
		MaxHealth = BasePlayerHPAtLevel((int)CurrentLevel) + Mathf.RoundToInt(equippedHP);
		MaxBlock = Mathf.RoundToInt(equippedBlock);
		// Without refill, health and block keep their values but drop to the new maximums.
		if(refill || Health > MaxHealth)
		{
			Health = MaxHealth;
		}
		if(refill || Block > MaxBlock)
		{
			Block = MaxBlock;
		}
	}

	// ---- Combat ----

	// An enemy is worth a quarter of the experience its level takes to the next.
	public const int kEnemiesPerLevel = 4;

	// Rage mode takes a full rage bar.
	public float MinimumRageToActivate()
	{
		return MaxRage;
	}

	public float XpForEnemy(int level)
	{
		// A level taking 400 makes each enemy worth 100.
		return XpToNextLevel((uint)level) / (float)kEnemiesPerLevel;
	}

	// The sum of a stat over the equipped items.
	public float GetEquippedStat(EStatType stat)
	{
		float total = 0;
		foreach(EquipmentInstance item in PlayerEquipped.instance.equipped)
		{
			total += item.GetStat(stat);
		}
		return total;
	}

	// Rage from damage taken: the damage's share of the hero's health, scaled, raised by the rage bonus.
	public float CalculateRageGeneratedFromDamage(int damage)
	{
		// Damage 50 of 200 health is a quarter of MaxRage before the scalar; RageBonus is a
		// percent. No max health gives no rage.
		float share = MaxHealth > 0 ? (float)damage / MaxHealth : 0;
		return share * MaxRage * CombatNumbersTable.instance.GetValue(ECombatNumber.Rage_DamagePercentToRageScalar) * (1 + GetEquippedStat(EStatType.RageBonus) / 100);
	}

	// Armour takes a share of a blow: armor / (armor + 20).
	public static int ApplyArmor(float damage, float armor)
	{
		// 20 armour halves a blow: 100 becomes 50. Never below 1.
		return Mathf.Max(1, Mathf.RoundToInt(damage * (1 - armor / (armor + 20))));
	}

	// A hero blow on the enemy: the equipped base damage times the scalar, less the enemy's armour. It is critical when
	// forced or, with procs allowed, by the crit chance (a bonus crit counts the crit damage twice); with procs allowed
	// each element of the weapon may proc by its chance (or when forced), its damage to come over time.
	public HeroDamageOutput CalculateDamage(EnemyStats enemy, float damageScalar, bool canProc, bool forceCrit,
		bool forceFireProc = false, bool forcePoisonProc = false, bool forceShockProc = false, bool bonusCrit = false)
	{
		HeroDamageOutput output = new HeroDamageOutput();
		float damage = GetEquippedStat(EStatType.BaseDamage) * damageScalar;
		// CritChance is a percent.
		output.isCrit = forceCrit || bonusCrit || (canProc && Random.value * 100 < GetEquippedStat(EStatType.CritChance));
		if(output.isCrit)
		{
			float critScalar = 1 + CombatNumbersTable.instance.GetValue(ECombatNumber.CritDamagePercent);
			// With CritDamagePercent 0.5, a crit deals 1.5 times and a bonus crit 2.25 times.
			damage *= bonusCrit ? critScalar * critScalar : critScalar;
		}
		// Only base damage meets armour; element damage is scaled by the enemy's element scalar
		// instead.
		output.baseDamage = ApplyArmor(damage, enemy.Armor);
		if(canProc)
		{
			output.fireDamage = ProcDamage(EStatType.FireDamage, EStatType.FireProc, forceFireProc, enemy.fireScalar);
			output.poisonDamage = ProcDamage(EStatType.PoisonDamage, EStatType.PoisonProc, forcePoisonProc, enemy.poisonScalar);
			output.shockDamage = ProcDamage(EStatType.ShockDamage, EStatType.ShockProc, forceShockProc, enemy.shockScalar);
		}
		return output;
	}

	private int ProcDamage(EStatType damageStat, EStatType procStat, bool force, float enemyScalar)
	{
		float damage = GetEquippedStat(damageStat);
		// A weapon without the element never procs it, even when forced.
		if(damage <= 0 || !(force || Random.value * 100 < GetEquippedStat(procStat)))
		{
			return 0;
		}
		return Mathf.RoundToInt(damage * enemyScalar);
	}

	public void Save(SaveData sd)
	{
		// Load reads in this order; any change must be matched there.
		sd.WriteData((int)CurrentLevel);
		sd.WriteData((int)CurrentXP);
		sd.WriteData(Health);
		sd.WriteData(Block);
		sd.WriteData(Rage);
		sd.WriteData(HighestLevelEnemyDefeated);
		// The 2D array is walked row by row, the same shape Load walks.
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
		foreach(int playthroughs in PlaythroughNum)
		{
			sd.WriteData(playthroughs);
		}
		foreach(bool unlocked in EnemyClassUnlocked)
		{
			sd.WriteData(unlocked);
		}
	}

	public void Load(SaveData sd)
	{
		CurrentLevel = (uint)sd.ReadData_Int();
		CurrentXP = (uint)sd.ReadData_Int();
		Health = sd.ReadData_Int();
		Block = sd.ReadData_Int();
		// Goes through the setter, so it is clamped to MaxRage.
		Rage = sd.ReadData_Float();
		HighestLevelEnemyDefeated = sd.ReadData_Int();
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
		for(int tier = 0; tier < PlaythroughNum.Length; ++tier)
		{
			PlaythroughNum[tier] = sd.ReadData_Int();
		}
		for(int enemyClass = 0; enemyClass < EnemyClassUnlocked.Length; ++enemyClass)
		{
			EnemyClassUnlocked[enemyClass] = sd.ReadData_Bool();
		}
	}
}
