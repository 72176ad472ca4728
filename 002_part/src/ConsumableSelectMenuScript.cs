using UnityEngine;

// The menu for picking the consumables taken into a fight; the gauntlet cards ignore taps while it is open.
public class ConsumableSelectMenuScript : MonoBehaviour
{
	public static bool sConsumabelMenuOpen = false;

	void OnEnable()
	{
		sConsumabelMenuOpen = true;
	}

	void OnDisable()
	{
		sConsumabelMenuOpen = false;
	}
}
