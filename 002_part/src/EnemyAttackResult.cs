// How an enemy attack ended, as the fight's statistics count it.
public class EnemyAttackResult
{
	public enum Type
	{
		PlayerHit,
		Dodge,
		PerfectDodge,
		Block,
		PerfectBlock,
		Parry,
		PerfectParry,
		BreakOpening,
		ClashWin,
		ClashLose,
		TYPE_COUNT
	}
}
