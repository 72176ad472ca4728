/// <summary>
/// Serializable stack of one consumable: its UID and how many are held.
/// </summary>
[System.Serializable]
public class ConsumableInstance
{
	public int Uid;
	public int Count;
}
