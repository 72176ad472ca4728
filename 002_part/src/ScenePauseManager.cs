using UnityEngine;

// Pauses the level's own animations with the fight (the fighters and the camera pause themselves).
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
