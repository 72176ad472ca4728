/*
 * A serializable bundle of per-level load settings. In a zeroed struct, weakness is
 * EnemyElementWeakness.Poison (0), not None, and heroDatabaseKey is Normal.
 */
using UnityEngine;

[System.Serializable]
public struct LevelLoaderData
{
	public string environmentSceneName;
	public ELevelName environmentScene;
	public EHeroType heroDatabaseKey;

    public GameObject playerWeaponPrefab;
    public GameObject playerShieldPrefab;

	public int numRewards;
	public bool isTreasure;

	public GauntletEnemy gauntletEnemy;

    public bool isBoss;

    public string scavangeLoot1;
    public string scavangeLoot2;

    public string enemyStageLoot;

    public string levelMusic;
    public string levelAmbience;

    public EnemyElementWeakness weakness;
}
