/// <summary>
/// Pack tiers; None is 0, so a default value means no pack.
/// </summary>
public enum EStoreEquipmentPack {
    None,
    Free, 
    Super,
    Elite
}
