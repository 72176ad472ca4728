/*
 * Loads the "Default" record of "ItemWorth" from the data bundle runtime. The instance is reloaded
 * whenever DataBundleRuntime.Instance is no longer the object it was loaded from.
 */
using UnityEngine;

[DataBundleClass]
public class ItemWorth
{
	public float StatBoostPerLevel;

	private static ItemWorth m_instance = null;
	private static DataBundleRuntime m_loadedFrom = null;
	public static ItemWorth instance
	{
		get
		{
			// The runtimes are compared by reference, so a new runtime object causes a fresh
			// InitializeRecord instead of returning the old record.
			if(m_instance == null || m_loadedFrom != DataBundleRuntime.Instance)
			{
				m_instance = DataBundleRuntime.Instance.InitializeRecord<ItemWorth>("ItemWorth", "Default");
				m_loadedFrom = DataBundleRuntime.Instance;
			}
			return m_instance;
		}
	}
}
