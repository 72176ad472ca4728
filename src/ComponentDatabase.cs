/*
 * Lazy singleton giving enumeration over the records of the Components data bundle table.
 */
using System.Collections.Generic;

public class ComponentDatabase
{
	private static ComponentDatabase m_instance = null;
	public static ComponentDatabase instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = new ComponentDatabase();
			}
			return m_instance;
		}
	}

	public DataBundleRecordTable componentTable = "Components";

	public IEnumerable<ComponentData> iter()
	{
		return componentTable.EnumerateRecords<ComponentData>();
	}
}
