/*
 * Plays menu music and stingers through one SoundThemePlayer. The player is created on first use
 * and fed by the menu theme record of the SoundThemes table. Each Play method names one event of
 * that theme.
 */
using UnityEngine;

public class SoundThemeDatabase : MonoBehaviour
{
	public const string kMenuTheme = "SoundTheme_Menu";

	private static SoundThemeDatabase mInstance = null;
	public static SoundThemeDatabase instance
	{
		get
		{
			// Created on first access, on a new object kept across scene loads.
			if (mInstance == null)
			{
				GameObject soundObject = new GameObject("SoundThemeDatabase");
				DontDestroyOnLoad(soundObject);
				mInstance = soundObject.AddComponent<SoundThemeDatabase>();
			}
			return mInstance;
		}
	}

	public DataBundleRecordTable m_database = "SoundThemes";

	private SoundThemePlayer mMenuThemePlayer;

	public void PlayMenuMusic()
	{
		PlayMenuSound("MenuMusic");
	}

	public void PlayVictoryStinger()
	{
		PlayMenuSound("VictoryStinger");
	}

	public void PlayBossVictoryStinger()
	{
		PlayMenuSound("BossVictoryStinger");
	}

	public void PlayDefeatStinger()
	{
		PlayMenuSound("DefeatStinger");
	}

	public void PlayLevelUpStinger()
	{
		PlayMenuSound("LevelUpStinger");
	}

	private void PlayMenuSound(string eventName)
	{
		if (mMenuThemePlayer == null)
		{
			DataBundleRecordHandle<SoundThemeRecord> record = new DataBundleRecordHandle<SoundThemeRecord>(m_database, kMenuTheme);
			mMenuThemePlayer = gameObject.AddComponent<SoundThemePlayer>();
			// With no record the theme stays null, so every later event only logs a warning in the
			// player.
			mMenuThemePlayer.baseTheme = record.Data != null ? record.Data.soundTheme.GetComponent<SoundTheme>() : null;
			record.Dispose();
		}
		mMenuThemePlayer.PlaySoundEvent(eventName);
	}
}
