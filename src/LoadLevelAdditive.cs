/*
 * On Awake, additively loads the scene LevelName, asynchronously when IsAsync is true.
 */
using UnityEngine;

public class LoadLevelAdditive : MonoBehaviour {
	
	public string LevelName = "StartScene";
	public bool IsAsync = true;
	
	private void Awake()
	{
		if( IsAsync )
		{
			Application.LoadLevelAdditiveAsync(LevelName);
		}
		else
		{
			Application.LoadLevelAdditive(LevelName);
		}
	}
}
