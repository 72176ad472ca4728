// Stands in for the DataBundle data system's record handle: loads one record (at once here) and holds it until disposed.
using System;

public class DataBundleRecordHandle<T> : IDisposable where T : class
{
	public T Data { get; private set; }
	public bool IsLoaded { get; private set; }

	public DataBundleRecordHandle(DataBundleRecordTable table, string key)
	{
		Data = DataBundleRuntime.Instance.InitializeRecord<T>(table, key);
		IsLoaded = true;
	}

	public DataBundleRecordHandle(DataBundleRecordKey recordKey)
	{
		Data = recordKey.InitializeRecord<T>();
		IsLoaded = true;
	}

	public void Dispose()
	{
		Data = null;
		IsLoaded = false;
	}
}
