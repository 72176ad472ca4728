/*
 * Drives one enemy in a fight. Awake wires the clip start and end callbacks into an EnemyFSM.
 * Start reads the current fight from CurrentGauntlet, adds EnemyStats, builds the brain named by
 * the enemy data, queues an idle clip, forces the AnimPlay state and registers the enemy with the
 * CombatManager. Combat and animation events go to the FSM state that is current, and most are
 * dropped when another state is active. It also spawns hit effects, toggles weapon trails, fades
 * the model's alpha and plays weapon hit sounds chosen by the hero's surface materials.
 */
using UnityEngine;

[RequireComponent(typeof(TaggedAnimPlayer))]
public class EnemyController : MonoBehaviour
{
	/// <summary>
	/// Set in code: animPlayer and enemyFSM in Awake, brain in Start.
	/// </summary>
	[HideInInspector] public TaggedAnimPlayer animPlayer;
	[HideInInspector] public EnemyFSM enemyFSM;
	[HideInInspector] public EnemyBrainBase brain;
	[HideInInspector] public EnemyMoveList moveList;

	public EnemyMasterMoveList masterMoveList;
	public EnemyAnimSets animSets;
	public EnemyEffectsContainer effectsContainer = new EnemyEffectsContainer();
	public CombatFxScript combatFXManager;
	public WeaponSFXManager weaponSFXManager;
	public EWeaponSFXMaterialType bodyHitSFXMaterial = EWeaponSFXMaterialType.Flesh;

	// Where hit effects spawn, where the stab prompts point, and the weapon's trails.
	public GameObject combatFXSpawnBone;
	public GameObject stabBone;
	public GameObject perfectBlockStabBone;
	public GameObject[] weaponTrails = new GameObject[0];

	// Effects for the hero's blows: blood, sparks off a scratch that missed.
	public GameObject bloodEffect;
	public GameObject scratchMissEffect;

	// Blows in a row the enemy's guard takes before it bashes back with its shield.
	public int blocksBeforeShieldBash = 3;

	// How long the hit effects last.
	public float effectLifetime = 2.0f;

	// Shown before its blow lands (seconds of its clip).
	public float weaponTrailTime = 0.3f;

	/// <summary>
	/// True while an idle dodge clip plays and cleared when that clip ends.
	/// </summary>
	public bool outOfRange = false;

	private bool mPaused = false;
	/// <summary>
	/// Name of the dodge clip in progress, empty when there is none; animDoneCallback compares
	/// ending clips against it.
	/// </summary>
	private string mIdleDodgeAnim = string.Empty;
	/// <summary>
	/// Current model alpha, moved toward mFadeTarget at mFadeSpeed units per second.
	/// </summary>
	private float mAlpha = 1.0f;
	private float mFadeTarget = 1.0f;
	/// <summary>
	/// Zero until a fade starts. float.MaxValue marks an instant fade.
	/// </summary>
	private float mFadeSpeed = 0.0f;

	void Awake()
	{
		animPlayer = GetComponent<TaggedAnimPlayer>();
		// Both callbacks are set before any clip plays, so every clip's start and end reaches the
		// FSM.
		animPlayer.animStartedCallback = new TaggedAnimPlayer.TaggedAnimCallback(animStartedCallback);
		animPlayer.animDoneCallback = new TaggedAnimPlayer.TaggedAnimCallback(animDoneCallback);
		enemyFSM = new EnemyFSM(this);
		enemyFSM.stateChangeCallback = new EnemyFSM.OnStateChangeCallback(OnEnemyStateChange);
	}

