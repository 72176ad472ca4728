/// <summary>
/// Serializable stat entry: its type, two name parts, value and shown text.
/// </summary>
[System.Serializable]
public class StatDescription
{
	public EStatType type;
	public string StatName;
	public string StatName2;
	public float Value;
	public string ValueText;
}
