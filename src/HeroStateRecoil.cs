using UnityEngine;

public class HeroStateRecoil : HeroState
{
    public HeroStateRecoil(HeroFSM parent)
        : base(parent, HeroStateID.Recoil)
    {        
    }
		
	/// <summary>
	/// Set through SetEnemyAttackThatCausedRecoil before entry. It is kept when recoil follows
	/// recoil and cleared on any other exit.
	/// </summary>
	EnemyMove mEnemyMoveThatCaused;
    string mRecoilAnimName;
    bool mRecoilFinished;
	
	//we need this flag because bind/clash uses recoil, but it doesn't have enemy move to cause
	// in order to add a special clash recoil animation, we need to track if recoil is from clash
	bool mRecoilFromClash;

    #region overrides
	public override void OnEnter(int previousState)
    {        
		mRecoilFromClash = false;		
		// A clash takes precedence over any stored move.
		if(previousState == HeroStateID.Clash)
		{
			mRecoilFromClash = true;
			mRecoilAnimName = "clash_lose";
			CameraController.Get().OnHeroRecoil( EEnemyAttackDirections.Down, null);
		}
		else if(mEnemyMoveThatCaused != null)
		{
            FindAnimFromAttackType(previousState);
            UpdateCombatCamera();
		}
        else
        {
            // With no move stored, the plain down recoil plays.
            mRecoilAnimName = parentController.mAnimContainer.GetAnimName(HeroAnimEnum.Recoil_Down);
        }       
        mRecoilFinished = false;
        parentHeroFSM.parentController.animPlayer.PlayAnim(mRecoilAnimName, 0, parentController.GetAnimSpeedMultiplier());
        // Update lets an action through early only while this lockout is set and the next enemy
        // hit is close.
        parentController.actionLockout = true;
        parentController.heroInput.ClearAttacksAndWaitForActionLockout();
    }

    /// <summary>
    /// Finds the anim we will play based on which attack type interrupted us.  
    /// 
    /// If we came from a dodge, the anim name is changed to account for the direction we dodged.
    /// 
    /// We then use the direction of attack to play a recoil animation so that Hank looks right when he gets hit.
    /// </summary>
    /// <param name="previousState"> the hero state he we came from.</param>
    private void FindAnimFromAttackType(int previousState)
    {
        // A move's own non-empty recoil anim takes precedence over both the dodge and the
        // direction choices.
        if (mEnemyMoveThatCaused != null && mEnemyMoveThatCaused.heroRecoilAnimName != null && !string.IsNullOrEmpty(mEnemyMoveThatCaused.heroRecoilAnimName))
        {
            mRecoilAnimName = mEnemyMoveThatCaused.heroRecoilAnimName;
            return;
        }

        // We are taking a hit from a stab while we preparing for a dodge.  
        if (previousState == HeroStateID.Dodge 
                            && mEnemyMoveThatCaused.directionOfAttack == EEnemyAttackDirections.Down)
        {
            // Any dodge direction other than the left path plays the right dodge recoil.
            if ((int)parentController.heroFSM.getDodgeState().GetDodgeDirection() == (int)HeroControllerPartsData.EDodgeData.DodgeData_LeftPath)
            {
                mRecoilAnimName = parentController.mAnimContainer.GetAnimName(HeroAnimEnum.Dodge_Left_Recoil);
            }
            else
            {
                mRecoilAnimName = parentController.mAnimContainer.GetAnimName(HeroAnimEnum.Dodge_Right_Recoil);
            }

            // A null name from the container falls through to the direction switch.
            if (mRecoilAnimName != null)
            {
                return;
            }
        }

        // We are taking a hit while standing still, so use a recoil direction based on the direction of attack.  
        switch (mEnemyMoveThatCaused.directionOfAttack)
        {
            case EEnemyAttackDirections.Up:
                mRecoilAnimName = parentController.mAnimContainer.GetAnimName(HeroAnimEnum.Recoil_Up);
                break;
            // Sideways hits are mirrored: an attack from Right plays Recoil_Left, and one from
            // Left plays Recoil_Right.
            case EEnemyAttackDirections.Right:
                mRecoilAnimName = parentController.mAnimContainer.GetAnimName(HeroAnimEnum.Recoil_Left);
                break;
            case EEnemyAttackDirections.Down:
                // no frame for hit and stabbed, fall back to regular hit animation
                mRecoilAnimName = parentController.mAnimContainer.GetAnimName(HeroAnimEnum.Recoil_Down);

                break;
            case EEnemyAttackDirections.Left:
                mRecoilAnimName = parentController.mAnimContainer.GetAnimName(HeroAnimEnum.Recoil_Right);
                break;
            // Any unlisted direction leaves mRecoilAnimName as it was.
            default:
                break;
        }
    }
	
