/*
 * Holds the summary screen that InGameMenuHelper hides when play continues after a victory.
 */
using UnityEngine;

public class InCombatScreenManager : MonoBehaviour
{
	public GameObject summaryScreen;
}
