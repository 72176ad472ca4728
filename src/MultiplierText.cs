/*
 * Floats a piece of text across the screen for a fixed time and then destroys its own object.
 */
using UnityEngine;

public class MultiplierText : MonoBehaviour
{
	public string text = string.Empty;
	public float horizontalMovement = 0.0f;
	public float verticalMovement = 20.0f;
	public float timeToLive = 1.0f;

	private BriteviaText mText;

	void Start()
	{
		// The text component is only created here, so changing the text field after Start has no
		// effect.
		mText = gameObject.AddComponent<BriteviaText>();
		mText.Localize = false;
		mText.Text = text;
		Debug.Log("MultiplierText: " + text);
		Destroy(gameObject, timeToLive);
	}

	void Update()
	{
		// The movement fields are units per second. For example, the default of 20 upward over the
		// default 1 s lifetime moves the text 20 units.
		transform.position += new Vector3(horizontalMovement, verticalMovement, 0.0f) * Time.deltaTime;
	}
}
