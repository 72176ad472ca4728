/*
 * Represents one owned piece of equipment: its EquipmentData, an item level, an integer rarity
 * roll, an upgrade level with partial upgrade points, and the attached components. CalcStat
 * computes stats from the base data, the levels and the components. FillCodeStats caches the
 * results in codeStats, and GetStat fills that cache lazily on first use; the UpgradeLevel setter
 * is what clears and refills it. The integer rarity runs through cumulative bands, lower being
 * rarer, to give an ERarity, a colour, a price multiplier and a count of upgrade slots.
 * GetSaveData and MakeFromSaveData convert to and from the flat EquipSaveData record, while
 * upgrade pricing and progress use point thresholds scaled from the item's worth.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class EquipmentInstance : System.ICloneable
{
    //private members
    protected int instanceID;
    //runtime use
    protected bool markedForDeletion;

    /// <summary>
    /// MemberwiseClone makes a shallow copy, so the clone shares the components list, the codeStats
    /// object and baseType with the original.
    /// </summary>
    public object Clone()
    {
        return this.MemberwiseClone();
    }
    
    //public changes to this
    public EquipmentData baseType;
    
    public int level;
    public int rarity;

    private int m_upgradeLevel;
    public int UpgradeLevel
    {
        get { return m_upgradeLevel; }
        // Setting the level pushes it into every component, then clears the stats cache and
        // refills it at once, so codeStats matches the new level straight away. While baseType is
        // still null the refill returns early, and the cache stays marked empty until a later
        // GetStat.
        set
        {
            m_upgradeLevel = value;
            if( components != null)
            {
                foreach (ComponentInstance item in components)
                {
                    item.upgradeLevel = m_upgradeLevel;
                }
            }

            mCodeStatsFilled = false;
            FillCodeStats();
        }
    }

    /// <summary>
    /// Points earned toward the next upgrade level; AddUpgradePoints resets this to 0 each time it
    /// crosses a level.
    /// </summary>
    public int m_upgradePoints;

    public bool isNew;

	//multipliers
	public static int kLevelPerUpgradeLevel = 5;
    //ranges
    public static int kMythicRange = 200;
    public static int kEpicRange = 300;
    public static int kRareRange = 500;
    public static int kUncommonRange = 2100;
    public static int kCommonRange = 11000;

    //starts
    public static int kMythicStart = 0;
    /// <summary>
    /// Band starts are cumulative sums of the ranges: Epic starts at 200, Rare at 500, Uncommon at
    /// 1000 and Common at 3100, for a total of 14100. They are computed once, as the static fields
    /// initialise in textual order, so reassigning a range later does not move these starts.
    /// Rarity, RarityColor and RarityMultiplier, by contrast, re-add the ranges on every call.
    /// </summary>
    public static int kEpicStart = kMythicRange;
    public static int kRareStart = kMythicRange + kEpicRange;
    public static int kUncommonStart = kMythicRange + kEpicRange + kRareRange;
    public static int kCommonStart = kMythicRange + kEpicRange + kRareRange + kUncommonRange;
    public static int kRarityTotalRange = kMythicRange + kEpicRange + kRareRange + kUncommonRange + kCommonRange;

    //final rarity multipliers 
    public static float kMythicMultiplier = 2;
    /// <summary>
    /// Price multipliers per band, picked by RarityMultiplier and applied in GetSellAmount and
    /// GetUpgradeCost.
    /// </summary>
    public static float kEpicMultiplier = 1.75f;
    public static float kRareMultiplier = 1.5f;
    public static float kUncommonMultiplier = 1.25f;
    public static float kCommonMultiplier = 1f;

    //comp multipliers
    public static float k3Components = 0.25f;
    public static float k2Components = 0.5f;
    public static float k1Components = 0.75f;

    /// <summary>
    /// Filled by SetupComponents or MakeFromSaveData and may be null on a fresh instance;
    /// GetSaveData writes only the first three entries.
    /// </summary>
    public List<ComponentInstance> components;

    //if this is cleared then we need to refill it
    //mutable
    private bool mCodeStatsFilled = false;
    /// <summary>
    /// Cache of every stat, indexed by EStatType and rebuilt by FillCodeStats. Only the
    /// UpgradeLevel setter clears mCodeStatsFilled, so writing level, baseType or components
    /// directly leaves the old values in place until the upgrade level next changes.
    /// </summary>
    public CodeStats codeStats;

    /// <summary>
    /// Flat save record with three fixed component slots. A componentNBase of -1 marks an empty
    /// slot, and MakeFromSaveData skips such slots.
    /// </summary>
    public class EquipSaveData
    {
        public int level;
        public int rarity;
        public int upgradeLevel;
        public int upgradePoints;

        public int baseTypeIndex;

        public int component1Base;
        public int component1Level;
        public int component1Rarity;
        public int component2Base;
        public int component2Level;
        public int component2Rarity;
        public int component3Base;
        public int component3Level;
        public int component3Rarity;

        public bool isNew;
    }

    public string FullName()
    {
        if (baseType != null)
        {
            return StringUtils.GetStringFromStringRef(baseType.itemNameLookup);
        }
        return "n/a";
    }

    public EquipSaveData GetSaveData()
    {
        EquipSaveData data = new EquipSaveData();
        data.level = level;
        data.rarity = rarity;
        data.upgradePoints = m_upgradePoints;
        data.upgradeLevel = UpgradeLevel;
        // Component bases start at -1 so that slots the item lacks load back as empty.
        data.component1Base = -1;
        data.component2Base = -1;
        data.component3Base = -1;

        // Without a base type the record comes back early: baseTypeIndex stays 0 and isNew stays
        // false, whatever the instance holds.
        if ( baseType == null)
        {
            return data;
        }

        data.baseTypeIndex = baseType.UID;

        //if we have components
        if (components != null)
        {
            // Slots are taken in list order, so saved slots are contiguous from slot 1, and
            // entries past the third are not written.
            if (components.Count > 0)
            {
                data.component1Base = components[0].baseType.UID;
                data.component1Level = components[0].level;
                data.component1Rarity = components[0].rarity;
            }

            if (components.Count > 1)
            {
                data.component2Base = components[1].baseType.UID;
                data.component2Level = components[1].level;
                data.component2Rarity = components[1].rarity;

            }

            if (components.Count > 2)
            {
                data.component3Base = components[2].baseType.UID;
                data.component3Level = components[2].level;
                data.component3Rarity = components[2].rarity;

            }
        }

        data.isNew = isNew;

        return data;
    }

    /// <summary>
    /// Builds one component for each non-None slot type of the base type, taking compType1 to
    /// compType3 in order. For each slot it uses the first ComponentData of that type in
    /// ComponentDatabase iteration order. The level comes from ItemLevelForRarity and the rarity is
    /// kCommonStart, 3100, the start of the Common band. If no record matches, that component keeps
    /// a null baseType. When the base type has no slots, components is left as it was; baseType
    /// must already be set.
    /// </summary>
    public void SetupComponents(ERarity rarity)
    {
        List<EComponentTypes> slots = new List<EComponentTypes>();

        if (baseType.compType1 != EComponentTypes.None)
        {
            slots.Add(baseType.compType1);
        }
        
        if (baseType.compType2 != EComponentTypes.None)
        {
            slots.Add(baseType.compType2);
        }

        if (baseType.compType3 != EComponentTypes.None)
        {
            slots.Add(baseType.compType3);
        }

        if (slots.Count > 0)
        {
            components = new List<ComponentInstance>();
            for (int i = 0; i < slots.Count; i++)
            {                
                components.Add(new ComponentInstance());

                EComponentTypes type = slots[i];
                
                // Find the first compont in the DB of that type!
                ComponentDatabase compDB = ComponentDatabase.instance;
                foreach (ComponentData compData in compDB.iter())
                {
                    if (compData.componentType == type)
                    {
                        components[i].baseType = compData;
                        components[i].level = ItemLevelForRarity( rarity );
                        components[i].rarity = EquipmentInstance.kCommonStart;
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Acts on weapons only. It first deactivates the descendant found for each of the names 1, 2
    /// and 3 whose name also contains com. It then reactivates those whose compModelN flag is set,
    /// so the model shows just the flagged component parts. Only the first descendant that
    /// FindDescendantContainingName returns for each digit is affected.
    /// </summary>
    public void SetupComponentModel(GameObject model3D)
    {
        if (baseType.type == EItemType.eIT_WeaponBase)
        {
            for (int i = 0; i < 3; i++)
            {
                Transform comp = PaperDollUtility.FindDescendantContainingName(model3D.transform, (i + 1).ToString());
                if( comp != null && comp.name.Contains("com"))
                {
                    comp.gameObject.SetActiveRecursively(false);
                }
            }

            if (baseType.compModel1)
            {
                Transform comp = PaperDollUtility.FindDescendantContainingName(model3D.transform, "1");
                if (comp != null && comp.name.Contains("com"))
                {
                    comp.gameObject.SetActiveRecursively(true);
                }
            }

            if (baseType.compModel2)
            {
                Transform comp = PaperDollUtility.FindDescendantContainingName(model3D.transform, "2");
                if (comp != null && comp.name.Contains("com"))
                {
                    comp.gameObject.SetActiveRecursively(true);
                }
            }

            if (baseType.compModel3)
            {

                Transform comp = PaperDollUtility.FindDescendantContainingName(model3D.transform, "3");
                if (comp != null && comp.name.Contains("com"))
                {
                    comp.gameObject.SetActiveRecursively(true);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds an instance from a save record. UpgradeLevel is assigned while baseType and
    /// components are still null, so its setter neither updates components nor fills stats. Each
    /// component instead receives the saved upgrade level directly, and stats are computed on the
    /// first GetStat. The components list is always created, and stays empty if all three bases are
    /// -1.
    /// </summary>
    public static EquipmentInstance MakeFromSaveData(EquipSaveData loadData)
    {
        EquipmentInstance newItem = new EquipmentInstance();
        newItem.level = loadData.level;
        newItem.rarity = loadData.rarity;
        newItem.m_upgradePoints = loadData.upgradePoints;
        newItem.UpgradeLevel = loadData.upgradeLevel;

        // Grabs the item from the DB
        EquipmentData equipmentDatum = EquipmentDatabase.instance.GetEquipmentDataForUID(loadData.baseTypeIndex.ToString());
        newItem.baseType = equipmentDatum;

        newItem.components = new List<ComponentInstance>();
        if (loadData.component1Base > -1)
        {
            ComponentInstance comp = new ComponentInstance();
            comp.level = loadData.component1Level;
            comp.upgradeLevel = loadData.upgradeLevel;
            comp.rarity = loadData.component1Rarity;
            // Each component record is resolved from the component table by its saved UID, in the
            // same string form.
            comp.baseType = DataBundleRuntime.Instance.InitializeRecord<ComponentData>(ComponentDatabase.instance.componentTable, loadData.component1Base.ToString());
            newItem.components.Add(comp);
        }

        if (loadData.component2Base > -1)
        {
            ComponentInstance comp = new ComponentInstance();
            comp.level = loadData.component2Level;
            comp.upgradeLevel = loadData.upgradeLevel;
            comp.rarity = loadData.component2Rarity;
            comp.baseType = DataBundleRuntime.Instance.InitializeRecord<ComponentData>(ComponentDatabase.instance.componentTable, loadData.component2Base.ToString());
            newItem.components.Add(comp);
        }

        if (loadData.component3Base > -1)
        {
            ComponentInstance comp = new ComponentInstance();
            comp.level = loadData.component3Level;
            comp.upgradeLevel = loadData.upgradeLevel;
            comp.rarity = loadData.component3Rarity;
            comp.baseType = DataBundleRuntime.Instance.InitializeRecord<ComponentData>(ComponentDatabase.instance.componentTable, loadData.component3Base.ToString());
            newItem.components.Add(comp);
        }

        newItem.isNew = loadData.isNew;

        return newItem;
    }

    /// <summary>
    /// Progress toward the next upgrade level as a fraction. Example: 30 points toward a level that
    /// needs 50 gives 0.6.
    /// </summary>
    public float GetPercentToNextLevel()
    {
        return GetPercentToNextLevel(m_upgradeLevel, m_upgradePoints);
    }
    private float GetPercentToNextLevel(int level, int points)
    {
        // If we're at the max level, the item is as upgraded as it can be.
        if (level == GetMaxUpgradeLevel())
        {
            return 1;
        }
        return points / (float)PointsNeededForItemLevel(level + 1);
    }

    // Calculates an upgrade with the new salvaged item without actually adding the points.
    public float CalculateUpgrade(EquipmentInstance salvagedEquipment)
    {
        return CalculateUpgrade(m_upgradeLevel, m_upgradePoints, salvagedEquipment.GetItemWorth());
    }

    // Recursively calculates the next level and percentage
    private float CalculateUpgrade(int level, int currentPoints, int addedPoints)
    {
        // If we're at the max level, the item is as upgraded as it can be.
        if (level == GetMaxUpgradeLevel())
        {
            return level;
        }

        // Points still missing for the next level; added points at or above this amount cross the
        // level.
        int remainingPoints = PointsNeededForItemLevel(level + 1) - currentPoints;
        if (addedPoints >= remainingPoints)
        {
            addedPoints -= remainingPoints;
            ++level;
            // Leftover points carry into the next level starting from 0, while an exact fit stops
            // at the new whole level.
            if (addedPoints > 0)
            {
                return CalculateUpgrade(level, 0, addedPoints);
            }
            return level;
        }
        else
        {
            return level + GetPercentToNextLevel(level, currentPoints + addedPoints);
        }
    }

    /// <summary>
    /// Applies points the way CalculateUpgrade predicts them, but for real. Crossing a threshold
    /// raises UpgradeLevel through the setter, which refreshes component levels and stats, and the
    /// remainder is applied by recursion. Once the item is fully upgraded it stops with a warning,
    /// so points beyond the max are dropped.
    /// </summary>
    private void AddUpgradePoints(int points)
    {
        if (IsFullyUpgraded())
        {
            Debug.LogWarning("EquipmentInstance trying to upgrade but already fully upgraded!");
            return;
        }

        int remainingPoints = PointsNeededForItemLevel(UpgradeLevel + 1) - m_upgradePoints;
        if (points >= remainingPoints)
        {
            points -= remainingPoints;
            // UpgradeLevel is raised before m_upgradePoints is reset, because the setter touches
            // levels and stats but not points.
            UpgradeLevel = UpgradeLevel + 1;
            m_upgradePoints = 0;
            if (points > 0)
            {
                AddUpgradePoints(points);
            }
        }
        else
        {
            m_upgradePoints += points;
        }
    }

    /// <summary>
    /// Buys one upgrade level outright by adding exactly the points missing for the next level, so
    /// the item gains one level and is left with 0 points. The cost is read before the level
    /// changes. With test true only the level changes: no soft currency is taken and nothing is
    /// logged.
    /// </summary>
    public void Upgrade(bool test = false)
    {
        int cost = GetUpgradeCost();
        // Get the points from the last level, then add them.
        int points = PointsNeededForItemLevel(UpgradeLevel + 1) - m_upgradePoints;
        AddUpgradePoints(points);
        if (!test)
        {
            // Deducts the cost from the local inventory, then reports it to analytics and to the
            // wallet helper, both labelled with the item's display name.
            PlayerInventory.instance.currencySoft -= cost;
            Analytics.instance.LogCustomEvent("SC_Transaction", "Upgrade "+FullName(), points, 0);
            GWalletHelper.SubtractSoftCurrency(cost, "DEBIT_SC", "DDOME_Upgrade_"+FullName());
        }
    }

    /// <summary>
    /// The max upgrade level follows the rarity band: Legendary 5, Epic 4, Rare 3, Uncommon 2,
    /// Common 1.
    /// </summary>
    public int GetMaxUpgradeLevel()
    {
        return EquipmentInstance.UpgradeSlotsForRarity(this.Rarity());
    }

    public bool IsFullyUpgraded()
    {
        return UpgradeLevel >= GetMaxUpgradeLevel();
    }

    /// <summary>
    /// Computes one stat. The base stat is multiplied by (1 + StatBoostPerLevel) raised to (level +
    /// UpgradeLevel * 5) * levelScalar, and each component's own value for that stat is then added
    /// flat. Example with base 10, boost 0.1, scalar 1, level 0 and UpgradeLevel 1: 10 * 1.1^5 is
    /// about 16.1, plus the components. Proc stats use a quarter of the scalar, so they grow far
    /// more slowly per level.
    /// </summary>
    private float CalcStat(EStatType stat)
    {
        //base stat from the item data
        float baseDamage = baseType.GetStat(stat);
        //rarity multiplier
        float rarityMult = 1;
        //level Multipler
        float levelMult = baseType.levelScalar;
        //proc stats scale slower than normal
        if (stat == EStatType.FireProc || stat == EStatType.ShockProc || stat == EStatType.PoisonProc)
        {
            levelMult *= 0.25f;
        }

        float itemDamage = baseDamage * Mathf.Pow((1 + ItemWorth.instance.StatBoostPerLevel), (level + (UpgradeLevel * EquipmentInstance.kLevelPerUpgradeLevel)) * levelMult);

        float compDamage = 0;
        if (components != null)
        {
            for (int i = 0; i < components.Count; i++)
            {
                compDamage += components[i].GetStat(stat);
            }
        }

        return (itemDamage * rarityMult) + compDamage;
    }

    /// <summary>
    /// Reads a stat from the cache, filling the cache first if needed. Returns 0 with a warning
    /// when there is no base type, so the cache was never built, or when the index lies outside the
    /// stat array.
    /// </summary>
    public float GetStat(EStatType stat)
    {
        //checking to make sure it is filled
        FillCodeStats();

        if (this.codeStats != null && (int)stat < this.codeStats.stat.Length)
        {
            return this.codeStats.stat[(int)stat];
        }
        Debug.LogWarning("Failed to get stat " + stat);
        return 0;
    }
    public float GetTotalDamage()
    {
        // Sum of base damage and the four elemental damage stats, each read through the cache.
        return GetStat(EStatType.BaseDamage) +
                    GetStat(EStatType.FireDamage) +
                    GetStat(EStatType.ShockDamage) +
                    GetStat(EStatType.RadiationDamage) +
                    GetStat(EStatType.PoisonDamage);
    }

    /// <summary>
    /// Sell price is worth times 2 times the rarity multiplier, truncated and then rounded up to a
    /// multiple of 5. Example: worth 21 at Common multiplier 1 gives 42, which becomes 42 + (5 - 2)
    /// % 5 = 45; an exact 40 stays 40.
    /// </summary>
    public int GetSellAmount()
    {
        float amountBase = (GetItemWorth()) * 2f * RarityMultiplier(rarity);
        return (int)amountBase + (5 - ((int)amountBase % 5)) % 5;
    }

    /// <summary>
    /// Upgrade price is worth times UpgradeCurrencyCostScalar, rounded, then times 2 and the rarity
    /// multiplier and truncated, after which 5 minus its remainder by 5 is added. Here a value
    /// already on a multiple of 5 also gains 5: 42 becomes 45, and 40 becomes 45 as well.
    /// </summary>
    public int GetUpgradeCost()
    {
        int amountBase = Mathf.RoundToInt(GetItemWorth() * CombatNumbersTable.instance.GetValue(ECombatNumber.UpgradeCurrencyCostScalar));
        float amountRareMult = amountBase*2f*RarityMultiplier(rarity);
        return (int)amountRareMult + (5 - ((int)amountRareMult % 5));
    }

    /// <summary>
    /// Builds codeStats once, with one CalcStat for each EStatType below NumStats, then marks it
    /// filled so later calls return at once. While baseType is null it does nothing and leaves the
    /// flag false, so a later call can still fill it.
    /// </summary>
    public void FillCodeStats()
    {
        if( baseType == null )
        {
            return;
        }

        //only fill these if we're not already filled
        if (this.mCodeStatsFilled)
        {
            return;
        }

        codeStats = new CodeStats();

        for (int i = 0; i < (int)EStatType.NumStats; i++)
        {
            EStatType stat = (EStatType)i;

            //calculate
            float value = CalcStat(stat);

            //assign
            codeStats.stat[i] = value;
        }

        //it's filled now
        this.mCodeStatsFilled = true;
    }

    /// <summary>
    /// Returns the lowest roll value of a rarity band, which is the best roll within it: Legendary
    /// 0, Epic 200, Rare 500, Uncommon 1000, Common 3100. Unknown values count as Common.
    /// </summary>
    public static int HighestRarityValue(ERarity rarity)
    {
        switch( rarity )
        {
            case ERarity.Legendary: return kMythicStart;
            case ERarity.Epic: return kEpicStart;
            case ERarity.Rare: return kRareStart;
            case ERarity.Uncommon: return kUncommonStart;
            case ERarity.Common: return kCommonStart;
            default: return kCommonStart;
        }
    }

    /// <summary>
    /// Every case returns 0, so components created by SetupComponents start at level 0.
    /// </summary>
    public static int ItemLevelForRarity(ERarity rarity)
    {
        switch (rarity)
        {
            case ERarity.Legendary: return 0;
            case ERarity.Epic: return 0;
            case ERarity.Rare: return 0;
            case ERarity.Uncommon: return 0;
            case ERarity.Common: return 0;
            default: return 0;
        }
    }

    /// <summary>
    /// Upgrade slots per rarity. An unknown rarity gives -1, which GetMaxUpgradeLevel passes on
    /// unchanged.
    /// </summary>
    public static int UpgradeSlotsForRarity(ERarity rarity)
    {
        switch (rarity)
        {
            case ERarity.Legendary: return 5;
            case ERarity.Epic: return 4;
            case ERarity.Rare: return 3;
            case ERarity.Uncommon: return 2;
            case ERarity.Common: return 1;
            default: return -1;
        }
    }

    /// <summary>
    /// Points needed to reach the given upgrade level: the item's worth times that level's scalar
    /// from CombatNumbersTable, rounded. Levels 2 to 5 have their own scalars, while 1 and any
    /// other value use the level 1 scalar.
    /// </summary>
    public int PointsNeededForItemLevel( int level )
    {
        switch (level)
        {
            case 5: return Mathf.RoundToInt(GetItemWorth() * CombatNumbersTable.instance.GetValue(ECombatNumber.ItemLevel5CostScalar));
            case 4: return Mathf.RoundToInt(GetItemWorth() * CombatNumbersTable.instance.GetValue(ECombatNumber.ItemLevel4CostScalar));
            case 3: return Mathf.RoundToInt(GetItemWorth() * CombatNumbersTable.instance.GetValue(ECombatNumber.ItemLevel3CostScalar));
            case 2: return Mathf.RoundToInt(GetItemWorth() * CombatNumbersTable.instance.GetValue(ECombatNumber.ItemLevel2CostScalar));
            case 1:
            default: return Mathf.RoundToInt(GetItemWorth() * CombatNumbersTable.instance.GetValue(ECombatNumber.ItemLevel1CostScalar));
        }
    }

    /// <summary>
    /// Colour for the integer rarity, found by walking the same cumulative bands as Rarity;
    /// trinkets always show yellow whatever their rarity.
    /// </summary>
    public Color RarityColor()
    {
        // Accessories are the exception
        if (baseType.type == EItemType.eIT_Trinket)
        {
            return Color.yellow;
        }

        int curRange = kMythicRange;

        // Legendary
        if (rarity < curRange)
        {
            return new Color(1f, 0.368f, 0.1019f);
        }
        curRange += kEpicRange;

        // Epic
        if (rarity < curRange)
        {
            return new Color(0.6941f, 0f, 0.9529f);
        }
        curRange += kRareRange;

        // Rare
        if (rarity < curRange)
        {
            return new Color(0.2392f, 0.6627f, 0.99215f);
        }
        curRange += kUncommonRange;

        // Uncommon
        if (rarity < curRange)
        {
            return new Color(0.0901f, 0.4431f, 0f);
        }

        // Common and everything else
        return Color.white;
    }

    /// <summary>
    /// Gives the same colours as RarityColor, chosen here from an ERarity and with no trinket
    /// exception.
    /// </summary>
    public static Color GetColorFromRarity(ERarity rarity)
    {
        // Legendary
        if (rarity == ERarity.Legendary)
        {
            return new Color(1f, 0.368f, 0.1019f);
        }

        // Epic
        else if (rarity == ERarity.Epic)
        {
            return new Color(0.6941f, 0f, 0.9529f);
        }

        // Rare
        else if (rarity == ERarity.Rare)
        {
            return new Color(0.2392f, 0.6627f, 0.99215f);
        }

        // Uncommon
        else if (rarity == ERarity.Uncommon)
        {
            return new Color(0.0901f, 0.4431f, 0f);
        }

        // Common and everything else
        return Color.white;
    }

    /// <summary>
    /// Maps a rarity roll to its price multiplier by walking the cumulative bands. Example: 350 is
    /// not below 200 but is below 500, so it falls in Epic and gives 1.75, while any roll from 3100
    /// up gives 1.
    /// </summary>
    public static float RarityMultiplier(int rarity)
    {
        int curRange = kMythicRange;

        // Mythic
        if (rarity < curRange)
        {
            return kMythicMultiplier;
        }
        curRange += kEpicRange;

        // Epic
        if (rarity < curRange)
        {
            return kEpicMultiplier;
        }
        curRange += kRareRange;

        // Rare
        if (rarity < curRange)
        {
            return kRareMultiplier;
        }
        curRange += kUncommonRange;

        // Uncommon
        if (rarity < curRange)
        {
            return kUncommonMultiplier;
        }
        return kCommonMultiplier;
    }

    /// <summary>
    /// Converts the rarity roll into its ERarity band. Rolls from 3100 up are Common, including any
    /// beyond the total range, and negative rolls fall below 200 and count as Legendary.
    /// </summary>
    public ERarity Rarity()
    {
        int curRange = kMythicRange;

        // Legendary
        if (rarity < curRange)
        {
            return ERarity.Legendary;
        }
        curRange += kEpicRange;

        // Epic
        if (rarity < curRange)
        {
            return ERarity.Epic;
        }
        curRange += kRareRange;

        // Rare
        if (rarity < curRange)
        {
            return ERarity.Rare;
        }
        curRange += kUncommonRange;

        // Uncommon
        if (rarity < curRange)
        {
            return ERarity.Uncommon;
        }

        // Common and everything else
        return ERarity.Common;
    }

    /// <summary>
    /// Worth is the base type's power, and it drives the sell price, the upgrade cost and the
    /// upgrade point thresholds; baseType must not be null here.
    /// </summary>
    public int GetItemWorth()
    {
        return baseType.power;
    }

    /// <summary>
    /// Picks the headline stat for the item's type: damage for weapons, HP for armour and Block for
    /// shields. Any other type returns type NumStats, the name n/a and the default Value.
    /// </summary>
    public StatDescription GetBaseStat()
    {
        StatDescription description = new StatDescription();
        description.type = EStatType.NumStats;
        description.StatName = "n/a";

        switch (baseType.type)
        {
            // Uses base damage
            case EItemType.eIT_WeaponBase:
                description.Value = GetStat(EStatType.BaseDamage);
                description.type = EStatType.BaseDamage;
                description.StatName = "Damage ";
                break;
            // Uses HP
            case EItemType.eIT_Armor:
                description.Value = GetStat(EStatType.HP);
                description.type = EStatType.HP;
                description.StatName = "HP ";
                break;
            // Uses Block
            case EItemType.eIT_Shield:
                description.Value = GetStat(EStatType.Block);
                description.type = EStatType.Block;
                description.StatName = "Block ";
                break;
        }
        return description;
    }

    // Returns the dominant damage type
    public StatDescription DamageType()
    {
        StatDescription description = new StatDescription();

        int fire = Mathf.RoundToInt(GetStat(EStatType.FireDamage));
        int shock = Mathf.RoundToInt(GetStat(EStatType.ShockDamage));
        int radiation = Mathf.RoundToInt(GetStat(EStatType.RadiationDamage));
        int poison = Mathf.RoundToInt(GetStat(EStatType.PoisonDamage));

        if (fire == 0 && shock == 0 && radiation == 0 && poison == 0)
        {
            description.StatName = string.Empty;
            description.Value = GetStat(EStatType.BaseDamage);
            description.type = EStatType.BaseDamage;
            return description;
        }
        if (fire > 0 && shock == 0 && radiation == 0 && poison == 0)
        {
            description.StatName = "FLAMED";
            description.Value = GetStat(EStatType.FireDamage);
            description.type = EStatType.FireDamage;
            return description;
        }
        if (shock > 0 && fire == 0 && radiation == 0 && poison == 0)
        {
            description.StatName = "SHOCK";
            description.Value = GetStat(EStatType.ShockDamage);
            description.type = EStatType.ShockDamage;
            return description;
        }
        if (radiation > 0 && shock == 0 && fire == 0 && poison == 0)
        {
            description.StatName = "RADIATION";
            description.Value = GetStat(EStatType.RadiationDamage);
            description.type = EStatType.RadiationDamage;
            return description;
        }
        if (poison > 0 && fire == 0 && shock == 0 && radiation == 0)
        {
            description.StatName = "POISON";
            description.Value = GetStat(EStatType.PoisonDamage);
            description.type = EStatType.PoisonDamage;
            return description;
        }

        description.StatName = "DEADLY";
        description.Value = GetStat(EStatType.PoisonDamage);
        description.type = EStatType.PoisonDamage;
        return description;
    }

    /// <summary>
    /// Formats one stat for display. Damage, block, AC and HP stats put a plus sign before the
    /// rounded value, while chances and bonuses put a percent sign after it. Stats not listed keep
    /// an empty name and text but still carry their Value.
    /// </summary>
    public StatDescription GetStatDescription( EStatType stat)
    {
        StatDescription description = new StatDescription();
        description.StatName = string.Empty;
        description.type = stat;
        description.Value = GetStat(stat);
        description.ValueText = string.Empty;

        switch (stat)
        {
            case EStatType.AC:
                description.StatName = "AC ";
                description.ValueText = "+" + Mathf.RoundToInt(description.Value).ToString();
                break;
            case EStatType.BaseDamage:
                description.StatName = "Damage ";
                description.ValueText = "+" + Mathf.RoundToInt(description.Value).ToString();
                break;
            case EStatType.Block:
                description.StatName = "Block ";
                description.ValueText = "+" + Mathf.RoundToInt(description.Value).ToString();
                break;
            case EStatType.CritChance:
                description.StatName = "Crit ";
                description.ValueText = Mathf.RoundToInt(description.Value).ToString() + "%";
                break;
            case EStatType.FindBonus:
                description.StatName = "Luck+";
                description.ValueText = Mathf.RoundToInt(description.Value).ToString() + "%";
                break;
            case EStatType.FireDamage:
                description.StatName = "Fire Damage ";
                description.ValueText = "+" + Mathf.RoundToInt(description.Value).ToString();
                break;
            case EStatType.FireProc:
                description.StatName = "Fire Proc ";
                description.ValueText = Mathf.RoundToInt(description.Value).ToString() + "%";
                break;
            case EStatType.HP:
                description.StatName = "HP ";
                description.ValueText = "+" + Mathf.RoundToInt(description.Value).ToString();
                break;
            case EStatType.MoneyBonus:
                description.StatName = "Money+ ";
                description.ValueText = Mathf.RoundToInt(description.Value).ToString() + "%";
                break;
            case EStatType.PoisonDamage:
                description.StatName = "Poison Damage ";
                description.ValueText = "+" + Mathf.RoundToInt(description.Value).ToString();
                break;
            case EStatType.PoisonProc:
                description.StatName = "Poison Proc ";
                description.ValueText = Mathf.RoundToInt(description.Value).ToString() + "%";
                break;
            case EStatType.RadiationDamage:
                description.StatName = "Radiation Damage ";
                description.ValueText = "+" + Mathf.RoundToInt(description.Value).ToString();
                break;
            case EStatType.RadiationProc:
                description.StatName = "Radiation Proc ";
                description.ValueText = Mathf.RoundToInt(description.Value).ToString() + "%";
                break;
            case EStatType.RageBonus:
                description.StatName = "Flux+ ";
                description.ValueText = Mathf.RoundToInt(description.Value).ToString() + "%";
                break;
            case EStatType.ReactiveDamage:
                description.StatName = "Reactive Damage ";
                description.ValueText = "+" + Mathf.RoundToInt(description.Value).ToString();
                break;
            case EStatType.ShockDamage:
                description.StatName = "Shock Damage ";
                description.ValueText = "+" + Mathf.RoundToInt(description.Value).ToString();
                break;
            case EStatType.ShockProc:
                description.StatName = "Shock Proc ";
                description.ValueText = Mathf.RoundToInt(description.Value).ToString() + "%";
                break;
            case EStatType.XPBonus:
                description.StatName = "XP+ ";
                description.ValueText = Mathf.RoundToInt(description.Value).ToString() + "%";
                break;
        }

        return description;
    }

    /// <summary>
    /// An item is locked only when its level requirement is above the player's current level and
    /// the player does not already own equipment with this UID.
    /// </summary>
    public bool IsLocked()
    {
        bool levelLocked = baseType.cLvlReq > (int)PlayerStats.instance.CurrentLevel;
        bool hasUnlocked = PlayerInventory.instance.OwnsEquipment(baseType.UID);

        if (!levelLocked)
        {
            return false;
        }

        if (levelLocked && hasUnlocked)
        {
            return false;
        }

        return true;
    }

    public int InstanceID
    {
        get
        {
            return instanceID;
        }
        set
        {
            instanceID = value;
        }
    }
    public bool MarkedForDeletion
    {
        get
        {
            return markedForDeletion;
        }
        set
        {
            markedForDeletion = value;
        }
    }
}
