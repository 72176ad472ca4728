/*
 * Declares the game's combat, enemy, hero, item, loot and state-machine enumerations, with no
 * logic of their own. Most members take implicit values counting up from 0 in declaration order.
 * Enums that end in a *_COUNT, Count or Num member give it a value equal to the number of members
 * before it, so it can size arrays or bound loops. Several enums share an order, so one value
 * converts to another by offset arithmetic, while others with similar names use different orders,
 * as noted below. Inserting or reordering a member shifts every later integer value.
 */
using System;
using UnityEngine;

/// <summary>
/// Tutorial takes 0, so VeryEasy is 1 here while EEnemyMovePersonalityTypes.Very_Easy is 0.
/// Converting between the two by integer needs an offset of one. Count = 6 includes Tutorial.
/// </summary>
public enum EEnemyDifficulty
{
    Tutorial = 0,
    VeryEasy = 1,
    Easy = 2,
    Medium = 3,
    Hard = 4,
    VeryHard = 5,
    Count = 6
}

/// <summary>
/// Explicit values run 0–18 and Count is 19. Behemoth2, Behemoth1b and Behemoth2b sit at 16–18
/// after Doctor, not next to Behemoth at 4.
/// </summary>
public enum EEnemyClass
{
    Mercenary = 0,
    Robot = 1,
    Crab = 2,
    Blender = 3,
    Behemoth = 4,
    Goliath = 5,
    Squid = 6,
    Abomination = 7,
    Juicer = 8,
    FodderMedium = 9,
    FodderHeavy = 10,
    Klown = 11,
    Ghost = 12,
    Turtle = 13,
    Gargoyle = 14,
    Doctor = 15,
    Behemoth2 = 16,
    Behemoth1b = 17,
    Behemoth2b = 18,
    Count = 19,
}

/// <summary>
/// Seven zones are numbered 0–6 with None last at 6, so ENEMY_ATTACK_DODGE_SAFE_ZONE_COUNT is 7 and
/// counts None as a zone.
/// </summary>
public enum EEnemyAttackDodgeSafeZones
{
    Left,
    Right,
    Both,
    Center,
    Center_Left,
    Center_Right,
    None,
    ENEMY_ATTACK_DODGE_SAFE_ZONE_COUNT
}

/// <summary>
/// The order differs from EnemyElementWeakness. Here Fire is 1, Shock 2 and Poison 4, while there
/// Poison is 0, Shock 1 and Fire 2, so casting one to the other by integer does not keep the
/// element.
/// </summary>
[Serializable]
public enum EDamageType
{
    Melee,
    Fire,
    Shock,
    Irradiated,
    Poison,
    None
}

/// <summary>
/// Eight directions run counterclockwise from Up, 45 degrees apart. Adding 4 modulo 8 gives the
/// opposite direction: Left (2) + 4 = Right (6), and UpLeft (1) + 4 = DownRight (5).
/// </summary>
public enum EHeroAttackDirections
{
    Up,
    UpLeft,
    Left,
    DownLeft,
    Down,
    DownRight,
    Right,
    UpRight,
    HERO_ATTACK_DIRECTION_COUNT
}

/// <summary>
/// Unresolved is 0, so a zeroed value reads as not yet resolved. HERO_ATTACK_RESOLUTION_COUNT is 8.
/// </summary>
public enum EHeroAttackResolutionEnum
{
    Unresolved,
    Blocked,
    Parry,
    Scratch,
    Land,
    CausedClash,
    Miss,
    Parried,
    HERO_ATTACK_RESOLUTION_COUNT
}

/// <summary>
/// Left and right dodges form parallel Start, Idle, Recover triples, so each Dodge_Right_* value is
/// its Dodge_Left_* value plus 3 (Dodge_Left_Idle 1, Dodge_Right_Idle 4). The Dodge_*_Recoil
/// entries sit apart, at 10 and 11.
/// </summary>
public enum HeroAnimEnum
{
    Dodge_Left_Start,
    Dodge_Left_Idle,
    Dodge_Left_Recover,
    Dodge_Right_Start,
    Dodge_Right_Idle,
    Dodge_Right_Recover,
    Recoil_Left,
    Recoil_Right,
    Recoil_Down,
    Recoil_Up,
    Dodge_Left_Recoil,
    Dodge_Right_Recoil,
    Block_Standard,
    Block_Left,
    Block_Right,
    HERO_ANIM_COUNT
}

