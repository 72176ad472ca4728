/// <summary>
/// Two item materials: Metal is 0 and Wood is 1.
/// </summary>
public enum EItemMaterial
{
    Metal,
    Wood
}
