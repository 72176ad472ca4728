// Stands in for the Britevia UI framework's persistent data cache: values kept by key through scene loads.
using System.Collections.Generic;
using UnityEngine;

public class BriteviaPersistentDataCache : SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>
{
	readonly Dictionary<string, object> m_data = new Dictionary<string, object>();

	public void Save(string key, object value)
	{
		m_data[key] = value;
		Debug.Log("Britevia data " + key + " = " + value);
	}

	// The value kept under key, or null.
	public object GetData(string key)
	{
		object value;
		return m_data.TryGetValue(key, out value) ? value : null;
	}
}
