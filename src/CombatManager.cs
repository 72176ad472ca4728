/*
 * Runs one duel between a hero and an enemy as a scene singleton. It waits until both fighters,
 * the combat camera, the extra cinematic animations and the enemy intro card are ready, then plays
 * the intro and moves mCurrentCombatState through Combat, OutroBreak, Fatality or OutroCinematic,
 * HeroDeath, Revive and ReviveCinematic until Finished. Animation events from either fighter enter
 * through OnEnemyAttackAnimEvent, OnHeroAttackStart and OnHeroAttackAnimEvent. These read both
 * state machines and route to one outcome handler, which applies damage, rage, sounds and
 * feedback. Damage to the hero goes through DoEnemyAttackLandsDamage and damage to the enemy
 * through ApplyDamageToEnemy, and both check for a death that starts the end of the fight. Update
 * ticks the cinematic, time dilation, DoT and clash sub-managers and the fight timer every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombatManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to reach Awake and cleared in OnDestroy only by that same
    /// instance; Get returns it, so callers can receive null before Initialize has run or after
    /// destruction.
    /// </summary>
    private static CombatManager mInstance = null;

    /// <summary>
    /// Assigned from outside through the hero and enemy properties; OnLevelWasLoaded writes mEnemy
    /// directly, so clearing it there does not run the readiness check.
    /// </summary>
    private HeroController              mHero;
    private EnemyController             mEnemy;
	
	/// <summary>
	/// Ticked from Update only while a clash is active; OnClashStarted resets it, and its result
	/// comes back through the callbacks set in the constructor.
	/// </summary>
	[HideInInspector]
	public ClashManager					mClashManager		= new ClashManager();
	/// <summary>
	/// Plays the intro, outro, fatality and revive cinematics; its finish callback, set in Start,
	/// calls OnCinematicFinish, which advances mCurrentCombatState.
	/// </summary>
	[HideInInspector]
	public CombatCinematicManager		mCinematicManager	= new CombatCinematicManager();
	/// <summary>
	/// Ticked in both Update and LateUpdate and reset in OnDestroy; OnOutroBreakFinishes leaves its
	/// Outrobreak state before the fatality starts.
	/// </summary>
	[HideInInspector]
	public TimeDilationManager			mTimeDilator		= new TimeDilationManager();
	/// <summary>
	/// Objectives are generated and shown when the intro starts, and TriggerFatality plays a
	/// fatality only if they were met.
	/// </summary>
	[HideInInspector]
	public FatalityObjectiveTracker		mFatalityTracker	= new FatalityObjectiveTracker();
	/// <summary>
	/// ApplyDamageToEnemy starts a proc here for each nonzero fire, poison or shock value; the
	/// outro break and a hero loss reset its proc info.
	/// </summary>
	[HideInInspector]
	public CombatDOTManager mDotManager = new CombatDOTManager();
	/// <summary>
	/// Null until LoadCombatSoundTheme finishes; StartFighting and the perfect, parry and clash
	/// handlers play events on it, so the theme must have loaded before they run.
	/// </summary>
	[HideInInspector]
    public SoundThemePlayer mCombatSFXTheme;

	/// <summary>
	/// True from Awake, and again after ResetForScavange, until Update starts the intro; it also
	/// gates enabling the enemy card's continue button.
	/// </summary>
	private bool		firstUpdate;
	/// <summary>
	/// Set once CameraController exists after the camera spawn; every readiness check needs it.
	/// </summary>
	private bool 	cameraInitialized;
	
	/// <summary>
	/// Guards LoadAdditionalAnimsForCinematics so that the animation request for a fight is sent
	/// once; ResetForScavange clears it so the next enemy triggers a new request.
	/// </summary>
	private bool									additionalAnimsRequested;
	/// <summary>
	/// Set by the database callback once the requested animations are attached to the hero; the
	/// intro cannot start before this.
	/// </summary>
	private bool									additionalAnimsLoaded;
	
	private bool									soundThemeLoaded 	= false;
	
	/// <summary>
	/// Seconds of active, unpaused fighting since StartFighting; passed to the enemy brain every
	/// frame and rounded into the player-death analytics event.
	/// </summary>
	public float											fightTimer;
	/// <summary>
	/// True between StartFighting and the outro break, the hero win or the hero loss; only then
	/// does UpdateFightTimer advance fightTimer.
	/// </summary>
	private bool											mFightTimerActive;
	private bool											mFightPaused;
	
	/// <summary>
	/// Marks that the combat camera spawn has been requested, which switches InitializeCombatCamera
	/// to waiting for CameraController.
	/// </summary>
	private bool											combatCameraLoading;
	
	/// <summary>
	/// While true, IsLoadedAndInitialized is false, so neither the continue button nor the intro
	/// can start; IsCombatReady ignores it.
	/// </summary>
	public bool WaitingForScavenge = true;
	
	/// <summary>
	/// COMBAT_STATE_COUNT stands for no fight in progress, and IsFightActive treats it like
	/// Finished; Update moves it to Intro, and the trigger methods and OnCinematicFinish move it on
	/// from there.
	/// </summary>
	public CombatStateEnum mCurrentCombatState = CombatStateEnum.COMBAT_STATE_COUNT;
	
	/// <summary>
	/// Must be true for IsReadyToBegin; it defaults to true, so the intro waits for it only when
	/// something sets it false.
	/// </summary>
	public bool enemyIntroCardFinished = true;
	
	/// <summary>
	/// The field initializers have already built mClashManager, so the clash callbacks can be wired
	/// here, before Awake; both send clash results to this object's virtual handlers.
	/// </summary>
	public CombatManager()
	{
		mClashManager.onEnemyWinCallback = new ClashManager.ClashFinishedCallback( OnEnemyWinsClash );
		mClashManager.onHeroWinCallback = new ClashManager.ClashFinishedCallback( OnHeroWinsClash );
	}

    /// <summary>
    /// Assigning a different hero, including null, runs CheckForBothEnemyAndHeroSet; reassigning
    /// the same hero does nothing.
    /// </summary>
    public HeroController hero
    {
        get
        {
            return mHero;
        }
        set
        {
            if( value != mHero )
            {
                mHero = value;
                CheckForBothEnemyAndHeroSet();
            }
        }
    }

    /// <summary>
    /// Follows the same rule as hero: a changed value triggers the animation request once both
    /// sides are set, so the order in which hero and enemy are assigned does not matter.
    /// </summary>
    public EnemyController enemy
    {
        get
        {
            return mEnemy;
        }
        set
        {
            if( value != mEnemy )
            {
                mEnemy = value;
                CheckForBothEnemyAndHeroSet();
            }
        }
    }

    /// <summary>
    /// Clears the backing field directly, so no readiness check runs, and the hero reference is
    /// kept across the level load.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        Debug.Log("CombatManager::CombatManager clean up on level load.");
        this.mEnemy = null;
    }
	
	public static CombatManager Get()
	{
		return mInstance;
	}
	
	/// <summary>
	/// Adding the component runs Awake on it, which registers it as the instance or destroys the
	/// new object if an instance already exists.
	/// </summary>
	public static void Initialize()
	{
		GameObject combatObject = new GameObject( "Combat Manager Object" );
		combatObject.AddComponent( typeof( CombatManager ) );
	}
	
	public static bool IsInitialized()
	{
		return mInstance != null;
	}

	/// <summary>
	/// Prepares for the next enemy. Setting enemy to null through the property requests nothing,
	/// because the check needs both sides. The flags cleared here make the next enemy go through
	/// animation loading and the intro again. The camera flags are left alone, so the camera is not
	/// spawned a second time.
	/// </summary>
	public void ResetForScavange()
	{
        enemy = null;
		
		additionalAnimsRequested	= false;
		additionalAnimsLoaded		= false;
		
		firstUpdate		 			= true;
		fightTimer 					= 0.0f;
		mFightTimerActive 			= false;
		
		// COMBAT_STATE_COUNT makes IsFightActive false until the next intro.
		mCurrentCombatState = CombatStateEnum.COMBAT_STATE_COUNT;
		CombatFeedbackManager.instance.ResetForScavange();
		
		if( CameraController.Get() != null )
		{
			CameraController.Get().actionAnimLockout = false;
		}
	}
		
	/// <summary>
	/// A second CombatManager destroys its own GameObject; its OnDestroy then leaves mInstance
	/// alone because it is not the registered instance.
	/// </summary>
	void Awake() 
	{
		firstUpdate = true;
		
		if( mInstance != null ) 
		{
            Debug.LogError("Multiple instances of Combat Manager Were created, destroying newer instances.");
			Object.Destroy( gameObject );
		}
		else
		{
			mInstance = this;
		}
	}
	
	/// <summary>
	/// Wires the cinematic finish callback. The first InitializeCombatCamera call spawns the
	/// camera, and the sound theme then loads over later frames.
	/// </summary>
	void Start()
	{
		mCinematicManager.mCinematicFinishesCallback = new CombatCinematicManager.OnCinematicFinishesCallback( OnCinematicFinish );
        InitializeCombatCamera();
		StartCoroutine( LoadCombatSoundTheme() );
	}

    /// <summary>
    /// Works in two phases across calls. The first call spawns the combat camera object. A later
    /// call, once CameraController.Get returns an instance, marks the camera ready and copies the
    /// hero's boss-alternate flag. Update keeps calling it while a hero exists and the camera is
    /// not yet ready.
    /// </summary>
    private void InitializeCombatCamera()
    {
        if (combatCameraLoading == false)
        {
            SceneObjectsSpawner.CreateSceneObjectSpawner(ESceneObjects.CombatCamera);
            combatCameraLoading = true;
        }
        else if( cameraInitialized == false && CameraController.Get() != null )
        {
            cameraInitialized = true;

            if (hero != null)
            {
                CameraController.Get().useBossAlternates = hero.GetComponent<HeroAnimContainer>().useBossAlternateCamera;
            }
        }

    }
	
	/// <summary>
	/// The enemy type and the hero are both needed to pick the cinematic animations, so the request
	/// waits until both are set.
	/// </summary>
	private void CheckForBothEnemyAndHeroSet()
	{
		if ( hero != null && enemy != null )
		{
			LoadAdditionalAnimsForCinematics();
		}
		
	}
	
	/// <summary>
	/// Gathers the enemy's cinematic animations for the current enemy type and the hero's victory
	/// animations into one array. It asks the animation database to attach them to the hero, and
	/// AdditionAnimsLoadedCallback marks completion. The requested flag set at the end blocks
	/// further requests until ResetForScavange.
	/// </summary>
	private void LoadAdditionalAnimsForCinematics()
	{
		if( additionalAnimsRequested == true )
		{
			return;
		}
				
		List<string> animsToAdd = new List<string>();
		// The enemy type comes from the gauntlet's current round, not from the enemy object.
		EEnemyType enemyType = GetCurrentEnemyType();
		animsToAdd.AddRange( enemy.animSets.GetAllAnimsToLoadFromCinematics( enemyType ) );
		animsToAdd.AddRange( hero.GetAdditionalHeroAnimsForVictoryAnim() );
		
		DynamicAnimationDatabase.instance.AddDynamicAnimToGameObjFromDatabase( animsToAdd.ToArray(), hero.gameObject, AdditionAnimsLoadedCallback );
		
		additionalAnimsRequested = true;
	}

    /// <summary>
    /// Polls the bundle handle once per frame until the combat theme record has loaded. It then
    /// adds a SoundThemePlayer to this object using the record's SoundTheme component, and disposes
    /// the handle only after the component has been taken from it.
    /// </summary>
    private System.Collections.IEnumerator LoadCombatSoundTheme()
    {
        DataBundleRecordHandle<SoundThemeRecord> soundThemeRecord = new DataBundleRecordHandle<SoundThemeRecord>( SoundThemeDatabase.instance.m_database, ESoundTheme.SoundTheme_Combat.ToString() );
        while( !soundThemeRecord.IsLoaded )
		{
			yield return null;
        }

        mCombatSFXTheme = gameObject.AddComponent<SoundThemePlayer>();
        mCombatSFXTheme.baseTheme = soundThemeRecord.Data.soundTheme.GetComponent<SoundTheme>();
        soundThemeRecord.Dispose();

        soundThemeLoaded = true;
    }

	private void AdditionAnimsLoadedCallback()
	{
		additionalAnimsLoaded = true;
	}
	
	/// <summary>
	/// Full readiness except the intro card: camera ready, both fighters set, not waiting for
	/// scavenge, and cinematic animations loaded.
	/// </summary>
	private bool IsLoadedAndInitialized() 
	{
		return cameraInitialized && hero != null && enemy != null && !WaitingForScavenge && additionalAnimsLoaded;
	}
	
	public bool IsCombatSoundThemeLoaded()
	{
		return soundThemeLoaded;
	}
	
	private bool IsReadyToBegin() 
	{
		return IsLoadedAndInitialized() && enemyIntroCardFinished;
	}
	
	/// <summary>
	/// Checks the same things as IsLoadedAndInitialized, without the WaitingForScavenge check.
	/// </summary>
	public bool IsCombatReady() 
	{
		return cameraInitialized && hero != null && enemy != null && additionalAnimsLoaded;
	}

	/// <summary>
	/// False both before the intro (COMBAT_STATE_COUNT) and after the fight has Finished; true in
	/// every state in between, including death and revive.
	/// </summary>
	public bool IsFightActive()
	{
		return ( mCurrentCombatState != CombatStateEnum.Finished ) && ( mCurrentCombatState != CombatStateEnum.COMBAT_STATE_COUNT );
	}
	
	/// <summary>
	/// Order per frame: finish the camera setup, enable the continue button once everything is
	/// loaded, start the intro once the card has also finished, then tick the sub-managers and the
	/// fight timer.
	/// </summary>
	void Update()
	{
		if( hero != null && cameraInitialized == false )
		{
			InitializeCombatCamera();
        }
		
		// Runs on every frame where firstUpdate is set and loading is complete, so the button is
		// enabled again each frame until the intro starts.
		if ( firstUpdate && IsLoadedAndInitialized() && EnemyCardMenu.instance != null )
		{
			EnemyCardMenu.instance.EnableContinueButton();
		}
		
		// Clearing firstUpdate makes the intro start once per fight; objectives are generated at
		// the same moment, so the fatality check at the end uses this fight's objectives.
		if ( firstUpdate && IsReadyToBegin() ) 
		{
            mCinematicManager.PlayIntroAnims();
			firstUpdate = false;
            mCurrentCombatState = CombatStateEnum.Intro;
			mFatalityTracker.GenerateObjectives();
			mFatalityTracker.DisplayObjectives();
		}

		mCinematicManager.Update();
		mTimeDilator.Update();
		mDotManager.Update();
		
		// The clash sub-manager ticks only between OnClashStarted and the end of that clash.
		if( mClashManager.IsClashActive() )
		{
			mClashManager.Update();
		}
	
		UpdateFightTimer();
	}

	void LateUpdate()
	{
		mTimeDilator.LateUpdate();
	}
	
	/// <summary>
	/// At 60 frames per second each frame adds about 0.0167, so fightTimer grows by about 1 per
	/// second; while paused or inactive it stays fixed, and the enemy brain receives the running
	/// total each frame.
	/// </summary>
	private void UpdateFightTimer()
	{
		if( mFightTimerActive == true && mFightPaused == false )
		{
			fightTimer += Time.deltaTime;
			
			if( enemy != null )
			{
				enemy.brain.OnFightTimerUpdate( fightTimer );
			}
		}
	}
	
	/// <summary>
	/// Pauses or resumes everything together: the fight timer through mFightPaused, both fighters,
	/// the camera and the scene pause manager, each one only if present.
	/// </summary>
	public void SetPaused( bool pause )
	{
		mFightPaused = pause;
		
		if( enemy != null )
		{
			enemy.SetPaused( pause );
		}
		
		if( hero != null )
		{
			hero.SetPaused( pause );
		}
		
		if( CameraController.Get() != null )
		{
			CameraController.Get().SetPaused( pause );
		}
		
		if( ScenePauseManager.Exists() )
		{
			ScenePauseManager.instance.SetPaused( pause );
		}
	}

	/// <summary>
	/// Called by ClashManager through the callback set in the constructor; it records a lost clash,
	/// then lets the enemy and then the hero react.
	/// </summary>
	protected virtual void OnEnemyWinsClash()
	{
		CreateTextPopup("Enemy wins!");
		CombatStats.instance.AddAttackResult( EnemyAttackResult.Type.ClashLose );

		if( enemy != null )
		{
			enemy.OnEnemyWinsClash();
		}
	
		if( hero != null )
		{
			hero.OnEnemyWinsClash();
		}
	}
	
	/// <summary>
	/// Mirror of OnEnemyWinsClash for a won clash; the stats record a ClashWin.
	/// </summary>
	protected virtual void OnHeroWinsClash()
	{
		CreateTextPopup("Hero wins!");
		CombatStats.instance.AddAttackResult( EnemyAttackResult.Type.ClashWin );
	
		if( enemy != null )
		{
			enemy.OnHeroWinsClash();
		}
	
		if( hero != null )
		{
			hero.OnHeroWinsClash();
		}
	}

	public bool IsCombatPaused()
	{
		return mFightPaused;
	}
	
	/// <summary>
	/// Judges death by EnemyStats health at 0 or below, not by the enemy object, but returns false
	/// while no enemy is assigned.
	/// </summary>
	public virtual bool IsEnemyDead() 
	{
		if( enemy != null && EnemyStats.instance != null && EnemyStats.instance.Health <= 0 )
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// This query and the enemy state queries after it return false when no enemy is assigned, so
	/// callers can ask them before an enemy exists.
	/// </summary>
	public virtual bool IsEnemyInAttackState() 
	{
		if( enemy != null )
		{
			return enemy.enemyFSM.GetCurrentStateID() == EnemyStateID.Attack;
		}
		
		return false;
	}
	
	public virtual bool IsEnemyInBreakState() 
	{
		if( enemy != null )
		{
			return enemy.enemyFSM.GetCurrentStateID() == EnemyStateID.Break;
		}
		
		return false;
	}

    public virtual bool IsEnemyInIdleState()
    {
        if (enemy != null)
        {
            return enemy.enemyFSM.GetCurrentStateID() == EnemyStateID.Idle;
        }

        return false;
    }

    public virtual bool IsEnemyInBlockState()
    {
        if (enemy != null)
        {
            return enemy.enemyFSM.GetCurrentStateID() == EnemyStateID.Block;
        }

        return false;
    }

	/// <summary>
	/// True only while the enemy is in Attack and its attack state reports the attack as resolved.
	/// </summary>
	public virtual bool IsEnemyAttackResolved()
	{
		if( enemy != null )
		{
			return IsEnemyInAttackState() && enemy.enemyFSM.getAttackState().IsAttackResolved();
		}
		
		return false;
	}

    /// <summary>
    /// During OutroBreak the enemy always counts as in range, so finishing hits can land. Otherwise
    /// an active hero attack lockout counts as out of range, and only without a lockout is the
    /// enemy's own outOfRange flag used. With no enemy the result is false.
    /// </summary>
    public virtual bool IsEnemyOutOfRange()
    {
        bool locked = true;
        if (enemy != null)
        {
            if (mCurrentCombatState == CombatStateEnum.OutroBreak)
            {
                return false;
            }
            else
            {
                if (hero != null && hero.heroInput.attackLockout == locked)
                {
                    return true;
                }
            }
            return enemy.outOfRange;
        }
        return false;
    }
	
	/// <summary>
	/// Unlike IsEnemyCurrentlyInAttackOpening, this does not check for the Attack state first; its
	/// callers check that themselves.
	/// </summary>
	public virtual bool IsEnemyParryWindowOpen()
	{
		if( enemy != null )
		{
			return enemy.enemyFSM.getAttackState().IsParryWindowOpen();
		}
		
		return false;
	}
	
	public virtual bool IsEnemyCurrentlyInAttackOpening()
	{
		if( enemy != null )
		{
			return IsEnemyInAttackState() && enemy.enemyFSM.getAttackState().IsOpenForAttack();
		}
		
		return false;
	}
	
	public virtual bool IsEnemyBlockingFirstAttack()
	{
		if( enemy != null )
		{
			return enemy.IsBlockingFirstPlayerAttack();
		}
		
		return false;
	}

    public virtual bool IsTooLateForMoreBreakAttacks()
    {
        if( enemy != null )
        {
            return enemy.enemyFSM.getBreakState().IsTooLateForMoreBreakAttacks( true );
        }

        return false;
    }

	public virtual EnemyMove getCurrentEnemyMove()
	{
		if( enemy != null )
		{
			return enemy.GetCurrentEnemyMove();
		}
		
		return null;
	}
	
	/// <summary>
	/// These brain queries let each enemy decide parry clashes, scratch misses and idle reactions;
	/// without an enemy they answer false.
	/// </summary>
	protected virtual bool DoesParryCauseClash()
	{
		if( enemy != null )
		{
			return enemy.brain.DoesParryCauseClash();
		}
		
		return false;
	}
	
	protected virtual bool DoScratchesMissEnemy()
	{
		if( enemy != null )
		{
			return enemy.brain.DoScratchesMissEnemy();
		}
		
		return false;
	}
	
	protected virtual bool DoesEnemyDodgeAttackOnIdle()
	{
		if( enemy != null )
		{
			return enemy.brain.DodgeIncommingAttackOnIdle();
		}
		
		return false;
	}
	
	protected virtual void OnHeroDodgeAttackOnIdle()
	{
        enemy.DoIdleDodge();
	}

    protected virtual bool DoesEnemyBlockAttacksOnIdle()
    {
        if( enemy != null )
        {
            return enemy.brain.BlockIncomingPlayerAttacksOnIdle();
        }
		
        return false;
    }
	
	/// <summary>
	/// A blocked attack needs the enemy to be attacking with a move flagged blockable.
	/// </summary>
	protected virtual bool IsEnemyAttackBlockable()
	{
		if( enemy != null )
		{
			return IsEnemyInAttackState() && enemy.GetCurrentEnemyMove().blockable;
		}
		
		return false;
	}

    protected virtual bool DoesEnemyParryAttackOnIdle()
    {
        if( enemy != null )
        {
            return enemy.brain.ParryIncomingPlayerAttacksOnIdle();
        }
		
        return false;
    }
	
	/// <summary>
	/// The enemy plays its idle parry, and the hero reacts to having its attack parried.
	/// </summary>
	protected virtual void OnHeroParryAttackOnIdle()
	{
		if( enemy != null )
		{
			enemy.DoIdleParry();
		}
		
		if( hero != null )
		{
			hero.OnHeroAttackParried();
		}
	}
	
	/// <summary>
	/// ENEMY_ATTACK_RESULT_COUNT is returned as the no-result value when the enemy is not
	/// attacking.
	/// </summary>
	protected virtual EnemyAttackResults GetEnemyAttackResolution()
	{
		if( enemy != null && IsEnemyInAttackState() )
		{
			return enemy.enemyFSM.getAttackState().GetEnemyAttackResolution();
		}
		
		return EnemyAttackResults.ENEMY_ATTACK_RESULT_COUNT;
	}
	
	/// <summary>
	/// Judges death by PlayerStats health at 0 or below, and only while a hero is assigned.
	/// </summary>
	public virtual bool IsHeroDead() 
	{
        if( hero != null && PlayerStats.instance != null && PlayerStats.instance.Health <= 0 )
		{
			return true;
		}
		
		return false;
	}
	
	protected virtual bool IsHeroInAttackState()
	{
		if( hero != null )
		{
			return hero.heroFSM.GetCurrentStateID() == HeroStateID.Attack;
		}
		
		return false;
	}

    protected virtual bool IsHeroInBlockState()
    {
        if (hero != null)
        {
            return hero.heroFSM.GetCurrentStateID() == HeroStateID.Block;
        }

        return false;
    }
	
	protected virtual bool IsHeroInDodgeState()
	{
		if( hero != null )
		{
			return hero.heroFSM.GetCurrentStateID() == HeroStateID.Dodge;
		}
		
		return false;
	}
	
	public virtual bool IsHeroInRageState()
	{
		if( hero != null )
		{
			return hero.heroFSM.GetCurrentStateID() == HeroStateID.Rage;
		}
		
		return false;
	}
	
	/// <summary>
	/// True when the hero FSM is in AttackWindup; OnHeroAttackAnimEvent uses it to route hits made
	/// during that state.
	/// </summary>
	protected virtual bool IsHeroInParryOpeningState()
	{
		if( hero != null )
		{
			return hero.heroFSM.GetCurrentStateID() == HeroStateID.AttackWindup;
		}
		
		return false;
	}
	
	protected virtual bool IsHeroAttackResolved()
	{
		if( hero != null )
		{
			return hero.heroFSM.getAttackState().IsAttackResolved();
		}
		
		return false;
	}

    protected virtual bool IsHeroDoingStabInterrupt()
    {
        if( hero != null )
        {
            return hero.heroFSM.getAttackState().IsDoingStabInterrupt();
        }

        return false;
    }

	protected virtual bool IsHeroDodgeActive()
	{
		if( hero != null )
		{
			return hero.IsDodgeActive();
		}
		
		return false;
	}
	
	/// <summary>
	/// True for the tail of a dodge: the hero is still in Dodge and returning, and the dodge window
	/// is no longer active. OnEnemyAttackAnimEvent pairs this with a center-effective move to count
	/// a late dodge as successful.
	/// </summary>
	protected virtual bool IsHeroReturningFromDodge()
	{
		if( hero != null )
		{
			return IsHeroInDodgeState() && hero.heroFSM.getDodgeState().IsHeroReturningFromDodge() && !IsHeroDodgeActive();
		}
		
		return false;
	}
	
	/// <summary>
	/// HERO_DODGE_DIRECTION_COUNT is the no-direction value used when there is no hero.
	/// </summary>
	public virtual EHeroDodgeDirection GetHeroDodgeDirection()
	{
		if( hero != null )
		{
			return hero.heroFSM.getDodgeState().GetDodgeDirection();
		}
		
		return EHeroDodgeDirection.HERO_DODGE_DIRECTION_COUNT;
	}
	
	/// <summary>
	/// Uses the direction of the hero's current attack or rage swing; with neither, the COUNT
	/// direction is passed on to the move's parry test.
	/// </summary>
	protected virtual bool CanCurrentHeroAttackParryEnemy()
	{
		if( hero != null )
		{
			EHeroAttackDirections attackDirection = GetHeroAttackDirection();
			
			return WillHeroAttackParryEnemy( attackDirection );
		}
		
		return false;
	}
	
	/// <summary>
	/// Needs at least one block charge; shield damage on blocks lowers PlayerStats.Block.
	/// </summary>
	public virtual bool DoesHeroHaveShieldChargesLeft()
	{
		if( PlayerStats.instance != null )
		{
			return PlayerStats.instance.Block > 0;
		}
		
		return false;
	}
	
	public virtual bool IsHeroBlockActive()
	{
		if( hero != null )
		{
			return hero.blockActive;
		}
		
		return false;
	}
	
	/// <summary>
	/// All three must hold: a blockable move, charges left and an active block.
	/// </summary>
	protected virtual bool IsHeroBlockEffective()
	{
		return IsEnemyAttackBlockable() && DoesHeroHaveShieldChargesLeft() && IsHeroBlockActive();
	}

    /// <summary>
    /// Reads the direction from whichever FSM state is swinging, attack or rage; any other state
    /// gives HERO_ATTACK_DIRECTION_COUNT.
    /// </summary>
    public virtual EHeroAttackDirections GetHeroAttackDirection()
    {
        if (hero != null)
        {
            if( IsHeroInAttackState() )
            {
                return hero.heroFSM.getAttackState().GetAttackDirection();
            }
            else if( IsHeroInRageState() )
            {
                return hero.heroFSM.getRageState().GetAttackDirection();
            }
        }

        return EHeroAttackDirections.HERO_ATTACK_DIRECTION_COUNT;
    }

    /// <summary>
    /// A flourish is either a flourish attack or the rage outro; DoStandardDamage uses this to
    /// force a critical hit when the enemy allows flourishes.
    /// </summary>
    public virtual bool IsHeroAttackFlourish()
    {
        if( hero != null )
        {
            if( IsHeroInAttackState() )
            {
                return hero.heroFSM.getAttackState().IsDoingFlourishAttack();
            }
            else if( IsHeroInRageState() )
            {
                return hero.heroFSM.getRageState().IsDoingOutro();
            }
        }

        return false;
    }

    /// <summary>
    /// HERO_ATTACK_RESOLUTION_COUNT means there is no resolution because the hero is not attacking.
    /// </summary>
    public virtual EHeroAttackResolutionEnum GetPlayerAttackResolution()
    {
        if (hero != null && IsHeroInAttackState())
		{
			return hero.heroFSM.getAttackState().GetAttackResolutionType();
		}
		
		return EHeroAttackResolutionEnum.HERO_ATTACK_RESOLUTION_COUNT;
    }

    protected virtual bool IsHeroOrEnemyDead()
    {
        return IsHeroDead() || IsEnemyDead();
    }
	
	/// <summary>
	/// Advances the fight when the cinematic manager reports a finished cinematic. After the intro
	/// or a revive cinematic the fight starts and the state becomes Combat. After the hero's death
	/// cinematic the revive screen may open. After an outro cinematic or a fatality the fight is
	/// Finished and the win screen is shown. A finish in any other state changes nothing.
	/// </summary>
	public void OnCinematicFinish()
	{
		if( mCurrentCombatState == CombatStateEnum.Intro || mCurrentCombatState == CombatStateEnum.ReviveCinematic )
		{
			// After a revive the revive effect ends and the hero's revive scalars grow. The brain
			// may refill rage to the maximum, and it decides whether the enemy's current state is
			// kept or the enemy is forced back to Idle.
			if( mCurrentCombatState == CombatStateEnum.ReviveCinematic )
			{
				hero.mCombatFXManager.EndReviveEffect();
				hero.IncreaseReviveScalars();
				if( enemy.brain.RewardRageOnRevive() )
				{
					PlayerStats.instance.Rage = PlayerStats.instance.MaxRage;
				}
                
				if( enemy.brain.GoToBreakWhenPlayerRevives() )
				{
					// With forceEnemyStart false, StartFighting leaves the enemy's FSM state as it
					// is.
					enemy.enemyFSM.getBreakState().reviveBreak = false;
					StartFighting( false );
				}
                else
                {
                    StartFighting(true);
                }
			}
			else
			{
				// Only the intro path logs the combat-start event, built from tier, season,
				// mission and round.
				Analytics.instance.LogCustomEvent("dashboard_CombatStart","Tier " + CurrentGauntlet.instance.gauntlet.tier.ToString() + " Season " + CurrentGauntlet.instance.gauntlet.playthrough.ToString()
                                                                             + " Mission " + (CurrentGauntlet.instance.gauntlet.mission) + " Enemy "
                                                                             + CurrentGauntlet.instance.gauntlet.currentRound, 0, 0);
			   StartFighting();
			}
			
			mCurrentCombatState = CombatStateEnum.Combat;
		}
        else if (mCurrentCombatState == CombatStateEnum.HeroDeath)
        {
            // If the brain declines, the state stays HeroDeath and no revive screen appears.
            if (enemy.brain.GoToReviveScreenOnHeroDeathCinematicFinished())
            {
                mCurrentCombatState = CombatStateEnum.Revive;
                InGameMenuHelper.instance.DisplayReviveScreen();
            }
        }
		else if( mCurrentCombatState == CombatStateEnum.OutroCinematic || mCurrentCombatState == CombatStateEnum.Fatality )
		{
			// Set to Finished first, so IsFightActive is already false while the fight-end stats
			// and the win screen are produced.
			mCurrentCombatState = CombatStateEnum.Finished;
			
			CombatStats.instance.GatherFightEndStats();
			
			DisplayWinScreen();
			
			CameraController.Get().actionAnimLockout = false;
			CameraController.Get().OnHeroIdle();
            hero.mCombatFXManager.EndReviveWings();
			CameraController.Get().DestroyBloodSplatterObject();
		}
	}
	
	/// <summary>
	/// Starts the fight timer and the combat-begin sound and hides the enemy's weapon trails. It
	/// clears buffered hero attack input before forcing the hero to Idle, so input from before the
	/// fight does not carry into it. A false forceEnemyStart keeps the enemy's current FSM state.
	/// </summary>
	public void StartFighting( bool forceEnemyStart = true )
	{
		mFightTimerActive = true;
		mCombatSFXTheme.PlaySoundEvent( "CombatBegin" );

		if( enemy != null && enemy.enemyFSM != null )
		{
			enemy.HideWeaponTrails();
			
			if( forceEnemyStart )
			{
				enemy.enemyFSM.ForceStateChangeImmediate( EnemyStateID.Idle, true );
			}
		}
		
		if( hero != null && hero.heroFSM != null )
		{
			hero.heroInput.ClearAttackInput();
			hero.heroFSM.ForceStateChangeImmediate( HeroStateID.Idle, true );
		}
	}

	/// <summary>
	/// Starts when the enemy dies. The timer stops, so fightTimer holds the fight's length. The
	/// state becomes OutroBreak, which keeps the enemy in range and stops hero hits from applying
	/// damage. The hero, the cinematic and the enemy enter the break in that order before the
	/// finisher post-processing starts.
	/// </summary>
	public void TriggerOutroBreak()
	{
		mFightTimerActive		= false;
		mCurrentCombatState 	= CombatStateEnum.OutroBreak;
		FullScreenTextController.instance.DoFinishHimText( 1.5f );
		
		if( hero != null )
		{
			hero.OnOutroBreak();
		}
		
		mCinematicManager.StartOutroBreak();

		if( enemy != null )
		{
			enemy.GoToOutroBreak();
		}
		StartCoroutine(RagePostProcController.instance.EnableFinisher(true));
        mDotManager.ResetProcInfo();
	}
	
	public void OnOutroBreakFinishes()
	{
		// Leaves the outro-break time dilation before the fatality or win cinematic begins.
		Get().mTimeDilator.ExitStateIfStarted(ETimeDilationState.Outrobreak);
        TriggerFatality();
	}
	
	/// <summary>
	/// A fatality plays only if the enemy has one for its type and the tracked objectives were met;
	/// otherwise the win/loss cinematic runs. The letterbox turns on in both cases, and
	/// DisplayWinScreen turns it off again.
	/// </summary>
	public void TriggerFatality()
	{
        LetterboxController.instance.EnableLetterbox( true, 15.0f );

		bool startedFatality = false;
		EEnemyType enemyType = GetCurrentEnemyType();
		
		FatalityEntry fatality = enemy.animSets.GetFatality( enemyType );
		
		if( fatality != null && mFatalityTracker.WereObjectivesMet() )
		{
			mCinematicManager.PlayFatality( fatality );
			CombatStats.instance.currentFightEvents.fatality = true;
			startedFatality		= true;
			mCurrentCombatState = CombatStateEnum.Fatality;
			FullScreenTextController.instance.DoFatalityText( 1.5f ); 
            // XP bonus: the enemy level's XP times the table's bonus value, rounded to an integer
            // and then cut down to a multiple of 10. For example, 250 XP with a value of 0.3 gives
            // 75, and 75 - 5 = 70 XP is awarded and shown.
            int xpSetFromEnemy = (int)PlayerStats.instance.XpForEnemy(CurrentGauntlet.instance.gauntlet.levelData[CurrentGauntlet.instance.gauntlet.currentRound].gauntletEnemy.level);
            int finishingMoveXp = Mathf.RoundToInt(xpSetFromEnemy * CombatNumbersTable.instance.GetValue(ECombatNumber.Fatality_XP_Bonus_Percent));
            finishingMoveXp -= (finishingMoveXp % 10);
            GatheredLoot.instance.GiveXP((uint)finishingMoveXp);
            FullScreenTextController.instance.DoFatalityXPBouns(1.5f, finishingMoveXp);
		}
		else
		{
			TriggerWinLossCinematic();
		}
	}
	
	/// <summary>
	/// currentRound must be a valid index into levelData.
	/// </summary>
	private EEnemyType GetCurrentEnemyType()
	{
		int currentEnemy = CurrentGauntlet.instance.gauntlet.currentRound;
		return CurrentGauntlet.instance.gauntlet.levelData[currentEnemy].gauntletEnemy.enemyData.enemyTypeKey;
	}
	
	/// <summary>
	/// Does nothing while both sides are alive. Enemy death is checked first, so a double death
	/// counts as a hero win; otherwise the hero lost.
	/// </summary>
	public void TriggerWinLossCinematic()
	{
		if( IsHeroOrEnemyDead() == false )
		{
			return;
		}
		
		if( IsEnemyDead() == true )
		{
			Analytics.instance.LogEvent( "fightComplete",  AnalyticsEventData.instance.GetCompressedStringFromEventData() );
			TriggerHeroWinsCinematic();
		}
		else
		{
			// Remaining enemy health as a rounded percentage for the death analytics event; for
			// example, 30 of 120 health gives 0.25, then 25.
			float enemyHealth = (float)EnemyStats.instance.Health / (float)EnemyStats.instance.MaxHealth;
			enemyHealth *= 100.0f;
			
			int healthInt = Mathf.RoundToInt( enemyHealth );
			
			Analytics.instance.LogCustomEvent("dashboard_PlayerDeath", "Tier " + CurrentGauntlet.instance.gauntlet.tier.ToString() + " Season " + CurrentGauntlet.instance.gauntlet.playthrough.ToString()
				 + " Mission " + (CurrentGauntlet.instance.gauntlet.mission) + " Enemy " + CurrentGauntlet.instance.gauntlet.currentRound, healthInt, Mathf.RoundToInt(fightTimer) );
            Analytics.instance.LogEvent( "playerDeath",  AnalyticsEventData.instance.GetCompressedStringFromEventData() );
			TriggerHeroLosesCinematic( true, true );
		}
	}
	
	/// <summary>
	/// Stops the timer, plays the enemy-wins outro and sets HeroDeath, so OnCinematicFinish can
	/// offer the revive screen afterwards.
	/// </summary>
	public void TriggerHeroLosesCinematic( bool enemyDoesIdle = true, bool enemyFinishAnimFirst = true )
	{
		mFightTimerActive		= false;
		
		mCinematicManager.PlayEnemyWinsOutro( enemyDoesIdle, enemyFinishAnimFirst );
		
		mCurrentCombatState = CombatStateEnum.HeroDeath;
        mDotManager.ResetProcInfo();
	}

	/// <summary>
	/// OutroCinematic leads to Finished and the win screen once the cinematic ends.
	/// </summary>
	public void TriggerHeroWinsCinematic()
	{
		mFightTimerActive		= false;
		mCinematicManager.PlayHeroWinsOutro();
		
		mCurrentCombatState = CombatStateEnum.OutroCinematic;
	}

    /// <summary>
    /// Plays the revive cinematic and effects; the ReviveCinematic state makes OnCinematicFinish
    /// restart the fight when the cinematic ends.
    /// </summary>
    public void TriggerReviveTransition()
    {
        mCinematicManager.PlayReviveAnimations("revive", enemy.GetReactReviveAnim(), "revive");
        hero.mCombatFXManager.StartReviveEffect();
        hero.mCombatFXManager.StartReviveWings();
        mCurrentCombatState = CombatStateEnum.ReviveCinematic;
    }

    /// <summary>
    /// Revives the hero only when a health consumable is used while the revive screen is up; in any
    /// other state this does nothing.
    /// </summary>
    public void OnHealthConsumableUsed()
    {
        if (mCurrentCombatState == CombatStateEnum.Revive)
        {
            TriggerReviveTransition();
        }
    }

    /// <summary>
    /// Shows the summary screen if the in-combat menu is found by name. The victory menu is set up
    /// only when the OrthoCamera object has a TransitionManager. It then turns off the finisher
    /// post-processing and the letterbox, plays the boss or normal victory stinger and frees the
    /// enemy through the level loader.
    /// </summary>
    public void DisplayWinScreen()
    {
        GameObject menuGameObject = GameObject.Find( "in_combat_menu" );
		
		if( menuGameObject != null )
		{
			InCombatScreenManager inCombatMenu = menuGameObject.GetComponent<InCombatScreenManager>();
			
			if( inCombatMenu != null )
			{
                inCombatMenu.summaryScreen.SetActiveRecursively( true);
			}
		}
		
        GameObject orthoCameraObject = GameObject.Find( "OrthoCamera" );
		TransitionManager transitionManager = null;
		
		if( orthoCameraObject != null )
		{
			transitionManager = orthoCameraObject.GetComponent<TransitionManager>();
		}
		else
		{
			Debug.LogWarning( "CombatManager::DisplayWinScreen couldn't find OrthoCamera game object." );
		}
		
		if( transitionManager != null )
		{
			if( CombatVictoryMenuScript.instance != null)
			{
				StartCoroutine( CombatVictoryMenuScript.instance.SetupMenu() );
			}
			else
			{
				Debug.LogWarning( "No CombatVictoryMenuScript found!");
			}
		}

		StartCoroutine(RagePostProcController.instance.EnableFinisher(false));
        LetterboxController.instance.EnableLetterbox( false, 15.0f );
		
		// Without current level data, the normal stinger plays.
		if( CurrentGauntlet.instance.GetCurrentLevelData().HasValue && CurrentGauntlet.instance.GetCurrentLevelData().Value.isBoss)
		{
			SoundThemeDatabase.instance.PlayBossVictoryStinger();
		}
		else
		{
			SoundThemeDatabase.instance.PlayVictoryStinger();
		}
		
		LevelLoader.instance.FreeEnemy();
	}
	
	/// <summary>
	/// When the brain allows it, the enemy goes to its revive break and the hero shows the
	/// perfect-block effect.
	/// </summary>
	public void OnPlayerReviveCouldCauseBreak()
	{
        if (enemy.brain.GoToBreakWhenPlayerRevives())
        {
			if( enemy != null )
			{
				enemy.GoToReviveBreak();
			}

            if (hero != null)
            {
                hero.mCombatFXManager.SpawnPerfectBlockEffect();
            }
        }
	}
	
	/// <summary>
	/// Needs an active dodge while the enemy is attacking, and the current move must treat the
	/// hero's dodge direction as safe.
	/// </summary>
	protected virtual bool IsHeroDodgeEffective()
	{
		if( hero != null && enemy != null )
		{
			if( IsHeroInDodgeState() && IsHeroDodgeActive() && IsEnemyInAttackState() )
			{
				return getCurrentEnemyMove().IsDodgeDirectionSafe( GetHeroDodgeDirection() );
			}
		}
		
		return false;
	}

    /// <summary>
    /// Center-effective moves can be avoided in any direction; OnEnemyAttackAnimEvent checks this
    /// even when the hero is not dodging.
    /// </summary>
    protected virtual bool IsCenterEffectiveDodge()
    {
        if (enemy != null && IsEnemyInAttackState())
        {
            return getCurrentEnemyMove().IsCenterDodgeEffective();
        }

        return false;
    }
	
	/// <summary>
	/// Predictive check with a direction chosen by the caller, for use before a dodge is committed.
	/// </summary>
	public virtual bool WillHeroDodgeAvoidAttack( EHeroDodgeDirection direction )
	{
		if( enemy != null && IsEnemyInAttackState() )
		{
			return getCurrentEnemyMove().IsDodgeDirectionSafe( direction );
		}
		
		return false;
	}
	
	public virtual bool WillHeroAttackParryEnemy( EHeroAttackDirections direction )
	{
		if( enemy != null && IsEnemyInAttackState() )
		{
			return getCurrentEnemyMove().IsAttackParry( direction );
		}
		
		return false;
	}
	
	public virtual bool WillBlockProtectHero()
	{
		if( enemy != null && IsEnemyInAttackState() )
		{
			return getCurrentEnemyMove().blockable;
		}
		
		return false;
	}
	
	public virtual bool DoesAttackAllowOpenings()
	{
		if( enemy != null && IsEnemyInAttackState() )
		{
			return getCurrentEnemyMove().allowOpenings;
		}
		
		return false;
	}
	
	/// <summary>
	/// A perfect dodge opening needs every condition in order: the enemy is attacking, the
	/// direction is safe for the move, the move allows openings, the timing is inside the perfect
	/// window and the attack state agrees to open. The chain stops at the first false, so the
	/// attack state is asked only once the enemy is attacking.
	/// </summary>
	public bool WillHeroDodgeCauseOpening( EHeroDodgeDirection direction )
	{
		if( IsEnemyInAttackState()
			&& WillHeroDodgeAvoidAttack( direction )
			&& DoesAttackAllowOpenings()
			&& enemy.enemyFSM.getAttackState().IsPerfectDodgeTiming()
			&& enemy.enemyFSM.getAttackState().WillPerfectDodgeCauseOpening() )
		{
			return true;
		}
	
		return false;
	}
	
	/// <summary>
	/// The rage reward is the table value times the enemy's rage multiplier times the move's
	/// multiplier; for example, 10 × 1.5 × 2 gives 30 rage.
	/// </summary>
	public void OnHeroInitiatesDodgeOpening()
	{
		Get().mCombatSFXTheme.PlaySoundEvent( "Perfect" );
		CreateFeedbackText( StringUtils.GetStringFromStringTag( "Combat_Feedback_PerfectDodge" ), CombatFeedbackManager.EFeedbackType.HeroFeedback );
		enemy.enemyFSM.getAttackState().OnHeroInitiatesDodgeOpening();
		
		if( enemy.brain.RewardRageOnPerfectDodge() )
		{
			PlayerStats.instance.Rage += CombatNumbersTable.instance.GetValue( ECombatNumber.Rage_RewardForPerfectDodge ) * EnemyStats.instance.RageMultipler * enemy.enemyFSM.getAttackState().GetCurrentMove().rageMultiplier;
		}
	}
	
	public void OnHeroStartsAttackFromDodgeOpening()
	{
		enemy.enemyFSM.getAttackState().OnHeroStartsAttackFromDodgeOpening();
	}
	
	public void OnHeroDoesNoAttackFromDodgeOpening()
	{
		enemy.enemyFSM.getAttackState().OnHeroDoesNoAttackFromDodgeOpening();
	}
	
	/// <summary>
	/// Uses the same chain as WillHeroDodgeCauseOpening, with the parry test and perfect-parry
	/// timing instead.
	/// </summary>
	public bool WillHeroAttackCauseParryOpening( EHeroAttackDirections direction )
	{
		if( IsEnemyInAttackState()
			&& WillHeroAttackParryEnemy( direction )
			&& DoesAttackAllowOpenings()
			&& enemy.enemyFSM.getAttackState().IsPerfectParryTiming()
			&& enemy.enemyFSM.getAttackState().WillPerfectParryCauseOpening() )
		{
			return true;
		}
	
		return false;
	}
	
	public void OnHeroInitiatesParryOpening()
	{
		CreateFeedbackText( StringUtils.GetStringFromStringTag( "Combat_Feedback_PerfectParry" ), CombatFeedbackManager.EFeedbackType.HeroFeedback );
		enemy.enemyFSM.getAttackState().OnHeroInitiatesParryOpening();
		Get().mCombatSFXTheme.PlaySoundEvent( "Perfect" );
		Get().mCombatSFXTheme.PlaySoundEvent( "Parry" );
		
		if( enemy.brain.RewardRageOnPerfectParry() )
		{
			PlayerStats.instance.Rage += CombatNumbersTable.instance.GetValue( ECombatNumber.Rage_RewardForPerfectParry ) * EnemyStats.instance.RageMultipler * enemy.enemyFSM.getAttackState().GetCurrentMove().rageMultiplier;
		}
	}
	
	public void OnHeroStartsAttackFromParryOpening()
	{
		enemy.enemyFSM.getAttackState().OnHeroStartsAttackFromParryOpening();
	}
	
	public void OnHeroDoesNoAttackFromParryOpening()
	{
		enemy.enemyFSM.getAttackState().OnHeroDoesNoAttackFromParryOpening();
	}
	
	/// <summary>
	/// Block openings also need shield charges left and a blockable move.
	/// </summary>
	public bool WillHeroBlockCauseOpening()
	{
		if( IsEnemyInAttackState()
			&& DoesHeroHaveShieldChargesLeft()
			&& WillBlockProtectHero()
			&& DoesAttackAllowOpenings()
			&& enemy.enemyFSM.getAttackState().IsPerfectBlockTiming()
			&& enemy.enemyFSM.getAttackState().WillPerfectBlockCauseOpening() )
		{
			return true;
		}
	
		return false;
	}
	
	/// <summary>
	/// Besides the rage reward, a perfect block can cost shield charges when the brain says so;
	/// EnemyStats works out the amount from the player's stats.
	/// </summary>
	public void OnHeroInitiatesBlockOpening()
	{
		Get().mCombatSFXTheme.PlaySoundEvent( "Perfect" );
		CreateFeedbackText( StringUtils.GetStringFromStringTag( "Combat_Feedback_PerfectBlock" ), CombatFeedbackManager.EFeedbackType.HeroFeedback );
		enemy.enemyFSM.getAttackState().OnHeroInitiatesBlockOpening();
		
		if( enemy.brain.RewardRageOnPerfectBlock() )
		{
			PlayerStats.instance.Rage += CombatNumbersTable.instance.GetValue( ECombatNumber.Rage_RewardForPerfectBlock ) *  EnemyStats.instance.RageMultipler * enemy.enemyFSM.getAttackState().GetCurrentMove().rageMultiplier;
		}
		
		if( enemy.brain.DoHeroShieldDamageOnPerfectBlock() )
		{
			PlayerStats.instance.Block -= EnemyStats.instance.CalculateShieldDamageOnBlock( PlayerStats.instance );
		}
	}
	
	public void OnHeroStartsAttackFromBlockOpening()
	{
		enemy.enemyFSM.getAttackState().OnHeroStartsAttackFromBlockOpening();
	}
	
	public void OnHeroDoesNoAttackFromBlockOpening()
	{
		enemy.enemyFSM.getAttackState().OnHeroDoesNoAttackFromBlockOpening();
	}
	
    /// <summary>
    /// Resets time dilation when the manager goes away. The static instance is cleared only if this
    /// object was the registered one, so a destroyed duplicate leaves the live instance in place.
    /// </summary>
    void OnDestroy()
    {
		if( mTimeDilator != null )
		{
			mTimeDilator.ResetOnFightFinished();
		}
		
        if ( this == mInstance ) 
        {
            mInstance = null;
        }
    }

    public void CreateTextPopup(string text)
    {
        CombatTextManager.instance.SetText(text);
    }
	
	/// <summary>
	/// Skipped without output when no feedback manager exists.
	/// </summary>
	public void CreateFeedbackText( string text, CombatFeedbackManager.EFeedbackType type )
	{
		if( CombatFeedbackManager.Exists() )
		{
			CombatFeedbackManager.instance.CreateFeedbackText( text, type );
		}
	}
	
	/// <summary>
	/// Helper function for testing. Used on the 'I WIN' button, so it kills the enemy and triggers all necessary reactions.
	/// </summary>	
	public void OnIWINButtonPressed()
	{
		// IsEnemyDead also needs an assigned enemy, so with no enemy the health is zeroed but no
		// outro break starts.
		if( EnemyStats.instance.Health > 0 )
		{
			EnemyStats.instance.Health = 0;
			
			if( IsEnemyDead() )
			{
				TriggerOutroBreak();
			}
		}
	}

	public virtual void OnEnemyAttackStart()
	{
		
	}

	public virtual void OnEnemyAttackUnresolvedUpdate()
	{
		
	}
	
	/// <summary>
	/// Called on the enemy's attack animation event to decide what the hit does. For an unresolved
	/// attack, the hero's state picks the outcome in this order: dodging, any center-effective
	/// move, blocking, attacking (parry), and otherwise the hit lands. Each failed defence records
	/// the landed attack with its reason before damage. For a resolved attack, only perfect-block
	/// and perfect-dodge resolutions react. An enemy in its Block state knocks the hero back with
	/// its shield.
	/// </summary>
	public virtual void OnEnemyAttackAnimEvent()
	{
		if( IsEnemyInAttackState() )
		{
			if( IsEnemyAttackResolved() == false )
			{
				if( IsHeroInDodgeState() )
				{
					if( IsHeroDodgeEffective() )
					{
						OnEnemyAttackDodged();
					}
                    else if (IsHeroReturningFromDodge() && IsCenterEffectiveDodge())
                    {
                        // A dodge that is already ending still counts if the move can be avoided
                        // by a center dodge.
                        OnEnemyAttackDodged();
                    }
                    else
                    {
                        CombatStats.instance.AddLandedAttack(enemy.moveList.GetMoveIDFromName(enemy.GetCurrentEnemyMove().animName), ELandedAttackReason.PlayerDodge);
                        OnEnemyAttackLands();
                    }
				}
                else if( IsCenterEffectiveDodge() )
                {
                    // Checked before block and attack, so a center-effective move is avoided even
                    // by a hero who is blocking, attacking or idle.
                    OnEnemyAttackDodged();
                }
				else if( IsHeroInBlockState() )
				{
					if( IsHeroBlockEffective() )
					{
						OnEnemyAttackBlocked();
					}
					else
					{
                        CombatStats.instance.AddLandedAttack(enemy.moveList.GetMoveIDFromName(enemy.GetCurrentEnemyMove().animName), ELandedAttackReason.PlayerBlock);
						OnEnemyAttackLands();
					}
				}
				else if( IsHeroInAttackState() )
				{
					// The hero's swing must still be unresolved and aimed in a direction from
					// which the move can be parried.
					if( IsHeroAttackResolved() == false && CanCurrentHeroAttackParryEnemy() )
					{
						OnParryConnects();
					}
					else
					{
                        CombatStats.instance.AddLandedAttack(enemy.moveList.GetMoveIDFromName(enemy.GetCurrentEnemyMove().animName), ELandedAttackReason.PlayerParry);
						OnEnemyAttackLands();
					}
				}
				else
				{
                    CombatStats.instance.AddLandedAttack(enemy.moveList.GetMoveIDFromName(enemy.GetCurrentEnemyMove().animName), ELandedAttackReason.PlayerIdle);
					OnEnemyAttackLands();
				}
			}
			else
			{
                if (GetEnemyAttackResolution() == EnemyAttackResults.PerfectBlock)
                {
                    OnEnemyAttackLandsDuringBlockOpening();
                }
                else if( GetEnemyAttackResolution() == EnemyAttackResults.PerfectDodge )
                {
                    OnEnemyAttackLandsDuringDodgeOpening();
                }
			}
		}
		else if( IsEnemyInBlockState() )
		{
			OnEnemyShieldKnockback();
		}
	}

	public virtual void OnEnemyAttackFinish()
	{

	}

	/// <summary>
	/// The hero reacts first. Damage is applied next and may start the loss cinematic. The enemy's
	/// attack state and hit sound follow.
	/// </summary>
	protected virtual void OnEnemyAttackLands()
	{
		if( hero != null )
		{
			hero.OnEnemyAttackLanded();
		}

        DoEnemyAttackLandsDamage();

		if( enemy != null )
		{
			enemy.enemyFSM.getAttackState().OnEnemyAttackLanded();
			enemy.PlayWeaponHitHeroSFX();
		}
	}
    
    /// <summary>
    /// Damage starts from EnemyStats against the player's stats, scaled by the hero's revive
    /// mitigation and the move's damage multiplier, then truncated to int. Values under 10 get 0 to
    /// 1.5 added, and larger values are scaled by 0.9 to 1.1. For example, 40 becomes 36 to 44, and
    /// 6 becomes 6 to 7.5, truncated to 6 or 7. The brain then mitigates the result before it is
    /// subtracted from health.
    /// </summary>
    private void DoEnemyAttackLandsDamage()
    {
        int enemyDamage = EnemyStats.instance.CalculateDamage(PlayerStats.instance, hero.reviveDamageMitigationScalar);
        if (enemy.enemyFSM.getAttackState().GetCurrentMove() != null)
        {
            enemyDamage = (int)(enemyDamage * enemy.enemyFSM.getAttackState().GetCurrentMove().damageMultiplier);
        }
        float dmgRand = enemyDamage;
        
        // Zero damage skips the random spread.
        if (dmgRand != 0.0f)
        {
            if (dmgRand < 10.0f)
            {
                dmgRand += Mathf.Max(0.0f, UnityEngine.Random.Range(-1.5f, 1.5f));
            }
            else
            {
                dmgRand = dmgRand * UnityEngine.Random.Range(.9f, 1.1f);
            }
        }
        int heroDamageMitigated = enemy.brain.DamageToHeroMitigation((int)dmgRand);
        PlayerStats.instance.Health -= heroDamageMitigated;
        
        CreateFeedbackText(heroDamageMitigated.ToString(), CombatFeedbackManager.EFeedbackType.HeroFeedback);
        
        // The brain gets the hero's health fraction; for example, 45 of 150 health gives 0.3.
        float heroCurrentHealthPercent = (float)PlayerStats.instance.Health / (float)PlayerStats.instance.MaxHealth;
        enemy.brain.OnHeroTakesDamage(heroCurrentHealthPercent);
        // Death ends the fight through TriggerWinLossCinematic; rage for damage taken is granted
        // only while the hero survives.
        if (IsHeroDead())
        {
            CombatStats.instance.AddCombatEvent(CombatEvents.Type.Death);
            TriggerWinLossCinematic();
        }
        else
        {
            if (enemy.brain.RewardRageOnPlayerDamaged())
            {
                float damageRage = PlayerStats.instance.CalculateRageGeneratedFromDamage(heroDamageMitigated);
                PlayerStats.instance.Rage += damageRage * EnemyStats.instance.RageMultipler;
            }
        }
    }
	
	protected virtual void OnParryStart()
	{
		if( enemy != null )
		{
            enemy.enemyFSM.getAttackState().OnParryStart();
		}
		
		if( hero != null )
		{
			hero.heroFSM.getAttackState().OnParryStart();
		}
	}
	
	/// <summary>
	/// A connected parry: the enemy and the hero react, the parry feedback shows, and the brain
	/// decides whether rage is granted.
	/// </summary>
	protected virtual void OnParryConnects()
	{
		Get().mCombatSFXTheme.PlaySoundEvent( "Parry" );

		if( enemy != null )
		{
			enemy.enemyFSM.getAttackState().OnParryConnects();
			enemy.PlayWeaponHitHeroWeapon();
		}
		
		if( hero != null )
		{
			hero.PlayParryEffects();
			hero.heroFSM.getAttackState().OnParryConnects();
			hero.PlayWeaponHitEnemyWeapon();
		}
		
		CreateFeedbackText( StringUtils.GetStringFromStringTag( "Combat_Feedback_Parry" ), CombatFeedbackManager.EFeedbackType.HeroFeedback );
        if( enemy.brain.RewardRageOnStandardParry() )
        {
            PlayerStats.instance.Rage += CombatNumbersTable.instance.GetValue(ECombatNumber.Rage_RewardForParry) * EnemyStats.instance.RageMultipler * enemy.enemyFSM.getAttackState().GetCurrentMove().rageMultiplier;
        }
	}
	
	public virtual void OnHeroAttackParriedConnects()
	{
		Get().mCombatSFXTheme.PlaySoundEvent( "Parry" );

		if( hero != null )
		{
			hero.heroFSM.getAttackState().OnAttackParriedConnects();
			hero.PlayParryEffects();
		}
	}

	public virtual void OnEnemyAttackDodged()
	{
		if( enemy != null )
		{
            enemy.enemyFSM.getAttackState().OnAttackDodged();
		}
		
		CreateFeedbackText( StringUtils.GetStringFromStringTag( "Combat_Feedback_Dodge" ), CombatFeedbackManager.EFeedbackType.HeroFeedback );

        if( enemy.brain.RewardRageOnStandardDodge() )
        {
            PlayerStats.instance.Rage += CombatNumbersTable.instance.GetValue(ECombatNumber.Rage_RewardForDodge) * EnemyStats.instance.RageMultipler * enemy.enemyFSM.getAttackState().GetCurrentMove().rageMultiplier;
        }
	}
	
	/// <summary>
	/// A standard block can both cost shield charges and grant rage, each decided separately by the
	/// brain.
	/// </summary>
	public virtual void OnEnemyAttackBlocked()
	{
		if( enemy != null )
		{
            enemy.enemyFSM.getAttackState().OnAttackBlocked();
			enemy.PlayWeaponHitHeroShieldSFX();
		}
		
		CreateFeedbackText( StringUtils.GetStringFromStringTag( "Combat_Feedback_Block" ), CombatFeedbackManager.EFeedbackType.HeroFeedback );
        if (hero != null)
        {
            hero.OnEnemyAttackBlockedEffectsAndrecoil();
        }
        if (enemy.brain.DoHeroShieldDamageOnStandardBlock())
        {
            PlayerStats.instance.Block -= EnemyStats.instance.CalculateShieldDamageOnBlock( PlayerStats.instance );
        }
        if (enemy.brain.RewardRageOnStandardBlock())
        {
            PlayerStats.instance.Rage += CombatNumbersTable.instance.GetValue(ECombatNumber.Rage_RewardForBlock) * EnemyStats.instance.RageMultipler * enemy.enemyFSM.getAttackState().GetCurrentMove().rageMultiplier;
        }
	}
	
    /// <summary>
    /// The enemy's shield bash hits for 1.5 times normal damage, truncated and then mitigated by
    /// the brain; for example, 20 becomes 30. Rage is computed from the mitigated damage before
    /// health drops, but it is granted only if the hero survives.
    /// </summary>
    protected virtual void OnEnemyShieldKnockback()
    {
        if (hero != null)
        {
            int knockbackDamage = (int)(EnemyStats.instance.CalculateDamage(PlayerStats.instance, hero.reviveDamageMitigationScalar)*1.5f);
            int knockbackDamageMitigated = enemy.brain.DamageToHeroMitigation(knockbackDamage);
            float damageRage = PlayerStats.instance.CalculateRageGeneratedFromDamage(knockbackDamageMitigated);
            PlayerStats.instance.Health -= knockbackDamageMitigated;
            enemy.PlayWeaponHitHeroSFX();
            if (IsHeroDead())
            {
                TriggerWinLossCinematic();
            }
            else
            {
                if (enemy != null && enemy.brain.RewardRageOnPlayerDamaged())
                {
                    PlayerStats.instance.Rage += damageRage * EnemyStats.instance.RageMultipler;
                }
                hero.OnEnemyShieldKnockback();
            }
        }
    }

	protected virtual void OnEnemyAttackLandsDuringBlockOpening()
	{
		if( enemy != null )
		{
			enemy.enemyFSM.getAttackState().OnEnemyAttackLandsDuringBlockOpening();
			enemy.PlayWeaponHitHeroShieldSFX();
		}
		
		if( hero != null )
		{
			hero.PlayPerfectBlockEffects();
			hero.heroFSM.getBlockOpeningState().OnEnemyAttackLandsDuringBlockOpening();
		}
	}
	
	protected virtual void OnEnemyAttackLandsDuringDodgeOpening()
	{
		if( enemy != null )
		{
			enemy.enemyFSM.getAttackState().OnEnemyAttackLandsDuringDodgeOpening();
		}
		
		if( hero != null )
		{
			hero.heroFSM.getDodgeOpeningState().OnEnemyAttackLandsDuringDodgeOpening();
		}
	}

	/// <summary>
	/// Called when the hero's attack starts. Against an idle enemy in range, the brain's block,
	/// dodge and parry reactions are tried in that order, and the first that applies is used.
	/// Against an attacking enemy, an unresolved attack can be parried if the window is open and
	/// the direction fits. A resolved attack that has an opening lets the hero start attacking into
	/// it.
	/// </summary>
	public virtual void OnHeroAttackStart()
	{
		if( IsEnemyInIdleState() )
		{
            if ( !IsEnemyOutOfRange() && DoesEnemyBlockAttacksOnIdle() )
			{
				OnHeroAttackBlockedStart();
			}
			else if( !IsEnemyOutOfRange() && DoesEnemyDodgeAttackOnIdle() )
			{
				OnHeroDodgeAttackOnIdle();
			}
			else if( !IsEnemyOutOfRange() && DoesEnemyParryAttackOnIdle() )
			{
				OnHeroParryAttackOnIdle();
			}
		}
		else if( IsEnemyInAttackState() )
		{
			if( IsEnemyAttackResolved() == false )
			{
				if( IsEnemyParryWindowOpen() && CanCurrentHeroAttackParryEnemy() )
				{
					OnParryStart();
				}
			} 
			else if( IsEnemyCurrentlyInAttackOpening() )
			{
				OnHeroAttacksEnemyOpeningStart();
			}
        }
	}

	/// <summary>
	/// Re-checked while the hero's attack is unresolved, so a reaction that becomes possible
	/// mid-swing still happens; here an idle enemy can only block, not dodge or parry.
	/// </summary>
	public virtual void OnHeroAttackUnresolvedUpdate()
	{
		if( IsEnemyInIdleState() )
		{
            if ( !IsEnemyOutOfRange() && DoesEnemyBlockAttacksOnIdle() )
			{
				OnHeroAttackBlockedStart();
			}
		}
		else if( IsEnemyInAttackState() )
		{
			if( IsEnemyAttackResolved() == false )
			{
                if ( CanCurrentHeroAttackParryEnemy() && IsEnemyParryWindowOpen() )
				{
					OnParryStart();
				}
            }
			else if( IsEnemyCurrentlyInAttackOpening() )
			{
				OnHeroAttacksEnemyOpeningStart();
			}
		}
	}
	
	/// <summary>
	/// Called on the hero's hit animation event; it sorts the hit by the enemy's state. A broken
	/// enemy takes a full hit when in range. A blocking enemy blocks. An attacking enemy can be hit
	/// in an opening, parried, clashed with, interrupted by a stab or scratched. An idle enemy
	/// blocks or is scratched. A hero attack that is already resolved replays its recorded
	/// resolution. Rage swings and hits during the windup state go to their own handlers.
	/// </summary>
	public virtual void OnHeroAttackAnimEvent()
	{
		if( IsHeroInAttackState() )
		{
			if( IsHeroAttackResolved() == false )
			{
			    if( IsEnemyInBreakState() )
                {
                    if (IsEnemyOutOfRange())
                    {
                        OnHeroAttackMisses();
                    }
                    else
                    {
                        OnHeroAttackLands();
                    }
                }
				else if( IsEnemyInBlockState() )
				{
					OnHeroAttackBlockedConnects();
				}
				else if( IsEnemyInAttackState() )
				{
                    // The opening is checked before range, so a hit into an opening connects even
                    // when the enemy is flagged out of range.
                    if (IsEnemyCurrentlyInAttackOpening())
                    {
                        OnHeroAttacksEnemyOpeningConnects();
                    }
                    else if (IsEnemyOutOfRange())
                    {
                        OnHeroAttackMisses();
                    }
					else if( IsEnemyAttackResolved() == false )
					{
						if( IsEnemyParryWindowOpen() && CanCurrentHeroAttackParryEnemy() )
						{
							// The brain decides whether a valid parry becomes a clash instead of a
							// plain parry.
							if( DoesParryCauseClash() )
							{
								OnClashStarted();
							}
							else
							{
								OnParryConnects();
							}
						}
						else if( DoScratchesMissEnemy() )
						{
							OnHeroAttackScratchMisses();
						}
						else
						{
							OnHeroAttackScratches();
						}
					}
                    else if (IsHeroDoingStabInterrupt())
                    {
                        // Once the enemy's attack is resolved, a stab interrupt is the only full
                        // hit; other swings scratch or miss.
                        OnHeroStabInterruptLands();
                    }
					else if( DoScratchesMissEnemy() )
					{
						OnHeroAttackScratchMisses();
					}
					else
					{
						OnHeroAttackScratches();
					}
				}
				else if( IsEnemyInIdleState() )
				{
                    if (IsEnemyOutOfRange())
                    {
                        OnHeroAttackMisses();
                    }
					else if( DoesEnemyBlockAttacksOnIdle() )
					{
						OnHeroAttackBlockedConnects();
					}
					else if( DoScratchesMissEnemy() )
					{
						OnHeroAttackScratchMisses();
					}
					else
					{
						OnHeroAttackScratches();
					}
				}
			}
			else
			{
				if( GetPlayerAttackResolution() == EHeroAttackResolutionEnum.Parry )
				{
					if( DoesParryCauseClash() )
					{
						OnClashStarted();
					}
					else
					{
						OnParryConnects();
					}
				}
				else if( GetPlayerAttackResolution() == EHeroAttackResolutionEnum.Blocked )
				{
					OnHeroAttackBlockedConnects();
				}
				else if( GetPlayerAttackResolution() == EHeroAttackResolutionEnum.Parried )
				{
					OnHeroAttackParriedConnects();
				}
			}
		}
        else if (IsHeroInRageState())
        {
            OnHeroRageAttackLands();
		}
		else if( IsHeroInParryOpeningState() )
		{
			OnHeroAttackLandsDuringParryOpening();
		}
	}

	public virtual void OnPlayerAttackFinish()
	{

	}
	
	protected virtual void OnHeroAttackBlockedStart()
	{
		if( enemy != null )
		{
			enemy.OnHeroAttackBlockedStart();
		}
		
		if( hero != null )
		{
			hero.OnHeroAttackBlockedStart();
		}
	}
	
	protected virtual void OnHeroAttackBlockedConnects()
	{
		if( enemy != null )
		{
			enemy.OnHeroAttackBlockedConnects();
		}

		if( hero != null )
		{
			hero.OnHeroAttackBlockedConnects();
			hero.PlayWeaponHitEnemyShieldSFX();
		}
	}
	
	/// <summary>
	/// Resets the clash manager before both fighters enter the clash, so Update ticks a fresh clash
	/// whose result comes back through OnHeroWinsClash or OnEnemyWinsClash.
	/// </summary>
	protected virtual void OnClashStarted()
	{
		CreateTextPopup("Clash!");
		Get().mCombatSFXTheme.PlaySoundEvent( "Clash" );
		
		mClashManager.Reset();
		
		if( enemy != null )
		{
			enemy.OnClash();
		}
	
		if( hero != null )
		{
			hero.OnClash();
		}
	}
	
	/// <summary>
	/// A scratch deals 0.1 times normal damage, shows blood effects in the swing direction and
	/// counts a scratch event.
	/// </summary>
	protected virtual void OnHeroAttackScratches()
	{
		if( hero != null )
		{
			hero.heroFSM.getAttackState().OnHeroAttackScratch();
			hero.PlayWeaponHitEnemySFX();
		}
		
		if( enemy != null )
		{
			enemy.DoHeroAttackBloodAndEffects( GetHeroAttackDirection() );
		}

	    CombatStats.instance.AddCombatEvent( CombatEvents.Type.Scratch );
        
		DoScratchDamage();
	}
	
	protected virtual void OnHeroAttackScratchMisses()
	{
		if ( enemy != null )
		{
			enemy.DoAttackScratchMissed();
		}
			
		OnHeroAttackMisses();
	}
	
	protected virtual void OnHeroAttackMisses()
	{
        if (hero != null)
        {
            hero.OnPlayerAttackMiss();
        }
	}
	
	protected virtual void OnHeroAttacksEnemyOpeningStart()
	{
		if( hero != null )
		{
            hero.heroFSM.getAttackState().OnAttackingOpeningStarts();
		}
		
		if( enemy != null )
		{
			enemy.enemyFSM.getAttackState().OnHeroAttacksOpeningStart();
		}
	}

	protected virtual void OnHeroAttacksEnemyOpeningConnects()
	{
		if( hero != null )
		{
			hero.mCombatFXManager.SpawnStandardHitEffects();
		}
		
		if( enemy != null )
		{
			enemy.enemyFSM.getAttackState().OnPlayerAttacksOpeningConnects();
		}
	}
	
	protected virtual void OnHeroStabInterruptLands()
	{
		if( hero != null )
		{
			hero.heroFSM.getAttackState().OnHeroAttackLands();
			hero.PlayWeaponHitEnemySFX();
			hero.mCombatFXManager.SpawnStandardHitEffects();
		}
		
		if( enemy != null )
		{
			enemy.enemyFSM.getAttackState().OnInterruptingStabLands();
		}
		
		DoInterruptingStabDamage();
	}
	
	/// <summary>
	/// During OutroBreak the damage is calculated but not applied. The dead enemy's health is
	/// therefore not lowered again, and ApplyDamageToEnemy cannot start a second outro break. The
	/// finisher post-processing is told that the attack resolved instead.
	/// </summary>
	protected virtual void OnHeroAttackLands()
	{
		if( hero != null )
		{
			hero.heroFSM.getAttackState().OnHeroAttackLands();
			hero.PlayWeaponHitEnemySFX();
			hero.mCombatFXManager.SpawnStandardHitEffects();
		}
		
		if ( enemy != null )
		{
			enemy.OnPlayerAttackLands( GetHeroAttackDirection() );
			
			if( EnemyStats.instance != null && PlayerStats.instance != null && mCurrentCombatState != CombatStateEnum.OutroBreak )
			{
				DoStandardDamage();
			}
			else
			{
				PlayerStats.instance.CalculateDamage( EnemyStats.instance, 1.0f * hero.reviveDamageDoneScalar, true, true );
				RagePostProcController.instance.PlayerAttackResolved();
			}
		}
	}
    
    protected virtual void OnHeroAttackLandsDuringParryOpening()
    {
        if (hero != null)
        {
            hero.heroFSM.getParryOpeningState().OnHeroAttackLandsDuringParryOpening();
            hero.PlayWeaponHitEnemySFX();
        }
        
        if (enemy != null)
        {
            enemy.enemyFSM.getAttackState().OnHeroAttackLandsDuringParryOpening();
        }
    }
    
    /// <summary>
    /// Ripostes after a perfect dodge or parry deal 1.5 times damage, and the blood effects follow
    /// the damage.
    /// </summary>
    public virtual void OnHeroDodgeOpeningAttackLands()
    {
        if (hero != null)
        {
            hero.PlayWeaponHitEnemySFX();
        }

        DoDodgeRiposteDamage();
        
        if (enemy != null)
        {
            enemy.DoHeroAttackBloodAndEffects( GetHeroAttackDirection() );
        }
    }
    
    public virtual void OnHeroParryOpeningAttackLands()
    {
        if (hero != null)
        {
            hero.PlayWeaponHitEnemySFX();
        }

        DoParryRiposteDamage();

        if (enemy != null)
        {
            enemy.DoHeroAttackBloodAndEffects( GetHeroAttackDirection() );
        }
    }

    public virtual void OnHeroBlockOpeningAttackLands()
    {
        if (hero != null)
        {
            hero.PlayWeaponHitEnemySFX();
        }

        DoStabDamage();
        
        if (enemy != null)
        {
            enemy.DoBloodSplatterFromHeroStab();
        }
    }
    
    public virtual void OnHeroAttackOpeningAttackLands()
    {
        if (hero != null)
        {
            hero.PlayWeaponHitEnemySFX();
        }
        
        DoStandardDamage();
        
        if (enemy != null)
        {
            enemy.DoHeroAttackBloodAndEffects( GetHeroAttackDirection() );
        }
    }

    /// <summary>
    /// Rage hits never end the fight inside ApplyDamageToEnemy, so death is handled here. If the
    /// rage outro is not playing, the rage state is told the enemy died early; otherwise the outro
    /// break starts.
    /// </summary>
    public virtual void OnHeroRageAttackLands()
    {
        if (hero != null)
        {
            hero.PlayWeaponHitEnemySFX();
            hero.mCombatFXManager.SpawnStandardHitEffects();
        }

        DoRageDamage();
        CombatStats.instance.AddCombatEvent(CombatEvents.Type.RageAttack);

        if (enemy != null)
        {
            enemy.enemyFSM.getBreakState().OnPlayerAttack();
        }

        if (hero != null)
        {
            hero.heroFSM.getRageState().OnAttackLands();
        }

        if (IsEnemyDead())
        {
            if (!hero.heroFSM.getRageState().IsDoingOutro())
            {
                hero.heroFSM.getRageState().OnEnemyKilledOnNonOutro();
            }
            else
            {
                TriggerOutroBreak();
            }
        }
    }
    
    /// <summary>
    /// Each damage method passes a multiplier to PlayerStats.CalculateDamage: 0.1 for scratches,
    /// 1.5 for stabs and ripostes, 1.0 for standard hits and 2.0 for interrupting stabs, each times
    /// the hero's revive damage scalar. For example, with a scalar of 1.2 a riposte uses 1.8.
    /// </summary>
    public virtual void DoScratchDamage()
    {
        HeroDamageOutput scratchDamage = PlayerStats.instance.CalculateDamage( EnemyStats.instance, 0.1f * hero.reviveDamageDoneScalar, false, false );
        ApplyDamageToEnemy( scratchDamage, EDamageTextTypes.scratchDamage );
    }

    public virtual void DoStabDamage()
    {
        HeroDamageOutput fullDamage = PlayerStats.instance.CalculateDamage( EnemyStats.instance, 1.5f * hero.reviveDamageDoneScalar, true, true );
        ApplyDamageToEnemy( fullDamage, EDamageTextTypes.stabDamage );
    }

    public virtual void DoParryRiposteDamage()
    {
        HeroDamageOutput fullDamage = PlayerStats.instance.CalculateDamage( EnemyStats.instance, 1.5f * hero.reviveDamageDoneScalar, true, true );
        ApplyDamageToEnemy( fullDamage, EDamageTextTypes.riposteDamage );
    }
    
    public virtual void DoDodgeRiposteDamage()
    {
        HeroDamageOutput fullDamage = PlayerStats.instance.CalculateDamage( EnemyStats.instance, 1.5f * hero.reviveDamageDoneScalar, true, true );
        ApplyDamageToEnemy( fullDamage, EDamageTextTypes.riposteDamage );
    }

    /// <summary>
    /// A critical hit is forced in one of two ways. If the enemy allows flourish animations, a
    /// flourish forces it. If it does not, the first hit once the break is too late for more break
    /// attacks forces it and sets hasProcBeenUsed, so later hits in that break do not.
    /// </summary>
    public virtual void DoStandardDamage()
    {
        bool forceCrit = false;

        if( enemy.brain.AllowFlourishAnims() )
        {
            if( IsHeroAttackFlourish() )
            {
                forceCrit = true;
            }
        }
        else
        {
            if( IsEnemyInBreakState() )
            {
                if( enemy.enemyFSM.getBreakState().IsTooLateForMoreBreakAttacks( false ) && !enemy.enemyFSM.getBreakState().hasProcBeenUsed )
                {
                    enemy.enemyFSM.getBreakState().hasProcBeenUsed = true;
                    forceCrit = true;
                }
            }
        }

        HeroDamageOutput finalDamage = PlayerStats.instance.CalculateDamage( EnemyStats.instance, 1.0f * hero.reviveDamageDoneScalar, true, forceCrit );
        ApplyDamageToEnemy( finalDamage, finalDamage.isCrit ? EDamageTextTypes.criticalDamage : EDamageTextTypes.standardDamage );
    }

    public virtual void DoInterruptingStabDamage()
    {
        HeroDamageOutput fullDamage = PlayerStats.instance.CalculateDamage( EnemyStats.instance, 2.0f * hero.reviveDamageDoneScalar, true, true, false, false, false, true );
        ApplyDamageToEnemy( fullDamage, EDamageTextTypes.stabDamage );
    }

    /// <summary>
    /// During the rage outro the combo multiplier and combo extras apply; otherwise the multiplier
    /// stays 1.0. The result is applied with allowDeath false.
    /// </summary>
    public virtual void DoRageDamage()
    {
        bool forceComboExtras = hero.heroFSM.getRageState().IsDoingOutro();
        bool forceCrit = hero.heroFSM.getRageState().ForceCrit();

        float comboMultiplier = 1.0f;
        if (forceComboExtras)
        {
            comboMultiplier = hero.heroFSM.getRageState().GetComboMultiplier();
        }
        HeroDamageOutput finalDamage = PlayerStats.instance.CalculateDamage(EnemyStats.instance, comboMultiplier * hero.reviveDamageDoneScalar, true, forceComboExtras, false, false, false, forceCrit);
        ApplyDamageToEnemy(finalDamage, finalDamage.isCrit ? EDamageTextTypes.criticalDamage : EDamageTextTypes.standardDamage, false);
    }

    /// <summary>
    /// The brain mitigates the base damage before it is taken from EnemyStats health. Each nonzero
    /// elemental value starts its own damage-over-time proc and is then zeroed on this damage
    /// object, so CreateEnemyDamagedText receives it with those values at zero. The brain gets the
    /// health fraction, for example 0.3 for 45 of 150. A killing hit starts the outro break only
    /// when allowDeath is true.
    /// </summary>
    public virtual void ApplyDamageToEnemy( HeroDamageOutput damage, EDamageTextTypes damageType, bool allowDeath = true)
    {
        damage.baseDamage = enemy.brain.DamageToEnemyMitigation(damage.baseDamage);
        EnemyStats.instance.Health -= damage.baseDamage;
        int DoTNumbersService = 0;
        if (damage.fireDamage != 0) //if 0, no fire data, which means no burns
        {
            mDotManager.StartProc( damage.fireDamage, EDamageTextTypes.fireDamage );
            damage.fireDamage = 0; //asure we don't do this a second time
        }
        if (damage.poisonDamage != 0) //if 0, no poison data, which means no poison
        {
            mDotManager.StartProc( damage.poisonDamage, EDamageTextTypes.poisonDamage );
            damage.poisonDamage = 0; //assure we don't do this a second time
        }
        if (damage.shockDamage != 0) //if 0, no shock data, which means no shock
        {
            mDotManager.StartProc( damage.shockDamage, EDamageTextTypes.shockDamage );
            damage.shockDamage = 0; //assure we don't do this a second time
        }
        float enemyCurrentHealthPercent = (float)EnemyStats.instance.Health / (float)EnemyStats.instance.MaxHealth;
        enemy.brain.OnEnemyTakesDamage(enemyCurrentHealthPercent, damage.baseDamage + DoTNumbersService);
        CombatStats.instance.highestDamageAttack = (uint)(DoTNumbersService + damage.baseDamage);
        CombatFeedbackManager.instance.CreateEnemyDamagedText( damage, damageType );

        if( IsEnemyDead() && allowDeath)
        {
            TriggerOutroBreak();
        }
	}

    public void OnEnemyOpeningBegins(EnemyStateAttack.EEnemyAttackState openingType)
    {
    }
}
