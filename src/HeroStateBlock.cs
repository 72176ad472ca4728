/*
 * Hero state for blocking, run as a small inner sequence: block_start, a held block_idle, an
 * optional directional recoil or shield push, then block_to_idle. Animation completions reported
 * through animDoneCallback advance the inner state, while Update reads input to release the block
 * and returns a state id for the parent machine, Idle once the sequence finishes. The parent's
 * blockActive flag is set when the held idle starts and cleared on release or exit.
 */
using UnityEngine;

public class HeroStateBlock : HeroState
{
    private string currentBlockAnimName = "";
    private enum EHeroBlockState { Start, Hold, Recoil, Return, Finished, Knockback, HERO_BLOCK_STATE_COUNT };
    /// <summary>
    /// Starts at the count entry, which matches no branch in Update or animDoneCallback until
    /// OnEnter calls StartBlock.
    /// </summary>
    private EHeroBlockState mCurrentBlockState = EHeroBlockState.HERO_BLOCK_STATE_COUNT;
    /// <summary>
    /// Once false it stays false for the rest of this entry; only OnEnter sets it back.
    /// </summary>
    private bool mHoldingBlock = true;

    /// <summary>
    /// The constructor that initializes the state.  
    /// </summary>
    /// <param name="parent">The parent state machine.</param>
    public HeroStateBlock(HeroFSM parent)
        : base(parent, HeroStateID.Block)
    {
    }
	
	#region overrides
	public override void OnEnter(int previousState)
    {
        mHoldingBlock = true;
        StartBlock();        
    }
	
	public override int Update()
	{
        // Knockback returns -1 until the shield push finishes; interrupting stabs and other
        // actions are not checked during it.
        if (mCurrentBlockState == EHeroBlockState.Knockback) return -1;
        if (mCurrentBlockState == EHeroBlockState.Finished) return HeroStateID.Idle;

        if (mHoldingBlock)
        {
            // During Start and Recoil the block counts as held regardless of input, so letting go
            // of the button takes effect only once the held idle is reached.
            mHoldingBlock = (mCurrentBlockState == EHeroBlockState.Start || mCurrentBlockState == EHeroBlockState.Recoil) || parentController.heroInput.IsBlockRequested();
            if (!mHoldingBlock)
            {
                StopBlocking();
            }
        }

        // Checked even while holding, so an interrupting stab can cut a held block short when the
        // enemy's stab opening is active and the player asks for it.
        if (CombatManager.Get().IsEnemyInAttackState() && CombatManager.Get().enemy.enemyFSM.getAttackState().IsInterruptingStabOpeningActive()
            && parentController.IsInterruptingStabRequested())
        {
            return (int)parentController.DoInterruptingStab();
        }

        // After release the hero may chain into any requested action without waiting for
        // block_to_idle to finish.
        if (!mHoldingBlock && mCurrentBlockState != EHeroBlockState.Knockback)
        {
            return (int)parentController.CheckForRequestedAction(true);
        }

        return -1;
	}

    public override void OnExit(int nextState)
    {
        //Needed for signature, do not remove.
        parentController.blockActive = false;
    }

    /// <summary>
    /// If the animation passed in is our current block animation, we set a
    /// hold, return or finished flag depending on the internal block state.
    /// </summary>
    /// <param name="animName">The name of the animation</param>
    public override void animDoneCallback(string animName)
    {
        // Uses Contains rather than equality, so reported names that merely include the current
        // block anim name also count.
        if (animName.Contains(currentBlockAnimName))
        {
            // Start and recoil both settle into the held idle; return and shield push end the
            // state on the next Update.
            if (mCurrentBlockState == EHeroBlockState.Start || mCurrentBlockState == EHeroBlockState.Recoil)
            {
                HoldBlock();
            }
            else if (mCurrentBlockState == EHeroBlockState.Return || mCurrentBlockState == EHeroBlockState.Knockback)
            {
                mCurrentBlockState = EHeroBlockState.Finished;
            }
        }
    }
	#endregion
	
	#region external communications
	public void DoBlockRecoil()
	{
		BlockRecoil();
	}
	
	public void DoShieldKnockbackForBlockOpening()
	{
		UseKnockback();
	}

    public string GetCurrentBlockAnim()
    {
        return currentBlockAnimName;
    }
	#endregion

    #region helpers
    /// <summary>
    /// Play the triggered block animation to start off our blocking.
    /// </summary>
    private void StartBlock()
    {
        mCurrentBlockState = EHeroBlockState.Start;
        currentBlockAnimName = "block_start";
        parentController.animPlayer.PlayAnim(currentBlockAnimName, 0.3f, parentController.GetAnimSpeedMultiplier());

        CameraController.Get().OnHeroAction(HeroActionsEnum.eHA_Block, false);
    }

    /// <summary>
    /// Play the idle block animation to put our hero in a hold block state.
    /// </summary>
    private void HoldBlock()
    {
        mCurrentBlockState = EHeroBlockState.Hold;
        parentController.blockActive = true;
        currentBlockAnimName = "block_idle";
        parentController.animPlayer.PlayAnim(currentBlockAnimName, 0.3f, parentController.GetAnimSpeedMultiplier());
    }

    private void BlockRecoil()
    {
        mCurrentBlockState = EHeroBlockState.Recoil;
        EEnemyAttackDirections direction = CombatManager.Get().enemy.enemyFSM.getAttackState().GetCurrentMove().directionOfAttack;
        currentBlockAnimName = null;
        switch (direction)
        {
            case EEnemyAttackDirections.Right:
                // Mirrored: a Right attack plays Block_Left, and a Left attack plays Block_Right.
                currentBlockAnimName = parentController.mAnimContainer.GetAnimName(HeroAnimEnum.Block_Left);
                break;
            case EEnemyAttackDirections.Left:
                currentBlockAnimName = parentController.mAnimContainer.GetAnimName(HeroAnimEnum.Block_Right);
                break;
            default:
                break;
        }

        // Up, Down and any other direction, or a missing directional anim name, fall back to
        // Block_Standard.
        if (currentBlockAnimName == null)
        {
            currentBlockAnimName = parentController.mAnimContainer.GetAnimName(HeroAnimEnum.Block_Standard);
        }
        
        parentController.animPlayer.PlayAnim(currentBlockAnimName, 0.0f, parentController.GetAnimSpeedMultiplier());

        CameraController.Get().OnHeroBlockRecoil();
    }


    /// <summary>
    /// Plays the animation that puts Hank back in his idle state.
    /// </summary>
    private void StopBlocking()
    {
        mCurrentBlockState = EHeroBlockState.Return;
        parentController.blockActive = false;
        currentBlockAnimName = "block_to_idle";
        parentController.animPlayer.PlayAnim(currentBlockAnimName, 0.3f, parentController.GetAnimSpeedMultiplier());

        CameraController.Get().OnHeroActionFinish(HeroActionsEnum.eHA_Block);
    }    

    /// <summary>
    /// Plays the animation that punts the enemy.
    /// </summary>
    private void UseKnockback()
    {
        mCurrentBlockState = EHeroBlockState.Knockback;
        currentBlockAnimName = "sheild_push";
        parentController.animPlayer.PlayAnim(currentBlockAnimName, 0.1f, parentController.GetAnimSpeedMultiplier());
    }
    #endregion
}
