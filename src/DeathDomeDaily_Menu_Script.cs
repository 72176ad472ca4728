/*
 * Runs a timed reveal of the daily-bonus day labels. Start first shows every Day label in its
 * disabled form. Each frame, Update compares the wall clock with the next scheduled moment and
 * calls ProcessExplosion once it has passed. Each call plays a sound, swaps the next day from
 * disabled to regular, and pushes the schedule forward. This continues until ConsecutiveDayCount
 * days, capped by NumDaysOnMenu, are shown. OpenTutorialsIfNeeded hands off to
 * DeathDomeDailyUtilities and destroys this menu.
 */
using UnityEngine; 
// for text manipulation


public class DeathDomeDaily_Menu_Script : MonoBehaviour 
{ 
	
	/// <summary>
	/// These seconds/milliseconds pairs are combined into the TimeSpan fields by
	/// StartDailyBonusSequence, which overwrites any value those fields held before.
	/// </summary>
	public int delayBtwnRvls_sec = 1;
	public int delayBtwnRvls_mlsec = 0;
	public System.TimeSpan delayBetweenReveals;
	
	public int delayExplosionStartTime_sec = 1;
	public int delayExplosionStartTime_mlsec = 0;
	public System.TimeSpan delayExplosionStartTime;
	
	public int NumDaysOnMenu = 5;
	
	private System.DateTime startReveal;
	private System.TimeSpan nextExplosionStart;
	private int indexOfExplosion;
	
	public Transform[] disabled_Days_Array;
	public Transform[] regular_Days_Array;
	private bool isRevealing;
	
	// Use this for initialization
	void Start () 
	{ 
		StartDailyBonusSequence();
	} 

	private void StartDailyBonusSequence()
	{
		// The arrays are sized before any lookup, so their length is NumDaysOnMenu even when
		// children are missing.
		disabled_Days_Array = new Transform[NumDaysOnMenu];
		regular_Days_Array = new Transform[NumDaysOnMenu];
		
		Transform days = gameObject.transform.FindChild("5Days");
		for(int i = 0; i < NumDaysOnMenu; ++i)
		{
			if(days != null)
			{
				disabled_Days_Array[i] = days.FindChild("Day"+(i+1)+"_Disabled_BriteviaText");
				disabled_Days_Array[i].gameObject.SetActiveRecursively( true );
				
				regular_Days_Array[i] = days.FindChild("Day"+(i+1)+"_BriteviaText");
				regular_Days_Array[i].gameObject.SetActiveRecursively( false );
			
			}
		}
		
		delayBetweenReveals = new System.TimeSpan(0,0,0,delayBtwnRvls_sec, delayBtwnRvls_mlsec);
		delayExplosionStartTime = new System.TimeSpan(0,0,0,delayExplosionStartTime_sec, delayExplosionStartTime_mlsec);
		
		isRevealing = true;
		
		// Timing uses System.DateTime.Now, not Unity frame time, so the reveal follows the wall
		// clock regardless of Time.timeScale.
		startReveal = System.DateTime.Now;
		nextExplosionStart = delayExplosionStartTime;
		
		indexOfExplosion = 0;
	}
	
	
	
	// Update is called once per frame
	void Update () 
	{ 
		if(isRevealing)
		{
			// nextExplosionStart is an offset from startReveal. With the default 1 s values, day 1
			// appears at 1 s, day 2 at 2 s and day 3 at 3 s.
			if(System.DateTime.Now >= startReveal + nextExplosionStart)
			{
				ProcessExplosion();
			}
		}
	} 
	
	
	
	private void ProcessExplosion()
	{
		// play sfx here
		BriteviaSoundSender.SendBriteviaSound("SOUND_BRITEVIA_DAILYBONUS", gameObject);
		
		if(indexOfExplosion >= 0)
		{
			disabled_Days_Array[indexOfExplosion].gameObject.SetActiveRecursively(false);
			regular_Days_Array[indexOfExplosion].gameObject.SetActiveRecursively(true);
		}
		
		++indexOfExplosion;
		
		// The stop check comes after the swap, so day 1 is revealed even when ConsecutiveDayCount
		// is 0. A count of 3 reveals indexes 0, 1 and 2.
		if(indexOfExplosion >= DeathDomeDailyData.Instance.ConsecutiveDayCount || indexOfExplosion >= NumDaysOnMenu)
		{
			isRevealing = false;
		}
		else
		{
			nextExplosionStart += delayBetweenReveals;
		}
	}
	
	public void OpenTutorialsIfNeeded()
	{
		DeathDomeDailyUtilities.Instance.OpenTutorialsIfNeededHelper();
		Object.Destroy(gameObject);
	}
	
	
}
