/*
 * Record for one tier and mission: power figures, level, tint, and five enemy slots with their
 * levels, each slot None by default.
 */
using UnityEngine;

[DataBundleClass]
public class TierData
{
	public int Tier;
	public int Mission;
	public float PowerScalar;
	public float Power;
	public float RecommendedWeaponPower;
	public ELevelName Level;
	public Color Tint = Color.white;

	public EEnemyType Enemy0 = EEnemyType.None;
	public EEnemyType Enemy1 = EEnemyType.None;
	public EEnemyType Enemy2 = EEnemyType.None;
	public EEnemyType Enemy3 = EEnemyType.None;
	public EEnemyType Enemy4 = EEnemyType.None;
	public int Enemy0Level;
	public int Enemy1Level;
	public int Enemy2Level;
	public int Enemy3Level;
	public int Enemy4Level;
}
