[System.Serializable]
public class GauntletUnlockEffect
{
	public enum EEffectType
	{
		/// <summary>
		/// GauntletUnlock is an alias of this value, so the two compare equal.
		/// </summary>
		Locked,
		VirusGet,
		BossUnlock,
		VirusReturn,
		Wait,
		TierUp,
		SeasonUp,
		// A gauntlet just unlocked: its card shows locked, then unlocks.
		GauntletUnlock = Locked,
	}

	public int Tier;
	public int Gauntlet;
	public EEffectType Effect;
}
