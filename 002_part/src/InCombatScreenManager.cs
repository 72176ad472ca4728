using UnityEngine;

// The fight's menu screens; the summary screen is shown when the fight is won.
public class InCombatScreenManager : MonoBehaviour
{
	public GameObject summaryScreen;
}
