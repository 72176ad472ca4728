// Stands in for the Britevia UI framework's self-spawning singleton: Instance is the T the scene holds, or a new
// one on its own object that lives through scene loads.
using UnityEngine;

public class SingletonSpawningMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null) instance = FindObjectOfType(typeof(T)) as T;
			if (instance == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				instance = go.AddComponent<T>();
			}
			return instance;
		}
	}
}
