/*
 * Runs the block lesson of the tutorial as a small sub-state machine that advances once per Update
 * call. It waits for the enemy to start an unresolved attack, freezes the enemy animation just
 * before the hit, shows the block button and unlocks only block input. When the player asks to
 * block, it forces the hero into Block and resumes the animation. A Blocked or PerfectBlock result
 * moves on to the Dodge lesson; any other result goes back to waiting for the next attack.
 */
using UnityEngine;

public class IronGiantTutorialStateBlock : IronGiantTutorialState
{
	/// <summary>
	/// Sub-steps in the order the lesson normally moves through them. BLOCK_STATE_COUNT is never
	/// handled by Update, so it acts as an idle value.
	/// </summary>
	private enum BlockState
	{
		WaitForAttackStart,
		AttackActivePrePause,
		PauseForInput,
		WaitingForResolution,
		GoToNextTutorial,
		BLOCK_STATE_COUNT
	}
	/// <summary>
	/// Starts at the count value so Update does nothing until OnEnter sets WaitForAttackStart.
	/// </summary>
	IronGiantTutorialStateBlock.BlockState mCurrentState = IronGiantTutorialStateBlock.BlockState.BLOCK_STATE_COUNT;
	/// <summary>
	/// Prompt object created when the pause begins and destroyed once the block is requested. It is
	/// null at all other times.
	/// </summary>
	private GameObject mBump;
	public IronGiantTutorialStateBlock(IronGiantTutorialFSM parent) : base(parent, (int)IronGiantTutorialStateEnum.Block)
	{
	}

	/// <summary>
	/// Hides the HUD buttons and locks every hero input, so the only way forward is the block
	/// prompt shown later.
	/// </summary>
	public override void OnEnter(int previousState)
	{
		this.LockOutInput();
		this.HideUIElements();
		this.mCurrentState = IronGiantTutorialStateBlock.BlockState.WaitForAttackStart;
	}

	/// <summary>
	/// Steps the current sub-state, then returns the Dodge state id once the lesson is done, or -1
	/// on every other frame.
	/// </summary>
	public override int Update()
	{
		switch (this.mCurrentState)
		{
		case IronGiantTutorialStateBlock.BlockState.WaitForAttackStart:
			this.UpdateWaitForAttackStart();
			break;
		case IronGiantTutorialStateBlock.BlockState.AttackActivePrePause:
			this.UpdateAttackActivePrePause();
			break;
		case IronGiantTutorialStateBlock.BlockState.PauseForInput:
			this.UpdatePauseForInput();
			break;
		case IronGiantTutorialStateBlock.BlockState.WaitingForResolution:
			this.UpdateWaitForResolution();
			break;
		}
		if (this.mCurrentState == IronGiantTutorialStateBlock.BlockState.GoToNextTutorial)
		{
			return (int)IronGiantTutorialStateEnum.Dodge;
		}
		return -1;
	}

	public override void OnExit(int nextState)
	{
	}

	private void UpdateWaitForAttackStart()
	{
		// Both checks are needed. An Attack state whose move has already resolved, for example the
		// one that just failed, must not start a new pause.
		if (this.parentBrain.mController.enemyFSM.GetCurrentStateID() == EnemyStateID.Attack && this.parentBrain.mController.enemyFSM.getAttackState().GetEnemyAttackResolution() == EnemyAttackResults.Unresolved)
		{
			this.StartAttackActivePrePause();
		}
	}

	private void StartAttackActivePrePause()
	{
		this.mCurrentState = IronGiantTutorialStateBlock.BlockState.AttackActivePrePause;
	}

	private void UpdateAttackActivePrePause()
	{
		// Pauses once the attack is 0.3 or less from landing. For example, 0.35 keeps waiting and
		// 0.29 pauses on that frame.
		if (this.parentBrain.mController.enemyFSM.getAttackState().GetAnimTimeTillAttackLand() <= 0.3f)
		{
			this.StartPauseForInput();
		}
	}

