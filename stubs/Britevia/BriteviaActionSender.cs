// Stands in for the Britevia UI framework's action dispatch. An action goes to the IBriteviaActionHandler
// components up the sender's hierarchy, then to the global handler (BriteviaGlobalActionHandler); if none consumed
// it, the default handling runs: MENU_<NAME> shows the object named Menu_<NAME> (the name compared ignoring case)
// and hides the other Menu_ objects beside it, MENU_<NAME>_NONE hides Menu_<NAME>, POPUP_<NAME> shows Popup_<NAME>
// on top of the popup queue, POPUP_NONE hides every popup, QUEUEMACHINE_POP hides the top popup. Every object is
// then told of the action (OnBriteviaAction). Hiding remembers the parts that were showing; showing brings back
// those, leaving hidden what the game hid.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class BriteviaActionSender
{
	// The menu the last MENU_ action showed.
	public static GameObject CurrentMenu { get; private set; }

	// Per object hidden here, the parts of it that were showing.
	static readonly Dictionary<GameObject, List<GameObject>> m_hidden = new Dictionary<GameObject, List<GameObject>>();

	// An object's showing parts are hidden. Those of a showing object, or of one hidden here, are remembered; one the
	// scene hid shows all of it again.
	public static void Hide(GameObject go)
	{
		List<GameObject> parts = new List<GameObject>();
		foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
		{
			if (t.gameObject.active) parts.Add(t.gameObject);
		}
		if (go.active) m_hidden[go] = parts;
		else if (m_hidden.ContainsKey(go)) m_hidden[go].AddRange(parts);
		foreach (GameObject part in parts) part.active = false;
	}

	// A hidden object shows the parts it hid here, or all of it when the scene hid it. The object itself comes last, so
	// what it sets up on showing stays as it sets it.
	public static void Show(GameObject go)
	{
		if (go.active) return;
		List<GameObject> parts;
		if (m_hidden.TryGetValue(go, out parts)) m_hidden.Remove(go);
		else parts = new List<Transform>(go.GetComponentsInChildren<Transform>(true)).ConvertAll(t => t.gameObject);
		for (int i = parts.Count - 1; i >= 0; i--)
		{
			if (parts[i]) parts[i].active = true;
		}
		go.active = true;
	}

	public static void SendBriteviaAction(string action, GameObject sender, object data = null)
	{
		Debug.Log("Britevia action " + action + (sender != null ? " from " + sender.name : ""));
		if (!Dispatch(action, sender, data))
		{
			DefaultHandling(action);
		}
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
		{
			go.SendMessage("OnBriteviaAction", action, SendMessageOptions.DontRequireReceiver);
		}
	}

	static bool Dispatch(string action, GameObject sender, object data)
	{
		for (Transform t = sender != null ? sender.transform : null; t != null; t = t.parent)
		{
			foreach (IBriteviaActionHandler handler in t.GetComponents<IBriteviaActionHandler>())
			{
				if (handler.HandleAction(action, sender, data)) return true;
			}
		}
		BriteviaGlobalActionHandler global = UnityEngine.Object.FindObjectOfType(typeof(BriteviaGlobalActionHandler)) as BriteviaGlobalActionHandler;
		return global != null && global.HandleGlobalAction(action, sender, data);
	}

	static void DefaultHandling(string action)
	{
		if (action == "QUEUEMACHINE_POP")
		{
			BriteviaPopupQueueMachine.Find().Pop();
			Debug.Log("Britevia: popup on top now " + BriteviaPopupQueueMachine.Find().GetCurrentState().statePrefab);
		}
		else if (action == "POPUP_NONE")
		{
			BriteviaPopupQueueMachine.Find().Clear();
			foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
			{
				if (go.name.StartsWith("Popup_", StringComparison.OrdinalIgnoreCase)) Hide(go);
			}
			Debug.Log("Britevia: popups hidden");
		}
		else if (action.StartsWith("POPUP_"))
		{
			GameObject popup = FindNamed(action);
			if (popup == null) return;
			BriteviaPopupQueueMachine.Find().Push(popup);
			Debug.Log("Britevia: showing " + popup.name);
		}
		else if (action.StartsWith("MENU_") && action.EndsWith("_NONE"))
		{
			GameObject menu = FindNamed(action.Substring(0, action.Length - "_NONE".Length));
			if (menu == null) return;
			Hide(menu);
			Debug.Log("Britevia: hiding " + menu.name);
		}
		else if (action.StartsWith("MENU_"))
		{
			GameObject menu = FindNamed(action);
			if (menu == null) return;
			foreach (GameObject other in Resources.FindObjectsOfTypeAll(typeof(GameObject)))
			{
				if (other != menu && other.transform.parent == menu.transform.parent && other.name.StartsWith("Menu_", StringComparison.OrdinalIgnoreCase))
				{
					Hide(other);
				}
			}
			Show(menu);
			CurrentMenu = menu;
			Debug.Log("Britevia: showing " + menu.name);
		}
	}

	// The scene object (shown or hidden) named as the action, ignoring case.
	static GameObject FindNamed(string action)
	{
		foreach (GameObject go in Resources.FindObjectsOfTypeAll(typeof(GameObject)))
		{
			if (string.Equals(go.name, action, StringComparison.OrdinalIgnoreCase)) return go;
		}
		Debug.LogWarning("Britevia: no object named " + action);
		return null;
	}
}
