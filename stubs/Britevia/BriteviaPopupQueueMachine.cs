// Stands in for the Britevia UI framework's popup queue: the popups shown, newest on top; popping hides the top
// one and shows the one below again.
using System.Collections.Generic;
using UnityEngine;

public class BriteviaPopupQueueMachine : MonoBehaviour
{
	readonly List<BriteviaState_Prefab> m_queue = new List<BriteviaState_Prefab>();

	// The queue the scene holds, or a new one.
	public static BriteviaPopupQueueMachine Find()
	{
		BriteviaPopupQueueMachine machine = FindObjectOfType(typeof(BriteviaPopupQueueMachine)) as BriteviaPopupQueueMachine;
		return machine != null ? machine : new GameObject("BriteviaPopupQueueMachine").AddComponent<BriteviaPopupQueueMachine>();
	}

	// The popup on top (a state with no object when none is shown).
	public BriteviaState_Prefab GetCurrentState()
	{
		m_queue.RemoveAll(s => s.statePrefab == null);
		return m_queue.Count > 0 ? m_queue[m_queue.Count - 1] : new BriteviaState_Prefab(null);
	}

	public void Push(GameObject popup)
	{
		m_queue.RemoveAll(s => s.statePrefab == popup);
		m_queue.Add(new BriteviaState_Prefab(popup));
		BriteviaActionSender.Show(popup);
	}

	public void Pop()
	{
		BriteviaState_Prefab top = GetCurrentState();
		if (!top.HasStatePrefab()) return;
		m_queue.Remove(top);
		BriteviaActionSender.Hide(top.statePrefab);
		BriteviaState_Prefab below = GetCurrentState();
		if (below.HasStatePrefab()) BriteviaActionSender.Show(below.statePrefab);
	}

	public void Clear()
	{
		foreach (BriteviaState_Prefab state in m_queue)
		{
			if (state.statePrefab != null) BriteviaActionSender.Hide(state.statePrefab);
		}
		m_queue.Clear();
	}
}
