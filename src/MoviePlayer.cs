using UnityEngine;

public class MoviePlayer
{
	private static MoviePlayer m_instance = null;
	public static MoviePlayer instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = new MoviePlayer();
			}
			return m_instance;
		}
	}

	private bool mPlaying = false;

	// The device shows the movie over the game (the game pauses meanwhile); skippable lets a touch end it.
	public void StartMovie(string file, string sceneAfter, bool skippable)
	{
		// PlayFullScreenMovie returns only once the movie ends, so mPlaying is true just for the
		// call and the scene loads afterwards.
		mPlaying = true;
		Handheld.PlayFullScreenMovie(file, new Color(0, 0, 0), skippable ? FullScreenMovieControlMode.CancelOnInput : FullScreenMovieControlMode.Hidden);
		mPlaying = false;
		Application.LoadLevel(sceneAfter);
	}

	public bool IsPlaying()
	{
		return mPlaying;
	}
}
