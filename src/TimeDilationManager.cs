/*
 * Slows game time while any dilation state is on. Update picks the lowest scale among the active
 * states, LateUpdate eases Time.timeScale toward it, and ResetOnFightFinished returns everything
 * to normal speed.
 */
using UnityEngine;

public class TimeDilationManager
{
	public float[] timeScales = { 0.6f, 0.8f, 0.25f, 0.5f, 1.0f };
	public float easeSpeed = 4.0f;

	private bool[] mStarted = new bool[(int)ETimeDilationState.TIME_DILATION_STATE_COUNT];
	private float mTargetScale = 1.0f;

	public void EnterState(ETimeDilationState state)
	{
		mStarted[(int)state] = true;
	}

	public void ExitStateIfStarted(ETimeDilationState state)
	{
		mStarted[(int)state] = false;
	}

	public void Update()
	{
		mTargetScale = 1.0f;
		for (int i = 0; i < timeScales.Length; ++i)
		{
			if (mStarted[i])
			{
				mTargetScale = Mathf.Min(mTargetScale, timeScales[i]);
			}
		}
	}

	public void LateUpdate()
	{
		// Dividing by the scale undoes its effect on deltaTime; e.g. easeSpeed 4 at 60 fps moves
		// about 0.067 per frame at any scale.
		float step = easeSpeed * Time.deltaTime / Time.timeScale;
		Time.timeScale = Mathf.Abs(mTargetScale - Time.timeScale) <= step ? mTargetScale : Time.timeScale + (mTargetScale > Time.timeScale ? step : -step);
	}

	public void ResetOnFightFinished()
	{
		for (int i = 0; i < mStarted.Length; ++i)
		{
			mStarted[i] = false;
		}
		mTargetScale = 1.0f;
		Time.timeScale = 1.0f;
	}
}
