using UnityEngine;

// Switches between the fight's HUD and its menus: the revive screen when the hero falls, the HUD again when he rises.
public class InGameMenuHelper : MonoBehaviour
{
	public static InGameMenuHelper instance = null;

	public GameObject reviveScreen;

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

	public void DisplayReviveScreen()
	{
		ShowHUD(false);
		reviveScreen.SetActiveRecursively(true);
	}

	public void CloseReviveOpenCombat()
	{
		reviveScreen.SetActiveRecursively(false);
		ShowHUD(true);
	}

	private void ShowHUD(bool show)
	{
		if (HUDVisible.Exists())
		{
			HUDVisible.instance.gameObject.SetActiveRecursively(show);
		}
	}
}
