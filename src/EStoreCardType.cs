/// <summary>
/// Store card kinds are numbered from 0 in declaration order. StoreCard_Num is 13, the count of
/// kinds before it, so it can size per-kind arrays.
/// </summary>
public enum EStoreCardType
{
    StoreCard_Item,
    StoreCard_EquipPack,
    StoreCard_BloodBucks,
    StoreCard_Coins,
    StoreCard_Revive,
    StoreCard_TapJoy,
    StoreCard_SingleEquipmentCard,
    StoreCard_CharmSlot,
    StoreCard_ConsumableSingleType,
    StoreCard_ConsumableMultiType,
    StoreCard_Doubler_ScavengedSkulls,
    StoreCard_Doubler_ExperiencePoints,
    StoreCard_ReviveSingle,
    StoreCard_Num
}
