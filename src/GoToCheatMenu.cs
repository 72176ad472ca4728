using UnityEngine;

public class GoToCheatMenu : MonoBehaviour {
	
	private bool hit = false;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	/// <summary>
	/// Both scene names must be included in the build settings to load.
	/// </summary>
	public void GoToCheat()
	{
		Application.LoadLevel("Cheat");
	}
	
	public void GoToOptions()
	{
		Application.LoadLevel("Options");
	}
}
