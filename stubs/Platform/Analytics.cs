// Stands in for the analytics service: records the events the game logs (Events) and writes them to the log.
using System.Collections.Generic;
using UnityEngine;

public class Analytics
{
	public class Event
	{
		public string name;
		public string data;
		public int value1;
		public int value2;
	}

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

	public List<Event> Events = new List<Event>();

	public void LogEvent(string name, string data)
	{
		Record(name, data, 0, 0);
	}

	public void LogCustomEvent(string name, string data, int value1, int value2)
	{
		Record(name, data, value1, value2);
	}

	private void Record(string name, string data, int value1, int value2)
	{
		Event logged = new Event();
		logged.name = name;
		logged.data = data;
		logged.value1 = value1;
		logged.value2 = value2;
		Events.Add(logged);
		Debug.Log(string.Format("Analytics: {0} \"{1}\" {2} {3}", name, data, value1, value2));
	}
}