	public override int Update()
	{
        if (mRecoilFinished)
        {
            return HeroStateID.Idle;
        }


        // Check to see if the player pressed any buttons so that we can queue them up
        // for after our recoil is finished.  This will help keep the flow of combat 
        // going.
		// Can finish up early if enemy attack is too close to end.
        if (parentController.actionLockout && CombatManager.Get().IsEnemyInAttackState()
                && !CombatManager.Get().IsEnemyCurrentlyInAttackOpening())
        {
            float timeTillNextAttackLands = CombatManager.Get().enemy.enemyFSM.getAttackState().GetTimeTillNextAttackLands();
            // -1 means no landing time is known, so the lockout is not lifted early.
            if (timeTillNextAttackLands != -1)
            {
                // With a lift time of 0.3, a hit due in 0.2 seconds takes this early branch.
                if (timeTillNextAttackLands <= CombatNumbersTable.instance.GetValue(ECombatNumber.HeroRecoil_LockoutLiftTime))
                {
                    return parentController.CheckForRequestedAction(false);
                }
            }
        }

        return parentController.CheckForRequestedAction(true);
	}
	
	public override void OnExit(int nextState)
	{
		
        // Keeps the stored move when recoil follows recoil, so that entry can still pick a
        // move-based anim.
        if (nextState != HeroStateID.Recoil)
        {
            mEnemyMoveThatCaused = null;
        }
    }

    /// <summary>
    /// Sets us to wait for an animation to put us back into our idle state.
    /// </summary>
    /// <param name="animName">The name of the animation.</param>
    public override void animDoneCallback(string animName)
    {
        // This is a two-step chain: the recoil anim, then the move's stunned anim. Once
        // mRecoilAnimName names the stunned anim, its end finishes the state. Matching is by
        // substring.
        if (animName.Contains(mRecoilAnimName))
        {
            if (mEnemyMoveThatCaused != null && mEnemyMoveThatCaused.heroStunnedAnimName != null && !string.IsNullOrEmpty(mEnemyMoveThatCaused.heroStunnedAnimName) && mRecoilAnimName != mEnemyMoveThatCaused.heroStunnedAnimName)
            {
                mRecoilAnimName = mEnemyMoveThatCaused.heroStunnedAnimName;
                parentHeroFSM.parentController.animPlayer.PlayAnim(mEnemyMoveThatCaused.heroStunnedAnimName, 0.0f);                
            }
            else
            {
                mRecoilFinished = true;
            }
        }
    }
	#endregion
	
	#region Setters
	public void SetEnemyAttackThatCausedRecoil(EnemyMove move)
	{
		mEnemyMoveThatCaused = move;
    }
    #endregion
    #region Helpers
    private void UpdateCombatCamera()
    {
        if (CameraController.Get() != null)
        {
            // Called only from OnEnter, and only when a move is stored.
            CameraController.Get().OnHeroRecoil(mEnemyMoveThatCaused.directionOfAttack,
                mEnemyMoveThatCaused != null ? mEnemyMoveThatCaused.cameraRecoilAnimName : string.Empty);            
        }
    }
    #endregion
    #region Getters
    /// <summary>
    /// True from an entry after a clash until the next entry.
    /// </summary>
    public bool IsRecoilingFromClash()
	{
		return mRecoilFromClash;
    }

    public string GetRecoilAnimName()
    {
        return mRecoilAnimName;
    }
    #endregion
}
