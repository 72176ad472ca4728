/// <summary>
/// Integer IDs for the hero state machine's states. Every ID except NONE is a HeroStateEnum member
/// cast to int; the Windup names map to the opening states.
/// </summary>
public class HeroStateID
{
	/// <summary>
	/// The same -1 that state Update methods return to stay in the current state.
	/// </summary>
	public const int NONE = -1;
	public const int Idle = (int)HeroStateEnum.eHS_Idle;
	public const int Attack = (int)HeroStateEnum.eHS_Attack;
	public const int Dodge = (int)HeroStateEnum.eHS_Dodge;
	public const int Recoil = (int)HeroStateEnum.eHS_Recoil;
	public const int Block = (int)HeroStateEnum.eHS_Block;
	public const int Clash = (int)HeroStateEnum.eHS_Clash;
	public const int AnimPlay = (int)HeroStateEnum.eHS_AnimPlay;
	public const int Knockback = (int)HeroStateEnum.eHS_KnockBack;
	public const int DodgeWindup = (int)HeroStateEnum.eHS_DodgeOpening;
	/// <summary>
	/// AttackWindup is the parry opening state.
	/// </summary>
	public const int AttackWindup = (int)HeroStateEnum.eHS_ParryOpening;
	public const int BlockWindup = (int)HeroStateEnum.eHS_BlockOpening;
	public const int Rage = (int)HeroStateEnum.eHS_Rage;
}
