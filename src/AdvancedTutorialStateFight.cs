/*
 * Final tutorial step: on entry it clears all four hero input lockouts, so rage, attack, block and
 * dodge all work freely.
 */
using UnityEngine;

public class AdvancedTutorialStateFight : AdvancedTutorialState
{

public AdvancedTutorialStateFight(AdvancedTutorialFSM parent)
		: base(parent, (int)AdvancedTutorialBrain.AdvancedTutorialStates.Fight)
	{
	}
	
	public override void OnEnter(int previousState)
	{
		UnlockAllInput();
	}

	private void UnlockAllInput()
	{
		CombatManager.Get().hero.heroInput.rageLockout = false;
		CombatManager.Get().hero.heroInput.attackLockout = false;
		CombatManager.Get().hero.heroInput.blockLockout = false;
		CombatManager.Get().hero.heroInput.dodgeLockout = false;
	}
	
}
