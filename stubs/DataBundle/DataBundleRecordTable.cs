// Stands in for the DataBundle data system's table link: the name of a record table.
using System.Collections.Generic;

public class DataBundleRecordTable
{
	private string m_name;

	public DataBundleRecordTable(string name)
	{
		m_name = name;
	}

	public static implicit operator DataBundleRecordTable(string name)
	{
		return new DataBundleRecordTable(name);
	}

	public static explicit operator string(DataBundleRecordTable table)
	{
		return table != null ? table.m_name : null;
	}

	// The table's records, built one by one in file order.
	public IEnumerable<T> EnumerateRecords<T>() where T : class
	{
		foreach(string key in DataBundleRuntime.Instance.GetRecordKeys(typeof(T), m_name, false))
		{
			yield return DataBundleRuntime.Instance.InitializeRecord<T>(this, key);
		}
	}

	// All the table's records in file order.
	public T[] InitializeRecords<T>() where T : class
	{
		return new List<T>(EnumerateRecords<T>()).ToArray();
	}

	public override string ToString()
	{
		return m_name;
	}
}
