/*
 * Drives the screen-effect amounts for rage and finisher. Coroutines fade rageAmount and
 * finisherAmount toward 0 or 1, and Update decays a finisher flash that PlayerAttackResolved sets
 * to full. The instance handle is set in Awake and cleared on destroy only if it still points
 * here.
 */
using System.Collections;
using UnityEngine;

public class RagePostProcController : MonoBehaviour
{
	public static RagePostProcController instance = null;

	public float fadeTime = 0.5f;
	public float flashTime = 0.25f;

	// How much of each look the screen shows, 0 to 1.
	public float rageAmount = 0.0f;
	public float finisherAmount = 0.0f;
	public float finisherFlash = 0.0f;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public IEnumerator EnableRage(bool enable)
	{
		float target = enable ? 1.0f : 0.0f;
		// The exact comparison ends the loop because Step snaps to the target once it is within
		// one step.
		while (rageAmount != target)
		{
			rageAmount = Step(rageAmount, target);
			yield return null;
		}
	}

	public IEnumerator EnableFinisher(bool enable)
	{
		float target = enable ? 1.0f : 0.0f;
		while (finisherAmount != target)
		{
			finisherAmount = Step(finisherAmount, target);
			yield return null;
		}
	}

	public void PlayerAttackResolved()
	{
		finisherFlash = 1.0f;
	}

	private float Step(float value, float target)
	{
		// Dividing by timeScale makes the fade run in real time. For example, with fadeTime 0.5
		// and 60 real frames per second, each step is about 0.033, so a full fade takes about 30
		// frames.
		float step = Time.deltaTime / Time.timeScale / fadeTime;
		return Mathf.Abs(target - value) <= step ? target : value + (target > value ? step : -step);
	}

	void Update()
	{
		// The flash falls from 1 to 0 over flashTime real seconds and never goes below 0.
		finisherFlash = Mathf.Max(0.0f, finisherFlash - Time.deltaTime / Time.timeScale / flashTime);
	}
}
