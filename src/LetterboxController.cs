using UnityEngine;

public class LetterboxController : MonoBehaviour
{
	public static LetterboxController instance = null;

	public Transform topBar;
	public Transform bottomBar;
	public float barHeight = 96.0f;

	// 0 with the bars out of view, 1 with them in.
	public float amount = 0.0f;

	private float mTarget = 0.0f;
	private float mSpeed = 1.0f;
	private Vector3 mTopOut;
	private Vector3 mBottomOut;

	void Awake()
	{
		instance = this;
		// The starting places count as the out positions, so the bars must begin out of view.
		mTopOut = topBar.localPosition;
		mBottomOut = bottomBar.localPosition;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	// Slides the bars in or out at the speed (the whole way per second).
	public void EnableLetterbox(bool enable, float speed)
	{
		mTarget = enable ? 1.0f : 0.0f;
		mSpeed = speed;
	}

	void Update()
	{
		// Dividing by timeScale keeps the slide in real time when the game is slowed; at speed 2
		// the bars travel fully in half a second.
		float step = mSpeed * Time.deltaTime / Time.timeScale;
		// Snaps to the target when one step would pass it, so amount never overshoots 0 or 1.
		amount = Mathf.Abs(mTarget - amount) <= step ? mTarget : amount + (mTarget > amount ? step : -step);
		// With amount 0.5 and barHeight 96, each bar sits 48 units in from its starting place.
		topBar.localPosition = mTopOut + Vector3.down * barHeight * amount;
		bottomBar.localPosition = mBottomOut + Vector3.up * barHeight * amount;
	}
}
