/// <summary>
/// Event kinds counted per fight; TYPE_COUNT sizes the counting array in CombatStats.
/// </summary>
public class CombatEvents
{
	public enum Type
	{
		OpportunityStab,
		Riposte,
		Stab,
		Break,
		BreakAttack,
		RageAttack,
		Scratch,
		Death,
		TYPE_COUNT
	}
}