/// <summary>
/// eHS_Idle is 0 and therefore the default value. HERO_STATE_COUNT is 12.
/// </summary>
public enum HeroStateEnum
{
    eHS_Idle,
    eHS_Attack,
    eHS_Dodge,
    eHS_Recoil,
    eHS_Block,
    eHS_Clash,
    eHS_AnimPlay,
    eHS_KnockBack,
    eHS_DodgeOpening,
    eHS_ParryOpening,
    eHS_BlockOpening,
    eHS_Rage,
    HERO_STATE_COUNT
}

/// <summary>
/// DodgeLeft is 0 and DodgeRight is 1, each one less than eHA_DodgeLeft (1) and eHA_DodgeRight (2)
/// in HeroActionsEnum.
/// </summary>
public enum EHeroDodgeDirection
{
    DodgeLeft,
    DodgeRight,
    HERO_DODGE_DIRECTION_COUNT
}

/// <summary>
/// Four directions follow the same counterclockwise order as EHeroAttackDirections, 90 degrees
/// apart. Doubling a value gives the same-named hero direction, e.g. Down 2 × 2 =
/// EHeroAttackDirections.Down 4.
/// </summary>
public enum EEnemyAttackDirections
{
    Up,
    Left,
    Down,
    Right,
    ENEMY_ATTACK_DIRECTIONS_COUNT
}

public enum EHeroType
{
    Normal, 
    Super
}

/// <summary>
/// Poison is 0, Shock 1, Fire 2 and None 3, so a zeroed value means Poison, not None.
/// </summary>
public enum EnemyElementWeakness
{
    Poison,
    Shock,
    Fire,
    None  
}

public enum EDamageTextTypes 
{
    standardDamage, 
    criticalDamage, 
    stabDamage, 
    riposteDamage, 
    scratchDamage, 
    fireDamage, 
    poisonDamage, 
    shockDamage, 
    finishingDamage,
    customText, 
    DAMAGE_TEXT_TYPE_COUNT
}

/// <summary>
/// eHA_NoInput is 0. The eight swipes, eHA_SwipeUp (4) through eHA_SwipeUpRight (11), follow
/// EHeroAttackDirections order, so subtracting 4 gives the matching direction: eHA_SwipeLeft 6 − 4
/// = Left 2.
/// </summary>
public enum HeroActionsEnum
{
    eHA_NoInput,
    eHA_DodgeLeft,
    eHA_DodgeRight,
    eHA_Block,
    eHA_SwipeUp,
    eHA_SwipeUpLeft,
    eHA_SwipeLeft,
    eHA_SwipeDownLeft,
    eHA_SwipeDown,
    eHA_SwipeDownRight,
    eHA_SwipeRight,
    eHA_SwipeUpRight,
    HERO_ACTIONS_COUNT
}

/// <summary>
/// The five buttons take 0–4, then HitMiscHud is 5 and NoButtonHit is 6. TOUCH_HIT_TYPE_COUNT is 7.
/// </summary>
public enum OnTouchHitTypeEnum
{
	DodgeLeftButton,
    DodgeRightButton,
    BlockButton,
    RageButton,
	StabButton,
    HitMiscHud,
    NoButtonHit,
    TOUCH_HIT_TYPE_COUNT
}

public enum EnemyBrainTypes
{
    Default,  
    IronGiantTutorial,   
    IronGiant,   
    Goliath,  
    Mercenary, 
	AdvancedTutorial,
    Abomination,
    Juicer,
    Behemoth2,
    Ghost,
    Klown,
    Doctor,
    ENEMY_BRAIN_TYPE_COUNT    
}

