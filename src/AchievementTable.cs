/// <summary>
/// Created on first use and then kept, the single instance builds AchievementData records by id
/// from the Achievements data bundle table.
/// </summary>
public class AchievementTable
{
	private static AchievementTable m_instance = null;
	public static AchievementTable instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = new AchievementTable();
			}
			return m_instance;
		}
	}

	public DataBundleRecordTable achievementTable = "Achievements";

	public AchievementData GetData(string achievementId)
	{
		return DataBundleRuntime.Instance.InitializeRecord<AchievementData>(achievementTable, achievementId);
	}
}
