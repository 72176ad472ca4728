/// <summary>
/// Serializable float array with one slot per EStatType value below NumStats.
/// </summary>
[System.Serializable]
public class CodeStats
{
	public float[] stat = new float[(int)EStatType.NumStats];
}
