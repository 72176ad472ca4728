// The missions of a tier: three gauntlets (0 to 2), then the behemoth.
public enum EGauntletType
{
	Behemoth = GauntletList.kBehemothMission,
}
