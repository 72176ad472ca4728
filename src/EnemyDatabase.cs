/*
 * Singleton, made on first use, that maps each enemy type to its class from the Enemies record
 * table. The map is rebuilt whenever the DataBundleRuntime instance differs from the one last
 * read. Reading doneCachingClasses or calling ClassForType triggers that rebuild.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyDatabase
{
	private static EnemyDatabase m_instance = null;
	public static EnemyDatabase instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = new EnemyDatabase();
			}
			return m_instance;
		}
	}

	public DataBundleRecordTable enemyTable = "Enemies";

	// The class of every enemy type in the enemy table, read once the data is loaded.
	private Dictionary<EEnemyType, EEnemyClass> m_classes = null;
	private DataBundleRuntime m_cachedFrom = null;

	public bool doneCachingClasses
	{
		get
		{
			CacheClasses();
			// False until a runtime instance exists.
			return m_classes != null;
		}
	}

	public EEnemyClass ClassForType(EEnemyType type)
	{
		CacheClasses();
		EEnemyClass enemyClass;
		if(m_classes != null && m_classes.TryGetValue(type, out enemyClass))
		{
			return enemyClass;
		}
		Debug.LogError("EnemyDatabase: no enemy record for " + type);
		// After logging, Count is returned as the not-found value.
		return EEnemyClass.Count;
	}

	private void CacheClasses()
	{
		// Skipped while no runtime exists and when the map was already built from this same
		// runtime.
		if(DataBundleRuntime.Instance == null || m_cachedFrom == DataBundleRuntime.Instance)
		{
			return;
		}
		m_classes = new Dictionary<EEnemyType, EEnemyClass>();
		foreach(EnemyData data in enemyTable.EnumerateRecords<EnemyData>())
		{
			// A later record of the same type overwrites an earlier one.
			m_classes[data.enemyTypeKey] = data.enemyClass;
		}
		m_cachedFrom = DataBundleRuntime.Instance;
	}
}
