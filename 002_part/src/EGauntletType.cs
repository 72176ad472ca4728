// The missions of a tier: three gauntlets, then the behemoth.
public enum EGauntletType
{
	Gauntlet1,
	Gauntlet2,
	Gauntlet3,
	Behemoth = GauntletList.kBehemothMission,
}
