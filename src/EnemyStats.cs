using UnityEngine;

public class EnemyStats : MonoBehaviour
{
	public static EnemyStats instance = null;

	public int Health;
	public int MaxHealth;
	public int Damage;
	public int Armor;
	public float RageMultipler = 1.0f;
	public float damagePercent = 100.0f;
	public float fireScalar;
	public float poisonScalar;
	public float shockScalar;

	void Awake()
	{
		// The last EnemyStats to wake becomes the instance.
		instance = this;
	}

	void OnDestroy()
	{
		// Another EnemyStats may have taken the instance since. Only clear it if it still points
		// here.
		if (instance == this)
		{
			instance = null;
		}
	}

	public void Initialize(GauntletEnemy enemy)
	{
		// Clamped to 1, so an enemy never starts with zero health.
		MaxHealth = Mathf.Max(1, enemy.hitPoints);
		Health = MaxHealth;
		Damage = enemy.damage;
		Armor = enemy.ac;
		RageMultipler = enemy.enemyData.rageMultiplier;
		damagePercent = enemy.enemyData.damagePercent;
		fireScalar = enemy.enemyData.fireScalar;
		poisonScalar = enemy.enemyData.poisonScalar;
		shockScalar = enemy.enemyData.shockScalar;
	}

	// A blow on the hero: the enemy's damage less the hero's armour, times the hero's mitigation (raised by revives).
	public int CalculateDamage(PlayerStats player, float mitigationScalar)
	{
		// For example, armour-adjusted damage 7 with mitigation 0.5 gives 3.5, which rounds to 4.
		// Any result below 1 becomes 1.
		return Mathf.Max(1, Mathf.RoundToInt(PlayerStats.ApplyArmor(Damage, player.GetEquippedStat(EStatType.AC)) * mitigationScalar));
	}

	// The shield charges a blocked blow breaks, of those left: one for each full hundred percent of damage, at least one.
	public int CalculateShieldDamageOnBlock(PlayerStats player)
	{
		// For example, 250 percent breaks 2 charges and 50 percent breaks 1. With 1 charge left
		// only 1 breaks, and with none left, 0.
		return Mathf.Min(player.Block, Mathf.Max(1, Mathf.FloorToInt(damagePercent / 100.0f)));
	}
}
