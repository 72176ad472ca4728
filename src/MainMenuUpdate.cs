/*
 * Swings the parallax sprite back and forth around its start position by paralaxDistance times the
 * sine of elapsed time over paralaxSpeed. A speed of 1 gives one full swing about every 6.28
 * seconds.
 */
using UnityEngine;

public class MainMenuUpdate : MonoBehaviour 
{	
	public Transform paralaxSprite;
	private Vector3 paralaxStartPosition;
	
	public Vector3 paralaxDistance = new Vector3(0,0,0);
	public float paralaxSpeed = 1;
	private Vector3 foregroundOffset = new Vector3(0,0,0);
	float currentTime = 0;
	
	void Start()
	{
		if (paralaxSprite)
		{
			paralaxStartPosition = paralaxSprite.transform.position;
		}
	}
	// Update is called once per frame
	void Update () 
	{
		currentTime += Time.deltaTime;
		foregroundOffset = paralaxDistance * Mathf.Sin(currentTime / paralaxSpeed);

		if(!paralaxSprite)
		{
			Debug.Log("No paralax object found");
		}
		else
		{
			paralaxSprite.transform.position = paralaxStartPosition + foregroundOffset;
		}
	}
}