	void Start()
	{
		// Requires a current fight: .Value throws if GetCurrentLevelData returns null.
		GauntletEnemy enemy = CurrentGauntlet.instance.GetCurrentLevelData().Value.gauntletEnemy;
		gameObject.AddComponent<EnemyStats>().Initialize(enemy);

		brain = CreateBrain(enemy.enemyData.enemyBrain);
		// mController is assigned before any other call on the brain runs.
		brain.mController = this;
		brain.SetMovePersonalityType(enemy.enemyData.enemyPersonality);
		brain.InitializeEnemyController();
		effectsContainer.Initialize();
		brain.Start();

		// Idle until the fight's intro.
		enemyFSM.getAnimPlayState().animQueue.Add(brain.GetIdleAnimName());
		// Forced so the idle clip queued just above starts at once, whatever state the FSM began
		// in.
		enemyFSM.ForceStateChangeImmediate(EnemyStateID.AnimPlay, true);

		// Initialised on demand, so the enemy can register itself even when nothing has set up the
		// combat manager yet.
		if (!CombatManager.IsInitialized())
		{
			CombatManager.Initialize();
		}
		CombatManager.Get().enemy = this;
		CombatManager.Get().WaitingForScavenge = false;
	}

	// The enemies without a brain of their own fight with the base brain.
	private EnemyBrainBase CreateBrain(EnemyBrainTypes brainType)
	{
		switch (brainType)
		{
		case EnemyBrainTypes.Doctor:
			return new DoctorBrain();
		case EnemyBrainTypes.Juicer:
			return new JuicerBrain();
		case EnemyBrainTypes.Behemoth2:
			return new Behemoth2Brain();
		case EnemyBrainTypes.IronGiantTutorial:
			return new IronGiantTutorialBrain();
		case EnemyBrainTypes.AdvancedTutorial:
			return new AdvancedTutorialBrain();
		}
		return new EnemyBrainBase();
	}

	// The brain thinks on while the enemy is paused (a tutorial's lesson holds the fight still and waits for the player).
	void Update()
	{
		brain.Update();
		// While paused, the FSM and the fade are frozen, so the states see no time pass.
		if (mPaused)
		{
			return;
		}
		enemyFSM.Update();
		UpdateFade();
	}

	void OnDestroy()
	{
		// brain is null if Start never ran.
		if (brain != null)
		{
			brain.OnDestroy();
		}
		effectsContainer.CleanUp();
	}

	private void animStartedCallback(string animName)
	{
		enemyFSM.animStartedCallback(animName);
	}

	private void animDoneCallback(string animName)
	{
		// An idle dodge ends here and brings the enemy back in range before the FSM hears of the
		// clip.
		if (animName == mIdleDodgeAnim)
		{
			mIdleDodgeAnim = string.Empty;
			outOfRange = false;
		}
		enemyFSM.animDoneCallback(animName);
	}

	private void OnEnemyStateChange(int previousState, int nextState)
	{
		brain.OnEnemyStateChange(previousState, nextState);
	}

	// ---- Animation events ----

	public void PassMessageToBrain(string message)
	{
		brain.PassMessageToBrain(message);
	}

	public void OnInterruptingStabOpeningStarts(string boneName)
	{
		// Events fired by clips outside the state they belong to are dropped.
		if (enemyFSM.GetCurrentStateID() == EnemyStateID.Attack)
		{
			enemyFSM.getAttackState().OnInterruptingStabOpeningStarts(boneName);
		}
	}

	public void OnOpeningAnimationVulnerable()
	{
		if (enemyFSM.GetCurrentStateID() == EnemyStateID.Attack)
		{
			enemyFSM.getAttackState().OnOpeningAnimationVulnerable();
		}
	}

	public void OnEnemyShieldBashLands()
	{
		// Counts as a landed blow only while blocking, since the block state is what plays the
		// bash.
		if (enemyFSM.GetCurrentStateID() == EnemyStateID.Block)
		{
			CombatManager.Get().OnEnemyAttackAnimEvent();
		}
	}

	// ---- The fight ----

	public EnemyMove GetCurrentEnemyMove()
	{
		return enemyFSM.getAttackState().GetCurrentMove();
	}

	public GameObject GetStabBone(bool perfectBlock)
	{
		// Falls back to stabBone when no separate perfect-block bone is set.
		return perfectBlock && perfectBlockStabBone != null ? perfectBlockStabBone : stabBone;
	}

