/// <summary>
/// Gauntlet kinds whose values are mission numbers; it holds only the behemoth mission.
/// </summary>
public enum EGauntletType
{
	Behemoth = GauntletList.kBehemothMission,
}