/// <summary>
/// EEnemyHpType, EEnemyACType and EEnemyDamageType share identical names and explicit values 0–6,
/// so an integer cast between them keeps the same tier. None of the three has a count member.
/// </summary>
public enum EEnemyHpType
{
    Terrible = 0,
    Weak = 1,
    BelowAverage = 2,
    Average = 3,
    AboveAverage = 4,
    Great = 5,
    Godlike = 6,
}

public enum EEnemyACType
{
    Terrible = 0,
    Weak = 1,
    BelowAverage = 2,
    Average = 3,
    AboveAverage = 4,
    Great = 5,
    Godlike = 6,
}

public enum EEnemyDamageType
{
    Terrible = 0,
    Weak = 1,
    BelowAverage = 2,
    Average = 3,
    AboveAverage = 4,
    Great = 5,
    Godlike = 6,
}

public enum EEnemyMoveTypes
{
    Standard,   
    ComboMove,    
    ENEMY_MOVE_TYPE_COUNT
}

/// <summary>
/// None is 0, then classes take blocks in VeryEasy..VeryHard order, but the blocks are uneven.
/// Behemoth has four entries (Easy 21 to tutorial 24), FodderHeavy has six, and the Boss_Tier
/// blocks sit between Abomination and Juicer. No fixed stride maps class and difficulty to a value:
/// Robot_VeryEasy is 6, yet Goliath_VeryEasy is 25, not 26.
/// </summary>
public enum EEnemyType
{
    None,
    Mercenary_VeryEasy,
    Mercenary_Easy,
    Mercenary_Medium,
    Mercenary_Hard,
    Mercenary_VeryHard,
    Robot_VeryEasy,
    Robot_Easy,
    Robot_Medium,
    Robot_Hard,
    Robot_VeryHard,
    Crab_VeryEasy,
    Crab_Easy,
    Crab_Medium,
    Crab_Hard,
    Crab_VeryHard,
    Blender_VeryEasy,
    Blender_Easy,
    Blender_Medium,
    Blender_Hard,
    Blender_VeryHard,
    Behemoth_Easy,
    Behemoth_Medium,
    Behemoth_Hard,
    Behemoth_tutorial,
    Goliath_VeryEasy,
    Goliath_Easy,
    Goliath_Medium,
    Goliath_Hard,
    Goliath_VeryHard,  
    Squid_VeryEasy,
    Squid_Easy,
    Squid_Medium,
    Squid_Hard,
    Squid_VeryHard,
    Abomination_VeryEasy,
    Abomination_Easy,
    Abomination_Medium,
    Abomination_Hard,
    Abomination_VeryHard,
    Boss_Tier1_VeryEasy,
    Boss_Tier1_Easy,
    Boss_Tier1_Medium,
    Boss_Tier1_Hard,
    Boss_Tier1_VeryHard,
    Boss_Tier2_VeryEasy,
    Boss_Tier2_Easy,
    Boss_Tier2_Medium,
    Boss_Tier2_Hard,
    Boss_Tier2_VeryHard,
    Boss_Tier3_VeryEasy,
    Boss_Tier3_Easy,
    Boss_Tier3_Medium,
    Boss_Tier3_Hard,
    Boss_Tier3_VeryHard,
    Boss_Tier4_VeryEasy,
    Boss_Tier4_Easy,
    Boss_Tier4_Medium,
    Boss_Tier4_Hard,
    Boss_Tier4_VeryHard,
    Boss_Tier5_VeryEasy,
    Boss_Tier5_Easy,
    Boss_Tier5_Medium,
    Boss_Tier5_Hard,
    Boss_Tier5_VeryHard,
    Juicer_VeryEasy,
    Juicer_Easy,
    Juicer_Medium,
    Juicer_Hard,
    Juicer_VeryHard,
    FodderMedium_VeryEasy,
    FodderMedium_Easy,
    FodderMedium_Medium,
	FodderMedium_Hard,
    FodderMedium_VeryHard,
    FodderHeavy_VeryEasy,
    FodderHeavy_Easy,
    FodderHeavy_Medium,
	FodderHeavy_Hard,
    FodderHeavy_VeryHard,
	FodderHeavy_Tutorial,
    Klown_VeryEasy,
    Klown_Easy,
    Klown_Medium,
	Klown_Hard,
    Klown_VeryHard,
    Ghost_VeryEasy,
    Ghost_Easy,
    Ghost_Medium,
	Ghost_Hard,
    Ghost_VeryHard,
    Turtle_VeryEasy,
    Turtle_Easy,
    Turtle_Medium,
	Turtle_Hard,
    Turtle_VeryHard,
    Gargoyle_VeryEasy,
    Gargoyle_Easy,
    Gargoyle_Medium,
	Gargoyle_Hard,
    Gargoyle_VeryHard,
    Doctor_VeryEasy,
    Doctor_Easy,
    Doctor_Medium,
    Doctor_Hard,
    Doctor_VeryHard,
    /// <summary>
    /// The T1_ and T3_ groups hold one entry per class, following EEnemyClass order but with no
    /// Behemoth variants, 15 each.
    /// </summary>
    T1_Mercenary_VeryEasy,
    T1_Robot_VeryEasy,
    T1_Crab_VeryEasy,
    T1_Blender_VeryEasy,
    T1_Goliath_VeryEasy,
    T1_Squid_VeryEasy,
    T1_Abomination_VeryEasy,
    T1_Juicer_VeryEasy,
    T1_FodderMedium_VeryEasy,
    T1_FodderHeavy_VeryEasy,
    T1_Klown_VeryEasy,
    T1_Ghost_VeryEasy,
    T1_Turtle_VeryEasy,
    T1_Gargoyle_VeryEasy,
    T1_Doctor_VeryEasy,
    T3_Mercenary_Hard,
    T3_Robot_Hard,
    T3_Crab_Hard,
    T3_Blender_Hard,
    T3_Goliath_Hard,
    T3_Squid_Hard,
    T3_Abomination_Hard,
    T3_Juicer_Hard,
    T3_FodderMedium_Hard,
    T3_FodderHeavy_Hard,
    T3_Klown_Hard,
    T3_Ghost_Hard,
    T3_Turtle_Hard,
    T3_Gargoyle_Hard,
    T3_Doctor_Hard,
}

