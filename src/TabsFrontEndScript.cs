/*
 * Highlights the chosen one of two front-end tab buttons with its selected color, gives the other
 * its enabled color, and skips unset buttons.
 */
using UnityEngine;

public class TabsFrontEndScript : MonoBehaviour
{
	public BriteviaButton inventoryTab;
	public BriteviaButton gauntletSelectTab;

	public void SelectInventoryButton()
	{
		Select(inventoryTab);
	}

	public void SelectedGauntletSelect()
	{
		Select(gauntletSelectTab);
	}

	private void Select(BriteviaButton tab)
	{
		foreach(BriteviaButton button in new BriteviaButton[] { inventoryTab, gauntletSelectTab })
		{
			if(button != null)
			{
				button.SetRendererColor(button == tab ? button.SelectedColor : button.EnabledColor);
			}
		}
	}
}
