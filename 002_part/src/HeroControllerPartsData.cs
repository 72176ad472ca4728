// What the hero's parts are set up with: the dodge paths, numbered as EHeroDodgeDirection.
public class HeroControllerPartsData
{
	public enum EDodgeData
	{
		DodgeData_LeftPath,
		DodgeData_RightPath
	}
}
