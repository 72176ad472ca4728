using UnityEngine;

// Switches between the fight's HUD and its menus: the revive screen when the hero falls, the HUD again when he rises.
public class InGameMenuHelper : MonoBehaviour
{
	public static InGameMenuHelper instance = null;

	public GameObject reviveScreen;
	private GameObject mReviveScreen;

	void Awake()
	{
		instance = this;
		reviveScreen.SetActiveRecursively(false);
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	// Each death opens a fresh copy of the level's hidden revive screen, which sets itself up when it starts.
	public void DisplayReviveScreen()
	{
		ShowHUD(false);
		mReviveScreen = PaperDollUtility.InstantiateChild(reviveScreen, reviveScreen.transform.parent, false);
		mReviveScreen.name = reviveScreen.name;
		mReviveScreen.SetActiveRecursively(true);
	}

	public void CloseReviveOpenCombat()
	{
		Destroy(mReviveScreen);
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
