/*
 * Spawns or toggles configured effect prefabs, either from a text message carrying an index or
 * when a move whose ID is listed lands. Initialize must run first: it pre-instantiates cached
 * entries, hidden, into a list kept index-aligned with effects. Triggering a cached entry shows
 * its existing instance, while an uncached entry is instantiated afresh each time. Either way the
 * object is then attached to a named bone or moved onto a named anchor object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EnemyEffectsContainer 
{
	#region Internal Data
	
	[System.Serializable]
	public class EnemyEffectEntry
	{
		public GameObject effect = null;
		public bool cache = false;
		public string boneToAttachTo = string.Empty;
		public string objectToSpawnOn = string.Empty;
		public List<int> moveIDsHitTotrigger = new List<int>();
	}
	
	#endregion
	
	#region Member Variables.
	
	public List<EnemyEffectEntry> effects = new List<EnemyEffectEntry>();
	private List<GameObject> cachedEffects = new List<GameObject>();
	
	#endregion
	
	#region Init
	public void Initialize()
	{
		cachedEffects.Capacity = effects.Count;
		for (int count = 0; count < effects.Count; ++count)
		{
			// Uncached entries get a null slot so that cachedEffects[i] always matches effects[i].
			if (effects[count].cache)
			{
				cachedEffects.Add(GameObject.Instantiate(effects[count].effect) as GameObject);
				cachedEffects[count].SetActiveRecursively(false);
			}
			else
			{
				cachedEffects.Add(null);	
			}
		}
	}
	
	/// <summary>
	/// Destroys only the cached instances; uncached spawns are not tracked.
	/// </summary>
	public void CleanUp()
	{
		foreach (var effect in cachedEffects)
		{
			if (effect != null)
			{
				GameObject.Destroy(effect);	
			}
		}
	}
	#endregion
	
	#region External Message Passing
	public void HandleRequest(string message)
	{
		//Split at the space.
		string[] sep = message.Split(new char[] {' '});
		if (sep.Length == 2)
		{
			int index = int.Parse(sep[1]);
			TriggerEffect(index, true);
		}
		else 
		{
			Debug.LogError("EnemyEffectContainer string parse error.");	
		}
	}
	
	#endregion
	
	#region Attack Messaging
	public void OnAttackLand(int moveID)
	{
		for (int count = 0; count < effects.Count; ++count)
		{
			// An effect that lists the move ID twice is triggered twice.
			foreach (var id in effects[count].moveIDsHitTotrigger)
			{
				if (id == moveID)
				{
					TriggerEffect(count, true);
				}	
			}
		}
	}
	#endregion
	
	#region Spawning
	
	void TriggerEffect(int index, bool active)
	{
		// An out-of-range index, from a message or elsewhere, is ignored.
		if (index < 0 || index >= effects.Count)
		{
			return;	
		}
		
		if (effects[index].cache)
		{
			ToggleCachedEffect(index, active);
		}
		else if (active)
		{
			TriggerNonCachedEffect(index);	
		}
	}
	
	void TriggerNonCachedEffect(int index)
	{
		GameObject obj = GameObject.Instantiate(effects[index].effect) as GameObject;
		LineUpObject(index, obj);	
	}
	
	void ToggleCachedEffect( int index, bool active)
	{
		GameObject obj = cachedEffects[index];
		obj.SetActiveRecursively(active);
		LineUpObject(index, obj);
	}
	
	void LineUpObject(int index, GameObject obj)
	{
		// A bone attachment happens only for an unparented object, so a cached instance keeps its
		// bone after the first trigger. Otherwise, if an anchor name is set, the object is snapped
		// to that anchor's position and rotation.
		if (obj.transform.parent == null && effects[index].boneToAttachTo != string.Empty)
		{
			GameObject bone = GameObject.Find(effects[index].boneToAttachTo);
			if (bone != null)
			{
				obj.transform.parent = bone.transform;	
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localRotation = Quaternion.identity;
			}
		}
		else if (effects[index].objectToSpawnOn != string.Empty)
		{
			GameObject anchor = GameObject.Find(effects[index].objectToSpawnOn);
			if (anchor != null)
			{
				obj.transform.position = anchor.transform.position;
				obj.transform.rotation = anchor.transform.rotation;
			}
		}
	}
	#endregion
}
