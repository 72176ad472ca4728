/// <summary>
/// Armour weight classes, with None meaning no armour set.
/// </summary>
public enum EArmorSet
{
	None,
	Light,
	Medium,
	Heavy
}
