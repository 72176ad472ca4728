/// <summary>
/// Holds one float per item stat. GetStat maps an EStatType to the matching field and returns 0 for
/// any type without a case.
/// </summary>
public class ItemStats
{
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

	/// <summary>
	/// Example: GetStat(EStatType.FireProc) returns fireProc; any stat type without a case below
	/// returns 0.
	/// </summary>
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
