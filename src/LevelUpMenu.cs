/*
 * Shows the level-up screen: the new level, the health gained and the previous maximum health,
 * then counts the total up toward the new value. The previous maximum is read from the persistent
 * cache, so it must be stored there before this object starts. Without that entry it falls back to
 * the current maximum, which makes the gain zero.
 */
using UnityEngine;
using System.Collections;

public class LevelUpMenu : MonoBehaviour 
{
	public BriteviaText m_levelText = null;
	public BriteviaText m_hpText = null; 
	public BriteviaText m_hpText2 = null; 
	public BriteviaText m_totalHpText = null; 
	public BriteviaText m_totalHpText2 = null; 
	
	private int maxHealth;
	private int healthGained;

	void Update ()
	{
			
	}
	
	// Use this for initialization
	void Start ()
	{
		int currentMaxHealth = SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.GetData("PRE_LEVEL_UP_MAX_HEALTH") != null ? (int)SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.GetData("PRE_LEVEL_UP_MAX_HEALTH") : PlayerStats.instance.MaxHealth;
		
		maxHealth = currentMaxHealth;
		healthGained = PlayerStats.instance.MaxHealth - maxHealth;

		// This runs after the gain is computed, so in the Behemoth mission only the displayed
		// total and the count's start shrink. For example, 1000 before and 1100 now shows +100 and
		// counts from 100 to 200.
		if (CurrentGauntlet.instance.gauntlet.mission == GauntletList.kBehemothMission)
		{
			maxHealth /= 10;
		}	
		
		if (m_levelText != null)
		{
			m_levelText.Text = PlayerStats.instance.CurrentLevel.ToString();
		}

		Debug.Log("Level Up String: " + StringUtils.GetStringFromStringTag("Level_Up_Menu_HP"));
		if (m_hpText != null)
		{
			m_hpText.Text = "+" + healthGained.ToString();
		}
		
		if (m_hpText2 != null)
		{
			m_hpText2.Text = "+" + healthGained.ToString();
		}			
		
		if (m_totalHpText != null)
		{
			m_totalHpText.Text = maxHealth.ToString();
		}
		
		if (m_totalHpText2 != null)
		{
			m_totalHpText2.Text = maxHealth.ToString();
		}

		SoundThemeDatabase.instance.PlayLevelUpStinger();

		StartCoroutine("PlayHP");
	}
	
	/// <summary>
	/// After half a second, adds healthGained per second of elapsed time to the starting total. For
	/// example, 100 with a gain of 20 reaches 120 about one second later; with the total label set
	/// and no gain, the loop ends after one frame.
	/// </summary>
	IEnumerator PlayHP()
	{
		yield return new WaitForSeconds (0.5f);
		int startTotalHP = maxHealth;
		int hpIncrease = healthGained;
		int endTotalHP = startTotalHP + hpIncrease;
		float timePassed  = 0;
		int curHP = 0;
		do
		{
			timePassed += Time.deltaTime;
			if (m_totalHpText != null)
			{
				curHP = startTotalHP + (int) (timePassed*hpIncrease);
				if (m_totalHpText != null)
				{
					m_totalHpText.Text = curHP.ToString();
				}
				if (m_totalHpText2 != null)
				{
					m_totalHpText2.Text = curHP.ToString();
				}
			}
			
			yield return null;
		}
		while (curHP < endTotalHP);
	}
	
	public void OnContinueTapped()
	{
		Destroy(gameObject);
	}
}
