/// <summary>
/// Combat phases in order; COMBAT_STATE_COUNT follows the real states as their count.
/// </summary>
public enum CombatStateEnum
{
	Intro,
	Combat,
	OutroBreak,
	Fatality,
	OutroCinematic,
	HeroDeath,
	Revive,
	ReviveCinematic,
	Finished,
	COMBAT_STATE_COUNT
}
