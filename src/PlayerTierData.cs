/*
 * Holds per-player gauntlet progress: an unlocked value, a play count per gauntlet, and three key
 * flags.
 */
using UnityEngine;

[System.Serializable]
public class PlayerTierData
{
    private int mUnlocked = 0;
    public int GauntletUnlocked { get { return mUnlocked; } set { mUnlocked = value; } }
    public int[] TimesPlayed = new int[GauntletList.kGauntlets];    
    
    public bool Key1 = false;
    public bool Key2 = false;
    public bool Key3 = false;
}
