/*
 * Wraps the "Levels" bundle table in a lazily created singleton. The levels property builds a new
 * list on every read. GetLevel scans that list and returns the first record with the name, or null
 * when there is none.
 */
using System.Collections.Generic;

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

	public List<LevelData> levels
	{
		// Each read enumerates the table again, so GetLevel rebuilds the list on every call.
		get { return new List<LevelData>(levelTable.EnumerateRecords<LevelData>()); }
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
		// Null when no record has the name; InitialGameSetup then falls back to the enum's name.
		return null;
	}
}
