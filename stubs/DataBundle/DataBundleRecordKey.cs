// Stands in for the DataBundle data system's record link: "Table.Key" names one record, a bare "Table" a whole table.
public class DataBundleRecordKey
{
	private string m_value;

	public DataBundleRecordKey(string value)
	{
		m_value = value;
	}

	public static implicit operator DataBundleRecordKey(string value)
	{
		return new DataBundleRecordKey(value);
	}

	private string Table
	{
		get
		{
			int split = m_value.IndexOf(DataBundleRuntime.separator);
			return split < 0 ? m_value : m_value.Substring(0, split);
		}
	}

	private string Key
	{
		get
		{
			int split = m_value.IndexOf(DataBundleRuntime.separator);
			return split < 0 ? null : m_value.Substring(split + 1);
		}
	}

	public T InitializeRecord<T>() where T : class
	{
		return DataBundleRuntime.Instance.InitializeRecord<T>(Table, Key);
	}

	// The linked record, or every record of the linked table.
	public T[] InitializeRecords<T>() where T : class
	{
		if(Key == null)
		{
			return new DataBundleRecordTable(Table).InitializeRecords<T>();
		}
		T record = InitializeRecord<T>();
		return record != null ? new T[] { record } : new T[0];
	}

	public override string ToString()
	{
		return m_value;
	}
}
