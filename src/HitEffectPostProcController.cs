/*
 * Keeps a screen flash colour in one scene-wide instance. Each Begin call sets flash to one of
 * three colours and records its alpha. Update then lowers the alpha in a straight line to zero
 * over fadeTime unscaled seconds.
 */
using UnityEngine;

public class HitEffectPostProcController : MonoBehaviour
{
	public static HitEffectPostProcController instance = null;

	public Color enemyAttackColor = new Color(1.0f, 0.0f, 0.0f, 0.6f);
	public Color playerAttackColor = new Color(1.0f, 1.0f, 1.0f, 0.5f);
	public Color enemyBreakColor = new Color(1.0f, 0.8f, 0.2f, 0.5f);
	public float fadeTime = 0.4f;

	// The flash the screen shows now; its alpha falls to 0.
	public Color flash = new Color(0.0f, 0.0f, 0.0f, 0.0f);

	/// <summary>
	/// Alpha at the start of the current flash, so each flash fades at a fixed rate.
	/// </summary>
	private float mStartAlpha;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		// Clears the static only if it still points here, so a newer instance registered by its
		// Awake is kept.
		if (instance == this)
		{
			instance = null;
		}
	}

	public void BeginEnemyAttack()
	{
		Begin(enemyAttackColor);
	}

	public void BeginPlayerAttack()
	{
		Begin(playerAttackColor);
	}

	public void BeginEnemyBreak()
	{
		Begin(enemyBreakColor);
	}

	private void Begin(Color color)
	{
		flash = color;
		mStartAlpha = color.a;
	}

	void Update()
	{
		if (flash.a > 0.0f)
		{
			// Dividing by timeScale turns deltaTime back into unscaled seconds. Example: a start
			// alpha of 0.6 with fadeTime 0.4 loses 1.5 alpha per second and reaches 0 after 0.4
			// seconds.
			flash.a = Mathf.Max(0.0f, flash.a - mStartAlpha * Time.deltaTime / Time.timeScale / fadeTime);
		}
	}
}
