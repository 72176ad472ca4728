using System;
using UnityEngine;
using System.Collections.Generic; // needed for List<>

/// <summary>
/// Unity keeps a TaggedAnimPlayer beside this component, which Awake uses without a null check.
/// </summary>
[RequireComponent(typeof(TaggedAnimPlayer))]
public class HeroController : MonoBehaviour
{
	[HideInInspector]public TaggedAnimPlayer animPlayer;  //used to run animation of the hero
	
	[HideInInspector]public HeroFSM heroFSM;              //state machine
	[HideInInspector]public HeroInput heroInput;          //centralized input storage
	[HideInInspector]public HeroAnimContainer mAnimContainer;
	[HideInInspector]public HeroInputPrompter mInputPrompter;
	[HideInInspector]public HeroCombatFXManager mCombatFXManager;
	[HideInInspector]public ShieldScript mShieldScript;
	[HideInInspector]public WeaponScript mWeaponScript;
    public List<CinematicInfo> victoryCinematics = new List<CinematicInfo>();
	public EWeaponSFXMaterialType bodyHitSFXMaterial = EWeaponSFXMaterialType.WEAPON_SFX_RECEIVER_COUNT;
						// WEAPON_SFX_RECEIVER_COUNT is none.
	                                                      // Optional override, in case we don't have a weapon script component for some reason.
	[HideInInspector]public bool actionLockout = false;   //used to disable the next action (of dodge, attack, or block)
	[HideInInspector]public bool dodgeActive = false;
	[HideInInspector]public bool blockActive = false;
    [HideInInspector]public bool canBlock = true;
	
	private bool  paused = false;
	
	public float reviveDamageDoneScalar = 1f;
	public float reviveDamageMitigationScalar = 1f;
	
	private float speedupFactor=1; //initialize to 1 so movements aren't messed up
	
	/// <summary>
	/// This is the index into victoryCinematics picked by GetAdditionalHeroAnimsForVictoryAnim; -1
	/// means no pick yet.
	/// </summary>
	private int loadedVictoryAnim = -1;

	// getters and setters
	public float GetAnimSpeedMultiplier()
	{
		return this.speedupFactor;             
	}     
	// the multiplier should only go up for testing purposes
	public void SetAnimSpeedMultiplier(float speedMultiplier)
	{
		this.speedupFactor = speedMultiplier;
		// The field alone drives nothing shown here. The value has to be pushed to the player and,
		// when present, the camera.
		animPlayer.currAnimSpeed = this.speedupFactor;

		if ( CameraController.Get() != null )
		{
			CameraController.Get().animSpeed = speedMultiplier;
		}
	}
	
	void Awake()
	{	
		animPlayer = (TaggedAnimPlayer)GetComponent(typeof(TaggedAnimPlayer));
        animPlayer.animStartedCallback = new TaggedAnimPlayer.TaggedAnimCallback(animStartedCallback);
		animPlayer.animDoneCallback = new TaggedAnimPlayer.TaggedAnimCallback(animDoneCallback);
		// The FSM and input are built in Awake because Start drives the FSM at once through
		// TriggerAnimPlayState, which does nothing while heroFSM is null.
		heroFSM = new HeroFSM(this);  //initialize the FSM component of the hero
		heroInput = new HeroInput();  
	}
	
	// Use this for initialization
	void Start()
	{
		// Show the hero as in idle status.
		TriggerAnimPlayState("idle");

		// Registering here makes CombatManager.Get() non-null for the handlers below that use it
		// without checking.
		if ( !CombatManager.IsInitialized())
		{
			CombatManager.Initialize();
		}
		CombatManager.Get().hero = this;

		animPlayer.SetBaseAnim(string.Empty);
		
		// Missing components are only logged. Handlers that call mCombatFXManager directly, such
		// as OnClash, need it present.
		mAnimContainer = (HeroAnimContainer)GetComponent(typeof(HeroAnimContainer));
		if(mAnimContainer == null)
			Debug.LogError("The hero has no HeroAnimContainer script.");
		
		mCombatFXManager = (HeroCombatFXManager)GetComponent(typeof(HeroCombatFXManager));
		if(mCombatFXManager == null)
			Debug.LogError("The hero has no HeroCombatFXManager script.");
		
		mShieldScript = (ShieldScript)GetComponent(typeof(ShieldScript));
		if(mShieldScript == null)
			Debug.LogError("The hero has no ShieldScript script");
		
		mWeaponScript = (WeaponScript)GetComponent(typeof(WeaponScript));
		if(mWeaponScript == null)
			Debug.LogError("The hero has no WeaponScript script.");
		
		mInputPrompter = (HeroInputPrompter)GetComponent(typeof(HeroInputPrompter));
		if(mInputPrompter == null)
			Debug.LogError("The hero has no HeroInputPrompter script.");
		else
			mInputPrompter.parentController = this;
	}

