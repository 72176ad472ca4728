using System.Collections.Generic;

// The environments fights take place in (the Levels table).
public class LevelList
{
	private static LevelList m_instance = null;
	public static LevelList instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = new LevelList();
			}
			return m_instance;
		}
	}

	public DataBundleRecordTable levelTable = "Levels";

	private List<LevelData> m_levels = null;
	private DataBundleRuntime m_loadedFrom = null;

	public List<LevelData> levels
	{
		get
		{
			if(m_levels == null || m_loadedFrom != DataBundleRuntime.Instance)
			{
				m_levels = new List<LevelData>(levelTable.EnumerateRecords<LevelData>());
				m_loadedFrom = DataBundleRuntime.Instance;
			}
			return m_levels;
		}
	}

	public LevelData GetLevel(ELevelName name)
	{
		foreach(LevelData level in levels)
		{
			if(level.name == name)
			{
				return level;
			}
		}
		return null;
	}
}
