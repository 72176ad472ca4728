/*
 * Scene singleton that spawns floating texts on the hero's or the enemy's DamageTextSpawner. It
 * shows free-form feedback, and enemy damage numbers sized by damage type. It can also clear all
 * texts still on screen.
 */
using UnityEngine;

public class CombatFeedbackManager : MonoBehaviour
{
	public enum EFeedbackType
	{
		HeroFeedback,
		EnemyFeedback
	}

	public static CombatFeedbackManager instance = null;

	public DamageTextSpawner heroTextSpawner;
	public DamageTextSpawner enemyTextSpawner;

	public static bool Exists()
	{
		return instance != null;
	}

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Clears the static only if it still points here, so a newer instance that already registered
	/// in Awake is kept.
	/// </summary>
	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public void CreateFeedbackText(string text, EFeedbackType type)
	{
		DamageTextSpawner spawner = type == EFeedbackType.HeroFeedback ? heroTextSpawner : enemyTextSpawner;
		spawner.SpawnCustomText(text, 1.0f);
		Debug.Log("Feedback (" + type + "): " + text);
	}

	public void CreateEnemyDamagedText(HeroDamageOutput damage, EDamageTextTypes type)
	{
		string text = damage.baseDamage.ToString();
		float scale = 1.0f;
		// Criticals get a trailing ! at 1.5× size; stabs, ripostes and finishing hits 1.3×;
		// scratches 0.7×; every other type 1×.
		switch (type)
		{
			case EDamageTextTypes.criticalDamage:
				text += "!";
				scale = 1.5f;
				break;
			case EDamageTextTypes.stabDamage:
			case EDamageTextTypes.riposteDamage:
			case EDamageTextTypes.finishingDamage:
				scale = 1.3f;
				break;
			case EDamageTextTypes.scratchDamage:
				scale = 0.7f;
				break;
		}
		enemyTextSpawner.SpawnCustomText(text, scale);
		Debug.Log("Enemy damaged (" + type + "): " + text);
	}

	// Clears the texts still floating.
	public void ResetForScavange()
	{
		PaperDollUtility.DestroyChildren(heroTextSpawner.transform);
		PaperDollUtility.DestroyChildren(enemyTextSpawner.transform);
	}
}
