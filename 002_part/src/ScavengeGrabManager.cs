using UnityEngine;

// The scavenging after a won fight: it starts when the camera's loot clip ends, and points may be grabbed for
// Scavenge_GrabLength seconds; then the round is over.
public class ScavengeGrabManager : MonoBehaviour
{
	private static ScavengeGrabManager mInstance = null;

	public float grabTimeLeft = 0.0f;

	public static bool Exists()
	{
		return mInstance != null;
	}

	public static ScavengeGrabManager Get()
	{
		return mInstance;
	}

	void Awake()
	{
		mInstance = this;
	}

	void OnDestroy()
	{
		if (mInstance == this)
		{
			mInstance = null;
		}
	}

	public void StartScavenge()
	{
		grabTimeLeft = CombatNumbersTable.instance.GetValue(ECombatNumber.Scavenge_GrabLength);
	}

	public bool IsScavenging()
	{
		return grabTimeLeft > 0.0f;
	}

	void Update()
	{
		if (grabTimeLeft > 0.0f)
		{
			grabTimeLeft -= Time.deltaTime;
			if (grabTimeLeft <= 0.0f)
			{
				LevelLoader.instance.OnRoundWon();
			}
		}
	}
}