	private void StartPauseForInput()
	{
		// Only the enemy animation speed is zeroed here. Unlike the other lessons, this one does
		// not call SetPaused on either fighter.
		this.parentBrain.mController.animPlayer.currAnimSpeed = 0f;
		this.mCurrentState = IronGiantTutorialStateBlock.BlockState.PauseForInput;
		HUDVisible.instance.SetButtonVisible(HUDVisible.HudIconsEnum.Block_Button, true);
		this.UnlockBlockInput();
		this.LoadBump();
	}

	private void UpdatePauseForInput()
	{
		if (CombatManager.Get().hero.heroInput.IsBlockRequested())
		{
			this.StartWaitingForResolution();
		}
	}

	private void StartWaitingForResolution()
	{
		// The Block state is forced on the hero directly, so the player's request takes effect at
		// once while the animation resumes.
		CombatManager.Get().hero.heroFSM.ForceStateChangeImmediate(HeroStateID.Block, true);
		this.mCurrentState = IronGiantTutorialStateBlock.BlockState.WaitingForResolution;
		if (this.mBump != null)
		{
			UnityEngine.Object.Destroy(this.mBump);
			this.mBump = null;
		}
		this.parentBrain.mController.animPlayer.currAnimSpeed = 1f;
	}

	private void UpdateWaitForResolution()
	{
		EnemyAttackResults enemyAttackResolution = this.parentBrain.mController.enemyFSM.getAttackState().GetEnemyAttackResolution();
		if (enemyAttackResolution != EnemyAttackResults.Unresolved)
		{
			// Only a real block counts as a pass. Any other resolved result replays the lesson on
			// the next attack.
			if (enemyAttackResolution == EnemyAttackResults.Blocked || enemyAttackResolution == EnemyAttackResults.PerfectBlock)
			{
				this.OnSuccess();
			}
			else
			{
				this.mCurrentState = IronGiantTutorialStateBlock.BlockState.WaitForAttackStart;
			}
		}
		// Runs on every frame of this sub-state, so block input unlocked during the pause is taken
		// away again once the request is accepted.
		this.LockOutInput();
	}

	private void OnSuccess()
	{
		this.mCurrentState = IronGiantTutorialStateBlock.BlockState.GoToNextTutorial;
	}

	public override EnemyMoveCombo generateCombo()
	{
		// A single move, so each attempt is one attack for the player to block.
		string[] comboMoveIDs = new string[]
		{
			"attack_tr_to_bl"
		};
		return this.parentBrain.mController.moveList.generateComboFromName(comboMoveIDs);
	}
	private void LockOutInput()
	{
		CombatManager.Get().hero.heroInput.attackLockout = true;
		CombatManager.Get().hero.heroInput.dodgeLockout = true;
		CombatManager.Get().hero.heroInput.rageLockout = true;
		CombatManager.Get().hero.heroInput.blockLockout = true;
	}
	private void UnlockBlockInput()
	{
		CombatManager.Get().hero.heroInput.blockLockout = false;
	}

	private void HideUIElements()
	{
		HUDVisible.instance.SetButtonVisible(HUDVisible.HudIconsEnum.Left_Dodge_Button, false);
		HUDVisible.instance.SetButtonVisible(HUDVisible.HudIconsEnum.Right_Dodge_Button, false);
		HUDVisible.instance.SetButtonVisible(HUDVisible.HudIconsEnum.Block_Button, false);
		HUDVisible.instance.SetButtonVisible(HUDVisible.HudIconsEnum.Rage_button, false);
		HUDVisible.instance.SetButtonVisible(HUDVisible.HudIconsEnum.Pause_Button, false);
	}

	private void LoadBump()
	{
		this.mBump = (UnityEngine.Object.Instantiate(this.parentTutorialFSM.parentBrain.mTutorialData.blockBump) as GameObject);
		// Compares enum order, so values after PauseForInput (WaitingForResolution and later) drop
		// the new prompt at once.
		if (this.mCurrentState > IronGiantTutorialStateBlock.BlockState.PauseForInput)
		{
			UnityEngine.Object.Destroy(this.mBump);
			this.mBump = null;
		}
		else
		{
			this.mBump.SetActiveRecursively(true);
		}
	}
}
