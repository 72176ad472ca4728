/*
 * Pauses or resumes the scene by disabling or enabling every Animation component, leaving out
 * those on objects that have a TaggedAnimPlayer.
 */
using UnityEngine;

public class ScenePauseManager : MonoBehaviour
{
	public static ScenePauseManager instance = null;

	public static bool Exists()
	{
		return instance != null;
	}

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public void SetPaused(bool paused)
	{
		foreach (Animation sceneAnimation in FindObjectsOfType(typeof(Animation)))
		{
			if (sceneAnimation.GetComponent<TaggedAnimPlayer>() == null)
			{
				sceneAnimation.enabled = !paused;
			}
		}
	}
}
