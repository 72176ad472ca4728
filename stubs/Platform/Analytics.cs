// Stands in for the analytics service: writes the events the game logs to the log.
using UnityEngine;

public class Analytics
{
	private static Analytics m_instance = null;
	public static Analytics instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = new Analytics();
			}
			return m_instance;
		}
	}

	public void LogEvent(string name, string data)
	{
		Debug.Log(string.Format("Analytics: {0} \"{1}\"", name, data));
	}

	public void LogCustomEvent(string name, string data, int value1, int value2)
	{
		Debug.Log(string.Format("Analytics: {0} \"{1}\" {2} {3}", name, data, value1, value2));
	}
}