/// <summary>
/// eES_Idle is 0 and therefore the default value. ENEMY_STATE_COUNT is 6.
/// </summary>
public enum EnemyStateEnum
{
    eES_Idle,            
    eES_Attack,
    eES_Break,
    eES_Block,   
    eES_Clash,
    eES_AnimPlay,      
    ENEMY_STATE_COUNT  
}

/// <summary>
/// Very_Easy is 0 here, while EEnemyDifficulty.VeryEasy is 1.
/// </summary>
public enum EEnemyMovePersonalityTypes
{
    Very_Easy,
    Easy,
    Medium,
    Hard,
    Very_Hard,
    ENEMY_MOVE_PERSONALITY_TYPE_COUNT
}

/// <summary>
/// AttackLanded (1) through PerfectParry (7) match the order of the EnemyExhaustionFor* entries in
/// ECombatNumber, which start at 0, so subtracting 1 gives the matching entry. InterruptingStabHit
/// has no counterpart.
/// </summary>
public enum EnemyAttackResults
{
    Unresolved,
    AttackLanded,
    Dodged,
    PerfectDodge,
    Blocked,
    PerfectBlock,
    Parried,
    PerfectParry,
    InterruptingStabHit,
    ENEMY_ATTACK_RESULT_COUNT
}

/// <summary>
/// COUNT is 4.
/// </summary>
public enum ELandedAttackReason
{
    PlayerIdle,
    PlayerBlock,
    PlayerDodge,
    PlayerParry,
    COUNT
}

public enum EnemyBreakType
{    
    eEBT_DodgeBreak,
    eEBT_ParryBreak,
    ENEMY_BREAK_TYPE_COUNT
}

