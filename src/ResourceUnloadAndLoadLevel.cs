using UnityEngine;
using System.Collections;

public class ResourceUnloadAndLoadLevel : MonoBehaviour {
	
	public string LevelName;
	// Use this for initialization
	IEnumerator Start ()
	{
		Resources.UnloadUnusedAssets();
		// Waits one frame between requesting the unload and loading the next level.
		yield return null;
		Application.LoadLevel(LevelName);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
