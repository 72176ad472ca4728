using UnityEngine;

public class SceneObjectsSpawner : MonoBehaviour
{
	public const string kPrefabFolder = "SceneObjects/";

	public ESceneObjects objectToLoad = ESceneObjects.SCENE_OBJECTS_COUNT;

	/// <summary>
	/// The spawner loads "SceneObjects/" plus the enum name in its Start, then removes itself.
	/// </summary>
	public static void CreateSceneObjectSpawner(ESceneObjects sceneObject)
	{
		GameObject spawner = new GameObject("SceneObjectsSpawner_" + sceneObject);
		spawner.AddComponent<SceneObjectsSpawner>().objectToLoad = sceneObject;
	}

	// Spawns in Start, as the object to load is set after the component is added.
	void Start()
	{
		GameObject spawned = Instantiate(Resources.Load(kPrefabFolder + objectToLoad)) as GameObject;
		spawned.name = objectToLoad.ToString();
		Destroy(gameObject);
	}
}
