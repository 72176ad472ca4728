// One hero hit's damage: the blow itself and what its weapon's fire, poison and shock add over time.
public class HeroDamageOutput
{
	public int baseDamage;
	public int fireDamage;
	public int poisonDamage;
	public int shockDamage;
	public bool isCrit;
}
