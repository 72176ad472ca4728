/// <summary>
/// Lazily created single holder of the store item record table, named StoreItems.
/// </summary>
public class StoreItemDatabase
{
	private static StoreItemDatabase m_instance = null;
	public static StoreItemDatabase instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = new StoreItemDatabase();
			}
			return m_instance;
		}
	}

	public DataBundleRecordTable storeItemData = "StoreItems";
}
