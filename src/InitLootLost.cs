/*
 * Fills the loot-lost menu's XP, round, level and level-meter displays from the player's stats and
 * the current gauntlet, then switches the view to the target menu. SetupLootLostMenu is the only
 * entry point and is called from outside. Each display object is optional: a null reference, or
 * one without the expected component, is skipped.
 */
using UnityEngine;

public class InitLootLost : MonoBehaviour 
{
	public GameObject PauseMenu;
	public GameObject targetMenu;
	public GameObject[] itemCards;
	public GameObject XPNum;
	public GameObject RoundCurrent;
	public GameObject RoundTotal;
	public GameObject LevelNum;
	public GameObject LevelBar;
	
	public float transitionTime = 0.001f;
	
	// Use this for initialization
	void Start () 
	{	
	}
	
	public void SetupLootLostMenu()
	{
		int keynum = (GatheredLoot.instance.key) == EKeyPiece.None ? 0 : 1;
		int itemslost = GatheredLoot.instance.equipment.Count;
		int consumableslost = GatheredLoot.instance.consumables.Count;
		
		if(XPNum != null)
		{
			BriteviaText xpText = XPNum.GetComponent<BriteviaText>();
			
			if(xpText != null)
			{
				xpText.Text = "XP: " + PlayerStats.instance.CurrentXP.ToString();
			}
		}
		
		if(RoundCurrent != null)
		{
			BriteviaText roundCurrentText = RoundCurrent.GetComponent<BriteviaText>();
			
			if(roundCurrentText != null)
			{
				roundCurrentText.Text = CurrentGauntlet.instance.CompletedFightsInGauntlet().ToString();
			}
		}
	
		if(RoundTotal != null)
		{
			BriteviaText roundTotalText = RoundTotal.GetComponent<BriteviaText>();
			
			if(roundTotalText != null)
			{
				roundTotalText.Text = CurrentGauntlet.instance.TotalFightsInGauntlet().ToString();
			}
		}	
		
		if(LevelNum != null)
		{
			BriteviaText levelText = LevelNum.GetComponent<BriteviaText>();
			
			if(levelText != null)
			{
				levelText.Text = "LVL: " + PlayerStats.instance.CurrentLevel.ToString();
			}
		}
		if(LevelBar != null)
		{
			BriteviaMeter currentMeter = LevelBar.GetComponent<BriteviaMeter>();
			
			// Both operands are cast to float so the ratio keeps its fraction. For example, 150 XP
			// of 600 needed gives a meter value of 0.25, where integer division would give 0.
			float value = ((float)PlayerStats.instance.CurrentXP / (float)PlayerStats.instance.GetXPToLevel());
			
			if(currentMeter != null)
			{
				currentMeter.Value = value;
			}
		}
		
		// This needs an object tagged OrthoCamera that carries a TransitionManager. The transition
		// is requested even when targetMenu is null, but only a non-null menu is recorded as
		// active.
		TransitionManager transitionManager = GameObject.FindGameObjectWithTag("OrthoCamera").GetComponent<TransitionManager>();
		transitionManager.Transition(targetMenu,transitionTime);
		if(targetMenu != null)
		{
			InitialGameSetup.ActiveMenu = targetMenu;
		}
	}
}
