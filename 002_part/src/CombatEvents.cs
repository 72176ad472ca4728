// The hero's feats in a fight, as the fight's statistics count them.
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