	public string GetReactReviveAnim()
	{
		return brain.GetReactReviveAnim();
	}

	public void SetPaused(bool paused)
	{
		mPaused = paused;
		// The animation and the brain are paused together with the FSM, so they stay in step.
		animPlayer.paused = paused;
		brain.SetPaused(paused);
	}

	public bool IsPaused()
	{
		return mPaused;
	}

	public void OnClash()
	{
		// An attack in progress is told of the clash first. The forced switch then enters Clash,
		// which starts its own clip.
		if (enemyFSM.GetCurrentStateID() == EnemyStateID.Attack)
		{
			enemyFSM.getAttackState().OnClash();
		}
		enemyFSM.ForceStateChangeImmediate(EnemyStateID.Clash, true);
	}

	public void OnEnemyWinsClash()
	{
		if (enemyFSM.GetCurrentStateID() == EnemyStateID.Clash)
		{
			enemyFSM.getClashState().OnEnemyWinsClash();
		}
	}

	public void OnHeroWinsClash()
	{
		if (enemyFSM.GetCurrentStateID() == EnemyStateID.Clash)
		{
			enemyFSM.getClashState().OnHeroWinsClash();
		}
	}

	public void OnHeroAttackBlockedStart()
	{
		// Entered only if not already blocking, so a second blow does not reset the block count
		// and replay block_start.
		if (enemyFSM.GetCurrentStateID() != EnemyStateID.Block)
		{
			enemyFSM.ForceStateChangeImmediate(EnemyStateID.Block, true);
		}
	}

	public void OnHeroAttackBlockedConnects()
	{
		if (enemyFSM.GetCurrentStateID() == EnemyStateID.Block)
		{
			enemyFSM.getBlockState().OnHeroAttackBlockedConnects();
		}
	}

	public bool IsBlockingFirstPlayerAttack()
	{
		// True until a second blow connects in the current block.
		return enemyFSM.GetCurrentStateID() == EnemyStateID.Block && enemyFSM.getBlockState().IsBlockingFirstAttack();
	}

	// Steps out of the hero's reach until its dodge clip ends.
	public void DoIdleDodge()
	{
		// The name is kept so that animDoneCallback can tell when this clip ends.
		mIdleDodgeAnim = brain.GetDodgeAnim(false);
		outOfRange = true;
		animPlayer.PlayAnim(mIdleDodgeAnim, 0.1f);
		brain.OnDidIdleDodge();
	}

	public void DoIdleParry()
	{
		enemyFSM.getIdleState().DoingParry();
		animPlayer.PlayAnim(brain.GetParryAnim(), 0.1f);
		brain.OnDidIdleParry();
	}

	public void GoToOutroBreak()
	{
		// Set before forcing Break, so the flag is in place when the state is entered.
		enemyFSM.getBreakState().outroBreak = true;
		enemyFSM.ForceStateChangeImmediate(EnemyStateID.Break, true);
	}

	public void GoToReviveBreak()
	{
		enemyFSM.getBreakState().reviveBreak = true;
		enemyFSM.ForceStateChangeImmediate(EnemyStateID.Break, true);
	}

	public void OnRageActivated()
	{
		enemyFSM.getBreakState().rageCaused = true;
		brain.OnRageUsed();
		enemyFSM.ForceStateChangeImmediate(EnemyStateID.Break, true);
	}

	public void OnPlayerAttackLands(EHeroAttackDirections direction)
	{
		if (enemyFSM.GetCurrentStateID() == EnemyStateID.Break)
		{
			// Only a break state is notified, while the blood effect plays for every landed blow.
			enemyFSM.getBreakState().OnPlayerAttack();
		}
		DoHeroAttackBloodAndEffects(direction);
	}

	// Blood from the hit, sprayed the way the blow went.
	public void DoHeroAttackBloodAndEffects(EHeroAttackDirections direction)
	{
		// Each direction step turns the effect 45 degrees about the forward axis; a value of 2
		// gives 90.
		SpawnEffect(bloodEffect, Quaternion.AngleAxis(45.0f * (int)direction, Vector3.forward));
	}

