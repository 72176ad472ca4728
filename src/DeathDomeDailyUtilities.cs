using UnityEngine;
using System;

public class DeathDomeDailyUtilities : MonoBehaviour {

	public GameObject deathDomeDailyPopupMenu_pf;
	public GameObject explosion_pf;


	private static DeathDomeDailyUtilities instance = null;
	public static DeathDomeDailyUtilities Instance
	{
		get
		{
			if (instance == null && HasShutdown == false)
			{
				instance = (DeathDomeDailyUtilities) FindObjectOfType(typeof (DeathDomeDailyUtilities));
			}
			return instance;
		}
	}
	public static bool HasShutdown
	{
		get;
		private set;
	}

	void Start () 
	{
		DeathDomeDailyPopupChecker();
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	/// <summary>
	/// 
	/// Checks if FIRST LOGIN DAILY AWARD has to be shown as POPUP MENU OR NOT. 
	/// 
	/// Conditions to view the FIRST LOGIN DAILY AWARD:
	/// 
	/// FIRST LOGIN DAILY AWARD should not be shown again for that day.
	/// Each player will get award daily for five consecutive days. (If the player kept on playing for five consecutive days.)
	/// After the 5th day of perfect login the consecutive day count starts again at 1.
	/// 
	/// Method:
	/// 
	/// First checks if its the first login (that day) of that day. 
	/// If its the first login (that day) of that day, it checks if the difference of days is equal to 1 (next day of the last login date) 
	/// It also checks whether players has completed his combat tutorial or not, if players hasn't completed his combat tutorial,
	/// he/she will never get the award.
	/// If he/she has played before is one day gap then, he/she will receive the award and the consecutive day count is incremented.
	/// Player stats are refreshed by calling PlayerStats.instance.initializeStats(true); everytime the player has received the award.
	/// 
	/// </summary>
	/// <returns><c>true</c>, if daily first login popup was desplayed, <c>false</c> otherwise.</returns>
	public bool DeathDomeDailyPopupChecker()
	{	
		// No award before the combat tutorial is done and m_After2ndFight is set.
		if (!ApplicationSettings.instance.CombatTutorialComplete || !DeathDomeDailyData.Instance.m_After2ndFight)
		{
			return false;
		}

		DateTime _LastAwardReceived = new DateTime(DeathDomeDailyData.Instance.m_LastAward_Year, DeathDomeDailyData.Instance.m_LastAward_Month, DeathDomeDailyData.Instance.m_LastAward_Day);
		
		GameObject dailyLoginPopup = null;
		
		// Whole days from the last award date to today; both dates have no time of day, so only
		// calendar days count.
		TimeSpan difference = DateTime.Today - _LastAwardReceived;
		
		int differenceInDays = difference.Days;
		
		// 0 is the same day, 1 the next day (the streak goes on); any other gap, including a last
		// date after today, restarts the streak.
		switch(differenceInDays)
		{
			case 0:
			{
				// On the same day an award comes only while DidAwardToday is false, e.g. after
				// Save stored today's date without an award.
				if (!DeathDomeDailyData.Instance.DidAwardToday)
				{				
					DeathDomeDailyData.Instance.DidAwardToday = true;
					
					// The streak runs from 1 to 5 and wraps, so 5 goes back to 1.
					if(DeathDomeDailyData.Instance.ConsecutiveDayCount < 5)
					{
						DeathDomeDailyData.Instance.ConsecutiveDayCount += 1;
					}
					else
					{
						DeathDomeDailyData.Instance.ConsecutiveDayCount = 1;
					}
						

					// Pays the entries from DDD_Day1_HC for every day up to the streak: day 3 pays
					// days 1, 2 and 3.
					for(int i = 0; i < DeathDomeDailyData.Instance.ConsecutiveDayCount; i++)
					{
						// When the wallet call fails, the hard currency is added to the local
						// inventory instead.
						if(!GWalletHelper.AddCurrency((int)CombatNumbersTable.instance.GetValue(ECombatNumber.DDD_Day1_HC + i), "CREDIT_IN_GAME_AWARD", "Daily Bonus - 1"))
						{
							PlayerInventory.instance.currencyHard += (int)CombatNumbersTable.instance.GetValue(ECombatNumber.DDD_Day1_HC + i);
						}
						PlayerInventory.instance.currencySoft += (int)CombatNumbersTable.instance.GetValue(ECombatNumber.DDD_Day1_HC + (i - 5));
					}
					
					DeathDomeDailyData.Instance.m_LastAward_Day = DateTime.Now.Day;
					DeathDomeDailyData.Instance.m_LastAward_Month = DateTime.Now.Month;
					DeathDomeDailyData.Instance.m_LastAward_Year = DateTime.Now.Year;

					// Saved locally and to the cloud right after paying, so the new date and
					// streak persist.
					SaveManager.Save(GlobalData.kSaveName, SaveTarget.Local | SaveTarget.Cloud);
					
					dailyLoginPopup = Instantiate(deathDomeDailyPopupMenu_pf) as GameObject;
					
					PlayerStats.instance.initializeStats(true);

					return true;
				}
			break;
			}
			
			// The next day doesn't check DidAwardToday, since the stored date is yesterday's.
			case 1:
			{
			DeathDomeDailyData.Instance.DidAwardToday = true;
			
			if(DeathDomeDailyData.Instance.ConsecutiveDayCount < 5)
			{
				DeathDomeDailyData.Instance.ConsecutiveDayCount += 1;
			}
			else
			{
				DeathDomeDailyData.Instance.ConsecutiveDayCount = 1;
			}
				
			for( int i = 0; i < DeathDomeDailyData.Instance.ConsecutiveDayCount; i++)
			{
				if(!GWalletHelper.AddCurrency((int)CombatNumbersTable.instance.GetValue(ECombatNumber.DDD_Day1_HC + i), "CREDIT_IN_GAME_AWARD", "Daily Bonus - 2"))
				{
					PlayerInventory.instance.currencyHard += (int)CombatNumbersTable.instance.GetValue(ECombatNumber.DDD_Day1_HC + i);
				}
				PlayerInventory.instance.currencySoft += (int)CombatNumbersTable.instance.GetValue(ECombatNumber.DDD_Day1_HC + (i - 5));
			}
			
			DeathDomeDailyData.Instance.m_LastAward_Day = DateTime.Now.Day;
			DeathDomeDailyData.Instance.m_LastAward_Month = DateTime.Now.Month;
			DeathDomeDailyData.Instance.m_LastAward_Year = DateTime.Now.Year;

			
				SaveManager.Save(GlobalData.kSaveName, SaveTarget.Local | SaveTarget.Cloud);
			
			dailyLoginPopup = Instantiate(deathDomeDailyPopupMenu_pf) as GameObject;
				
			PlayerStats.instance.initializeStats(true);
			
			return true;
			}
			
			default: 
			{
			// A gap of two or more days, or a last date after today, pays only the first day.
			DeathDomeDailyData.Instance.DidAwardToday = true;
			
			DeathDomeDailyData.Instance.ConsecutiveDayCount = 1;
			for( int i = 0; i < DeathDomeDailyData.Instance.ConsecutiveDayCount; i++)
			{
				if(!GWalletHelper.AddCurrency((int)CombatNumbersTable.instance.GetValue(ECombatNumber.DDD_Day1_HC + i), "CREDIT_IN_GAME_AWARD", "Daily Bonus - 5"))
				{
					PlayerInventory.instance.currencyHard += (int)CombatNumbersTable.instance.GetValue(ECombatNumber.DDD_Day1_HC + i);
				}
				PlayerInventory.instance.currencySoft += (int)CombatNumbersTable.instance.GetValue(ECombatNumber.DDD_Day1_HC + (i - 5));
			}
				
			dailyLoginPopup = Instantiate(deathDomeDailyPopupMenu_pf) as GameObject;
			
			DeathDomeDailyData.Instance.m_LastAward_Day = System.DateTime.Now.Day;
			DeathDomeDailyData.Instance.m_LastAward_Month = System.DateTime.Now.Month;
			DeathDomeDailyData.Instance.m_LastAward_Year = System.DateTime.Now.Year;

				SaveManager.Save(GlobalData.kSaveName, SaveTarget.Local | SaveTarget.Cloud);
				
			PlayerStats.instance.initializeStats(true);
			
			return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Open tutorials if needed helper. This function is a temporary work-around to show tutorials after dealing with issues of closing popups (SendDestroy), 
	/// then still trying to PanelInfo.GetRightActions, and crashing due to null Mono Behaviours - but trying to complete said functions
	/// before the end of the frame
	/// </summary>
	public void OpenTutorialsIfNeededHelper()
	{
		if (InventoryPurchaseTutorial.DoesTutorialNeedToBeDone() && InventoryBodyButtonScript.Exists())
		{
			Instantiate(InventoryBodyButtonScript.instance.m_inventoryPurchaseTutorial);
		}
	}
}
