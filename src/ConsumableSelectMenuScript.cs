/*
 * Publishes in a static flag whether the menu object this is attached to is currently enabled.
 */
using UnityEngine;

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