	public void DoAttackScratchMissed()
	{
		SpawnEffect(scratchMissEffect, Quaternion.identity);
	}

	// A stab's blood reaches the camera.
	public void DoBloodSplatterFromHeroStab()
	{
		SpawnEffect(bloodEffect, Quaternion.identity);
		CameraController.Get().SpawnBloodSplatter();
	}

	private void SpawnEffect(GameObject effect, Quaternion spin)
	{
		if (effect != null && combatFXSpawnBone != null)
		{
			// Spawned at the bone's pose, turned by spin, and destroyed after effectLifetime.
			// Nothing spawns without both an effect and a bone.
			Destroy(Instantiate(effect, combatFXSpawnBone.transform.position, combatFXSpawnBone.transform.rotation * spin), effectLifetime);
		}
	}

	// ---- Weapon trails and fading ----

	public void UpdateWeaponTrails(float timeTillAttackLands)
	{
		// Trails show only in the last weaponTrailTime seconds before impact: with 0.3 they are
		// off at 0.5 and on at 0.2. A negative time hides them, which HideWeaponTrails relies on.
		bool show = timeTillAttackLands >= 0.0f && timeTillAttackLands <= weaponTrailTime;
		foreach (GameObject trail in weaponTrails)
		{
			trail.active = show;
		}
	}

	public void HideWeaponTrails()
	{
		UpdateWeaponTrails(-1.0f);
	}

	public void FadeIn(float time)
	{
		Fade(1.0f, time);
		brain.FadeIn(time);
	}

	public void FadeOut(float time)
	{
		Fade(0.0f, time);
		brain.FadeOut(time);
	}

	private void Fade(float target, float time)
	{
		mFadeTarget = target;
		// A zero or negative time makes the fade instant.
		mFadeSpeed = time > 0.0f ? 1.0f / time : float.MaxValue;
		// Applied at once, so the first step happens in the same frame.
		UpdateFade();
	}

	private void UpdateFade()
	{
		if (mAlpha == mFadeTarget)
		{
			return;
		}
		// Each frame moves alpha by speed times frame time. A 0.5 s fade gives speed 2, so at 60
		// fps each step is about 0.033.
		float step = mFadeSpeed == float.MaxValue ? 1.0f : mFadeSpeed * Time.deltaTime;
		// Snaps to the target when the remaining gap is within one step, so alpha never
		// overshoots.
		mAlpha = Mathf.Abs(mFadeTarget - mAlpha) <= step ? mFadeTarget : mAlpha + (mFadeTarget > mAlpha ? step : -step);
		PaperDollUtility.MaterialColorAlpha(transform, mAlpha);
	}

	// ---- Sounds of the enemy's blows ----

	public EWeaponSFXMaterialType GetBodySFXMaterialType()
	{
		return bodyHitSFXMaterial;
	}

	public EWeaponSFXMaterialType GetShieldSFXMaterialType()
	{
		ShieldSFXData shield = GetComponentInChildren<ShieldSFXData>();
		// Without a shield component, the enum's count member is returned.
		return shield != null ? shield.mShieldSFXMaterial : EWeaponSFXMaterialType.WEAPON_SFX_RECEIVER_COUNT;
	}

	public void PlayWeaponHitHeroSFX()
	{
		PlayWeaponHit(CombatManager.Get().hero.GetBodySFXMaterialType());
	}

	public void PlayWeaponHitHeroShieldSFX()
	{
		PlayWeaponHit(CombatManager.Get().hero.GetShieldSFXMaterialType());
	}

	public void PlayWeaponHitHeroWeapon()
	{
		PlayWeaponHit(CombatManager.Get().hero.GetWeaponSFXMaterialType());
	}

	private void PlayWeaponHit(EWeaponSFXMaterialType material)
	{
		// Skipped when no sound manager is assigned.
		if (weaponSFXManager != null)
		{
			weaponSFXManager.PlaySoundForHitReciever(material);
		}
	}
}
