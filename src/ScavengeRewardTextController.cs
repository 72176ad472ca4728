/*
 * Floats a text object along moveDirection while fading its alpha to zero over lifetime seconds,
 * then destroys it.
 */
using UnityEngine;

public class ScavengeRewardTextController : MonoBehaviour 
{
	float          timer;
	Vector3        startPosition;
	BriteviaText       textScript;
	Color          startColor;
	Color          goalColor;
	
	public float   lifetime        = 1.0f;
	public Vector3 moveDirection   = new Vector3(0.0f, 100.0f, 0.0f);
	bool           firstUpdate     = true;
	
	void Start ()
	{
		startPosition = transform.position;
		textScript = GetComponent<BriteviaText>();		
	}
	
	void Update ()
	{		
		// The start and goal colors are captured once, on the first frame, so the fade runs from
		// the text's color at that moment.
		if ( firstUpdate )
		{
			firstUpdate = false;
		
			if ( textScript != null )
			{
				startColor = textScript.RendererColor;
				goalColor = new Color( startColor.r, startColor.g, startColor.b, 0.0f );;
			}
			
		}		
		
		timer += Time.deltaTime;
		if ( timer > lifetime )
		{
			Destroy( gameObject );
		}
		else
		{
			// Example: with lifetime 1.0 and timer 0.5, the object sits 50 units above its start
			// at half its starting alpha.
			float prct = timer / lifetime;			
			
			transform.position = startPosition + ( prct * moveDirection );
			
			if ( textScript != null )
			{				
				textScript.RendererColor = Color.Lerp(startColor, goalColor, prct);
			}
		}
	}
}
