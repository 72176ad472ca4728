/// <summary>
/// Lazily created single holder of the texture record table, named Textures.
/// </summary>
public class TextureDatabase
{
	private static TextureDatabase m_instance = null;
	public static TextureDatabase instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = new TextureDatabase();
			}
			return m_instance;
		}
	}

	public DataBundleRecordTable mTextureTable = "Textures";
}
