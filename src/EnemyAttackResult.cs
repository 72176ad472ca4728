/// <summary>
/// Outcomes of an enemy attack, with TYPE_COUNT giving their number.
/// </summary>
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
