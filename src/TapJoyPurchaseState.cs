/// <summary>
/// Purchase state for tracking what purchase was last tapped in-app
/// </summary>
public enum TapJoyPurchaseState
{ 
    /// <summary>
    /// TapJoy_None is 0 and the default. TapJoy_Num (6) must stay the last entry.
    /// </summary>
    TapJoy_None,
    TapJoy_Equipment,
    TapJoy_Charm,
    TapJoy_StoreRevive,
    TapJoy_DoublerExperiencePoints,
    TapJoy_DoublerSkulls,
    TapJoy_Num 
}
