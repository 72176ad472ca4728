/// <summary>
/// Lazily created single holder of the music and global volume levels, both 1.0 by default.
/// </summary>
public class SoundThemeManager
{
	private static SoundThemeManager m_instance = null;
	public static SoundThemeManager Instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = new SoundThemeManager();
			}
			return m_instance;
		}
	}

	public float MusicVolume = 1.0f;
	public float GlobalVolume = 1.0f;
}
