// Stands in for the Britevia UI framework's input manager: keeps the exclusive input containers; the one of
// highest priority (the latest among equals) that is shown holds the input.
using System.Collections.Generic;
using UnityEngine;

public class InputManager : SingletonMonoBehaviour<InputManager>
{
	class Container { public GameObject obj; public int priority; }
	readonly List<Container> m_exclusive = new List<Container>();

	public void AddExclusiveInputContainer(GameObject obj, int priority, BriteviaState_MetadataSchema.InputLayerType layerType)
	{
		if (layerType == BriteviaState_MetadataSchema.InputLayerType.Exclusive)
		{
			m_exclusive.Add(new Container { obj = obj, priority = priority });
		}
	}

	public void RemoveExclusiveInputContainer(GameObject obj, int priority)
	{
		m_exclusive.RemoveAll(c => c.obj == obj && c.priority == priority);
	}

	public GameObject ExclusiveContainer
	{
		get
		{
			m_exclusive.RemoveAll(c => c.obj == null);
			Container top = null;
			foreach (Container c in m_exclusive)
			{
				if (c.obj.active && (top == null || c.priority >= top.priority)) top = c;
			}
			return top != null ? top.obj : null;
		}
	}
}
