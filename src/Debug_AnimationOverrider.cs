/*
 * Plays an object's animations one after another for inspection. It uses the configured names or,
 * when none are set, every clip on the player's joint animation.
 */
using System.Collections.Generic;
using UnityEngine;

public class Debug_AnimationOverrider : MonoBehaviour
{
	public string[] animations = new string[0];

	private TaggedAnimPlayer mAnimPlayer;
	private int mCurrent = -1;

	public virtual void Start()
	{
		mAnimPlayer = GetComponent<TaggedAnimPlayer>();
		if (animations.Length == 0)
		{
			List<string> names = new List<string>();
			foreach (AnimationState state in mAnimPlayer.jointAnimation)
			{
				names.Add(state.name);
			}
			animations = names.ToArray();
		}
		PlayNext();
	}

	void Update()
	{
		// Moves on when the current clip stops or its time reaches its length, so looping clips
		// still advance.
		if (animations.Length > 0 && (!mAnimPlayer.IsPlaying(mAnimPlayer.currAnim) || mAnimPlayer.currAnimTime >= mAnimPlayer.currAnimState.length))
		{
			PlayNext();
		}
	}

	private void PlayNext()
	{
		if (animations.Length > 0)
		{
			// Starts from -1, so the first call plays index 0 and later calls wrap: with three
			// names the order is 0, 1, 2, 0.
			mCurrent = (mCurrent + 1) % animations.Length;
			Debug.Log(name + ": playing " + animations[mCurrent]);
			mAnimPlayer.PlayAnim(animations[mCurrent]);
		}
	}
}
