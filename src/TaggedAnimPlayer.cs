/*
 * Wraps an Animation component to play one tracked clip at a time. Speed and pause are kept apart,
 * so pausing doesn't lose the set speed. PlayAnim restarts the named clip and calls the started
 * callback. LateUpdate waits for a clip that doesn't loop to stop or reach its length, reports it
 * once through the done callback, and then falls back to the base clip unless that callback
 * started another.
 */
using UnityEngine;

public class TaggedAnimPlayer : MonoBehaviour
{
	public delegate void TaggedAnimCallback(string animName);

	public TaggedAnimCallback animStartedCallback;
	public TaggedAnimCallback animDoneCallback;

	public Animation jointAnimation;

	private string mCurrAnim = string.Empty;
	private float mCurrSpeed = 1.0f;
	/// <summary>
	/// True until a clip is started, so LateUpdate reports nothing before the first PlayAnim.
	/// </summary>
	private bool mDoneReported = true;
	private bool mPaused = false;
	private string mBaseAnim = string.Empty;

	void Awake()
	{
		if (jointAnimation == null)
		{
			// With no Animation assigned, the first one on this object or its children is used.
			jointAnimation = GetComponentInChildren<Animation>();
		}
	}

	public AnimationState this[string animName]
	{
		get { return jointAnimation[animName]; }
	}

	public string currAnim
	{
		get { return mCurrAnim; }
	}

	public AnimationState currAnimState
	{
		get { return jointAnimation[mCurrAnim]; }
	}

	public float currAnimTime
	{
		get { return currAnimState != null ? currAnimState.time : 0.0f; }
		set { if (currAnimState != null) currAnimState.time = value; }
	}

	public float currAnimNormalizedTime
	{
		// A zero-length clip reads 0 instead of dividing; e.g. time 1.5 of a 3 s clip reads 0.5.
		get { return currAnimState != null && currAnimState.length > 0.0f ? currAnimState.time / currAnimState.length : 0.0f; }
		set { if (currAnimState != null) currAnimState.time = value * currAnimState.length; }
	}

	public float currAnimSpeed
	{
		get { return mCurrSpeed; }
		set
		{
			mCurrSpeed = value;
			// While paused the speed is only stored; unpausing applies it.
			if (currAnimState != null && !mPaused)
			{
				currAnimState.speed = value;
			}
		}
	}

	// A paused player holds its clip where it is.
	public bool paused
	{
		get { return mPaused; }
		set
		{
			mPaused = value;
			if (currAnimState != null)
			{
				currAnimState.speed = value ? 0.0f : mCurrSpeed;
			}
		}
	}

	// The clip played when one that doesn't loop ends and nothing else was started; empty for none.
	public void SetBaseAnim(string animName)
	{
		mBaseAnim = animName;
	}

	public bool IsPlaying(string animName)
	{
		return jointAnimation.IsPlaying(animName);
	}

	public void PlayAnim(string animName)
	{
		PlayAnim(animName, 0.0f, 1.0f);
	}

	public void PlayAnim(string animName, float blendTime)
	{
		PlayAnim(animName, blendTime, 1.0f);
	}

	// Starts the clip from its beginning (poses are not blended here, so blendTime has no effect).
	public void PlayAnim(string animName, float blendTime, float speed)
	{
		AnimationState state = jointAnimation[animName];
		if (state == null)
		{
			Debug.LogWarning(name + ": no animation " + animName);
			return;
		}
		// Stopping first rewinds the clip, so playing the current clip again starts it over.
		jointAnimation.Stop(animName);
		jointAnimation.Play(animName);
		mCurrAnim = animName;
		mCurrSpeed = speed;
		state.speed = mPaused ? 0.0f : speed;
		mDoneReported = false;

		if (animStartedCallback != null)
		{
			animStartedCallback(animName);
		}
	}

	void LateUpdate()
	{
		AnimationState state = currAnimState;
		if (mDoneReported || state == null || state.wrapMode == WrapMode.Loop)
		{
			return;
		}
		if (!jointAnimation.IsPlaying(mCurrAnim) || state.time >= state.length)
		{
			mDoneReported = true;
			if (animDoneCallback != null)
			{
				animDoneCallback(mCurrAnim);
			}
			// A done callback that starts another clip clears mDoneReported, and the base clip is
			// then skipped.
			if (mDoneReported && !string.IsNullOrEmpty(mBaseAnim))
			{
				PlayAnim(mBaseAnim);
			}
		}
	}
}
