/*
 * Each frame, closes the loading screen once the enemy database finishes caching. While no
 * consumable menu or loading screen is open, it then removes Wait, TierUp and SeasonUp entries
 * from the front of the player's gauntlet unlock queue. Wait entries hold the queue for
 * kWaitAmount seconds first.
 */
using UnityEngine;

public class GauntletSelect2Script : MonoBehaviour
{
	private const float kWaitAmount = 0.6f;
	float?		waitTimer = null;
	bool closeLoadingScreenOnCacheFinish = true;

	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		if ( EnemyDatabase.instance.doneCachingClasses )
		{
			// The flag makes the loading screen close only once, not on every frame after caching
			// ends.
			if ( closeLoadingScreenOnCacheFinish )
			{
				closeLoadingScreenOnCacheFinish = false;
				LoadingScreen.instance.Close();
			}
		}

		if( ConsumableSelectMenuScript.sConsumabelMenuOpen )
		{
			return;
		}

		if ( LoadingScreen.instance.IsOpen() )
		{
			return;
		}
		if( PlayerStats.instance.GauntletUnlocks.Count > 0 )
		{
			if ( PlayerStats.instance.GauntletUnlocks[ 0 ].Effect == GauntletUnlockEffect.EEffectType.Wait )
			{
				// The first frame with a Wait entry only arms the timer, and later frames count it
				// down. For example, 0.6 s at 60 fps takes about 36 frames before the entry is
				// removed.
				if ( !waitTimer.HasValue )
				{
					waitTimer = kWaitAmount;
				}
				else
				{
					waitTimer = waitTimer.Value - Time.deltaTime;
					if ( waitTimer.Value <= 0.0f )
					{
						PlayerStats.instance.GauntletUnlocks.RemoveAt( 0 );
						waitTimer = null;
						return;
					}
				}
			}
			
			if( PlayerStats.instance.GauntletUnlocks[0].Effect == GauntletUnlockEffect.EEffectType.TierUp ||
				PlayerStats.instance.GauntletUnlocks[0].Effect == GauntletUnlockEffect.EEffectType.SeasonUp )
			{
				PlayerStats.instance.GauntletUnlocks.RemoveAt( 0 );
				return;	
			}
		}
	}

	void OnDestroy()
	{
	}
}
