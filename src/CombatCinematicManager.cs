/*
 * Starts combat cinematics (intro, fatality, hero victory, enemy victory, revive) and watches them
 * until both fighters are done. Each Play method does the same steps: it puts the hero into its
 * anim-play state, queues the enemy's clips, forces the enemy FSM into AnimPlay, moves the camera
 * if needed and calls Begin. Update first counts down an outro break if one is running. Otherwise
 * it applies the hold-to-speed-up and calls Finish once neither FSM is still playing. Finish then
 * restores normal speed, hides the skip object, cleans up spawned objects, resets the camera
 * unless told not to, and invokes the callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombatCinematicManager
{
	public delegate void OnCinematicFinishesCallback();

	/// <summary>
	/// Invoked last in Finish, after speed, effects and camera have been restored.
	/// </summary>
	public OnCinematicFinishesCallback mCinematicFinishesCallback;

	// Shown while a skippable cinematic plays (SpeedUpCutsceneMenu registers them).
	public GameObject mSpeedupCutsceneObject;
	public BriteviaButton mSpeedupButton;
	public float mSpeedupScale = 3.0f;
	/// <summary>
	/// True while the faster speed is applied, so that Update can restore speed 1 on the frame the
	/// button is let go.
	/// </summary>
	private bool mSpeedingUp = false;

	/// <summary>
	/// Set by Begin and cleared by Finish; Update checks for completion only while it is set.
	/// </summary>
	private bool mPlaying = false;
	/// <summary>
	/// Set back to true after every Finish, so DontResetCamPoseOnCinematicFinish affects only the
	/// next cinematic to end.
	/// </summary>
	private bool mResetCamPose = true;
	/// <summary>
	/// Seconds left in the outro break; a negative value means no break is running.
	/// </summary>
	private float mOutroBreakTimeLeft = -1.0f;

	public void PlayIntroAnims()
	{
		HeroController hero = CombatManager.Get().hero;
		EnemyController enemy = CombatManager.Get().enemy;
		CinematicInfo intro = enemy.animSets.introCinematic;

		// The enemy's intro cinematic can take over the hero's clips; otherwise the hero plays its
		// own intro, then idle.
		if (intro != null && intro.OverrideHeroAnims())
		{
			hero.TriggerAnimPlayState(intro, "idle");
		}
		else
		{
			hero.TriggerAnimPlayState(hero.GetIntroAnimation(), "idle");
		}
		PlayEnemyAnims(intro, enemy.brain.GetIdleAnimName(), false);
		if (intro != null && intro.OverrideCameraAnims())
		{
			CameraController.Get().TriggerCinematicState(intro);
		}
		else
		{
			CameraController.Get().PlayCinematicAnimation(hero.GetCameraIntroAnimation());
		}
		// With no intro cinematic, the speed-up object is shown.
		Begin(intro == null || intro.skippable);
	}

	public void StartOutroBreak()
	{
		// Update counts this down in unscaled time. While it runs, no cinematic completion is
		// checked. When it drops below zero, the finisher effects end and CombatManager is told.
		mOutroBreakTimeLeft = CombatNumbersTable.instance.GetValue(ECombatNumber.OutroBreakLength);
		CombatManager.Get().enemy.combatFXManager.BeginFinisherFx();
	}

	public void PlayFatality(FatalityEntry fatality)
	{
		HeroController hero = CombatManager.Get().hero;
		CinematicInfo cinematic = fatality.cinematicInfo;
		GameObject marker = fatality.GetMarkerForFatality();

		hero.TriggerAnimPlayState(cinematic);
		hero.mCombatFXManager.StartFinisherEffect();
		PlayEnemyAnims(cinematic, string.Empty, false);
		// The camera is anchored on the fatality's marker when there is one, and on the hero
		// otherwise.
		PlaceCamera(cinematic, marker != null ? marker.transform : hero.transform);
		CameraController.Get().TriggerCinematicState(cinematic);
		Begin(cinematic.skippable);
	}

	public void PlayHeroWinsOutro()
	{
		HeroController hero = CombatManager.Get().hero;
		CinematicInfo victory = hero.GetVictoryCinematic();
		if (victory != null)
		{
			hero.TriggerAnimPlayState(victory, "idle");
			PlaceCamera(victory, hero.transform);
			CameraController.Get().TriggerCinematicState(victory);
		}
		else
		{
			// Without a victory cinematic, the hero plays the clip named victory and the camera
			// stays where it is.
			hero.TriggerAnimPlayState("victory", "idle");
		}
		// This runs even when victory is null; that clears the enemy's spawn list and sends the
		// enemy into AnimPlay with no clips queued by this call.
		PlayEnemyAnims(victory, string.Empty, false);
		Begin(victory == null || victory.skippable);
	}

	public void PlayEnemyWinsOutro(bool enemyDoesIdle, bool enemyFinishAnimFirst)
	{
		HeroController hero = CombatManager.Get().hero;
		EnemyController enemy = CombatManager.Get().enemy;
		List<CinematicInfo> victories = enemy.animSets.victoryCinematics;
		int index = enemy.brain.GetVictoryAnimIndex();
		// An out-of-range index from the brain is replaced by a random one. E.g. 5 with three
		// cinematics picks 0, 1 or 2, and an empty list gives -1, which leaves victory null.
		if (index < 0 || index >= victories.Count)
		{
			index = victories.Count > 0 ? Random.Range(0, victories.Count) : -1;
		}
		CinematicInfo victory = index >= 0 ? victories[index] : null;

		hero.TriggerAnimPlayState(hero.GetLossAnimation());
		PlayEnemyAnims(victory, enemyDoesIdle ? enemy.brain.GetVictoryIdleAnimName() : string.Empty, enemyFinishAnimFirst);
		if (victory != null && victory.OverrideCameraAnims())
		{
			PlaceCamera(victory, enemy.transform);
			CameraController.Get().TriggerCinematicState(victory);
		}
		// Always unskippable, so the speed-up object is hidden.
		Begin(false);
	}

	public void PlayReviveAnimations(string heroAnim, string enemyAnim, string cameraAnim)
	{
		EnemyController enemy = CombatManager.Get().enemy;
		string enemyFollowUp = enemy.brain.GetReviveFollowupAnimName();

		CombatManager.Get().hero.TriggerAnimPlayState(heroAnim, "idle");
		EnemyStateAnimPlay animPlay = enemy.enemyFSM.getAnimPlayState();
		// The single revive clip is queued directly. The follow-up is the brain's revive
		// follow-up, or its idle when that name is null or empty.
		animPlay.animQueue.Add(enemyAnim);
		StartEnemyAnimPlay(string.IsNullOrEmpty(enemyFollowUp) ? enemy.brain.GetIdleAnimName() : enemyFollowUp, false);
		CameraController.Get().PlayCinematicAnimation(cameraAnim);
		Begin(false);
	}

	// The camera stays where the cinematic left it when it finishes.
	public void DontResetCamPoseOnCinematicFinish()
	{
		mResetCamPose = false;
	}

	public void Update()
	{
		if (mOutroBreakTimeLeft >= 0.0f)
		{
			// Unscaled time, so slow motion does not lengthen the break.
			mOutroBreakTimeLeft -= Time.deltaTime / Time.timeScale;
			if (mOutroBreakTimeLeft < 0.0f)
			{
				CombatManager.Get().enemy.combatFXManager.EndFinisherFx();
				CombatManager.Get().OnOutroBreakFinishes();
			}
			// While a break runs, Update skips speed-up and completion checks.
			return;
		}

		bool speedUp = mPlaying && IsSpeedupButtonHeld();
		// SetSpeedup runs on every frame the button is held, and once more on the frame after
		// release to restore speed 1.
		if (speedUp || mSpeedingUp)
		{
			SetSpeedup(speedUp);
		}

		if (mPlaying && IsHeroDone() && IsEnemyDone())
		{
			Finish();
		}
	}

	// A finger on the speed-up button, seen through its own camera.
	private bool IsSpeedupButtonHeld()
	{
		if (mSpeedupButton == null || !mSpeedupButton.gameObject.active || mSpeedupButton.collider == null)
		{
			return false;
		}
		// Each touch is raycast up to 10000 units through the first camera under the button's
		// root; any hit counts as held.
		Camera camera = mSpeedupButton.transform.root.GetComponentInChildren<Camera>();
		RaycastHit hit;
		foreach (Touch touch in Input.touches)
		{
			if (mSpeedupButton.collider.Raycast(camera.ScreenPointToRay(touch.position), out hit, 10000.0f))
			{
				return true;
			}
		}
		return false;
	}

	// While the speed-up button is held the cinematic's clips play faster.
	private void SetSpeedup(bool speedUp)
	{
		mSpeedingUp = speedUp;
		float speed = speedUp ? mSpeedupScale : 1.0f;
		CombatManager.Get().hero.animPlayer.currAnimSpeed = speed;
		CombatManager.Get().enemy.animPlayer.currAnimSpeed = speed;
		CameraController.Get().animPlayer.currAnimSpeed = speed;
	}

	private bool IsHeroDone()
	{
		HeroFSM heroFSM = CombatManager.Get().hero.heroFSM;
		return heroFSM.GetCurrentStateID() != HeroStateID.AnimPlay || heroFSM.getAnimPlayState().IsAnimFinished();
	}

	private bool IsEnemyDone()
	{
		EnemyFSM enemyFSM = CombatManager.Get().enemy.enemyFSM;
		return enemyFSM.GetCurrentStateID() != EnemyStateID.AnimPlay || enemyFSM.getAnimPlayState().IsAnimFinished();
	}

	private void Begin(bool skippable)
	{
		mPlaying = true;
		if (mSpeedupCutsceneObject != null)
		{
			// The object is shown only for skippable cinematics and hidden otherwise.
			mSpeedupCutsceneObject.SetActiveRecursively(skippable);
		}
	}

	private void Finish()
	{
		mPlaying = false;
		if (mSpeedingUp)
		{
			// Speed goes back to 1 for the hero, enemy and camera before anything else ends.
			SetSpeedup(false);
		}
		if (mSpeedupCutsceneObject != null)
		{
			mSpeedupCutsceneObject.SetActiveRecursively(false);
		}
		CombatManager.Get().hero.mCombatFXManager.EndFinisherEffect();
		// Destroys objects the enemy's cinematic spawned and left behind.
		CombatManager.Get().enemy.enemyFSM.getAnimPlayState().DestroyLeftoverCinematicObjects();
		if (mResetCamPose)
		{
			CameraController camera = CameraController.Get();
			camera.transform.position = camera.GetDefaultPosition();
			camera.transform.rotation = camera.GetDefaultOrientation();
		}
		// Re-armed here, so the next cinematic resets the camera unless told otherwise again.
		mResetCamPose = true;

		if (mCinematicFinishesCallback != null)
		{
			mCinematicFinishesCallback();
		}
	}

	// The enemy plays the cinematic's clips (none without one), spawning its objects, then its follow-up clip.
	private void PlayEnemyAnims(CinematicInfo cinematic, string followUp, bool finishAnimFirst)
	{
		EnemyStateAnimPlay animPlay = CombatManager.Get().enemy.enemyFSM.getAnimPlayState();
		if (cinematic != null && cinematic.enemyAnims != null)
		{
			animPlay.animQueue.AddRange(cinematic.enemyAnims);
		}
		// The spawn list is copied, so the anim-play state works on its own list rather than the
		// cinematic's; it is null when the cinematic has none.
		animPlay.objectsToSpawn = cinematic != null && cinematic.objectsToSpawn != null ? new List<CinematicObjectsToSpawn>(cinematic.objectsToSpawn) : null;
		StartEnemyAnimPlay(followUp, finishAnimFirst);
	}

	private void StartEnemyAnimPlay(string followUp, bool finishAnimFirst)
	{
		EnemyFSM enemyFSM = CombatManager.Get().enemy.enemyFSM;
		EnemyStateAnimPlay animPlay = enemyFSM.getAnimPlayState();
		animPlay.followUpAnimName = followUp;
		// No later state is set in the anim-play state.
		animPlay.stateAfterAnimFinished = EnemyStateID.NONE;
		animPlay.finishAnimFirst = finishAnimFirst;
		enemyFSM.ForceStateChangeImmediate(EnemyStateID.AnimPlay, true);
	}

	// A cinematic's own camera start, relative to its anchor (the fatality's marker, or the fighter it follows).
	private void PlaceCamera(CinematicInfo cinematic, Transform anchor)
	{
		// A zero offset means the cinematic sets no camera start, so the camera is left untouched.
		if (cinematic.cameraStartingPositionOverride == Vector3.zero)
		{
			return;
		}
		Transform cameraTransform = CameraController.Get().transform;
		Transform target = cinematic.moveCameraToEnemy ? CombatManager.Get().enemy.transform : anchor;
		// The offset turns with the target. E.g. (0, 2, -5) behind a target facing +X puts the
		// camera 2 up and 5 along -X from it.
		cameraTransform.position = target.position + target.rotation * cinematic.cameraStartingPositionOverride;
		cameraTransform.rotation = target.rotation * cinematic.cameraStartingOrientationOverride;
	}
}
