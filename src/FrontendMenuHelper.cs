/*
 * Static openers record which frontend menu to show, open the loading screen and load the menu
 * scene. When this component starts in that scene, it sends the matching menu actions and resets
 * the choice.
 */
using UnityEngine;

public class FrontendMenuHelper : MonoBehaviour
{
	public static void OpenInventory()
	{
		startingMenu = EMenu.Inventory;
		LoadingScreen.instance.Open();
		Application.LoadLevel( InitialGameSetup.GetMenuSceneName() ); 
	}

	public static void OpenGauntletSelect()
	{
		startingMenu = EMenu.GauntletSelect;
		LoadingScreen.instance.Open();
		Application.LoadLevel( InitialGameSetup.GetMenuSceneName() );
	}

	private enum EMenu
	{
		GauntletSelect,
		Inventory
	}
	
	/// <summary>
	/// This is static so the choice survives the scene load. It defaults to Inventory.
	/// </summary>
	private static EMenu startingMenu = EMenu.Inventory;
	//----------------------------------------------------------------
	// Use this for initialization
	void Start()
	{
		switch( startingMenu )
		{
		case EMenu.GauntletSelect:
			BriteviaActionSender.SendBriteviaAction( "MENU_GAUNTLETSELECT", gameObject, null );
			BriteviaActionSender.SendBriteviaAction( "MENU_STATS_NONE", gameObject, null );
			break;

		case EMenu.Inventory:
			BriteviaActionSender.SendBriteviaAction( "MENU_INVENTORY", gameObject, null );
			BriteviaActionSender.SendBriteviaAction( "MENU_STATS", gameObject, null );
			break;
		}
		// Resetting the choice means a later menu load that skips the openers lands on the
		// inventory.
		startingMenu = EMenu.Inventory;
	}
	
	//----------------------------------------------------------------
	// Update is called once per frame
	void Update()
	{
	}
}
