/*
 * Scene singleton showing one message at a time. SetText shows it and restarts the timer. Update
 * hides it once displayTime seconds of unscaled time have passed.
 */
using UnityEngine;

public class CombatTextManager : MonoBehaviour
{
	public static CombatTextManager instance = null;

	public BriteviaText text;
	public float displayTime = 1.0f;

	private float mTimeLeft;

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

	public void SetText(string newText)
	{
		Debug.Log("CombatText: " + newText);
		text.Text = newText;
		text.gameObject.active = true;
		mTimeLeft = displayTime;
	}

	void Update()
	{
		if (mTimeLeft > 0.0f)
		{
			mTimeLeft -= Time.deltaTime / Time.timeScale;
			if (mTimeLeft <= 0.0f)
			{
				text.gameObject.active = false;
			}
		}
	}
}
