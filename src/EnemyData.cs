using UnityEngine;

/// <summary>
/// Holds only public fields, with no methods or checks, so each value stays exactly as it is
/// assigned; the DataBundleKey attribute marks enemyTypeKey.
/// </summary>
[DataBundleClass]
public class EnemyData
{
	[DataBundleKey][DataBundleField(ColumnWidth=200)] public EEnemyType enemyTypeKey;
	public EEnemyClass        enemyClass;
    public EEnemyDifficulty   enemyDifficulty;
    /// <summary>
    /// Only shieldPrefab is noted as allowed to be null, and nothing here checks any of the prefab
    /// fields for null.
    /// </summary>
    [DataBundleField(ColumnWidth=150)] public GameObject enemyPrefab;
    public GameObject weaponPrefab;
    public GameObject shieldPrefab;        // can be null
    public EnemyBrainTypes enemyBrain;
    public EEnemyMovePersonalityTypes enemyPersonality;
    [DataBundleField(ColumnWidth=150)] public EArmorSet       armorSet;
    /// <summary>
    /// attackType and weaknessType both use EDamageType, so one set of values serves both fields.
    /// </summary>
    public EDamageType        attackType;
    public EDamageType        weaknessType;      
    public float              hpPercent;
    public float              damagePercent;
    public float              armor;             
    public float              rageMultiplier;
    public float              fireScalar;
    public float              poisonScalar;
    public float              shockScalar;
    public float              CurrencyBaseValue;
    public float              CurrencyLevelScalar;
    /// <summary>
    /// Loot sets are plain strings, so the compiler does not check their values.
    /// </summary>
    [DataBundleField(ColumnWidth=200)] public string                lootSet1;
    [DataBundleField(ColumnWidth=200)] public string                lootSet2;
    

}
