// Stands in for the analytics service's event context: the session state sent along with an event, as one compact string.
using UnityEngine;

public class AnalyticsEventData
{
	private static AnalyticsEventData m_instance = null;
	public static AnalyticsEventData instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = new AnalyticsEventData();
			}
			return m_instance;
		}
	}

	public string GetCompressedStringFromEventData()
	{
		return "platform=" + Application.platform + ";scene=" + Application.loadedLevelName + ";time=" + Mathf.RoundToInt(Time.realtimeSinceStartup);
	}
}