	// Update is called once per frame
	void Update()
	{
		// A paused hero neither polls input nor advances its states.
		if (paused)
			return;
		
		// handle checking for input presses
		if(heroInput != null) 
		{
			heroInput.Update();
			
			if(heroInput.rageButtonTriggered)
			{
				// The flag is cleared before handling, so one press tries rage once even when rage
				// can't start.
				heroInput.rageButtonTriggered = false;	
				OnRageButtonTriggered();
			}
		}
		
		// handle state behavior
		if(heroFSM != null)
		{
			// Input is polled earlier in the same frame, so states see this frame's input.
			heroFSM.Update();
		}
	}
	
	void LateUpdate()
	{
		if (paused)
			return;
	}
	
	public void OnPlayerAttackAnimEvent() 
	{
		CombatManager.Get().OnHeroAttackAnimEvent();
	}	

    public void OnPlayerReviveCouldCauseBreak()
    {
        CombatManager.Get().OnPlayerReviveCouldCauseBreak();
    }
    
	public void OnHeroShieldBashHitsDuringBlockOpening()
	{
		if( CombatManager.Get().IsEnemyInAttackState() )
		{
			CombatManager.Get().enemy.enemyFSM.getAttackState().OnHeroShieldBashHitsDuringBlockOpening();
		}
	}

	public void OnHeroGiveEnemyChanceToDodgeStab()
	{
		if( CombatManager.Get().enemy != null )
		{
			CombatManager.Get().enemy.brain.DoStabDodge();
		}
	}

	private void BeginGhostDodgeSlowdown( float timeScale )
	{
		if( CombatManager.Get().enemy != null )
		{
			CombatManager.Get().enemy.brain.BeginGhostDodgeSlowdown( timeScale );
		}
	}

	private void EndGhostDodgeSlowdown()
	{
		if( CombatManager.Get().enemy != null )
		{
			CombatManager.Get().enemy.brain.EndGhostDodgeSlowdown();
		}
	}
	
	//////////////////
	// Mecanim callbacks
	//////////////////

	private void animStartedCallback( string animName )
	{
        // pass event to FSM
		if(heroFSM != null)
			heroFSM.animStartedCallback( animName );
	}

	private void animDoneCallback( string animName )
	{
		// pass event to FSM
		if(heroFSM != null)
			heroFSM.animDoneCallback(animName);
	}
	
	//////////////////////
	// HANDLING FUNCTIONS
	//////////////////////
	
	// pause this controller for instance when in menu pause mode
	public void SetPaused(bool paused)
	{
		// Only the hero's own flag is guarded against repeat calls. The HUD and FX switch only
		// when CombatManager's pause already matches the requested value, so combat should be
		// paused or resumed first.
		if(this.paused != paused) 
		{
			this.paused = paused;
			
			if(animPlayer != null) 
				animPlayer.paused = paused;
		}
		
		//make sure the combat pause state is the same
		if(CombatManager.Get().IsCombatPaused() == paused)
		{
			// handle any effects the pause has on the controls
			if(HUDVisible.Exists())
				HUDVisible.instance.SetCombatButtonsUsable(!paused);
			
			// handle any pausing behavior with visual effects
			if(mCombatFXManager != null) //first make sure certain stuffs not been null
				mCombatFXManager.HideFluxLines(paused);
		}

	}
	
	// whether or not the controller has been paused
	public bool IsPaused()
	{
		return paused;
	}
	
	///////////////
	
	public bool IsDodgeActive()
	{
		return dodgeActive;	
	}
	
