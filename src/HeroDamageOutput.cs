/// <summary>
/// Result of one hero hit: base, fire, poison and shock damage, plus a crit flag.
/// </summary>
public class HeroDamageOutput
{
	public int baseDamage;
	public int fireDamage;
	public int poisonDamage;
	public int shockDamage;
	public bool isCrit;
}
