// A change the gauntlet menu has yet to show on a gauntlet's card (PlayerStats.GauntletUnlocks, played in turn).
[System.Serializable]
public class GauntletUnlockEffect
{
	public enum EEffectType
	{
		Locked,
		VirusGet,
		BossUnlock,
		VirusReturn,
		Wait,
		TierUp,
		SeasonUp,
		GauntletUnlock,
	}

	public int Tier;
	public int Gauntlet;
	public EEffectType Effect;
}