	//these action check functions is to filter out what action is passed
	//to the FSM Dodge State
	public bool IsDodgeRequested(bool checkAbilityToDodge)
	{	
		// make sure there's no lockout for certain action
		// before we check if the input is requested
		if(actionLockout && checkAbilityToDodge)
			return false;
		
		if(heroInput.IsDodgeRequested())
			return true;
		
		return false;
	}
	
	public bool IsBlockRequested(bool checkAbilityToBlock)
	{
		// make sure there's no lockout for certain action
		// before we check if the input is requested
		if(actionLockout && checkAbilityToBlock)
			return false;
		
		if(heroInput.IsBlockRequested())
			return true;
		
		return false;	
	}
	
	public bool IsAttackRequested(bool checkIfCanAttack)
	{
		// make sure there's no lockout for certain action
		// before we check if the input is requested
		if(actionLockout && checkIfCanAttack)
			return false;
		
		if(heroInput.GetCurrentAttackInput() != HeroActionsEnum.eHA_NoInput)
			return true;
		
		return false;	
		
	}

	public bool IsInterruptingStabRequested()
	{
		if( CombatManager.Get().IsEnemyInAttackState() && CombatManager.Get().enemy.enemyFSM.getAttackState().IsInterruptingStabOpeningActive() && heroInput.WasStabDetectorHit() )
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Returns -1 when the hero was already attacking, because the attack state is restarted in
	/// place and the caller must not change state again. Otherwise it returns Attack for the caller
	/// to enter.
	/// </summary>
	public int DoInterruptingStab()
	{
		// The enemy is told only if it is still in its attack state.
		if( CombatManager.Get().enemy.enemyFSM.GetCurrentStateID() == EnemyStateID.Attack )
		{
			CombatManager.Get().enemy.enemyFSM.getAttackState().OnInterruptingStabIsHit();
		}

		if( heroFSM.GetCurrentStateID() == HeroStateID.Attack )
		{
			// close the window so we can't do this twice.
			heroFSM.getAttackState().OnExit( HeroStateID.Attack );
			// Exit and Enter are called by hand around the forced change, with the stab setup in
			// between, so Enter sees it.
			heroFSM.ForceStateChangeImmediate( HeroStateID.Attack, false );
			heroFSM.getAttackState().InitializeForStabInterrupt();
			heroFSM.getAttackState().OnEnter( HeroStateID.Attack ); // like doing another attack, but quick.
			return -1;
		}

		heroFSM.getAttackState().InitializeForStabInterrupt();
		return HeroStateID.Attack;
	}

	// returns if action (and what action) has been requested
	// NOTE: attack is the only input currently with a dynamic input that depends on where the player swiped
	public int CheckForRequestedAction( bool checkActionLocked )
	{
		// Priority is interrupting stab, then attack, dodge and block; the first match wins and -1
		// means no action. The stab ignores the lockout flag.
		if( IsInterruptingStabRequested() )
		{
			return DoInterruptingStab();
		}

		if(IsAttackRequested(checkActionLocked))
		{
			// An attack that would create a parry opening enters the windup state instead of
			// Attack. Dodge and block below follow the same pattern.
			if ( CombatManager.Get().WillHeroAttackCauseParryOpening( HeroStateAttack.GetAttackDirectionFromInput() ) )
			{
				return HeroStateID.AttackWindup;
			}
			
			return HeroStateID.Attack;
		}
		
		if(IsDodgeRequested(checkActionLocked))
		{
			if ( CombatManager.Get().WillHeroDodgeCauseOpening( HeroStateDodge.DetermineDodgeDirectionFromInput() ) )
			{
				return HeroStateID.DodgeWindup;
			}

			return HeroStateID.Dodge;
		}
		
		// canBlock blocks the request whatever checkActionLocked says.
		if(canBlock && IsBlockRequested(checkActionLocked)) 
		{
			if( CombatManager.Get().WillHeroBlockCauseOpening() )
			{
				return HeroStateID.BlockWindup;
			}

			return HeroStateID.Block;
		}
		
		return -1;
	}
	
	///////////////////
	// Mecanim events
	///////////////////
	
	public void OnEnemyAttackBlockedEffectsAndrecoil()
	{
		mCombatFXManager.SpawnBlockEffect();
		heroFSM.getBlockState().DoBlockRecoil();
	}
	
	public void PlayParryEffects()
	{
		mCombatFXManager.SpawnParryEffect();
	}	
	
	public void PlayPerfectParryEffects()
	{
		mCombatFXManager.SpawnPerfectParryEffect();
	}
	
	public void PlayPerfectBlockEffects()
	{
		mCombatFXManager.SpawnPerfectBlockEffect();
	}
	
	public void OnEnemyAttackLanded()
	{
		if(heroFSM != null)
		{
			if( (heroFSM.GetCurrentStateID() == HeroStateID.Recoil)
			&&  heroFSM.getRecoilState().IsRecoilingFromClash() )
			{
				// This was a message from the enemy watching the animation when losing a clash, but
				// we've already detected the end of the clash and switched to the recoil state.
				return;
			}

			// force hero to enter recoil state
			heroInput.ClearAttackInput();
			// The causing move is recorded before the forced change into Recoil.
			heroFSM.getRecoilState().SetEnemyAttackThatCausedRecoil( CombatManager.Get().getCurrentEnemyMove() );
			heroFSM.ForceStateChangeImmediate(HeroStateID.Recoil, true);
		}
		// The damage effect plays even with no FSM, but not on the clash early return above.
		HitEffectPostProcController.instance.BeginEnemyAttack();
	}
	
	public void OnHeroAttackBlockedStart()
	{
		if(heroFSM.GetCurrentStateID() == HeroStateID.Attack)
		{
			heroFSM.getAttackState().OnHeroAttackBlockedStart();
		}
	}

	public void OnHeroAttackParried()
	{
		if(heroFSM.GetCurrentStateID() == HeroStateID.Attack)
		{
			heroFSM.getAttackState().OnHeroAttackParried();
		}
	}
	
	public void OnHeroAttackBlockedConnects()
	{
		if(heroFSM.GetCurrentStateID() == HeroStateID.Attack)  
		{
			heroFSM.getAttackState().OnHeroAttackBlockedConnects();	
		}
	}
	
	public void OnClash()
	{
		// do some effects
		mCombatFXManager.StartClashSparks();
		
		// check state
		if(heroFSM != null)
		{
			//tell attack state that attack got clashed
			if(heroFSM.GetCurrentStateID() == HeroStateID.Attack)
			{
				heroFSM.getAttackState().OnClash();				
			}
			
			// clear out tap count
			heroInput.tapCount = 0;
			
			// change state to clash state
			heroFSM.QueueStateChange(HeroStateID.Clash);
		}
	}
	
	public void OnEnemyWinsClash()
	{
		mCombatFXManager.EndClashSparks();
		
		if(heroFSM != null)
		{
			// tell clash state that enemy won clash
			if(heroFSM.GetCurrentStateID() == HeroStateID.Clash)
			{
				heroFSM.getClashState().OnEnemyWinsClash();				
			}
			
			// play the post processing effect for damage taken
			HitEffectPostProcController.instance.BeginEnemyAttack();
		}
	}	
	
	public void OnHeroWinsClash()
	{
		mCombatFXManager.EndClashSparks();
		
		if(heroFSM != null)
		{
			// tell clash state that hero won clash
			if(heroFSM.GetCurrentStateID() == HeroStateID.Clash)
			{
				heroFSM.getClashState().OnHeroWinsClash();
			}
			
			// play the post processing effect for damage delt
			HitEffectPostProcController.instance.BeginPlayerAttack();
		}
	}	
	
	public void OnPlayerAttackMiss()
	{
		if(heroFSM != null)
		{
			if(heroFSM.GetCurrentStateID() == HeroStateID.Attack)
			{
				heroFSM.getAttackState().OnHeroAttackMiss();
			}
		}
	}	
	
	public void OnPlayerRevive()
	{
		//transition back to idle from defeated idle state
		if(heroFSM != null)
		{
			heroFSM.QueueStateChange(HeroStateID.Idle);
		}
	}		
	
	public void OnRageButtonTriggered()
	{
		// Rage starts only outside Rage, during Combat, and with enough rage. Otherwise the press
		// is dropped, since Update already cleared it.
		if( heroFSM.GetCurrentStateID() != HeroStateID.Rage && 
			CombatManager.Get().mCurrentCombatState == CombatStateEnum.Combat && 
			PlayerStats.instance.Rage >= PlayerStats.instance.MinimumRageToActivate()) 
		{		
            BeginRage();
		}
	}

  public void BeginRage()
  {
    // An active clash is ended first, so its sparks and clash state don't carry over into rage.
    if(CombatManager.Get().mClashManager.IsClashActive())
    {
      mCombatFXManager.EndClashSparks();
      CombatManager.Get().mClashManager.Clear();  
    }

    //transition to the rage state
    heroFSM.ForceStateChangeImmediate(HeroStateID.Rage, true);
  }

  public void EndRage()
  {
		// This does nothing unless the hero is in Rage, so OnOutroBreak can call it
		// unconditionally.
		if( heroFSM.GetCurrentStateID() == HeroStateID.Rage )
		{
			heroFSM.getRageState().CancelRage();
		}
  }

	public void OnEnemyShieldKnockback()
	{
		if(heroFSM != null)
		{
			// force hero to enter knockback state
			heroFSM.ForceStateChangeImmediate(HeroStateID.Knockback, true);
		}
	}
	
	public void OnOutroBreak()
	{
		// spend rage if we are spending it
		EndRage();	
		
		// make sure the hero won't have to lift finger off to add to the attack swing
		// (if player connects the first hit of a multistage breaker)
		heroInput.requireFingerLiftOnAttacks = false;
	}
	
	///////////////////
	// Weapon SFX calls
	///////////////////
	
	public void PlayWeaponHitEnemyShieldSFX()
	{
		if( mWeaponScript != null && mWeaponScript.weaponSFXManager != null )
		{
			EWeaponSFXMaterialType enemyReceivesMaterial = CombatManager.Get().enemy.GetShieldSFXMaterialType();
			mWeaponScript.weaponSFXManager.PlaySoundForHitReciever(enemyReceivesMaterial);
		}
	}
	
	public void PlayWeaponHitEnemySFX()
	{
		if ( mWeaponScript != null && mWeaponScript.weaponSFXManager != null )
		{
			EWeaponSFXMaterialType enemyReceivesMaterial = CombatManager.Get().enemy.GetBodySFXMaterialType();
			mWeaponScript.weaponSFXManager.PlaySoundForHitReciever(enemyReceivesMaterial);
		}
	}
	
	public void PlayWeaponHitEnemyWeapon()
	{
		if ( mWeaponScript != null && mWeaponScript.weaponSFXManager != null )
		{
			// For a weapon-on-weapon hit, the hero's own weapon material is passed as the
			// receiver.
			EWeaponSFXMaterialType enemyReceivesMaterial = GetWeaponSFXMaterialType();
			mWeaponScript.weaponSFXManager.PlaySoundForHitReciever(enemyReceivesMaterial);
		}
	}
	
	public EWeaponSFXMaterialType GetBodySFXMaterialType()
	{
		return bodyHitSFXMaterial;
	}
	
	public EWeaponSFXMaterialType GetWeaponSFXMaterialType()
	{
		if ( mWeaponScript != null && mWeaponScript.weaponSFXManager != null )
		{
			return mWeaponScript.weaponSFXManager.m_weaponSFXMaterial;
		}
		
		// WEAPON_SFX_RECEIVER_COUNT is none.
		return EWeaponSFXMaterialType.WEAPON_SFX_RECEIVER_COUNT;
	}
	
	public EWeaponSFXMaterialType GetShieldSFXMaterialType()
	{
		if ( mShieldScript != null )
		{
			return mShieldScript.weaponSFXMaterial;
		}
		
		// WEAPON_SFX_RECEIVER_COUNT is none.
		return EWeaponSFXMaterialType.WEAPON_SFX_RECEIVER_COUNT;
	}
	
    //////
    // Anim Play State control functions
    /////
    public void TriggerAnimPlayState( string animName, string followupAnimName = "" /* movement gonna dampen followUp because state change*/, int onDoneStateChange = -1 )
    {
		if(heroFSM != null)
		{
			// use the animQueue list for the animation as a pipe to force the hero
			// to the animation state
			heroFSM.getAnimPlayState().stateAfterAnimFinished = onDoneStateChange;
			// The animation is appended; this method never clears animQueue.
			heroFSM.getAnimPlayState().animQueue.Add(animName);
            heroFSM.getAnimPlayState().followUpAnimName = followupAnimName;				
			heroFSM.ForceStateChangeImmediate(HeroStateID.AnimPlay, true);
		}
    }

    public void TriggerAnimPlayState( CinematicInfo cinematic, string followupAnimName = "" /* movement gonna dampen followUp because state change*/, int onDoneStateChange = -1 )
    {
		if(heroFSM != null)
		{
			// Only the cinematic's hero overrides are queued. An empty list queues nothing but
			// still forces AnimPlay.
			foreach ( string animName in cinematic.heroAnimsOverride )
			{
				heroFSM.getAnimPlayState().animQueue.Add(animName);
			}
			heroFSM.getAnimPlayState().stateAfterAnimFinished = onDoneStateChange;
            heroFSM.getAnimPlayState().followUpAnimName = followupAnimName;				
			heroFSM.ForceStateChangeImmediate(HeroStateID.AnimPlay, true);
		}
    }

	///////
	// The controller needs to reset before re-use
	///////
	public void ResetForScavange()//done after player's defeat
	{
		// Show the hero as in idle status.
		TriggerAnimPlayState("idle"); 

		heroInput.ClearAttackInput();
		// Finger lift is required again, undoing what OnOutroBreak relaxes.
		heroInput.requireFingerLiftOnAttacks = true;
		
		DynamicAnimationLoader dynamicAnimLoader = gameObject.GetComponent<DynamicAnimationLoader>();
		if ( dynamicAnimLoader != null )
		{
			dynamicAnimLoader.RemoveAllLoadedDynanims();
		}
		loadedVictoryAnim = -1;
		
		PlayerStats.instance.Rage = 0;
		if ( HUDVisible.Exists() )
		{
			// force makes sure the grey colour is applied even if the button already counted as
			// unusable.
			HUDVisible.instance.UpdateRageButtonUsable(false,true);		
		}
		
		// Revive / continue values
		reviveDamageDoneScalar = 1f;
		reviveDamageMitigationScalar = 1f;
	}
	
	// Increase the revive scalars for the next revive attempt.
	public void IncreaseReviveScalars()
	{
		// The scalars compound with each revive. For example, a table value of 1.5 gives 1.5,
		// 2.25, then 3.375. ResetForScavange returns both to 1.
		reviveDamageDoneScalar *= CombatNumbersTable.instance.GetValue( ECombatNumber.Revive_DamageDoneScalar );
		reviveDamageMitigationScalar *= CombatNumbersTable.instance.GetValue( ECombatNumber.Revive_DamageMitigationScalar );
	}
	
	// Must always have an intro animation, to get started.
	public string GetIntroAnimation()
	{
		return "intro";
	}

	// If the camera needs a different animation, return it here.
	public string GetCameraIntroAnimation()
	{
		return "intro";
	}
	
	// Play a loss animation when starting to decay.
	public string GetLossAnimation()
	{
		return "defeated";
	}
	
	public CinematicInfo GetVictoryCinematic()
	{
		if(victoryCinematics == null || victoryCinematics.Count == 0)
			return null;
		
		// This indexes with loadedVictoryAnim, so GetAdditionalHeroAnimsForVictoryAnim must have
		// picked one since the last reset.
		return this.victoryCinematics[loadedVictoryAnim];
	}
	
	public string[] GetAdditionalHeroAnimsForVictoryAnim()
	{
		if(victoryCinematics == null || victoryCinematics.Count == 0)
			return null;
		
		// The integer Random.Range excludes its maximum. With a Count of 3 it yields 0, 1 or 2.
		loadedVictoryAnim = UnityEngine.Random.Range(0, victoryCinematics.Count);
		
		if( loadedVictoryAnim < 0 || loadedVictoryAnim >= victoryCinematics.Count)
		{
			return null;
		}
	
		return victoryCinematics[loadedVictoryAnim].additionalHeroAnimsToLoad;
	}
}