/// <summary>
/// None is 4, not 0, so a zeroed value reads as Rage.
/// </summary>
public enum ETimeDilationState
{
    Rage,               
    Break,              
    AttackOpening,     
    Outrobreak,
    None,
    TIME_DILATION_STATE_COUNT
}

/// <summary>
/// No value is explicit, so inserting anywhere before COMBAT_NUMBER_COUNT renumbers every later
/// entry, and data keyed by the integer would no longer line up. HeroSuccessFor* starts at 8 with
/// the same seven outcomes, in the same order, as EnemyExhaustionFor*. It then adds RiposteHit,
/// StabHit and AttackOpening.
/// </summary>
public enum ECombatNumber
{
    // Enemy Action Values
    EnemyExhaustionForAttackLanded,
    EnemyExhaustionForDodged,
    EnemyExhaustionForPerfectDodge,
    EnemyExhaustionForBlocked,
    EnemyExhaustionForPerfectBlock,
    EnemyExhaustionForParried,
    EnemyExhaustionForPerfectParry,
    EnemyExhaustionForAttackOpening,
    
    // Player Action Values
    HeroSuccessForAttackLanded,
    HeroSuccessForDodged,
    HeroSuccessForPerfectDodge,
    HeroSuccessForBlocked,
    HeroSuccessForPerfectBlock,
    HeroSuccessForParried,
    HeroSuccessForPerfectParry,
    HeroSuccessForRiposteHit,
    HeroSuccessForStabHit,
    HeroSuccessForAttackOpening,
    
    // Combat State Toggle Time Values
    BreakLengthOnDefault,
    /// <summary>
    /// BreakLengthOn* runs AttackLanded, Blocked, PerfectBlock, Parried, PerfectParry, Dodged,
    /// PerfectDodge. That is not EnemyAttackResults order, so no fixed offset maps a result to its
    /// break length.
    /// </summary>
    BreakLengthOnAttackLanded,
    BreakLengthOnBlocked,
    BreakLengthOnPerfectBlock,
    BreakLengthOnParried,
    BreakLengthOnPerfectParry,
    BreakLengthOnDodged,
    BreakLengthOnPerfectDodge,
    BreakLengthOnRevive,

    // Sim Timing Values
    PerfectDodgeTiming,
    PerfectBlockTiming,
    PerfectParryTiming,
    StandardParryTiming,
    AttackOpeningDuration,

    // Enemy Damage
    EnemyDamagePercentOfPlayerHP,
    CritDamagePercent,

    // Enemy HP Scalars
    EnemyHPScalarTier1,
	EnemyHPScalarTier2,
	EnemyHPScalarTier3,
	EnemyHPScalarTier4,
	EnemyHPScalarTier5,

    // Soft Currency Worth based on Enemy HP
    EnemySoftCurrencyHPWorth,
    EnemySoftCurrencyArmorWorth,
    EnemySoftCurrencyDamageWorth,

    // Ilustrated Drop Rarity Min and Max Range
    PlayerLuckEmptySlotsMinRange,
    PlayerLuckEmptySlotsMaxRange,
    PlayerLuckRarityMinRange,
    PlayerLuckRarityMaxRange,

    // Rage Values
    RageStartingComboMultiplier,
    RageComboMultiplierIncriment,
    RageStartingInputSpeed,
    RageInputSpeedIncriment,
    RagePenaltyForIncorrect,
    RagePenaltyForTooLate,
    RageInputSpeedMax,
    RageConsumedPerSecond,
    RageOutroIdleTime,
    RageOutroPreInputIdleTime,

    // Upgrade System
    LevelsPerItemUpgrade,
    ItemLevel1CostScalar,
    ItemLevel2CostScalar,
    ItemLevel3CostScalar,
    ItemLevel4CostScalar,
    ItemLevel5CostScalar,

    UpgradeCurrencyCostScalar,

    // Revive Card UDID
    ReviveInCombatCardUDID,

    SkillAnimScalarMin,
    SkillAnimScalarMax,
    SkillAnimVarianceMin,
    SkillAnimVarianceMax,

    DDD_FindBonus,
    DDD_ArmorBonus,
    DDD_DamageBonus,
    DDD_CritBonus,

