// Stands in for the DataBundle data system's table handle: loads every record of a table (at once here) and holds them until disposed.
using System;

public class DataBundleTableHandle<T> : IDisposable where T : class
{
	public T[] Data { get; private set; }
	public bool IsLoaded { get; private set; }

	public DataBundleTableHandle(DataBundleRecordTable table)
	{
		Data = table.InitializeRecords<T>();
		IsLoaded = true;
	}

	public void Dispose()
	{
		Data = null;
		IsLoaded = false;
	}
}
