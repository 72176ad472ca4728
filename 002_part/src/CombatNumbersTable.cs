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

	private float[] m_values;
	private bool[] m_found;
	private bool[] m_warned;
	private DataBundleRuntime m_loadedFrom = null;

	public float GetValue(ECombatNumber number)
	{
		if(m_loadedFrom != DataBundleRuntime.Instance)
		{
			LoadValues();
		}
		if(!m_found[(int)number] && !m_warned[(int)number])
		{
			Debug.LogWarning("CombatNumbersTable: no value for " + number);
			m_warned[(int)number] = true;
		}
		return m_values[(int)number];
	}

	private void LoadValues()
	{
		m_values = new float[(int)ECombatNumber.COMBAT_NUMBER_COUNT];
		m_found = new bool[(int)ECombatNumber.COMBAT_NUMBER_COUNT];
		m_warned = new bool[(int)ECombatNumber.COMBAT_NUMBER_COUNT];
		foreach(CombatNumberData data in numbersTable.EnumerateRecords<CombatNumberData>())
		{
			m_values[(int)data.number] = data.value;
			m_found[(int)data.number] = true;
		}
		m_loadedFrom = DataBundleRuntime.Instance;
	}
}
