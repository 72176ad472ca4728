/*
 * Drives a multi-stage boss whose fight breaks only when the player blocks or parries the
 * designated move of a breakable combo chosen at random. Start loads Behemoth2BrainData from the
 * controller, takes the breakable combos out of the regular combo list, and builds the gun, orb
 * and rubble effects, which PassMessageToBrain later fires by string message. When
 * IsExhaustedOrSuccessHighEnoughForBreak says a break is due, generateCombo picks a breakable
 * combo. OnEnemyMoveStart flags its breakable move, and the hit, dodge, block and parry callbacks
 * clear that flag. Damage past a stage's HP threshold queues a transition animation that
 * BreakToIdleAnim returns when the next break ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class Behemoth2Brain : EnemyBrainBase
{
	#region Member Variables.
	
	private Behemoth2BrainData mData = null;
	
	/// <summary>
	/// mCurrentBreakableCombo indexes mData.mBreakableCombos and is -1 when no breakable combo is
	/// running; mDoingBreakableMove turns true only once that combo's designated move has started.
	/// </summary>
	private bool mDoingBreakableMove = false;
	private int mCurrentBreakableCombo = -1;
	
	/// <summary>
	/// mCurrentRound indexes the per-stage arrays in mData; mIncrimentRound is raised by
	/// OnEnemyTakesDamage and consumed by BreakToIdleAnim.
	/// </summary>
	private int mCurrentRound = 0;
	private bool mIncrimentRound = false;
	
	private GameObject mGunChargeFX = null;
	private GameObject mGunFireFX = null;
	private GameObject mGunGroundFX = null;
	
	private List<GameObject> mOrbEffects = new List<GameObject>();
	private List<GameObject> mGroundEffects = new List<GameObject>();
	private bool mOrbEffectsActive = false;
	
	private bool mHideRage = true;
	
	private bool mOverridingCamera = false;
	
	/// <summary>
	/// mDoBreakTutorial stays on until the first block or parry break; mTextSpawned limits the
	/// parry text to once per breakable move.
	/// </summary>
	private bool mDoBreakTutorial = false;
	private bool mTextSpawned = false;
	
	#endregion
	
	#region Unity Calls.
	
	public override void Start()
	{
		// mData must be set before trimming and effect creation, since both read it.
		mData = mController.GetComponent<Behemoth2BrainData>();
		TrimBreakableComboList();
		
		base.Start();
		
		InstantiateEffects();
		
		// The tutorial runs only when PlaythroughNum[1] is zero.
		if (PlayerStats.instance.PlaythroughNum[1] == 0)
		{
			mDoBreakTutorial = true;
		}
	}
	
	/// <summary>
	/// Drops data entries whose comboId is not in the controller's combo list, and removes the kept
	/// ones from that list so the regular list no longer holds them. Example: combos [4,7,9] with
	/// breakable ids 7 and 12 leaves entry 7 only, and the controller list becomes [4,9].
	/// </summary>
	void TrimBreakableComboList()
	{
		List<int> takeOutOldCombos = new List<int>();
		foreach (var entry in mData.mBreakableCombos)
		{
			if (!mController.moveList.combos.Contains(entry.comboId))
			{
				takeOutOldCombos.Add(entry.comboId);	
			}				
		}
		
		//Do a hard removal.
		int count = 0;
		// count advances only when an entry is kept, because RemoveAt shifts the next entry into
		// the same index.
		while (count < mData.mBreakableCombos.Count)
		{
			// The last remaining entry is not removed: if it is also stale, an error is logged and
			// the loop stops with it still in place.
			if (mData.mBreakableCombos.Count == 1)
			{
				if (takeOutOldCombos.Contains(mData.mBreakableCombos[count].comboId))
				{
					Debug.LogError("Behemoth2BrainData: The current personality settings have no breakable combos available.");
					break;
				}
			}
			
			if (takeOutOldCombos.Contains(mData.mBreakableCombos[count].comboId))
			{
				mData.mBreakableCombos.RemoveAt(count);
			}
			else
			{
				mController.moveList.combos.Remove(mData.mBreakableCombos[count].comboId);
				++count;
			}
		}
	}
	
	public override void Update()
	{
		// Runs once, on the first frame the HUD exists.
		if (mHideRage && HUDVisible.Exists())
		{
			mHideRage = false;
			HUDVisible.instance.SetButtonVisible(HUDVisible.HudIconsEnum.Rage_button, false);
		}
		
		//If hava tutorial to fire, fire it while do a parryable move.
		if (mDoBreakTutorial && mDoingBreakableMove && !mTextSpawned)
		{
			// Shows the text once per breakable move, as soon as the enemy's parry window opens.
			if (CombatManager.Get().IsEnemyParryWindowOpen())
			{
				FullScreenTextController.instance.DoParryText(1.0f);
				mTextSpawned = true;
			}
		}
	}
	
	#endregion
	
	#region Move Spawning.
	
	public override bool RequirePersonalityToBeInList() { return false; }
	
	/// <summary>
	/// Unmatched messages fall through to the base class. Ground L, C and R map to indices 0, 1 and
	/// 2, the order in which InstantiateEffects adds the left, middle and right rubble groups.
	/// </summary>
	public override void PassMessageToBrain(string message)
	{
		if (message == "TriggerGunChargingFX")
		{
			TriggerGunChargingFX();
		}
		else if (message == "TriggerGunFiringFX")
		{
			TriggerGunFiringFX();
		}
		else if (message == "TriggerGunGroundFX")
		{
			TriggerGunGroundFX();
		}
		else if (message == "TriggerOrbSystems")
		{
			EnableOrbEffects(true);
		}
		else if (message == "TriggerGroundL")
		{
			TriggerGroundEffect(0);
		}
		else if (message == "TriggerGroundC")
		{
			TriggerGroundEffect(1);
		}
		else if (message == "TriggerGroundR")
		{
			TriggerGroundEffect(2);
		}
		else if (message == "DisableOrbEffects")
		{
			EnableOrbEffects(false);
		}
		else
		{
			base.PassMessageToBrain(message);
		}
	}
	
	public override EnemyMoveCombo generateCombo()
	{
		if (IsExhaustedOrSuccessHighEnoughForBreak())
		{
			return createBreakableCombo();
		}
		
		return base.generateCombo();
	}
	
	EnemyMoveCombo createBreakableCombo()
	{
		if (mData != null)
		{
			// Integer Random.Range excludes its upper bound, so the index lies between 0 and
			// Count-1.
			mCurrentBreakableCombo = Random.Range(0, mData.mBreakableCombos.Count);
			int comboId = mData.mBreakableCombos[mCurrentBreakableCombo].comboId;
			
			Debug.LogError("Behemoth2Brain: using breakable combo " + comboId);
			return mController.moveList.generateComboFromPremade(comboId, false);	
		}
		else
		{
			Debug.LogError("Behemoth2Brain: error trying to create breakable combo.");
		}
		
		return null;	
	}
	
	public override float GetAttackSpeedScalarForMove(EnemyMove move)
	{
		// During the tutorial, only the current combo's breakable move gets a 0.5 scalar; every
		// other move uses the base value.
		if (mDoBreakTutorial && mCurrentBreakableCombo != -1)
		{
			int moveId = mController.moveList.GetMoveIDFromName( move.animName );
			if (moveId == mData.mBreakableCombos[mCurrentBreakableCombo].moveId)
			{
				return 0.5f;
			}
		}
		
		return base.GetAttackSpeedScalarForMove( move );
	}
						
	public override void OnEnemyMoveStart(EnemyMove move)
	{
		// The breakable move is recognised by mapping the animation name to a move ID and
		// comparing it with the entry's moveId.
		if (mCurrentBreakableCombo != -1)
		{
			int moveId = mController.moveList.GetMoveIDFromName( move.animName );
			if (moveId == mData.mBreakableCombos[mCurrentBreakableCombo].moveId)
			{
				mDoingBreakableMove = true;		
				EnableOrbEffects(true);
				if (mDoBreakTutorial)
				{
					// Re-arms the parry text for this instance of the move.
					mTextSpawned = false;	
				}
			}
		}
		
		// Any move, breakable or not, can carry a camera override from mData.mCameraOverrides.
		string camOverride = GetMoveCameraOverride( mController.moveList.GetMoveIDFromName( move.animName ) );
		if (camOverride != null)
		{
			BeginOverridingCamera(camOverride);
		}
		
		
		base.OnEnemyMoveStart (move);	
	}
	
	public override void EnemyMoveResolved(EnemyAttackResults result, EnemyMove move)
	{
		if (result == EnemyAttackResults.AttackLanded)
		{
			// A landed breakable move ends the break chance. Its orbs are not stopped here;
			// OnHeroTakesDamage stops them when they are active.
			if (mCurrentBreakableCombo != -1 && mDoingBreakableMove)
			{
				mCurrentBreakableCombo = -1;
				mDoingBreakableMove = false;				
			}
			
			//If overriding camera, trigger camera hit.
			if (mOverridingCamera)
			{
				// The override ends before the recoil plays, which clears actionAnimLockout.
				EndCameraOverride();
				CameraController.Get().OnHeroRecoil(move.directionOfAttack, move.cameraRecoilAnimName);
			}
		}
		else //If AI doesn't land a hit, we're no longer overriding the camera.
		{
			// Other non-landed results leave the breakable flags alone here;
			// GoToBreakOnStandardBlock consumes them on block or parry.
			EndCameraOverride();
			//A dodged breakable move is over: only blocking or parrying it breaks.
			if ((result == EnemyAttackResults.Dodged || result == EnemyAttackResults.PerfectDodge) && mDoingBreakableMove)
			{
				mCurrentBreakableCombo = -1;
				mDoingBreakableMove = false;
				EnableOrbEffects(false);
			}
		}
		
		base.EnemyMoveResolved(result, move);	
	}
	
	#endregion	
	
	#region Behavioural Bools.
	
	public override bool BlockIncomingPlayerAttacksOnIdle() { return false; }
	
	public override bool DoRecoilAnimOnBlock() { return true; }
	
	/// <summary>
	/// Returns the first matching entry's override, skipping null entries, or null if none matches.
	/// </summary>
	string GetMoveCameraOverride( int moveID)
	{
		foreach (var entry in mData.mCameraOverrides)
		{
			if (entry != null && entry.moveID == moveID)
			{
				return entry.CameraOverride;
			}
		}
		
		return null;
	}
	
	void BeginOverridingCamera(string anim)
	{
		// Names shorter than two characters start no override. The current attack speed is passed
		// so the camera animation runs at the attack's pace.
		if (anim != null && anim.Length > 1)
		{
			mOverridingCamera = true;
			float animSpeed = mController.enemyFSM.getAttackState().GetCurrentAttackSpeed();
			CameraController.Get().PlayCinematicAnimation(anim, animSpeed, 0.3f);
			CameraController.Get().actionAnimLockout = true;
		}
	}
	
	/// <summary>
	/// Does nothing unless an override is active, so every non-landed result can call it.
	/// </summary>
	void EndCameraOverride()
	{
		if (mOverridingCamera)
		{
			mOverridingCamera = false;
			CameraController.Get().actionAnimLockout = false;
		}
	}
	
	/// <summary>
	/// Rejects only the perfect parry, dodge and block count objectives.
	/// </summary>
	public override bool IsFatalityTypeAllowed(FatalityObjectiveType fatalityType)
	{
		switch(fatalityType) {
		case FatalityObjectiveType.PerfectParryCount: 
		case FatalityObjectiveType.PerfectDodgeCount: 
		case FatalityObjectiveType.PerfectBlockCount:
			return false;
		}
		
		return true;
	}
	
	public override int GoToStateAfterComboFinished() { return EnemyStateID.Idle; }
	
	public override bool DoesParryCauseClash() { return false; }
	
	public override int  GoToStateAfterBreak() { return EnemyStateID.Idle; }
	
	public override float GetDefaultBreakLength() { return 5f; }
	
	/// <summary>
	/// The resolutions are ignored, so every break lasts the fixed default of 5.
	/// </summary>
	public override float GetBreakLengthBasedOnResolutions(List<EnemyAttackResults> resolutions)
	{
		return GetDefaultBreakLength();
	}
	
	public override bool RequireBreakIntroFromAttackState() { return false; }
	
	public override bool AllowFlourishAnims() { return false; }
	
	public override bool ForcePlayingBreakToIdleOnExitBreak() { return true; }
	
	/// <summary>
	/// Example with mStageCount 3: damage drops HP below mHPFractionToAdvanceStage[0], so the flag
	/// is set. The next break exit returns mStageTransitionAnims[0], and mCurrentRound becomes 1.
	/// </summary>
	public override string BreakToIdleAnim()
	{
		if (mIncrimentRound == true)
		{
			mIncrimentRound = false;
			return mData.mStageTransitionAnims[mCurrentRound++];
		}
		
		return base.BreakToIdleAnim();
	}
	
	public override bool GoToBreakOnStandardBlock()
	{
		//Certain conditions apply:
		if (mCurrentBreakableCombo != -1)
		{
			if (mDoingBreakableMove)
			{
				mCurrentBreakableCombo = -1;
				mDoingBreakableMove = false;
				mDoBreakTutorial = false;
				return true;
			}
		}
		
		return false;
	}
	public override string GoToBreakOnStandardBlockAnim()
	{
		return mController.enemyFSM.getAttackState().GetCurrentMove().parriedAnimName;
	}
	
	/// <summary>
	/// A standard parry follows the same rule and animation as a standard block.
	/// </summary>
	public override bool GoToBreakOnStandardParry() 
	{
		return GoToBreakOnStandardBlock();
	}
	public override string GoToBreakOnStandardParryAnim()
	{
		return GoToBreakOnStandardBlockAnim();
	}
	
	public override bool DoRiposteOpeningOnPerfectDodge(bool isCombo, bool isLastInCombo)
	{
		return false;
	}						
	
	public override bool DoRiposteOpeningOnPerfectParry(bool isCombo, bool isLastInCombo)
	{
		return false;	
	}
	
	public override bool DoStabOpeningOnPerfectBlock(bool isCombo, bool isLastInCombo)
	{
		return false;
	}
	
	public override bool DoAttackOpeningOnMoveResolution()
	{
		return false;
	}
	
	public override bool RewardRageOnPerfectBlock() { return false; }
	
	public override bool RewardRageOnPerfectDodge() { return false; }
	
	public override bool RewardRageOnPerfectParry() { return false; }
	
	public override bool RewardRageOnPlayerDamaged() { return false; }
	
	public override bool RewardRageOnStandardBlock() { return false; }
	
	public override bool RewardRageOnStandardDodge() { return false; }
	
	public override bool RewardRageOnStandardParry() { return false; }
	
	public override bool RewardRageOnRevive() { return false; }
	
	public override void OnEnterBreakState()
	{
		
	}
	
	/// <summary>
	/// Damage taken while the orbs are glowing stops them and spawns the orb hit effect at the
	/// hero.
	/// </summary>
	public override void OnHeroTakesDamage(float playerHPFraction)
	{
		if (mOrbEffectsActive)
		{
			EnableOrbEffects(false);
			TriggerOrbHitEffect();
		}
	}
	
	#endregion
	
	#region Effects.
	
	/// <summary>
	/// Gun charge and fire effects sit on the gun bone at zero local offset. The ground effect is
	/// placed at the hero's position once, at creation.
	/// </summary>
	void InstantiateEffects()
	{
		mGunChargeFX = UnityEngine.Object.Instantiate(mData.mGunChargeFX) as GameObject;
		mGunFireFX = UnityEngine.Object.Instantiate(mData.mGunFireFX) as GameObject;
		mGunGroundFX = UnityEngine.Object.Instantiate(mData.mGunGroundFX) as GameObject;
		
		mGunChargeFX.SetActiveRecursively(false);
		mGunFireFX.SetActiveRecursively(false);
		mGunGroundFX.SetActiveRecursively(false);
		
		mGunFireFX.transform.parent = mData.mGunBone.transform;
		mGunFireFX.transform.localPosition = Vector3.zero;
		mGunFireFX.transform.localRotation = Quaternion.identity;
		
		mGunChargeFX.transform.parent = mData.mGunBone.transform;
		mGunChargeFX.transform.localPosition = Vector3.zero;
		mGunChargeFX.transform.localRotation = Quaternion.identity;
		
		mGunGroundFX.transform.position = CombatManager.Get().hero.transform.position;
		
		foreach (var bone in mData.mOrbBones)
		{
			if (bone != null)
			{
				// Hides the first renderer under each orb bone before attaching an orb effect
				// instance to that bone.
				Renderer render = bone.GetComponentInChildren<Renderer>();
				if (render != null)
				{
					render.gameObject.active = false;
				}
				
				GameObject orb = UnityEngine.Object.Instantiate(mData.mOrbFX) as GameObject;
				orb.transform.parent = bone.transform;
				orb.transform.localPosition = Vector3.zero;
				mOrbEffects.Add(orb);
			}
		}
		
		// Orb particles start stopped and cleared.
		EnableOrbEffects(false);
		
		//Get FX for ground break.
		mGroundEffects.Add( GameObject.Find("rubbleLeftGrp"));
		mGroundEffects.Add( GameObject.Find("rubbleMiddleGrp"));
		mGroundEffects.Add( GameObject.Find("rubbleRightGrp"));
		
		foreach (var effect in mGroundEffects)
		{
			if (effect != null)
			{
				effect.SetActiveRecursively(false);
			}
		}
	}
	
	void TriggerGroundEffect(int index)
	{
		// Plays only while the group is inactive, so a repeat message while it is active does
		// nothing.
		if (mGroundEffects[index] != null && mGroundEffects[index].active == false)
		{
			mGroundEffects[index].SetActiveRecursively(true);
			mGroundEffects[index].animation.Play();
		}
	}
	
	void EnableOrbEffects(bool enable)
	{
		// Disabling also clears the particles, so existing ones vanish at once rather than fading
		// out.
		mOrbEffectsActive = enable;
		foreach (var effect in mOrbEffects)
		{
			var fxs = effect.GetComponentsInChildren<ParticleSystem>();
			if (fxs != null && fxs.Length > 0)
			{
				foreach (var fx in fxs)
				{
					if (enable)
					{
						fx.Play();	
					}
					else
					{
						fx.Stop();
						fx.Clear();
					}	
				}
			}
		}
	}
	
	void TriggerOrbHitEffect()
	{
		// A separate instance at the hero's position each time; this class does not keep or
		// destroy it.
		GameObject orb = UnityEngine.Object.Instantiate(mData.mOrbHitsFX) as GameObject;
		orb.transform.position = CombatManager.Get().hero.transform.position;
	}
	
	
	void TriggerGunChargingFX()
	{
		// Activates the effect object on first use, then replays all its child particle systems on
		// every message.
		if (mGunChargeFX.active == false)
		{
			mGunChargeFX.SetActiveRecursively(true);	
		}
		
		var fx = mGunChargeFX.GetComponentsInChildren<ParticleSystem>();
		foreach (var effect in fx)
		{
			if (effect != null)
			{
				effect.Play();	
			}	
		}
	}
	
	void TriggerGunFiringFX()
	{
		if (mGunFireFX.active == false)
		{
			mGunFireFX.SetActiveRecursively(true);	
		}
		
		var fx = mGunFireFX.GetComponentsInChildren<ParticleSystem>();
		foreach (var effect in fx)
		{
			if (effect != null)
			{
				effect.Play();	
			}	
		}
	}
	
	void TriggerGunGroundFX()
	{
		if (mGunGroundFX.active == false)
		{
			mGunGroundFX.SetActiveRecursively(true);	
		}
		
		var fx = mGunGroundFX.GetComponentsInChildren<ParticleSystem>();
		foreach (var effect in fx)
		{
			if (effect != null)
			{
				effect.Play();
			}	
		}
	}
	#endregion
	
	#region Revive
	public override bool GoToBreakWhenPlayerRevives() { return true; }
	
	public override string GoToBreakAnimOnRevive() { return "break_start"; }
	#endregion
	
	#region Enemy Damgage
	
	public override void OnEnemyTakesDamage(float enemyHPFraction, int damageDone)
	{
		//Last stage has no transition.
		if (mCurrentRound >= mData.mStageCount - 1)
		{
			return;
		}
		
		// Only the current round's threshold is checked, so one queued transition advances one
		// stage.
		if (enemyHPFraction < mData.mHPFractionToAdvanceStage[mCurrentRound])
		{
			mIncrimentRound = true;
		}
	}
	
	#endregion
}
