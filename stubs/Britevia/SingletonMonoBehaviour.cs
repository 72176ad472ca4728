// Stands in for the Britevia UI framework's scene singleton: Instance is the T the scene holds (null if none has
// been); while a scene unloads, the one just destroyed still answers, as destroyed scripts do in the engine.
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				T found = FindObjectOfType(typeof(T)) as T;
				if (found != null) instance = found;
			}
			return instance;
		}
	}
}
