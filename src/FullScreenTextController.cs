/*
 * Shows localized combat banners on two texts, a main one and a bonus one, each with its own
 * countdown. Every Do method formats a string tag into a text, activates the text and sets its
 * timer. Update counts both timers down and hides each text when its timer expires. The last
 * instance to wake becomes the static instance.
 */
using UnityEngine;

public class FullScreenTextController : MonoBehaviour
{
	public static FullScreenTextController instance = null;

	public BriteviaText text;
	public BriteviaText bonusText;

	private float mTextTimeLeft;
	private float mBonusTimeLeft;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		// Only the current instance clears the reference, so one that has since taken over is
		// kept.
		if (instance == this)
		{
			instance = null;
		}
	}

	public void DoFinishHimText(float time)
	{
		Show(text, "Combat_FinishHim", time, ref mTextTimeLeft);
	}

	public void DoFatalityText(float time)
	{
		Show(text, "Combat_Fatality", time, ref mTextTimeLeft);
	}

	public void DoTapNowText(float time)
	{
		Show(text, "Combat_TapNow", time, ref mTextTimeLeft);
	}

	public void DoAttackNowText(float time)
	{
		Show(text, "Combat_AttackNow", time, ref mTextTimeLeft);
	}

	public void DoParryText(float time)
	{
		Show(text, "Combat_Parry", time, ref mTextTimeLeft);
	}

	public void DoFatalityXPBouns(float time, int xp)
	{
		Show(bonusText, "Combat_FatalityXPBonus", time, ref mBonusTimeLeft, xp);
	}

	private void Show(BriteviaText shownText, string tag, float time, ref float timeLeft, params object[] values)
	{
		// The values fill the format's placeholders; the XP bonus passes its xp amount as {0}.
		shownText.Text = string.Format(StringUtils.GetStringFromStringTag(tag), values);
		shownText.gameObject.active = true;
		timeLeft = time;
		Debug.Log("FullScreenText: " + shownText.Text);
	}

	void Update()
	{
		Hide(text, ref mTextTimeLeft);
		Hide(bonusText, ref mBonusTimeLeft);
	}

	private void Hide(BriteviaText shownText, ref float timeLeft)
	{
		if (timeLeft > 0.0f)
		{
			// Dividing by timeScale gives unscaled seconds, so slow motion doesn't stretch a
			// banner: at timeScale 0.5, a scaled step of 0.01 counts as 0.02.
			timeLeft -= Time.deltaTime / Time.timeScale;
			if (timeLeft <= 0.0f)
			{
				shownText.gameObject.active = false;
			}
		}
	}
}
