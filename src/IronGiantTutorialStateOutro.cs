/*
 * Plays the end of the tutorial. On entry it triggers the hero-loses cinematic and registers
 * StartMovie as the cinematic-finished callback. That callback then plays a movie that loads the
 * menu scene. Update always returns -1, so this state never requests another one.
 */
using UnityEngine;

public class IronGiantTutorialStateOutro : IronGiantTutorialState
{
	/// <summary>
	/// Keeps the movie from being started twice if the finish callback fires more than once.
	/// </summary>
	private bool movieStarted;
	public IronGiantTutorialStateOutro(IronGiantTutorialFSM parent) : base(parent, (int)IronGiantTutorialStateEnum.Outro)
	{
	}

	public override void OnEnter(int previousState)
	{
		this.StartOutroCinematic();
	}

	public override int Update()
	{
		return -1;
	}

	public override void OnExit(int nextState)
	{
	}

	private void StartOutroCinematic()
	{
		CombatManager.Get().TriggerHeroLosesCinematic(false, false);
		CombatManager.Get().mCinematicManager.mCinematicFinishesCallback = new CombatCinematicManager.OnCinematicFinishesCallback(this.StartMovie);
		// Keeps the camera where the cinematic leaves it, so there is no jump before the movie
		// starts.
		CombatManager.Get().mCinematicManager.DontResetCamPoseOnCinematicFinish();
	}

	private void StartMovie()
	{
		if (this.movieStarted)
		{
			return;
		}
		this.movieStarted = true;
		MoviePlayer.instance.StartMovie("DD_Intro_1024x576.3gp", InitialGameSetup.GetMenuSceneName(), true);
	}
}
