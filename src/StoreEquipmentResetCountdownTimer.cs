/*
 * Shows a countdown to the next six-hour reset of the Super or Elite pack card it sits under, and
 * performs the reset when the countdown runs out. Start picks slot 0 or 1 from the parent
 * StoreCard's name. For any other name whichPack stays -1 and Update does nothing. Each frame the
 * remaining time is recomputed from the timestamp stored in StoreData. At zero, Update writes a
 * new timestamp, saves, clears the matching reveal popup's list, marks the saved visible card
 * absent and rebuilds the popup from the pack data.
 */
using UnityEngine;
using System;


public class StoreEquipmentResetCountdownTimer : MonoBehaviour 
{
	// Private...
	private DateTime nextSixHourReset;
	private Transform parentRef;
	private StoreCard parentStoreCardRef;
	/// <summary>
	/// -1 means the parent is neither Super nor Elite; this disables all work in Update and must
	/// stay negative there, since GetTimeRemaining indexes the arrays with it.
	/// </summary>
	private int whichPack = -1;
	private TimeSpan sixHours = new TimeSpan(6, 0, 0);
	// End Private.
	
	// Use this for initialization
	void Start() 
	{
		parentRef = gameObject.transform.parent;

		if ( parentRef != null )
		{
			parentStoreCardRef = parentRef.GetComponent<StoreCard>();
			if ( parentStoreCardRef != null )
			{
				if ( parentRef.GetComponent<StoreCard>().CardData.itemNameLookup.GetStringFromStringRef() == "Super" )
				{
					whichPack = 0;
					StoreUtilities.Instance.packType = StoreUtilities.EquipmentPackType.Super;
				}
				if ( parentRef.GetComponent<StoreCard>().CardData.itemNameLookup.GetStringFromStringRef() == "Elite" )
				{
					whichPack = 1;
					StoreUtilities.Instance.packType = StoreUtilities.EquipmentPackType.Elite;
				}
			}
		}
		
		if ( whichPack >= 0 )
		{
			// Columns 5 to 0 hold year, month, day, hour, minute and second, matching how
			// StoreEquipmentPackMenu.ContinueButtonPressed writes them.
			DateTime compare = new DateTime
				(
					StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 5],
					StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 4],
					StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 3],
					StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 2],
					StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 1],
					StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 0]
				);

			nextSixHourReset = compare + sixHours;
		}
	}

	// Update is called once per frame
	void Update() 
	{
		if ( whichPack >= 0 && this.GetTimeRemaining() > TimeSpan.Zero ) 
		{
			BriteviaText timerText = base.gameObject.GetComponentInChildren<BriteviaText>();
			if ( timerText != null ) 
			{
				TimeSpan remainingTime = this.GetTimeRemaining();
				// Example: 1 h 5 min 9 s remaining shows "01:05:09"; only the hours, minutes and
				// seconds components are formatted.
				timerText.Text = string.Format( "{0:00}:{1:00}:{2:00}", remainingTime.Hours, remainingTime.Minutes, remainingTime.Seconds );
			}
		} 
		else if ( whichPack >= 0 )
		{
			//RUN ANOTHER HR CHECK HERE!!  COULD HAVE TONS OF PASSED TIME (SUCH AS OVER 6 HRS!!, BUT OBVIOUSLY WOULD NOT WANT TO RESUBTRACT
			TimeSpan difference = (DateTime.Now - nextSixHourReset);
			
			// The cast applies before %. Example: 14 h 30 min 20 s past the reset gives 14 % 6 =
			// 2. useDate is then now minus 2:30:20, and the new reset (useDate + 6 h) lands at now
			// + 3:29:40.
			int multipleOfSix = (int)difference.TotalHours % 6;
			
			DateTime useDate = DateTime.Now - new TimeSpan( multipleOfSix, difference.Minutes, difference.Seconds );
			
			StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 0] = useDate.Second;
			StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 1] = useDate.Minute;
			StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 2] = useDate.Hour;
			StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 3] = useDate.Day;
			StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 4] = useDate.Month;
			StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 5] = useDate.Year;

			SaveManager.Save( GlobalData.kSaveName );

			//UPDATE TARGET TIME VARIABLES:
			DateTime actual = new DateTime
				(
					StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 5],
					StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 4],
					StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 3],
					StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 2],
					StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 1],
					StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 0]
					);
			
			nextSixHourReset = actual + sixHours;
			
			StoreEquipmentPackMenu storeEquipmentPackRef = null;
			
			// whichPack is 0 or 1 here, so this only selects the Super or Elite reveal popup.
			switch ( whichPack == 0 ? StoreUtilities.EquipmentPackType.Super : StoreUtilities.EquipmentPackType.Elite )
			{
			case StoreUtilities.EquipmentPackType.Super:
				storeEquipmentPackRef = StoreUtilities.Instance.superRevealPopupRef.GetComponent<StoreEquipmentPackMenu>();
				break;
			
			case StoreUtilities.EquipmentPackType.Elite:
				storeEquipmentPackRef = StoreUtilities.Instance.eliteRevealPopupRef.GetComponent<StoreEquipmentPackMenu>();
				break;
			}
			
			if ( storeEquipmentPackRef != null )
			{
				StartCoroutine( StoreUtilities.Instance.ScrollListClearWaitAndUnload( storeEquipmentPackRef.m_scrollList ) );
				// Cleared so that the SetupMenu call below is not skipped by its guard.
				storeEquipmentPackRef.m_initialized = false;
				// Marks the saved visible card as absent so that a rebuild through the saved-card
				// branch rolls a new card instead of restoring the old one.
				StoreData.Instance.m_VisibleEquipmentCards[ whichPack, 1 ] = -1;
				if ( parentStoreCardRef != null )
				{
					StoreEquipmentPackData equipmentPackData = parentStoreCardRef.CardData.equipmentPack.InitializeRecord<StoreEquipmentPackData>();
					if ( equipmentPackData != null )
					{
						StartCoroutine( storeEquipmentPackRef.SetupMenu( equipmentPackData ) );
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the reset time from StoreData on every call, overwriting nextSixHourReset, and
	/// returns a negative span once the reset has passed. It needs whichPack to be 0 or 1.
	/// </summary>
	public TimeSpan GetTimeRemaining()
	{
		DateTime compare = new DateTime
			(
				StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 5],
				StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 4],
				StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 3],
				StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 2],
				StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 1],
				StoreData.Instance.m_EquipmentPackDateTimes[whichPack, 0]
			);

		nextSixHourReset = compare + sixHours;
		
		return ( nextSixHourReset - DateTime.Now );
	}
}
