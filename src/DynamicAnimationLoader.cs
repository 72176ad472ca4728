/*
 * Coroutine that adds named clips to the first Animation among this object's children. It records
 * each clip it adds so that all of them can be removed together later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DynamicAnimationLoader : MonoBehaviour
{
	private List<string> mLoadedAnims = new List<string>();

	public IEnumerator LoadAnims(string[] animNames, DynamicAnimationDatabase.AnimsLoadedCallback callback)
	{
		Animation target = GetComponentInChildren<Animation>();
		foreach (string animName in animNames)
		{
			AnimationClip clip = DynamicAnimationDatabase.instance.LoadClip(animName);
			// Missing clips and names already on the animation are skipped without waiting, so
			// only added clips cost a frame.
			if (clip == null || target[animName] != null)
			{
				continue;
			}
			target.AddClip(clip, animName);
			mLoadedAnims.Add(animName);
			yield return null;
		}
		// The callback fires even when nothing was added.
		if (callback != null)
		{
			callback();
		}
	}

	public void RemoveAllLoadedDynanims()
	{
		Animation target = GetComponentInChildren<Animation>();
		foreach (string animName in mLoadedAnims)
		{
			target.RemoveClip(animName);
		}
		mLoadedAnims.Clear();
	}
}
