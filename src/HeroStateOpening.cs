using UnityEngine;

public abstract class HeroStateOpening : HeroState
{
	// Real seconds left to answer the prompt; below zero while the blow has not been turned aside yet.
	protected float mWindowLeft = -1.0f;

	public HeroStateOpening(HeroFSM parent, int stateID)
		: base(parent, stateID)
	{
	}

	public override int Update()
	{
		// The window is not open yet. Hold while the enemy is still attacking, and close the
		// opening unused once it stops.
		if (mWindowLeft < 0.0f)
		{
			return CombatManager.Get().IsEnemyInAttackState() ? -1 : EndWithoutRiposte();
		}

		// Input is checked before the countdown, so a swipe on the window's last frame still
		// counts.
		int riposte = CheckForRiposte();
		if (riposte != -1)
		{
			return riposte;
		}

		// Dividing by timeScale counts real seconds under slow motion; deltaTime 0.005 at
		// timeScale 0.25 takes 0.02 off.
		mWindowLeft -= Time.deltaTime / Time.timeScale;
		if (mWindowLeft <= 0.0f)
		{
			return EndWithoutRiposte();
		}
		return -1;
	}

	public override void OnExit(int nextState)
	{
		// The next entry starts with the window closed.
		mWindowLeft = -1.0f;
	}

	protected void OpenRiposteWindow()
	{
		mWindowLeft = CombatNumbersTable.instance.GetValue(ECombatNumber.AttackOpeningDuration);
	}

	// A swiped riposte: the swipe must match the prompt's arrow; the wrong one fails the opening.
	protected int CheckForSwipedRiposte()
	{
		if (parentController.heroInput.GetCurrentAttackInput() == HeroActionsEnum.eHA_NoInput)
		{
			return -1;
		}
		if (!parentController.mInputPrompter.IsCurrentSwipeDirectionCorrectForPrompt())
		{
			parentController.mInputPrompter.CreateFailureEffectForCurrentPrompt();
			// Clears the wrong swipe so it is not carried into the next state.
			parentController.heroInput.ClearAttackInput();
			return EndWithoutRiposte();
		}
		parentController.mInputPrompter.DestroyCurrentPrompt();
		return StartRiposte();
	}

	protected int EndWithoutRiposte()
	{
		parentController.mInputPrompter.DestroyCurrentPrompt();
		OnNoRiposte();
		return HeroStateID.Idle;
	}

	// The riposte the player asked for, or -1.
	protected abstract int CheckForRiposte();

	// Tells the enemy the hero attacks its opening; returns the state the riposte is played in.
	protected abstract int StartRiposte();

	// Tells the enemy the opening closed unused.
	protected abstract void OnNoRiposte();
}
