/*
 * Lazy singleton that reads the CombatNumbers data bundle table into a dictionary and answers
 * lookups from it.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombatNumbersTable
{
	private static CombatNumbersTable m_instance = null;
	public static CombatNumbersTable instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = new CombatNumbersTable();
			}
			return m_instance;
		}
	}

	public DataBundleRecordTable numbersTable = "CombatNumbers";

	private Dictionary<ECombatNumber, float> m_values;
	private DataBundleRuntime m_loadedFrom = null;

	public float GetValue(ECombatNumber number)
	{
		// The dictionary is rebuilt whenever DataBundleRuntime.Instance differs from the one last
		// read, which includes the first call, since the stored runtime starts as null.
		if(m_loadedFrom != DataBundleRuntime.Instance)
		{
			m_values = new Dictionary<ECombatNumber, float>();
			foreach(CombatNumberData data in numbersTable.EnumerateRecords<CombatNumberData>())
			{
				m_values[data.number] = data.value;
			}
			m_loadedFrom = DataBundleRuntime.Instance;
		}
		float value;
		if(!m_values.TryGetValue(number, out value))
		{
			// A missing number logs a warning and returns 0.
			Debug.LogWarning("CombatNumbersTable: no value for " + number);
		}
		return value;
	}
}
