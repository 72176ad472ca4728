/// <summary>
/// Holds the dodge data enum, which names the left and right dodge paths.
/// </summary>
public class HeroControllerPartsData
{
	public enum EDodgeData
	{
		DodgeData_LeftPath,
		DodgeData_RightPath
	}
}
