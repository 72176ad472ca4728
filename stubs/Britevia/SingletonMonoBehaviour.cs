// Stands in for the Britevia UI framework's scene singleton: Instance is the T the scene holds (null if none).
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null) instance = FindObjectOfType(typeof(T)) as T;
			return instance;
		}
	}
}
