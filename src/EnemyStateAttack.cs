/*
 * Runs one enemy attack inside an enemy state machine: on entry it continues or generates a combo,
 * takes the next move and its cached speed, plays the move's animation and works out when in the
 * clip the hit lands. Each Update compares clip time with that landing time to fire the land event
 * and, once the animation ends, re-enters Attack for the next move or lets the brain choose the
 * next state. Hero reactions arrive as public callbacks that set mAttackResult, record it through
 * OnAttackResolved and move the inner EEnemyAttackState between Attacking and the opening states.
 * The opening states drive time slowdown, opening effects and forced Break transitions.
 * mAttackSet.moveList and mAttackSpeeds are kept index-aligned and are popped together, so index 0
 * of each always describes the upcoming move.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnemyStateAttack : EnemyState
{
	/// <summary>
	/// Inner sub-state of an attack. Attacking is the normal swing, the *Opening values are windows
	/// in which the hero can counter, and QueuedOpening waits for a queued animation before
	/// becoming AttackOpening. The COUNT value is the initial value of mCurrentState until the
	/// first OnEnter.
	/// </summary>
	public enum EEnemyAttackState
	{
		Attacking,
		DodgeOpening,
		ParryOpening,
		BlockOpening,
		AttackOpening,
		QueuedOpening,
		ENEMY_ATTACK_STATE_COUNT
	}

	/// <summary>
	/// Playback speed for each move still in mAttackSet.moveList, at the same index; StoreNextMove
	/// removes the front of both lists together.
	/// </summary>
	private List<float> mAttackSpeeds = new List<float>();

	private EnemyMoveCombo mAttackSet;

	private string mAttackAnimName;

	private bool mAttackAnimFinished;

	private float mAttackSpeed;

	private bool mOnLandCalled;

	private bool mDodged;

	private bool mPrevOutOfRange;

	private EnemyMove mCurrentMove;

	/// <summary>
	/// One result per resolved move. It is cleared only when Attack is entered from another state,
	/// so it spans a whole chain of consecutive Attack entries.
	/// </summary>
	private List<EnemyAttackResults> mResolutions = new List<EnemyAttackResults>();

	/// <summary>
	/// When set, a hero hit during the current opening forces the Break state.
	/// </summary>
	private bool mGoToBreakIfHit;

	private EEnemyAttackState mCurrentState = EEnemyAttackState.ENEMY_ATTACK_STATE_COUNT;

	/// <summary>
	/// Real seconds left in an AttackOpening; -1 when no timed opening is running.
	/// </summary>
	private float mAttackOpeningTimer;

	private bool mQueuedOpeningAnimActive;

	private string mQueuedOpeningAnim;

	/// <summary>
	/// Clip time, in seconds, at which the current move lands; -1 means the move has no landing
	/// frame, and every timing query then reports -1.
	/// </summary>
	private float mTimeOfLanding = -1f;

	private EnemyAttackResults mAttackResult = EnemyAttackResults.ENEMY_ATTACK_RESULT_COUNT;

	private bool mInterruptingStabOpen = true;

	public EnemyStateAttack(EnemyFSM parent)
		: base(parent, EnemyStateID.Attack)
	{
	}

	/// <summary>
	/// The order matters. UpdateAttackSet needs previousState, StoreNextMove needs a set with at
	/// least one move, and PlayAnim uses the name and speed it stores. FindAttackLandingTiming
	/// looks the clip up by that name, so it must run after StoreNextMove.
	/// </summary>
	public override void OnEnter(int previousState)
	{
		mCurrentState = EEnemyAttackState.Attacking;
		ResetAttackData();
		UpdateAttackSet(previousState);
		CombatManager.Get().OnEnemyAttackStart();
		StoreNextMove();
		// Blend times: from Attack into a ComboMove it is a hard cut (0), from Attack into any
		// other move type it is 0.1, and from any other state it is 0.3.
		float blendInTime = 0f;
		if (previousState == EnemyStateID.Attack)
		{
			if (mCurrentMove.moveType != EEnemyMoveTypes.ComboMove)
			{
				blendInTime = 0.1f;
			}
		}
		else
		{
			blendInTime = 0.3f;
		}
		parentController.animPlayer.PlayAnim(mAttackAnimName, blendInTime, mAttackSpeed);
		FindAttackLandingTiming();
	}

	private void ResetAttackData()
	{
		mQueuedOpeningAnim = null;
		mQueuedOpeningAnimActive = false;
		mGoToBreakIfHit = false;
		mInterruptingStabOpen = false;
		mOnLandCalled = false;
		mAttackAnimFinished = false;
		mAttackResult = EnemyAttackResults.Unresolved;
		mAttackOpeningTimer = -1f;
	}

	/// <summary>
	/// Keeps the current combo only when re-entering Attack with moves left; otherwise it builds a
	/// new one, a clash-won combo after Clash. Speeds are recached only for a new set, which keeps
	/// them aligned with the remaining moves.
	/// </summary>
	private void UpdateAttackSet(int previousState)
	{
		if (previousState != EnemyStateID.Attack)
		{
			mResolutions.Clear();
		}
		if (previousState != EnemyStateID.Attack || mAttackSet == null || !IsMoreLeftInAttackList())
		{
			if (previousState == EnemyStateID.Clash)
			{
				mAttackSet = parentController.moveList.generateClashWonCombo();
			}
			else
			{
				mAttackSet = parentController.brain.generateCombo();
			}
			CacheAttackSpeeds();
		}
	}

	/// <summary>
	/// Each speed is the brain's base speed × the global enemy animation scalar × a per-move
	/// scalar; for example 1.0 × 1.2 × 0.5 gives 0.6. When the set or its list is null the old
	/// speeds are left as they are.
	/// </summary>
	public void CacheAttackSpeeds()
	{
		if (mAttackSet != null && mAttackSet.moveList != null)
		{
			mAttackSpeeds.Clear();
			for (int i = 0; i < mAttackSet.moveList.Count; i++)
			{
				mAttackSpeeds.Add(parentController.brain.mAttackSpeed * CombatStats.instance.EnemyAnimSpeedScalar() * parentController.brain.GetAttackSpeedScalarForMove(mAttackSet.moveList[i]));
			}
		}
	}

	/// <summary>
	/// Pops the front move and its speed. The caller must ensure the list is not empty, since index
	/// 0 of an empty List throws.
	/// </summary>
	private void StoreNextMove()
	{
		mCurrentMove = mAttackSet.moveList[0];
		mAttackAnimName = mCurrentMove.animName;
		mAttackSpeed = mAttackSpeeds[0];
		mAttackSpeeds.RemoveAt(0);
		mAttackSet.moveList.RemoveAt(0);
		parentController.brain.OnEnemyMoveStart(mCurrentMove);
	}

	/// <summary>
	/// Landing time = landing frame ÷ clip frame rate; for example frame 15 at 30 fps gives 0.5 s.
	/// It stays in clip time, unscaled by speed, because it is compared with currAnimTime.
	/// </summary>
	private void FindAttackLandingTiming()
	{
		if (mCurrentMove.attackLandFrame != -1)
		{
			mTimeOfLanding = (float)mCurrentMove.attackLandFrame / parentController.animPlayer[mAttackAnimName].clip.frameRate;
		}
		else
		{
			mTimeOfLanding = -1f;
		}
	}

	/// <summary>
	/// Same conversion for any move. Used to predict when a move that has not started yet will
	/// land.
	/// </summary>
	private float FindAttackLandAnimTiming(EnemyMove move)
	{
		if (move == null || move.attackLandFrame == -1)
		{
			return -1f;
		}
		return (float)move.attackLandFrame / parentController.animPlayer[move.animName].clip.frameRate;
	}

	/// <summary>
	/// While the brain waits to dodge a stab, everything else is suspended and the state is kept;
	/// the dodge starts when the brain says it is time.
	/// </summary>
	public override int Update()
	{
		if (parentController.brain.IsWaitingToDodgeStab())
		{
			if (parentController.brain.IsTimeToDodgeStab())
			{
				parentController.brain.OnDodgeStab();
				DoDodge(true);
			}
			return -1;
		}
		if (mAttackResult == EnemyAttackResults.Unresolved)
		{
			CombatManager.Get().OnEnemyAttackUnresolvedUpdate();
			parentController.UpdateWeaponTrails(GetAnimTimeTillAttackLand());
		}
		if (mCurrentState == EEnemyAttackState.AttackOpening)
		{
			UpdateAttackOpening();
		}
		// Dodge and Block openings already hold a resolved result, but the swing still needs its
		// land event once, hence the mOnLandCalled guard. Parry openings get no land event here.
		if (mAttackResult == EnemyAttackResults.Unresolved || (mCurrentState == EEnemyAttackState.DodgeOpening || mCurrentState == EEnemyAttackState.BlockOpening) && !mOnLandCalled)
		{
			checkForAttackLanding();
		}
		// Only a finished animation in plain Attacking ends the move. Returning Attack re-enters
		// this state, and OnEnter then keeps the existing set because previousState is Attack.
		if (mAttackAnimFinished && mCurrentState == EEnemyAttackState.Attacking)
		{
			if (IsMoreLeftInAttackList())
			{
				return EnemyStateID.Attack;
			}
			return parentController.brain.GoToStateAfterComboFinished();
		}
		return -1;
	}

	/// <summary>
	/// An attack left unresolved is still recorded, with the Unresolved value. The set survives
	/// only into another Attack entry, and a running AttackOpening has its slowdown and effects
	/// ended.
	/// </summary>
	public override void OnExit(int nextState)
	{
		if (mAttackResult == EnemyAttackResults.Unresolved)
		{
			OnAttackResolved();
		}
		if (nextState != EnemyStateID.Attack)
		{
			mAttackSet = null;
		}
		mCurrentMove = null;
		CombatManager.Get().OnEnemyAttackFinish();
		if (mCurrentState == EEnemyAttackState.AttackOpening)
		{
			EndAttackOpening();
		}
		parentController.brain.OnAttackFinished();
	}

	/// <summary>
	/// Fires once remaining clip time reaches zero or less. The -1 test excludes moves with no
	/// landing frame. The event repeats on every Update in which the caller's condition still
	/// holds.
	/// </summary>
	private void checkForAttackLanding()
	{
		if (GetAnimTimeTillAttackLand() <= 0f && GetAnimTimeTillAttackLand() != -1f)
		{
			CombatManager.Get().OnEnemyAttackAnimEvent();
			mOnLandCalled = true;
		}
	}

	/// <summary>
	/// Closes a pending interrupting-stab prompt unless this result is the stab hit itself, then
	/// appends the result, tells the brain and hides the weapon trails.
	/// </summary>
	private void OnAttackResolved()
	{
		if (mInterruptingStabOpen && mAttackResult != EnemyAttackResults.InterruptingStabHit)
		{
			OnInterruptingStabOpeningEnds();
		}
		mResolutions.Add(mAttackResult);
		parentController.brain.EnemyMoveResolved(mAttackResult, mCurrentMove);
		parentController.HideWeaponTrails();
	}

	/// <summary>
	/// The thresholds below come from the shared combat numbers table and are compared with the
	/// remaining clip time before landing.
	/// </summary>
	private float GetPerfectDodgeThreshold()
	{
		return CombatNumbersTable.instance.GetValue(ECombatNumber.PerfectDodgeTiming);
	}

	private float GetPerfectBlockThreshold()
	{
		return CombatNumbersTable.instance.GetValue(ECombatNumber.PerfectBlockTiming);
	}

	private float GetParryThreshold()
	{
		return CombatNumbersTable.instance.GetValue(ECombatNumber.StandardParryTiming);
	}

	private float GetPerfectParryThreshold()
	{
		return CombatNumbersTable.instance.GetValue(ECombatNumber.PerfectParryTiming);
	}

	private float GetLengthOfAttackOpening()
	{
		return CombatNumbersTable.instance.GetValue(ECombatNumber.AttackOpeningDuration);
	}

	public string GetCurrentAttackAnimName()
	{
		return mAttackAnimName;
	}

	public bool IsMoreLeftInAttackList()
	{
		return mAttackSet != null && mAttackSet.moveList.Count > 0;
	}

	public bool IsAttackResolved()
	{
		return mAttackResult != EnemyAttackResults.Unresolved;
	}

	public bool IsOpenForAttack()
	{
		return mCurrentState == EEnemyAttackState.AttackOpening || mCurrentState == EEnemyAttackState.BlockOpening || mCurrentState == EEnemyAttackState.ParryOpening || mCurrentState == EEnemyAttackState.DodgeOpening;
	}

	public EnemyMove GetCurrentMove()
	{
		return mCurrentMove;
	}

	public EnemyMoveCombo GetAttackSet()
	{
		return mAttackSet;
	}

	public void ClearAttackSet()
	{
		if (mAttackSet != null && mAttackSet.moveList != null)
		{
			mAttackSet.moveList.Clear();
		}
	}

	public bool IsDoingComboMove()
	{
		if (mCurrentMove != null)
		{
			return mCurrentMove.moveType == EEnemyMoveTypes.ComboMove;
		}
		return false;
	}

	public EnemyAttackResults GetEnemyAttackResolution()
	{
		return mAttackResult;
	}

	public List<EnemyAttackResults> GetAttackResults()
	{
		return mResolutions;
	}

	/// <summary>
	/// Opens once remaining time is at or below the parry threshold and stays open after landing,
	/// when the value goes negative. For example, with a threshold of 0.2 and landing at 0.5, it
	/// opens at clip time 0.3.
	/// </summary>
	public bool IsParryWindowOpen()
	{
		if (GetAnimTimeTillAttackLand() == -1f)
		{
			return false;
		}
		return GetAnimTimeTillAttackLand() <= GetParryThreshold();
	}

	/// <summary>
	/// Positive before the hit, negative after it; -1 is reserved for moves with no landing time.
	/// </summary>
	public float GetAnimTimeTillAttackLand()
	{
		if (mTimeOfLanding == -1f)
		{
			return -1f;
		}
		return mTimeOfLanding - parentController.animPlayer.currAnimTime;
	}

	/// <summary>
	/// The perfect-timing checks only count while the attack is still unresolved.
	/// </summary>
	public bool IsPerfectDodgeTiming()
	{
		if (mAttackResult == EnemyAttackResults.Unresolved && GetAnimTimeTillAttackLand() != -1f)
		{
			return GetAnimTimeTillAttackLand() <= GetPerfectDodgeThreshold();
		}
		return false;
	}

	public bool IsPerfectParryTiming()
	{
		if (mAttackResult == EnemyAttackResults.Unresolved && GetAnimTimeTillAttackLand() != -1f)
		{
			return GetAnimTimeTillAttackLand() <= GetPerfectParryThreshold();
		}
		return false;
	}

	public bool IsPerfectBlockTiming()
	{
		if (mAttackResult == EnemyAttackResults.Unresolved && GetAnimTimeTillAttackLand() != -1f)
		{
			return GetAnimTimeTillAttackLand() <= GetPerfectBlockThreshold();
		}
		return false;
	}

	/// <summary>
	/// The brain decides from whether this is a combo move and whether it is the combo's last move.
	/// </summary>
	public bool WillPerfectDodgeCauseOpening()
	{
		return parentController.brain.DoRiposteOpeningOnPerfectDodge(IsDoingComboMove(), !IsMoreLeftInAttackList());
	}

	public bool WillPerfectParryCauseOpening()
	{
		return parentController.brain.DoRiposteOpeningOnPerfectParry(IsDoingComboMove(), !IsMoreLeftInAttackList());
	}

	public bool WillPerfectBlockCauseOpening()
	{
		return parentController.brain.DoStabOpeningOnPerfectBlock(IsDoingComboMove(), !IsMoreLeftInAttackList());
	}

	public float GetTimeLeftForAttackOpening()
	{
		return mAttackOpeningTimer;
	}

	/// <summary>
	/// Converts remaining clip length to real seconds by dividing by playback speed; for example
	/// 1.0 s left at speed 2 gives 0.5 s.
	/// </summary>
	public float GetRealTimeLeftInCurrentAnim()
	{
		string currAnim = parentController.animPlayer.currAnim;
		float animCurrentLength = parentController.animPlayer[currAnim].length - parentController.animPlayer.currAnimTime;
		return animCurrentLength / parentController.animPlayer.currAnimSpeed;
	}

	/// <summary>
	/// Unresolved: this move's remaining clip time ÷ current speed. Resolved with moves left: the
	/// rest of the current animation plus the next move's landing time ÷ its cached speed. For
	/// example, 0.4 + 0.6 ÷ 1.5 = 0.8. A next move with no landing frame yields a negative value,
	/// reported as -1.
	/// </summary>
	public float GetTimeTillNextAttackLands()
	{
		if (!IsAttackResolved())
		{
			float animLandLeft = GetAnimTimeTillAttackLand();
			return animLandLeft / parentController.animPlayer.currAnimSpeed;
		}
		if (IsMoreLeftInAttackList())
		{
			float realCurrentLeft = GetRealTimeLeftInCurrentAnim();
			float nextAnimLength = FindAttackLandAnimTiming(mAttackSet.moveList[0]);
			nextAnimLength /= mAttackSpeeds[0];
			if (nextAnimLength < 0f)
			{
				return -1f;
			}
			return realCurrentLeft + nextAnimLength;
		}
		return -1f;
	}

	public float GetCurrentAttackSpeed()
	{
		return mAttackSpeed;
	}

	/// <summary>
	/// A perfect dodge resolves the attack and enters DodgeOpening; the brain decides whether a hit
	/// during it forces Break.
	/// </summary>
	public void OnHeroInitiatesDodgeOpening()
	{
		mAttackResult = EnemyAttackResults.PerfectDodge;
		OnAttackResolved();
		CombatStats.instance.AddAttackResult(EnemyAttackResult.Type.PerfectDodge);
		mCurrentState = EEnemyAttackState.DodgeOpening;
		if (parentController.brain.GoToBreakIfDodgeOpeningHit())
		{
			mGoToBreakIfHit = true;
		}
	}

	/// <summary>
	/// Slowdown always starts, but the opening effects start only when a hit would lead to Break.
	/// </summary>
	public void OnEnemyAttackLandsDuringDodgeOpening()
	{
		if (mGoToBreakIfHit)
		{
			BeginAttackOpeningFx();
		}
		BeginOpeningSlowdown();
	}

	public void OnHeroStartsAttackFromDodgeOpening()
	{
		EndAttackOpeningFx();
	}

	public void OnHeroDoesNoAttackFromDodgeOpening()
	{
		mCurrentState = EEnemyAttackState.Attacking;
		EndOpeningSlowdown();
		EndAttackOpeningFx();
	}

	public void OnHeroDodgeOpeningAttackLands()
	{
		EndOpeningSlowdown();
		OnHeroHitsRiposteAttack();
		mCurrentState = EEnemyAttackState.Attacking;
		CombatManager.Get().OnHeroDodgeOpeningAttackLands();
	}

	/// <summary>
	/// When the brain has the enemy evade the counter, it vanishes out of range. The zero timer
	/// under AttackOpening makes the next Update's countdown end the opening at once and return to
	/// Attacking.
	/// </summary>
	public void OnHeroAttackingDodgeOpeningStarts()
	{
		if (parentController.brain.OnHeroAttackingDodgeOpeningWillBeDodged())
		{
			parentController.FadeOut(0f);
			parentController.outOfRange = true;
			EndAttackOpeningFx();
			EndOpeningSlowdown();
			mAttackOpeningTimer = 0f;
			mCurrentState = EEnemyAttackState.AttackOpening;
		}
	}

	/// <summary>
	/// The dodge animation replaces the attack name so animDoneCallback recognises its end. The
	/// previous out-of-range flag is saved for restoring there. Clearing the set means the brain
	/// picks the next state afterwards.
	/// </summary>
	public void DoDodge(bool forStab = false)
	{
		mAttackOpeningTimer = 0f;
		mCurrentState = EEnemyAttackState.Attacking;
		string animName = parentController.brain.GetDodgeAnim(forStab);
		mAttackAnimName = animName;
		parentController.FadeIn(0f);
		parentController.animPlayer.PlayAnim(animName);
		mPrevOutOfRange = parentController.outOfRange;
		parentController.outOfRange = true;
		mDodged = true;
		ClearAttackSet();
	}

	public void OnHeroInitiatesParryOpening()
	{
		mAttackResult = EnemyAttackResults.PerfectParry;
		OnAttackResolved();
		CombatStats.instance.AddAttackResult(EnemyAttackResult.Type.PerfectParry);
		mCurrentState = EEnemyAttackState.ParryOpening;
		if (parentController.brain.GoToBreakIfParryOpeningHit())
		{
			mGoToBreakIfHit = true;
		}
	}

	public void OnHeroAttackingParryOpeningStarts()
	{
		if (parentController.brain.OnHeroAttackingParryOpeningWillBeDodged())
		{
			parentController.FadeOut(0f);
			parentController.outOfRange = true;
			EndAttackOpeningFx();
			EndOpeningSlowdown();
			mAttackOpeningTimer = 0f;
			mCurrentState = EEnemyAttackState.AttackOpening;
		}
	}

	public void OnHeroAttackLandsDuringParryOpening()
	{
		if (mGoToBreakIfHit)
		{
			BeginAttackOpeningFx();
		}
		BeginOpeningSlowdown();
		PlayAttackParriedAnim();
	}

	public void OnHeroStartsAttackFromParryOpening()
	{
		EndAttackOpeningFx();
	}

	public void OnHeroDoesNoAttackFromParryOpening()
	{
		mCurrentState = EEnemyAttackState.Attacking;
		EndAttackOpeningFx();
		EndOpeningSlowdown();
	}

	public void OnHeroParryOpeningAttackLands()
	{
		EndOpeningSlowdown();
		OnHeroHitsRiposteAttack();
		mCurrentState = EEnemyAttackState.Attacking;
		CombatManager.Get().OnHeroParryOpeningAttackLands();
	}

	public void OnHeroInitiatesBlockOpening()
	{
		mAttackResult = EnemyAttackResults.PerfectBlock;
		OnAttackResolved();
		CombatStats.instance.AddAttackResult(EnemyAttackResult.Type.PerfectBlock);
		mCurrentState = EEnemyAttackState.BlockOpening;
		if (parentController.brain.GoToBreakIfBlockOpeningHit())
		{
			mGoToBreakIfHit = true;
		}
	}

	/// <summary>
	/// Does not dodge immediately: Update holds until the brain signals the stab dodge. The empty
	/// name makes animName.Contains succeed for every animation, so the next animation to finish
	/// counts as the attack ending.
	/// </summary>
	public void OnHeroAttackingBlockOpeningStarts()
	{
		if (parentController.brain.OnHeroAttackingBlockOpeningWillBeDodged())
		{
			parentController.brain.StartWaitingToDodgeStab();
			mCurrentState = EEnemyAttackState.Attacking;
			mAttackAnimName = string.Empty;
			string animName = parentController.brain.GetDodgeAnim(false);
			parentController.animPlayer.PlayAnim(animName);
		}
	}

	/// <summary>
	/// The recoil plays only when the brain would not dodge the block-opening attack.
	/// </summary>
	public void OnHeroShieldBashHitsDuringBlockOpening()
	{
		if (!parentController.brain.OnHeroAttackingBlockOpeningWillBeDodged())
		{
			DoShieldBashHitRecoilAnim();
		}
	}

	public void OnEnemyAttackLandsDuringBlockOpening()
	{
		if (mGoToBreakIfHit)
		{
			BeginAttackOpeningFx();
		}
		BeginOpeningSlowdown();
		PlayAttackParriedAnim();
	}

	public void OnHeroStartsAttackFromBlockOpening()
	{
		EndAttackOpeningFx();
		EndOpeningSlowdown();
	}

	public void OnHeroDoesNoAttackFromBlockOpening()
	{
		mCurrentState = EEnemyAttackState.Attacking;
		EndAttackOpeningFx();
		EndOpeningSlowdown();
	}

	public void OnHeroBlockOpeningAttackLands()
	{
		OnHeroStabAttackLands();
		mCurrentState = EEnemyAttackState.Attacking;
		CombatManager.Get().OnHeroBlockOpeningAttackLands();
	}

	/// <summary>
	/// The BreakOpening stat is counted whether the opening starts now or is queued.
	/// </summary>
	private void StartOrQueueAttackOpening()
	{
		CombatStats.instance.AddAttackResult(EnemyAttackResult.Type.BreakOpening);
		if (UseQueuedOpening())
		{
			QueueAttackOpening();
		}
		else
		{
			StartAttackOpening();
		}
	}

	/// <summary>
	/// The queued animation is played by animDoneCallback when the current attack animation ends.
	/// </summary>
	private void QueueAttackOpening()
	{
		mCurrentState = EEnemyAttackState.QueuedOpening;
		mQueuedOpeningAnim = parentController.brain.UseQueuedOpeningAnim();
	}

	/// <summary>
	/// A timed opening always breaks on hit, and shows its effects, slowdown and a 1.5-long attack
	/// prompt.
	/// </summary>
	private void StartAttackOpening()
	{
		mCurrentState = EEnemyAttackState.AttackOpening;
		mAttackOpeningTimer = GetLengthOfAttackOpening();
		mGoToBreakIfHit = true;
		BeginAttackOpeningFx();
		BeginOpeningSlowdown();
		FullScreenTextController.instance.DoAttackNowText(1.5f);
	}

	/// <summary>
	/// Dividing by timeScale turns scaled frame time into real time, so the slowdown does not
	/// stretch the opening. For example, 0.005 at a time scale of 0.25 counts as 0.02.
	/// </summary>
	private void UpdateAttackOpening()
	{
		float realDeltaTime = Time.deltaTime / Time.timeScale;
		mAttackOpeningTimer -= realDeltaTime;
		if (mAttackOpeningTimer <= 0f)
		{
			EndAttackOpening();
		}
	}

	private void EndAttackOpening()
	{
		mCurrentState = EEnemyAttackState.Attacking;
		mAttackOpeningTimer = -1f;
		mGoToBreakIfHit = false;
		EndAttackOpeningFx();
		EndOpeningSlowdown();
	}

	/// <summary>
	/// If the enemy does not evade, the timer restarts at the full length so the opening does not
	/// expire mid-swing; the effects end in both cases.
	/// </summary>
	public void OnHeroAttackingAttackOpeningStarts()
	{
		if (parentController.brain.OnHeroAttackingAttackOpeningWillBeDodged())
		{
			parentController.FadeOut(0f);
			parentController.outOfRange = true;
			EndAttackOpeningFx();
			EndOpeningSlowdown();
			mAttackOpeningTimer = 0f;
			mCurrentState = EEnemyAttackState.AttackOpening;
		}
		else
		{
			mAttackOpeningTimer = GetLengthOfAttackOpening();
		}
		EndAttackOpeningFx();
	}

	public void OnHeroAttackOnAttackOpeningLands()
	{
		EndOpeningSlowdown();
		mCurrentState = EEnemyAttackState.Attacking;
		OnHeroHitsAttackOpening();
		CombatManager.Get().OnHeroAttackOpeningAttackLands();
	}

	/// <summary>
	/// Stores the brain's queued animation; null means the opening starts immediately.
	/// </summary>
	private bool UseQueuedOpening()
	{
		mQueuedOpeningAnim = parentController.brain.UseQueuedOpeningAnim();
		return mQueuedOpeningAnim != null;
	}

	/// <summary>
	/// A queued opening becomes a timed one when its animation reports the vulnerable point through
	/// OnOpeningAnimationVulnerable.
	/// </summary>
	private void OnQueuedOpeningActivates()
	{
		StartAttackOpening();
	}

	/// <summary>
	/// Shows a stab prompt at the given bone. The flag stays set until the stab lands, the attack
	/// resolves otherwise, or the opening ends.
	/// </summary>
	public void OnInterruptingStabOpeningStarts(string boneName)
	{
		CombatManager.Get().hero.mInputPrompter.CreateStabInputPrompt(boneName, false);
		mInterruptingStabOpen = true;
	}

	public void OnInterruptingStabIsHit()
	{
		CombatStats.instance.AddCombatEvent(CombatEvents.Type.OpportunityStab);
		mAttackResult = EnemyAttackResults.InterruptingStabHit;
		OnAttackResolved();
	}

	/// <summary>
	/// After a landed stab a combo move also drops the rest of its combo.
	/// </summary>
	public void OnInterruptingStabLands()
	{
		DoStabOpeningHitRecoilAnim();
		mInterruptingStabOpen = false;
		if (mCurrentMove.moveType == EEnemyMoveTypes.ComboMove)
		{
			ClearAttackSet();
		}
	}

	public void OnInterruptingStabOpeningEnds()
	{
		if (mInterruptingStabOpen)
		{
			CombatManager.Get().hero.mInputPrompter.DestroyCurrentPrompt();
		}
		mInterruptingStabOpen = false;
	}

	public bool IsInterruptingStabOpeningActive()
	{
		return mInterruptingStabOpen;
	}

	/// <summary>
	/// Dispatches on the inner state; nothing happens in Attacking or QueuedOpening.
	/// </summary>
	public void OnHeroAttacksOpeningStart()
	{
		if (mCurrentState == EEnemyAttackState.AttackOpening)
		{
			OnHeroAttackingAttackOpeningStarts();
		}
		else if (mCurrentState == EEnemyAttackState.DodgeOpening)
		{
			OnHeroAttackingDodgeOpeningStarts();
		}
		else if (mCurrentState == EEnemyAttackState.ParryOpening)
		{
			OnHeroAttackingParryOpeningStarts();
		}
		else if (mCurrentState == EEnemyAttackState.BlockOpening)
		{
			OnHeroAttackingBlockOpeningStarts();
		}
	}

	/// <summary>
	/// Same dispatch for a landing hero attack, adding the matching combat event.
	/// </summary>
	public void OnPlayerAttacksOpeningConnects()
	{
		if (mCurrentState == EEnemyAttackState.DodgeOpening)
		{
			OnHeroDodgeOpeningAttackLands();
			CombatStats.instance.AddCombatEvent(CombatEvents.Type.Riposte);
		}
		else if (mCurrentState == EEnemyAttackState.ParryOpening)
		{
			OnHeroParryOpeningAttackLands();
			CombatStats.instance.AddCombatEvent(CombatEvents.Type.Riposte);
		}
		else if (mCurrentState == EEnemyAttackState.BlockOpening)
		{
			OnHeroBlockOpeningAttackLands();
			CombatStats.instance.AddCombatEvent(CombatEvents.Type.Stab);
		}
		else if (mCurrentState == EEnemyAttackState.AttackOpening)
		{
			OnHeroAttackOnAttackOpeningLands();
			CombatStats.instance.AddCombatEvent(CombatEvents.Type.Break);
		}
	}

	/// <summary>
	/// A riposte breaks only if the opening was flagged; a hit on an AttackOpening always breaks.
	/// </summary>
	private void OnHeroHitsRiposteAttack()
	{
		parentController.brain.OnHeroDoesRiposte();
		PlayOpeningAttackedRecoilAnim();
		if (mGoToBreakIfHit)
		{
			GoToBreak();
		}
	}

	private void OnHeroHitsAttackOpening()
	{
		parentController.brain.OnHeroAttacksAttackOpening();
		PlayOpeningAttackedRecoilAnim();
		GoToBreak();
	}

	private void OnHeroStabAttackLands()
	{
		parentController.brain.OnHeroDoesStab();
		DoStabOpeningHitRecoilAnim();
		if (mGoToBreakIfHit)
		{
			GoToBreak();
		}
	}

	/// <summary>
	/// Starts an opening only if the hero is alive, the move allows openings and the brain agrees.
	/// </summary>
	public void OnEnemyAttackLanded()
	{
		mAttackResult = EnemyAttackResults.AttackLanded;
		OnAttackResolved();
		CombatStats.instance.AddAttackResult(EnemyAttackResult.Type.PlayerHit);
		if (!CombatManager.Get().IsHeroDead() && mCurrentMove != null && mCurrentMove.allowOpenings && parentController.brain.DoAttackOpeningOnMoveResolution())
		{
			StartOrQueueAttackOpening();
		}
	}

	public void OnClash()
	{
		mAttackResult = EnemyAttackResults.Parried;
		OnAttackResolved();
	}

	/// <summary>
	/// Marks the attack Parried without recording it, so Update stops its landing checks and OnExit
	/// will not record it; OnParryConnects records it.
	/// </summary>
	public void OnParryStart()
	{
		mAttackResult = EnemyAttackResults.Parried;
	}

	/// <summary>
	/// The Break variant lines its animation up with the current clip time, then queues Break
	/// instead of forcing it immediately.
	/// </summary>
	public void OnParryConnects()
	{
		mAttackResult = EnemyAttackResults.Parried;
		OnAttackResolved();
		CombatStats.instance.AddAttackResult(EnemyAttackResult.Type.Parry);
		PlayAttackParriedAnim();
		if (parentController.brain.GoToBreakOnStandardParry())
		{
			LineNextAnimUpWithPrevious(parentController.brain.GoToBreakOnStandardParryAnim(), 0f);
			parentEnemyFSM.QueueStateChange(EnemyStateID.Break);
			return;
		}
		PlayAttackParriedAnim();
		if (mCurrentMove != null && mCurrentMove.allowOpenings && parentController.brain.DoAttackOpeningOnMoveResolution())
		{
			StartOrQueueAttackOpening();
		}
	}

	public void OnAttackDodged()
	{
		mAttackResult = EnemyAttackResults.Dodged;
		OnAttackResolved();
		CombatStats.instance.AddAttackResult(EnemyAttackResult.Type.Dodge);
		if (parentController.brain.GoToBreakOnStandardDodge())
		{
			LineNextAnimUpWithPrevious(parentController.brain.GoToBreakOnStandardDodgeAnim(), 0f);
			parentEnemyFSM.QueueStateChange(EnemyStateID.Break);
		}
		else if (mCurrentMove != null && mCurrentMove.allowOpenings && parentController.brain.DoAttackOpeningOnMoveResolution())
		{
			StartOrQueueAttackOpening();
		}
	}

	public void OnAttackBlocked()
	{
		mAttackResult = EnemyAttackResults.Blocked;
		OnAttackResolved();
		CombatStats.instance.AddAttackResult(EnemyAttackResult.Type.Block);
		if (parentController.brain.GoToBreakOnStandardBlock())
		{
			LineNextAnimUpWithPrevious(parentController.brain.GoToBreakOnStandardBlockAnim(), 0f);
			parentEnemyFSM.QueueStateChange(EnemyStateID.Break);
			return;
		}
		if (parentController.brain.DoRecoilAnimOnBlock())
		{
			PlayAttackParriedAnim();
		}
		if (mCurrentMove != null && mCurrentMove.allowOpenings && parentController.brain.DoAttackOpeningOnMoveResolution())
		{
			StartOrQueueAttackOpening();
		}
	}

	private void GoToBreak()
	{
		CombatStats.instance.AddCombatEvent(CombatEvents.Type.Break);
		parent.ForceStateChangeImmediate(EnemyStateID.Break, true);
	}

	private void BeginAttackOpeningFx()
	{
		parentController.combatFXManager.BeginOpenAttackFx();
	}

	private void EndAttackOpeningFx()
	{
		parentController.combatFXManager.EndOpenAttackFx();
	}

	private void BeginOpeningSlowdown()
	{
		CombatManager.Get().mTimeDilator.EnterState(ETimeDilationState.AttackOpening);
	}

	private void EndOpeningSlowdown()
	{
		CombatManager.Get().mTimeDilator.ExitStateIfStarted(ETimeDilationState.AttackOpening);
	}

	/// <summary>
	/// Copies the current clip time into the new animation so the pose continues from the same
	/// moment; both clips need matching timing.
	/// </summary>
	private void LineNextAnimUpWithPrevious(string nextAnimName, float blendTime)
	{
		float realTime = parentController.animPlayer.currAnimTime;
		parentController.animPlayer.PlayAnim(nextAnimName, blendTime);
		parentController.animPlayer.currAnimTime = realTime;
	}

	/// <summary>
	/// The frame is converted with the frame rate of the clip now playing; for example frame 12 at
	/// 24 fps gives 0.5 s.
	/// </summary>
	private void JumpToFrameOnAnim(string animName, int frame, float blendTime)
	{
		parentController.animPlayer.PlayAnim(animName, blendTime);
		float time = (float)frame / parentController.animPlayer.jointAnimation.clip.frameRate;
		parentController.animPlayer.currAnimTime = time;
	}

	/// <summary>
	/// Setting mAttackAnimName lets animDoneCallback recognise the recoil's end. During a queued
	/// opening the brain picks a line-up, a jump to a frame, or a 0.1 blend. A stab-hit recoil
	/// blends for 0.25.
	/// </summary>
	private void PlayOpeningRecoilAnim(string animName)
	{
		mAttackAnimName = animName;
		if (mQueuedOpeningAnimActive)
		{
			if (parentController.brain.LineUpRecoilAnimOnQueuedOpening())
			{
				LineNextAnimUpWithPrevious(mAttackAnimName, 0f);
			}
			else if (parentController.brain.JumpToFrameOnQueuedOpeningHit() != -1)
			{
				JumpToFrameOnAnim(mAttackAnimName, parentController.brain.JumpToFrameOnQueuedOpeningHit(), 0f);
			}
			else
			{
				parentController.animPlayer.PlayAnim(mAttackAnimName, 0.1f);
			}
		}
		else if (mAttackResult == EnemyAttackResults.InterruptingStabHit)
		{
			parentController.animPlayer.PlayAnim(mAttackAnimName, 0.25f);
		}
		else
		{
			parentController.animPlayer.PlayAnim(mAttackAnimName, 0.1f);
		}
	}

	/// <summary>
	/// Falls back to "recoil_up" when no up-direction recoil is found.
	/// </summary>
	private void DoShieldBashHitRecoilAnim()
	{
		mAttackAnimFinished = false;
		mAttackAnimName = EnemyStateBreak.findRecoilAnimForAttack(EHeroAttackDirections.Up);
		if (mAttackAnimName == null)
		{
			mAttackAnimName = "recoil_up";
		}
		parentController.animPlayer.PlayAnim(mAttackAnimName, 0f);
	}

	/// <summary>
	/// Chooses the brain's override first, then "stab_react", then "recoil_down" when the player
	/// has no clip by that name.
	/// </summary>
	private void DoStabOpeningHitRecoilAnim()
	{
		mAttackAnimFinished = false;
		string stabReactAnim = parentController.brain.StabRecoilAnimOverride(mGoToBreakIfHit);
		if (stabReactAnim == null)
		{
			stabReactAnim = "stab_react";
			if (parentController.animPlayer[stabReactAnim] == null)
			{
				stabReactAnim = "recoil_down";
			}
		}
		PlayOpeningRecoilAnim(stabReactAnim);
	}

	private void PlayOpeningAttackedRecoilAnim()
	{
		mAttackAnimFinished = false;
		string overrideAnim = parentController.brain.OpeningAttackedRecoilAnimOverride(mGoToBreakIfHit);
		if (overrideAnim == null)
		{
			EHeroAttackDirections attackDirection = CombatManager.Get().GetHeroAttackDirection();
			overrideAnim = EnemyStateBreak.findRecoilAnimForAttack(attackDirection);
		}
		PlayOpeningRecoilAnim(overrideAnim);
	}

	/// <summary>
	/// Starts the parried reaction at the landing point plus a small offset so it picks up from the
	/// contact moment; otherwise it starts at the current clip time. A null or empty name plays
	/// nothing.
	/// </summary>
	private void PlayAttackParriedAnim()
	{
		string parriedAnim = parentController.brain.ParriedAnimOverride();
		if (parriedAnim == null)
		{
			parriedAnim = mCurrentMove.parriedAnimName;
		}
		if (parriedAnim == null || parriedAnim.Length == 0)
		{
			return;
		}
		mAttackAnimName = parriedAnim;
		float startPoint = parentController.animPlayer.currAnimTime;
		if (mTimeOfLanding != -1f && parentController.animPlayer[mAttackAnimName] != null)
		{
			startPoint = mTimeOfLanding + getAttackParriedLineupCompensation(mAttackAnimName);
		}
		parentController.animPlayer.PlayAnim(mAttackAnimName, 0f);
		parentController.animPlayer.currAnimTime = startPoint;
	}

	/// <summary>
	/// Two frames at the current clip's frame rate; for example 2 ÷ 30 ≈ 0.067 s.
	/// </summary>
	public float getAttackParriedLineupCompensation(string animName)
	{
		float hitSpotOnAttackParried = (float)2 / parentController.animPlayer.currAnimState.clip.frameRate;
		return hitSpotOnAttackParried;
	}

	/// <summary>
	/// Matches on Contains, so any finished animation whose name includes the stored name counts.
	/// After a dodge it restores range and may chain a recover animation, which ends the attack
	/// later. A queued opening plays its animation instead of finishing. Otherwise the finished
	/// flag lets Update leave or continue the combo.
	/// </summary>
	public override void animDoneCallback(string animName)
	{
		if (animName.Contains(mAttackAnimName))
		{
			if (mDodged)
			{
				parentController.outOfRange = mPrevOutOfRange;
				mDodged = false;
				if (!string.IsNullOrEmpty(parentController.brain.GetDodgeRecoverAnim()))
				{
					mAttackAnimName = parentController.brain.GetDodgeRecoverAnim();
					parentController.animPlayer.PlayAnim(parentController.brain.GetDodgeRecoverAnim());
					return;
				}
			}
			if (mCurrentState == EEnemyAttackState.QueuedOpening && mQueuedOpeningAnim != null)
			{
				parentController.animPlayer.PlayAnim(mQueuedOpeningAnim);
				mAttackAnimName = mQueuedOpeningAnim;
				mQueuedOpeningAnim = null;
				mQueuedOpeningAnimActive = true;
				mAttackAnimFinished = false;
			}
			else
			{
				mAttackAnimFinished = true;
			}
		}
	}

	public void OnOpeningAnimationVulnerable()
	{
		OnQueuedOpeningActivates();
	}
}
