/// <summary>
/// Integer state IDs for the enemy FSM, taken from EnemyStateEnum, with NONE (-1) returned by
/// updates that stay put.
/// </summary>
public class EnemyStateID
{
	public const int NONE = -1;
	public const int Idle = (int)EnemyStateEnum.eES_Idle;
	public const int Attack = (int)EnemyStateEnum.eES_Attack;
	public const int Break = (int)EnemyStateEnum.eES_Break;
	public const int Block = (int)EnemyStateEnum.eES_Block;
	public const int Clash = (int)EnemyStateEnum.eES_Clash;
	public const int AnimPlay = (int)EnemyStateEnum.eES_AnimPlay;
}