    /// <summary>
    /// Min/Max pairs follow FatalityObjectiveType order, two entries per objective.
    /// Fatality_MinRangeParry + 2 × objective gives the Min entry, and one more gives the Max:
    /// Dodge (2) gives MinRangeParry + 4 = Fatality_MinRangeDodge.
    /// </summary>
    Fatality_MinRangeParry,
    Fatality_MaxRangeParry,
    Fatality_MinRangePerfectParry,
    Fatality_MaxRangePerfectParry,
    Fatality_MinRangeDodge,
    Fatality_MaxRangeDodge,
    Fatality_MinRangePerfectDodge,
    Fatality_MaxRangePerfectDodge,
    Fatality_MinRangeBlock,
    Fatality_MaxRangeBlock,
    Fatality_MinRangePerfectBlock,
    Fatality_MaxRangePerfectBlock,

    Scavenge_ChanceForHC,
    Scavence_HCDropAmmount,

    Scavenge_GrabLength,
    Scavenge_TutorialLengthScale,
    Scavenge_TimeTillTutorialText,
    Scavenge_AverageGrabCount,

    HardCurrencyDrop_FalloffThreshold,
    HardCurrencyDrop_ChanceAtThreshold,

    OutroBreakLength,

    HeroRecoil_LockoutLiftTime,

    // Threat Level Scaling
    RangeHealthLowMax,
    RangeHealthMediumMax,
    RangeDamageLowMax,
    RangeDamageMediumMax,
    RangeArmorLowMax,
    RangeArmorMediumMax,

    Tutorial_SoftCurrencyToReward,

    // Camera Pan Scalar
    ScavengeCameraPanner_HorizontalScalar,
    ScavengeCameraPanner_VerticalScalar,

    // Doubler Rewards
    Doubler_ExperiencePoints,
    Doubler_ScavengedSkulls,

    ElementalGauntlet_ArmorBuff,
    ElementalGauntlet_ElementalBuff,
    ElementalGauntlet_ElementalDeBuff,
    ElementalGauntlet_ArmorMax,
    ElementalGauntlet_BluntDebuff,

    HeroStat_StartingHealth,

    Upsell_Hard_Currency_Weapons_Only,

    Scavenge_TouchTimerThreshold,

    /// <summary>
    /// The rewards run Dodge, PerfectDodge, Block, PerfectBlock, Parry, PerfectParry, an order
    /// unlike both the Fatality pairs and EnemyAttackResults.
    /// </summary>
    Rage_RewardForDodge,
    Rage_RewardForPerfectDodge,
    Rage_RewardForBlock,
    Rage_RewardForPerfectBlock,
    Rage_RewardForParry,
    Rage_RewardForPerfectParry,
    Rage_DamagePercentToRageScalar,

    DOT_DotLength,
    DOT_ProcTicks,
    
    HAX_Button_Enabled,

    Fatality_XP_Bonus_Percent,

    Revive_DamageDoneScalar,
    Revive_DamageMitigationScalar,

    EnemyStat_StartingHealth,

	Scavenge_HealDropChanceTier1,
	Scavenge_HealDropChanceTier2,
	Scavenge_HealDropChanceTier3,
	Scavenge_HealDropChanceTier4,
	Scavenge_HealPercentTier1,
	Scavenge_HealPercentTier2,
	Scavenge_HealPercentTier3,
	Scavenge_HealPercentTier4,
	Scavenge_CharmDropChanceTier1,
	Scavenge_CharmDropChanceTier2,
	Scavenge_CharmDropChanceTier3,
	Scavenge_CharmDropChanceTier4,

	Boss_HardCurrencyChanceTier1,
	Boss_HardCurrencyChanceTier2,
	Boss_HardCurrencyChanceTier3,
	Boss_HardCurrencyChanceTier4,

	HeroInventory_StartingSC,
	HeroInventory_StartingHC,
	
