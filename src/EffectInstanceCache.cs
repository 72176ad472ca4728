/*
 * Pools inactive copies of a prefab. mAll holds every copy made and mFree the ones available.
 * InstantiateEffect takes a copy from the free list or makes a new one, and Release deactivates a
 * copy and returns it to the free list; EffectCacheInstance calls Release when it finishes.
 * ClearCache destroys every copy and empties both lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectInstanceCache
{
	public GameObject mBasePrefab;

	private List<EffectCacheInstance> mFree = new List<EffectCacheInstance>();
	private List<EffectCacheInstance> mAll = new List<EffectCacheInstance>();

	public void SetCacheCount(int count)
	{
		// Tops the pool up to count copies but never shrinks it, and does nothing without a
		// prefab.
		while (mBasePrefab != null && mAll.Count < count)
		{
			Release(MakeInstance());
		}
	}

	// An inactive copy, switched on when activate is set; with returnWhenFinished it goes back to the pool when it ends.
	public GameObject InstantiateEffect(bool activate, bool returnWhenFinished)
	{
		if (mBasePrefab == null)
		{
			return null;
		}
		// Takes the most recently released copy. With the free list empty a new copy is made,
		// which grows mAll.
		EffectCacheInstance instance = mFree.Count > 0 ? mFree[mFree.Count - 1] : MakeInstance();
		mFree.Remove(instance);
		instance.returnWhenFinished = returnWhenFinished;
		// Detached from any earlier parent so the caller places it afresh.
		instance.transform.parent = null;
		if (activate)
		{
			instance.gameObject.SetActiveRecursively(true);
		}
		return instance.gameObject;
	}

	public void Release(EffectCacheInstance instance)
	{
		instance.gameObject.SetActiveRecursively(false);
		// Releasing a copy twice still leaves it in the free list only once.
		if (!mFree.Contains(instance))
		{
			mFree.Add(instance);
		}
	}

	public void ClearCache()
	{
		foreach (EffectCacheInstance instance in mAll)
		{
			if (instance != null)
			{
				Object.Destroy(instance.gameObject);
			}
		}
		mAll.Clear();
		mFree.Clear();
	}

	private EffectCacheInstance MakeInstance()
	{
		GameObject copy = Object.Instantiate(mBasePrefab) as GameObject;
		copy.SetActiveRecursively(false);
		EffectCacheInstance instance = copy.AddComponent<EffectCacheInstance>();
		instance.cache = this;
		mAll.Add(instance);
		return instance;
	}
}
