/*
 * Pooled effect component. When returnWhenFinished is set, it gives itself back to its cache once
 * its lifetime has passed and no child particle system is still alive.
 */
using UnityEngine;

public class EffectCacheInstance : MonoBehaviour
{
	public EffectInstanceCache cache;
	public bool returnWhenFinished = false;
	public float lifetime = 1.0f;

	private float mTimeActive;

	void OnEnable()
	{
		// Reset on every enable, so a reused instance times its lifetime from its new activation.
		mTimeActive = 0.0f;
	}

	void Update()
	{
		mTimeActive += Time.deltaTime;
		if (returnWhenFinished && mTimeActive >= lifetime && !IsAnyParticleAlive())
		{
			Destroy();
		}
	}

	private bool IsAnyParticleAlive()
	{
		foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
		{
			if (particles.IsAlive())
			{
				return true;
			}
		}
		return false;
	}

	public void Destroy()
	{
		// With no cache the object is destroyed outright instead of being pooled.
		if (cache != null)
		{
			cache.Release(this);
		}
		else
		{
			Object.Destroy(gameObject);
		}
	}
}
