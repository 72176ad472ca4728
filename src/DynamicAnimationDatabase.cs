/*
 * Singleton that loads animation clips from Resources under kClipFolder. Bulk loading is handed to
 * a DynamicAnimationLoader on the target object, which runs it as a coroutine.
 */
using UnityEngine;

public class DynamicAnimationDatabase
{
	public const string kClipFolder = "DynamicAnims/";

	public delegate void AnimsLoadedCallback();

	private static DynamicAnimationDatabase mInstance = null;
	public static DynamicAnimationDatabase instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new DynamicAnimationDatabase();
			}
			return mInstance;
		}
	}

	// Adds the clips to the object's animation, one a frame, then calls back.
	public void AddDynamicAnimToGameObjFromDatabase(string[] animNames, GameObject target, AnimsLoadedCallback callback)
	{
		// An existing loader is reused, so its list of loaded clips grows across calls.
		DynamicAnimationLoader loader = target.GetComponent<DynamicAnimationLoader>();
		if (loader == null)
		{
			loader = target.AddComponent<DynamicAnimationLoader>();
		}
		loader.StartCoroutine(loader.LoadAnims(animNames, callback));
	}

	public AnimationClip LoadClip(string animName)
	{
		// Returns null when no clip of that name exists there.
		return Resources.Load(kClipFolder + animName, typeof(AnimationClip)) as AnimationClip;
	}
}
