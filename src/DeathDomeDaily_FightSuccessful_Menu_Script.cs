/*
 * Sets up the fight-successful daily-bonus popup once, when Start runs. It finds a title label and
 * a nested count label by child name. It picks singular or plural wording from the remaining bonus
 * fights and the consecutive-day count in DeathDomeDailyData, then writes the count. It then walks
 * the Day children under "4Days" and leaves at most one day marker active: the one matching the
 * consecutive-day count, in its disabled form once no bonus fights remain.
 */
using UnityEngine; 
// for text manipulation


public class DeathDomeDaily_FightSuccessful_Menu_Script : MonoBehaviour 
{ 
	public BriteviaText titleText;
	public BriteviaText titleNumText;
	public int NumDaysOnMenu = 4;
	
	// Use this for initialization
	void Start () 
	{ 
		// Each lookup below is guarded, so a missing child skips that part of the setup instead of
		// throwing.
		Transform t = gameObject.transform.FindChild("Title_BriteviaText");
		
		if(t != null)
		{
			titleText = t.GetComponent<BriteviaText>();
			
			Transform numT = t.FindChild("Title_Num_Fights_BriteviaText");
			
			if(numT != null)
			{
				titleNumText = numT.GetComponent<BriteviaText>();
				
				if(titleText != null && titleNumText != null)
				{
					
					// A count of exactly one gets "Fight" and any other count, zero included, gets
					// "Fights". A day count of 1 picks "The Daily Bonus" and any other value the
					// plural.
					if(DeathDomeDailyData.Instance.DailyBonusFightsLeft == 1)
					{
						if(DeathDomeDailyData.Instance.ConsecutiveDayCount == 1)
						{
							titleText.Text = "More Fight With The Daily Bonus!";
						}	
						else
						{
							titleText.Text = "More Fight With Daily Bonuses!";
						}
					}
					else 
					{
						if(DeathDomeDailyData.Instance.ConsecutiveDayCount == 1)
						{
							titleText.Text = "More Fights With The Daily Bonus!";
						}	
						else
						{
							titleText.Text = "More Fights With Daily Bonuses!";
						}
					}
					
					titleNumText.Text = "" + DeathDomeDailyData.Instance.DailyBonusFightsLeft;
				}		
			}				
		}
		

		Transform days = gameObject.transform.FindChild("4Days");
		if(days != null)
		{
			// The index i is zero-based while the child names and ConsecutiveDayCount are
			// one-based, hence i+1. With ConsecutiveDayCount 2, only Day2 (or Day2_Disabled) stays
			// active.
			for(int i = 0; i < NumDaysOnMenu; ++i)
			{
				Transform dayEnabled = days.FindChild("Day"+(i+1));
				Transform dayDisabled = days.FindChild("Day"+(i+1)+"_Disabled");
				
				// If either variant is missing, that day keeps whatever active state the scene
				// gave it.
				if(dayEnabled != null && dayDisabled != null)
				{
					if(DeathDomeDailyData.Instance.DailyBonusFightsLeft == 0)
					{
						if(i+1 == DeathDomeDailyData.Instance.ConsecutiveDayCount)
						{
							dayEnabled.gameObject.SetActiveRecursively( false );
							dayDisabled.gameObject.SetActiveRecursively( true );
						}
						else
						{
							dayEnabled.gameObject.SetActiveRecursively( false );
							dayDisabled.gameObject.SetActiveRecursively( false );
						}
					}
					else 
					{
						if(i+1 == DeathDomeDailyData.Instance.ConsecutiveDayCount)
						{
							dayEnabled.gameObject.SetActiveRecursively( true );
							dayDisabled.gameObject.SetActiveRecursively( false );
						}
						else
						{
							dayEnabled.gameObject.SetActiveRecursively( false );
							dayDisabled.gameObject.SetActiveRecursively( false );
						}
					}
				}
			}
		}
		
	}
	
	// Update is called once per frame
	void Update () 
	{ 
	} 
	


} 
