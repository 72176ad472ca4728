/*
 * Runs a tug-of-war for a blade clash. Reset starts it at zero progress. Each hero tap pushes the
 * progress up, and Update pulls it down by real time. When the progress reaches 1 the hero-win
 * callback runs once, and at -1 the enemy-win callback runs once. After that, taps and updates are
 * ignored until Reset is called again.
 */
using UnityEngine;

public class ClashManager
{
	public delegate void ClashFinishedCallback();

	public ClashFinishedCallback onEnemyWinCallback;
	public ClashFinishedCallback onHeroWinCallback;

	public float heroPushPerTap = 0.15f;
	public float enemyPushPerSecond = 0.35f;
	public float sineFrequency = 6.0f;

	private bool mActive = false;
	private float mProgress = 0.0f;
	private float mTime = 0.0f;

	public bool IsClashActive()
	{
		return mActive;
	}

	public void Reset()
	{
		mActive = true;
		mProgress = 0.0f;
		mTime = 0.0f;
	}

	// Ends the clash without a winner.
	public void Clear()
	{
		mActive = false;
		mProgress = 0.0f;
	}

	public void IncrimentHeroTapCount(int taps)
	{
		if (mActive)
		{
			// With the default values, seven quick taps (7 × 0.15 = 1.05) win from zero.
			mProgress += taps * heroPushPerTap;
		}
	}

	public void Update()
	{
		if (!mActive)
		{
			return;
		}
		// Dividing by timeScale removes slow motion from the push; e.g. deltaTime 0.01 at
		// timeScale 0.5 counts as 0.02 s and pulls 0.35 × 0.02 = 0.007.
		float realDelta = Time.deltaTime / Time.timeScale;
		mTime += realDelta;
		mProgress -= enemyPushPerSecond * realDelta;

		if (mProgress >= 1.0f)
		{
			Finish(onHeroWinCallback);
		}
		else if (mProgress <= -1.0f)
		{
			Finish(onEnemyWinCallback);
		}
	}

	private void Finish(ClashFinishedCallback callback)
	{
		// The clamp leaves the interpolant at exactly ±1. mActive is cleared before the callback,
		// so a callback that calls Reset starts a fresh clash.
		mProgress = Mathf.Clamp(mProgress, -1.0f, 1.0f);
		mActive = false;
		if (callback != null)
		{
			callback();
		}
	}

	public float GetHeroProgressInterpolant()
	{
		return Mathf.Clamp(mProgress, -1.0f, 1.0f);
	}

	// A wobble of the locked blades, -1 to 1.
	public float GetSineValue()
	{
		return Mathf.Sin(mTime * sineFrequency);
	}
}