    /// <summary>
    /// Days 1–5 form two consecutive blocks, so each DDD_DayN_HC equals DDD_DayN_SC + 5.
    /// </summary>
    DDD_Day1_SC,
    DDD_Day2_SC,
    DDD_Day3_SC,
    DDD_Day4_SC,
    DDD_Day5_SC,

    DDD_Day1_HC,
    DDD_Day2_HC,
    DDD_Day3_HC,
    DDD_Day4_HC,
    DDD_Day5_HC,
	
	// This Must be the last entry
  	COMBAT_NUMBER_COUNT
}

/// <summary>
/// None is 3, just past the slot values 0–2.
/// </summary>
public enum ECompSlot
{
    One,
    Two,
    Three,
    None,
   
}

/// <summary>
/// Melee has six levels, 0–5. Each element block (Shock from 6, Flame from 22, Poison from 38) is a
/// 4×4 grid: value = block start + 4 × first level + second level. The first level runs
/// Low..VeryHigh and the second runs Low..Godlike, so Flame_High_Medium = 22 + 8 + 1 = 31. Bonus
/// triples follow from XP_Low 54, and None is 69.
/// </summary>
public enum EComponentTypes
{
	Melee_VeryLow,
	Melee_Low,
	Melee_Medium,
	Melee_High,
	Melee_VeryHigh,
	Melee_GodLike,

	Shock_Low_Low,
	Shock_Low_Medium,
	Shock_Low_High,
	Shock_Low_Godlike,
	Shock_Medium_Low,
	Shock_Medium_Medium,
	Shock_Medium_High,
	Shock_Medium_Godlike,
	Shock_High_Low,
	Shock_High_Medium,
	Shock_High_High,
	Shock_High_Godlike,
	Shock_VeryHigh_Low,
	Shock_VeryHigh_Medium,
	Shock_VeryHigh_High,
	Shock_VeryHigh_Godlike,

	Flame_Low_Low,
	Flame_Low_Medium,
	Flame_Low_High,
	Flame_Low_Godlike,
	Flame_Medium_Low,
	Flame_Medium_Medium,
	Flame_Medium_High,
	Flame_Medium_Godlike,
	Flame_High_Low,
	Flame_High_Medium,
	Flame_High_High,
	Flame_High_Godlike,
	Flame_VeryHigh_Low,
	Flame_VeryHigh_Medium,
	Flame_VeryHigh_High,
	Flame_VeryHigh_Godlike,

	Poison_Low_Low,
	Poison_Low_Medium,
	Poison_Low_High,
	Poison_Low_Godlike,
	Poison_Medium_Low,
	Poison_Medium_Medium,
	Poison_Medium_High,
	Poison_Medium_Godlike,
	Poison_High_Low,
	Poison_High_Medium,
	Poison_High_High,
	Poison_High_Godlike,
	Poison_VeryHigh_Low,
	Poison_VeryHigh_Medium,
	Poison_VeryHigh_High,
	Poison_VeryHigh_Godlike,

    XP_Low,
    XP_Medium,
    XP_High,

    MoneyBonus_Low,
	MoneyBonus_Medium,
	MoneyBonus_High,

	Rage_Low,
	Rage_Medium,
	Rage_High,	

	Find_Low,
	Find_Medium,
	Find_High,

	Crit_Low,
	Crit_Medium,
	Crit_High,

	None
}

/// <summary>
/// None is explicitly 0, so Count (14) includes it. The 13 named levels take 1–13.
/// </summary>
public enum ELevelName
{
    None = 0,
    Ruins,
    Cathedral,
    Airport,
    Skyscraper,
    Hangar,
    TutorialCity,
	Sipapu,
	Subway,
	Canyon,
	Mezzanine,
	Diner,
	StripClub,
	Highway,
	Count
}

public enum EItemType
{
    eIT_Consumable,
    eIT_Armor,
    eIT_Shield,
    eIT_Trinket,
    eIT_WeaponBase,
    eIT_WeaponComponent,
    eIT_CombatEquipment,
    ITEM_TYPE_COUNT
}

/// <summary>
/// Weapon, Shield and Armor each have five lettered variants in the same order, so a given letter
/// sits 5 apart: ShieldL = WeaponL + 5 = 5, and ArmorL = 10. LootTypeNum is 21 and counts Empty.
/// </summary>
[Serializable]
public enum ELootType
{
    WeaponL,
    WeaponE,
    WeaponR,
    WeaponU,
    WeaponC,
    ShieldL,
    ShieldE,
    ShieldR,
    ShieldU,
    ShieldC,
    ArmorL,
    ArmorE,
    ArmorR,
    ArmorU,
    ArmorC,
    Consumable,
    ConsumableR,
    Equipment,
    Trinket,
    Treasure,
    Empty,
    LootTypeNum
}

public enum ESoundTheme
{
    WeaponImpact_Blade,
    WeaponImpact_Fist,
    WeaponImpact_Metal,
    WeaponImpact_Squish,
    WeaponImpact_Wood,
    SoundTheme_Combat
}

/// <summary>
/// Each element's Proc value is its Damage value + 1 (FireDamage 6, FireProc 7). NONE is 22, after
/// the DDD_* stats, and NumStats is 23, counting NONE.
/// </summary>
public enum EStatType
{
    HP,
    AC,
    Block,
    CritChance,
    BaseDamage,
    ReactiveDamage,
    FireDamage,
    FireProc,
    ShockDamage,
    ShockProc,
    RadiationDamage,
    RadiationProc,
    PoisonDamage,
    PoisonProc,
    XPBonus,
    RageBonus,
    MoneyBonus,
    FindBonus,
    DDD_FindBonus,
    DDD_ArmorBonus,
    DDD_DamageBonus,
    DDD_CritBonus,
    NONE,
    NumStats
}

public enum EWeaponSFXMaterialType
{
    Flesh,
    Metal,
    Wood,
    WEAPON_SFX_RECEIVER_COUNT
}


/// <summary>
/// None is 0, so a default value holds no piece. First through Third are 1–3.
/// </summary>
[Serializable]
public enum EKeyPiece
{
    None,
    First,
    Second,
    Third
}

/// <summary>
/// Replace is 0 and therefore the default action.
/// </summary>
public enum StateChangeAction
{
    Replace,
    Push,
    Pop,
    PopToState
}

/// <summary>
/// None is 6, the last value, so a default StateMachinePhase is InitState, not None.
/// </summary>
public enum StateMachinePhase {
     InitState, 
     BeforeLoad, 
     BeforeStart, 
     Starting, 
     Running, 
     Exiting, 
     None
}

/// <summary>
/// ENEMY_TUTORIAL_BRAIN_STATE_COUNT is 5.
/// </summary>
public enum IronGiantTutorialStateEnum
{
    Block,
    Dodge,
    Parry,
    WaitForOutro,
    Outro,
    ENEMY_TUTORIAL_BRAIN_STATE_COUNT
}

/// <summary>
/// Common is 0 and Legendary is 4.
/// </summary>
public enum ERarity{
	Common,
	Uncommon,
	Rare,
	Epic,
	Legendary
}

/// <summary>
/// The lowercase none is last, at 4.
/// </summary>
public enum EItemPrefix2
{
	Scorched,
	Juiced,
	Diseased,
	Irradiated,
	none
}

/// <summary>
/// The lowercase none is last, at 14.
/// </summary>
public enum EItemSuffix
{
	ofLuck,
	ofFortitude,
	ofValiance,
	ofBrutality,
	ofGreed,
	ofVoltility,
	ofAmperage,
	ofCorruption,
	ofMutation,
	ofHate,
	ofWisdom,
	ofDefinance,
	ofSavagery,
	ofMutilation,
	none
}

/// <summary>
/// This order matches the Fatality_* Min/Max pairs in ECombatNumber. FATALITY_OBJECTIVE_COUNT is 6.
/// </summary>
public enum FatalityObjectiveType
{
    ParryCount,
    PerfectParryCount,
    DodgeCount,
    PerfectDodgeCount,
    BlockCount,
    PerfectBlockCount,
    FATALITY_OBJECTIVE_COUNT
}
