/*
 * Builds the gauntlet select map for one tier and starts a chosen fight from it. SetupMap has to
 * run first. It reads PlayerStats to find pending unlock effects, fills the title, subtitle and
 * name texts, and tints the virus and gauntlet icons by the keys held. For an unlocked tier it
 * calls AddButtonsToMap to place the buttons. OnMapSlideInFinished arms short timers, and Update
 * counts them down before the delayed virus and unlock effects play. The Goto methods route to
 * StartFight, which either saves a WeaponUpsellInfo and opens the upsell menu or loads the fight;
 * GetGauntletPower and GetWeaponToUpsell supply the numbers and weapon for that check.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GauntletSelectTierScript : MonoBehaviour {

    /// <summary>
    /// Indexes PlaythroughNum, TierData and the per-tier image lists, while every localisation tag
    /// uses tierNumber+1, so tier 0 reads as district 1.
    /// </summary>
    private int tierNumber; // 0 - 9

    public BriteviaText title;
    public BriteviaText subTitle;
    public BriteviaText bossName;
    public BriteviaText gauntlet1Name;
    public BriteviaText gauntlet2Name;
    public BriteviaText gauntlet3Name;

    /*
     * Colossal Tier Materials
     * */
	public GameObject lockedIcon;
	
	public GameObject sideBar;
	/// <summary>
	/// Hidden by AddButtonsToMap when the tier's second gauntlet is not unlocked;
	/// sideBarGauntlet2Info below is a separate field, hidden instead when the whole tier is
	/// locked.
	/// </summary>
	public GameObject sidebarGuantlet2Info;
    public GameObject sidebarGuantlet3Info;
	
	//list of locations for boss button
	//list of boss images to swap on map
	//list of buttons per gauntlet
	//list of map button images per gauntlet
	//list of sidebar map images per gauntlet
	public List<GameObject> bossImages = new List<GameObject>(); // NOTE: All of these lists are duplicates found on the Street level select for now
	public List<GameObject> mapImages = new List<GameObject>(); // NOTE: All of these lists are duplicates found on the Street level select for now
	
	public Transform bossButtonLocation;
	/// <summary>
	/// Candidate parents for each button; AddButtonsToMap picks one at random on every setup and
	/// snaps the button to it.
	/// </summary>
	public List<Transform> gauntlet1ButtonLocations = new List<Transform>();
	public List<Transform> gauntlet2ButtonLocations = new List<Transform>();
	public List<Transform> gauntlet3ButtonLocations = new List<Transform>();
	
	/// <summary>
	/// Indexed by tier like bossImages; entries for every other tier are deactivated and null
	/// entries are skipped.
	/// </summary>
	public List<GameObject> gauntlet1MapButtonImages = new List<GameObject>();
	public List<GameObject> gauntlet2MapButtonImages = new List<GameObject>();
	public List<GameObject> gauntlet3MapButtonImages = new List<GameObject>();
	
	public List<GameObject> gauntlet1MapSidebarImages = new List<GameObject>();
	public List<GameObject> gauntlet2MapSidebarImages = new List<GameObject>();
	public List<GameObject> gauntlet3MapSidebarImages = new List<GameObject>();
	
	public GameObject sideBarGauntlet1Info;
	public GameObject sideBarGauntlet2Info;
	public GameObject sideBarGauntlet3Info;
	
	/// <summary>
	/// One effect object shared by the three gauntlet buttons and the boss location, reparented to
	/// whichever was just unlocked.
	/// </summary>
	public GameObject unlockFX;
	/// <summary>
	/// Tinted with the tier colour in SetupMap when the matching key is held, except for a virus
	/// just acquired, whose tint is applied later by DoVirusUnlockEffect.
	/// </summary>
	public BriteviaSprite virusIcon1;
	public BriteviaSprite virusIcon2;
	public BriteviaSprite virusIcon3;
	
	/// <summary>
	/// Shared effect that DoVirusUnlockEffect moves onto whichever virus icon was just acquired.
	/// </summary>
	public GameObject virusFX;
	
	/// <summary>
	/// Tinted instead of the virus icon when that gauntlet's key is not held.
	/// </summary>
	public BriteviaSprite gauntletIcon1;
	public BriteviaSprite gauntletIcon2;
	public BriteviaSprite gauntletIcon3;
	
    public GameObject gauntlet1Button;
    public GameObject gauntlet2Button;
    public GameObject gauntlet3Button;
    public GameObject bossButton;

    public GameObject fightButton;

	/// <summary>
	/// Tinted in AddButtonsToMap only when that gauntlet's key is missing and its button was
	/// placed.
	/// </summary>
	public BriteviaSprite gauntlet1Gradient;
	public BriteviaSprite gauntlet2Gradient;
	public BriteviaSprite gauntlet3Gradient;

	/// <summary>
	/// Set when the player level is below the adjusted enemy minimum; Update applies the red tint
	/// on the next frame and clears the flag.
	/// </summary>
	private bool tintSubTitle;
	/// <summary>
	/// Number of Key1 to Key3 held for this tier, 0 to 3; only 3 shows the fight button and places
	/// the boss button.
	/// </summary>
	private int keysFound;
	private Color virusTint;
	private bool isTierUnlocked;
	/// <summary>
	/// Positive means an effect is pending; Update subtracts frame time until it reaches zero or
	/// below.
	/// </summary>
	private float virusDelayTimer;
	private float unlockDelayTimer;

    // warning popup
    private EnemyElementWeakness gauntletWeakness = EnemyElementWeakness.None;
    /// <summary>
    /// 0 to 2 for gauntlets and 3 for the boss. GetGauntletPower matches tier rows by it, so it
    /// must be set before that method runs.
    /// </summary>
    private int selectedGauntlet = -1;
    /// <summary>
    /// One instance, refilled and saved each time the popup is shown.
    /// </summary>
    private WeaponUpsellInfo upsellInfo = new WeaponUpsellInfo();

	/// <summary>
	/// -1 means none; otherwise the gauntlet index 0 to 2 whose virus was just collected in this
	/// tier.
	/// </summary>
	private int virusJustAcquired = -1;
	/// <summary>
	/// -1 means none; 0 to 2 for a gauntlet, 3 for the boss.
	/// </summary>
	private int gauntletJustUnlocked = -1;

    /// <summary>
    /// Rebuilds the whole map for the given tier; the Goto methods and GetGauntletPower depend on
    /// the tierNumber it stores.
    /// </summary>
    public void SetupMap(int tier)
    {
        tierNumber = tier;
        keysFound = 0;
		
		// Only the first queued effect is checked for a virus pickup, but the whole queue is
		// searched for the first gauntlet or boss unlock in this tier. A boss unlock maps to 3
		// whatever its Gauntlet value.
		if (PlayerStats.instance.GauntletUnlocks.Count > 0)
		{
			GauntletUnlockEffect unlockEffect = PlayerStats.instance.GauntletUnlocks[0];
			if (unlockEffect != null && unlockEffect.Effect == GauntletUnlockEffect.EEffectType.VirusGet && unlockEffect.Tier == tierNumber)
			{
				virusJustAcquired = unlockEffect.Gauntlet;
			}
			foreach (GauntletUnlockEffect unlockInfo in PlayerStats.instance.GauntletUnlocks)
			{
				if (unlockInfo.Tier == tierNumber && (unlockInfo.Effect == GauntletUnlockEffect.EEffectType.GauntletUnlock || unlockInfo.Effect == GauntletUnlockEffect.EEffectType.BossUnlock))
				{
					gauntletJustUnlocked = unlockInfo.Effect == GauntletUnlockEffect.EEffectType.BossUnlock ? 3 : unlockInfo.Gauntlet;
					break;
				}
			}	
		}
			
		
		// Both effects start hidden and are shown only by the delayed effect methods.
		if (virusFX != null)
		{
			virusFX.SetActiveRecursively(false);
		}
		
		if (unlockFX != null)
		{
			unlockFX.SetActiveRecursively(false);
		}
		
		// This tier's PlaythroughNum is added to both ends of the shown level range; e.g. levels 5
		// to 8 with a value of 2 display as 7 to 10.
		int tierLoop = PlayerStats.instance.PlaythroughNum[tierNumber];
		
		// Tier 0 is open from the start; any later tier opens once the previous tier's
		// PlaythroughNum is above zero.
		isTierUnlocked = (tierNumber == 0);
		
		if (!isTierUnlocked)
		{
        	isTierUnlocked = PlayerStats.instance.PlaythroughNum[tierNumber-1] > 0;
		}
		
		if (isTierUnlocked && lockedIcon != null)
		{
			lockedIcon.SetActiveRecursively(false);
		}
		
        if (title != null)
        {
            title.Text = StringUtils.GetStringFromStringTag("Mission_select_district_" + (tierNumber+1));
        }

        if (subTitle != null)
        {
            // -1 marks the minimum as not yet set, so the first counted level replaces it; the
            // maximum starts at 1, so levels 3 and 6 give 3 to 6, while levels below 1 never lower
            // the maximum. With no counted enemy the minimum stays -1.
            long minEnemyLV = -1;
            long maxEnemyLV = 1;
            foreach (TierData tierData in TierDatabase.iter())
            {
                if (tierData.Tier != tierNumber) {
                    continue; // Skip entries that don't match our tier
                }
				
				// Uses the same tier rows that GetGauntletPower reads.
				if (tierData.Mission == GauntletList.kBehemothMission)
				{
					continue; // Skip the behemoth mission since some of it's data contain levels that differ largly from the rest for scaling purposes
				}

                // Each of the five enemy slots counts only when it is set and its enemy class is
                // unlocked for the player.
                if (tierData.Enemy0 != EEnemyType.None && PlayerStats.instance.EnemyClassUnlocked[(int)EnemyDatabase.instance.ClassForType(tierData.Enemy0)])
                {
                    if (tierData.Enemy0Level < minEnemyLV || minEnemyLV == -1)
                        minEnemyLV = tierData.Enemy0Level;
                    if (tierData.Enemy0Level > maxEnemyLV)
                        maxEnemyLV = tierData.Enemy0Level;
                }
                if (tierData.Enemy1 != EEnemyType.None && PlayerStats.instance.EnemyClassUnlocked[(int)EnemyDatabase.instance.ClassForType(tierData.Enemy1)])
                {
                    if (tierData.Enemy1Level < minEnemyLV || minEnemyLV == -1)
                        minEnemyLV = tierData.Enemy1Level;
                    if (tierData.Enemy1Level > maxEnemyLV)
                        maxEnemyLV = tierData.Enemy1Level;
                }
                if (tierData.Enemy2 != EEnemyType.None && PlayerStats.instance.EnemyClassUnlocked[(int)EnemyDatabase.instance.ClassForType(tierData.Enemy2)])
                {
                    if (tierData.Enemy2Level < minEnemyLV || minEnemyLV == -1)
                        minEnemyLV = tierData.Enemy2Level;
                    if (tierData.Enemy2Level > maxEnemyLV)
                        maxEnemyLV = tierData.Enemy2Level;
                }
                if (tierData.Enemy3 != EEnemyType.None && PlayerStats.instance.EnemyClassUnlocked[(int)EnemyDatabase.instance.ClassForType(tierData.Enemy3)])
                {
                    if (tierData.Enemy3Level < minEnemyLV || minEnemyLV == -1)
                        minEnemyLV = tierData.Enemy3Level;
                    if (tierData.Enemy3Level > maxEnemyLV)
                        maxEnemyLV = tierData.Enemy3Level;
                }
                if (tierData.Enemy4 != EEnemyType.None && PlayerStats.instance.EnemyClassUnlocked[(int)EnemyDatabase.instance.ClassForType(tierData.Enemy4)])
                {
                    if (tierData.Enemy4Level < minEnemyLV || minEnemyLV == -1)
                        minEnemyLV = tierData.Enemy4Level;
                    if (tierData.Enemy4Level > maxEnemyLV)
                        maxEnemyLV = tierData.Enemy4Level;
                }
            }
			
			if (isTierUnlocked)
			{
				// Compares against the adjusted minimum; e.g. player level 6 against 5 + 2 = 7
				// turns the subtitle red.
				if (PlayerStats.instance.CurrentLevel < minEnemyLV + tierLoop)
				{
					tintSubTitle = true;
				}
	            subTitle.Text = string.Format(StringUtils.GetStringFromStringTag("Mission_select_range"), minEnemyLV + tierLoop, maxEnemyLV + tierLoop);
			}
			else
			{
				// A locked tier shows question marks instead of levels.
				subTitle.Text = string.Format(StringUtils.GetStringFromStringTag("Mission_select_range"), "?", "?");
			}
        }

		// Only the boss and map art for tierNumber stay active.
		for(int k = 0; k < bossImages.Count; k++)
		{
			bossImages[k].SetActiveRecursively(k == tierNumber);
		}
		
		for(int l = 0; l < mapImages.Count; l++)
		{
			mapImages[l].SetActiveRecursively(l == tierNumber);
		}
		
		if (bossName != null)
		{
			bossName.Text = string.Format(StringUtils.GetStringFromStringTag("Mission_select_boss_title"), StringUtils.GetStringFromStringTag("EnemyCards_Behemoth_name_" + (tierNumber+1)));
		}
		
		if (gauntlet1Name != null)
		{
			gauntlet1Name.Text = StringUtils.GetStringFromStringTag("Mission_select_gauntlet_name_" + (tierNumber+1) +"_1");	
		}
		
		if (gauntlet2Name != null)
		{
			gauntlet2Name.Text = StringUtils.GetStringFromStringTag("Mission_select_gauntlet_name_" + (tierNumber+1) + "_2");
		}
		
		if (gauntlet3Name != null)
		{
			gauntlet3Name.Text = StringUtils.GetStringFromStringTag("Mission_select_gauntlet_name_" + (tierNumber+1) + "_3");
		}

		// Each key counts toward keysFound and picks which icon is tinted: a held key tints the
		// virus icon, unless that virus was just acquired, and a missing key tints the gauntlet
		// icon.
		virusTint = PlayerStats.instance.GetTierTint(tierNumber);
        if (PlayerStats.instance.TierData[tierNumber, 0].Key1)
        {
            keysFound++;
			if (virusIcon1 != null && virusJustAcquired != 0)
			{
				virusIcon1.EnabledColor = virusTint;
            	virusIcon1.SetRendererColor(virusTint);
			}
        }
		else if (gauntletIcon1 != null)
		{
			gauntletIcon1.EnabledColor = virusTint;	
			gauntletIcon1.SetRendererColor(virusTint);
		}
		
        if (PlayerStats.instance.TierData[tierNumber, 0].Key2)
        {
            keysFound++;
			if (virusIcon2 != null && virusJustAcquired != 1)
			{
				virusIcon2.EnabledColor = virusTint;
            	virusIcon2.SetRendererColor(virusTint);
			}
        }
		else if (gauntletIcon2 != null)
		{
			gauntletIcon2.EnabledColor = virusTint;
			gauntletIcon2.SetRendererColor(virusTint);
		}

        if (PlayerStats.instance.TierData[tierNumber, 0].Key3)
        {
            keysFound++;
			if (virusIcon3 != null && virusJustAcquired != 2)
			{
				virusIcon3.EnabledColor = virusTint;
            	virusIcon3.SetRendererColor(virusTint);
			}
        }
		else if (gauntletIcon3 != null)
		{
			gauntletIcon3.EnabledColor = virusTint;
			gauntletIcon3.SetRendererColor(virusTint);	
		}
		
		// Only activate Behemoth Button if we have all 3 keys
		if (fightButton != null)
		{
			fightButton.SetActiveRecursively(keysFound == 3);
		}

        
		// A locked tier gets no button placement; its three sidebar panels are hidden instead.
		if (isTierUnlocked)
		{
			AddButtonsToMap();
		}
		else
		{
			if (sideBarGauntlet1Info != null)
			{
				sideBarGauntlet1Info.SetActiveRecursively(false);
			}
			
			if (sideBarGauntlet2Info != null)
			{
				sideBarGauntlet2Info.SetActiveRecursively(false);
			}
			
			if (sideBarGauntlet3Info != null)
			{
				sideBarGauntlet3Info.SetActiveRecursively(false);
			}
		}
		
    }
	
	/// <summary>
	/// Hides other tiers' map and sidebar images, then moves each unlocked gauntlet button onto a
	/// random candidate location. The boss button moves only when all three keys are held.
	/// </summary>
	private void AddButtonsToMap()
	{	
		int randInt = 0; //to random pull locations
		Transform randLocationTransform = null;

		
		//remove old assets from not the current tier
		
		for (int i = 0; i < bossImages.Count; i++)
		{
			// Works only for indices below bossImages.Count and skips the current tier, so the
			// current tier's images keep their state.
			if (i != tierNumber)
			{
				if (gauntlet1MapButtonImages.Count > 0)	
				{
					if (gauntlet1MapButtonImages[i] != null)
					{
						gauntlet1MapButtonImages[i].SetActiveRecursively(false);
					}
				}
				
				if (gauntlet2MapButtonImages.Count > 0)	
				{
					if (gauntlet2MapButtonImages[i] != null)
					{
						gauntlet2MapButtonImages[i].SetActiveRecursively(false);
					}
				}
				
				if (gauntlet3MapButtonImages.Count > 0)	
				{
					if (gauntlet3MapButtonImages[i] != null)
					{
						gauntlet3MapButtonImages[i].SetActiveRecursively(false);	
					}
				}
				
				if (gauntlet1MapSidebarImages.Count > 0)	
				{
					if (gauntlet1MapSidebarImages[i] != null)
					{
						gauntlet1MapSidebarImages[i].SetActiveRecursively(false);
					}
				}
				
				if (gauntlet2MapSidebarImages.Count > 0)	
				{
					if (gauntlet2MapSidebarImages[i] != null)
					{
						gauntlet2MapSidebarImages[i].SetActiveRecursively(false);
					}
				}
				
				if (gauntlet3MapSidebarImages.Count > 0)	
				{
					if (gauntlet3MapSidebarImages[i] != null)
					{
						gauntlet3MapSidebarImages[i].SetActiveRecursively(false);
					}
				}
			}
		}
		
		
		//Position Gauntlet 1 button
		if (gauntlet1ButtonLocations.Count > 0 && (bool)gauntlet1Button)
		{
			
			// Random.Range with int bounds excludes the maximum, giving an index from 0 to
			// Count-1.
			randInt = UnityEngine.Random.Range(0, gauntlet1ButtonLocations.Count);
			randLocationTransform = gauntlet1ButtonLocations[randInt];
			
			if (randLocationTransform != null)
			{
				gauntlet1Button.transform.parent = randLocationTransform;
				gauntlet1Button.transform.localPosition = Vector3.zero;
				
				// A missing key tints the gradient; a held key leaves it as it is.
				if (gauntlet1Gradient != null && !PlayerStats.instance.TierData[tierNumber, 0].Key1)
				{
					gauntlet1Gradient.EnabledColor = virusTint;	
					gauntlet1Gradient.SetRendererColor(virusTint);
				}
			}
		}

        //Position Gauntlet 2 button
        if(PlayerStats.instance.TierData[tierNumber, 0].GauntletUnlocked - 1 >= 1)
        {
            if (gauntlet2ButtonLocations.Count > 0 && (bool)gauntlet2Button)
            {
                
                randInt = UnityEngine.Random.Range(0, gauntlet2ButtonLocations.Count);
                randLocationTransform = gauntlet2ButtonLocations[randInt];
                
                if (randLocationTransform != null)
                {
                    gauntlet2Button.transform.parent = randLocationTransform;
                    gauntlet2Button.transform.localPosition = Vector3.zero;
                    
                    if (gauntlet2Gradient != null && !PlayerStats.instance.TierData[tierNumber, 0].Key2)
                    {
                        gauntlet2Gradient.EnabledColor = virusTint;	
                        gauntlet2Gradient.SetRendererColor(virusTint);
                    }
                }
            }
        }
        else
        {
            if(sidebarGuantlet2Info != null)
            {
                sidebarGuantlet2Info.SetActiveRecursively(false);
            }
        }

        //Position Gauntlet 3 button
        if(PlayerStats.instance.TierData[tierNumber, 0].GauntletUnlocked - 1 >= 2)
        {
            if (gauntlet3ButtonLocations.Count > 0 && (bool)gauntlet3Button)
            {
                
                randInt = UnityEngine.Random.Range(0, gauntlet3ButtonLocations.Count);
                randLocationTransform = gauntlet3ButtonLocations[randInt];
                
                if (randLocationTransform != null)
                {
					gauntlet3Button.transform.parent = randLocationTransform;
					gauntlet3Button.transform.localPosition = Vector3.zero;
					
					if (gauntlet3Gradient != null && !PlayerStats.instance.TierData[tierNumber, 0].Key3)
					{
						gauntlet3Gradient.EnabledColor = virusTint;		
						gauntlet3Gradient.SetRendererColor(virusTint);
					}
                }
            }
        }
        else
        {
            if(sidebarGuantlet3Info != null)
            {
                sidebarGuantlet3Info.SetActiveRecursively(false);
            }
        }
			
		//Position Boss Button
		if (keysFound == 3 && bossButton != null && bossButtonLocation != null)
		{
			bossButton.transform.parent = bossButtonLocation;
			bossButton.transform.localPosition = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Arms the delays only for effects that SetupMap found pending: the virus effect fires about
	/// 0.2 s and the unlock effect about 0.3 s later, through Update.
	/// </summary>
	public void OnMapSlideInFinished()
	{
		if (virusJustAcquired > -1)
		{
			virusDelayTimer = 0.2f;
		}
		
		if (gauntletJustUnlocked > -1)
		{
			unlockDelayTimer = 0.3f;
		}
	}
	
	/// <summary>
	/// Applies the virus tint that SetupMap held back and moves virusFX onto that icon. The sound
	/// plays for any value, including one outside 0 to 2.
	/// </summary>
	private void DoVirusUnlockEffect()
	{
		switch (virusJustAcquired)
		{
		case 0:
			
			virusIcon1.EnabledColor = virusTint;
            virusIcon1.SetRendererColor(virusTint);
			
			if (virusFX != null)
			{
				virusFX.transform.parent = virusIcon1.transform;
				virusFX.transform.localPosition = Vector3.zero;
				virusFX.SetActiveRecursively(true);
			}
			
			break;
		case 1:
			
			virusIcon2.EnabledColor = virusTint;
            virusIcon2.SetRendererColor(virusTint);
			
			if (virusFX != null)
			{
				virusFX.transform.parent = virusIcon2.transform;
				virusFX.transform.localPosition = Vector3.zero;
				virusFX.SetActiveRecursively(true);
			}
			
			break;
		case 2:
			
			virusIcon3.EnabledColor = virusTint;
            virusIcon3.SetRendererColor(virusTint);
			
			if (virusFX != null)
			{
				virusFX.transform.parent = virusIcon3.transform;
				virusFX.transform.localPosition = Vector3.zero;
				virusFX.SetActiveRecursively(true);
			}
			
			break;
		default:
			break;
		}

        BriteviaSoundSender.SendBriteviaSound("SOUND_BRITEVIA_UNLOCKVIRUS", gameObject);
	}
	
	/// <summary>
	/// Returns without sound when unlockFX is missing. Case 3 parents to the boss button location
	/// rather than to the boss button.
	/// </summary>
	private void DoGuantletUnlockEffect()
	{
		if (unlockFX == null)
		{
			return;		
		}
		
		switch (gauntletJustUnlocked)
		{
		case 0:
			
			unlockFX.transform.parent = gauntlet1Button.transform;
			break;
		case 1:
			
			unlockFX.transform.parent = gauntlet2Button.transform;
			break;
		case 2:
			
			unlockFX.transform.parent = gauntlet3Button.transform;
			break;
		case 3:
			
			unlockFX.transform.parent = bossButtonLocation.transform;
			break;
		default:
			break;
		}
		
		// For a value outside 0 to 3 the effect keeps its current parent and is still shown.
		unlockFX.transform.localPosition = Vector3.zero;
		unlockFX.SetActiveRecursively(true);
		
		if (gauntletJustUnlocked == 3)
		{
			BriteviaSoundSender.SendBriteviaSound("SOUND_BRITEVIA_UNLOCKBOSS", gameObject);
		}
		else
		{
			BriteviaSoundSender.SendBriteviaSound("SOUND_BRITEVIA_UNLOCKENEMY", gameObject);
		}
	}
	
	/// <summary>
	/// Each timer fires once: it is decremented only while positive, and the call happens on the
	/// frame it reaches zero or below.
	/// </summary>
	private void Update()
	{
		if (tintSubTitle)
		{
			tintSubTitle = false;
			subTitle.EnabledColor = Color.red;
    		subTitle.SetRendererColor(Color.red);
		}
		
		if (virusDelayTimer > 0)
		{
			virusDelayTimer -= Time.deltaTime;
			if (virusDelayTimer <= 0)
			{
				DoVirusUnlockEffect();					
			}
		}
		
		if (unlockDelayTimer > 0)
		{
			unlockDelayTimer -= Time.deltaTime;
			if (unlockDelayTimer <= 0)
			{
				DoGuantletUnlockEffect();					
			}
		}
	}
	
	/// <summary>
	/// Button entry points with fixed indices, 0 to 2 for gauntlets and 3 for the boss, matching
	/// gauntletJustUnlocked.
	/// </summary>
	public void GotoGauntlet1()
	{
		StartFight(0);
	}

	public void GotoGauntlet2()
	{
		StartFight(1);
	}

	public void GotoGauntlet3()
	{
		StartFight(2);
	}

	public void GotoBossBattle()
	{
		StartFight(3);
	}

    /// <summary>
    /// Season is always 0 here. selectedGauntlet is stored before the upsell check because
    /// GetGauntletPower filters tier rows by it. When the popup opens, the fight is not loaded from
    /// here.
    /// </summary>
    private void StartFight(int gauntlet)
    {
        CurrentGauntlet.instance.SetCurrentGauntlet(tierNumber, 0, gauntlet);
        gauntletWeakness = CurrentGauntlet.instance.gauntlet.weakness;
        selectedGauntlet = gauntlet;

        // Determine whether or not to see the weapon upsell popup
        if (ShowWeaponUpsellPopup())
        {
            return;
        }

        // The loading screen coroutine starts before the gauntlet is begun, and fightStarted is
        // set between the two calls.
        StartCoroutine(LoadingScreen.instance.LoadRandom(true));		
        GauntletCard.fightStarted=true;
        LevelLoader.instance.BeginGauntlet(CurrentGauntlet.instance.gauntlet);
    }

    /// <summary>
    /// Returns true only when the popup was opened. With no weapon equipped the weapon counts as
    /// worth 0; e.g. worth 40 against gauntlet power 55 looks for a recommendation, and if none is
    /// found it returns false and the fight proceeds.
    /// </summary>
    private bool ShowWeaponUpsellPopup()
    {
        bool showPopup = false;

        // Check if we can do anything better
        int weaponLevel = 0;
        EquipmentInstance ourWeapon = PlayerEquipped.instance.GetCurrentlyEquipped(EItemType.eIT_WeaponBase, -1);
        if (ourWeapon != null)
        {
            weaponLevel = ourWeapon.GetItemWorth();
        }

        // See whether or not we should recommend spending bucks or if free items are sufficient to beat this level
        int gauntletPower = this.GetGauntletPower();
        int gauntletWeaponPower = this.GetGauntletPower(true);

        // If the weapon level is not enough then we need to upsell
        if ((weaponLevel < gauntletPower))
        {
            showPopup = true;
        }

        if (showPopup)
        {
            EquipmentInstance recommendedWeapon = GetWeaponToUpsell(gauntletPower, gauntletWeaponPower, gauntletWeakness);
            
            // If null we just don't show the popup
            if (recommendedWeapon == null)
            {
                return false;
            }

            // Send the popup before saving the data so that the popup is ready before the data comes in
            BriteviaActionSender.SendBriteviaAction("MENU_WEAPONUPSELL", gameObject, null);

            // Construct data for the popup
            upsellInfo.recommendedWeapon = recommendedWeapon;
            upsellInfo.gauntletPower = gauntletPower;
            upsellInfo.tier = tierNumber;
            upsellInfo.season = 0;
            upsellInfo.gauntlet = selectedGauntlet;
            upsellInfo.weakness = gauntletWeakness;
            upsellInfo.sender = gameObject;
          
            // Put the data into a sturdy, persistent container that we can access from other scenes
            BriteviaPersistentDataCache.Instance.Save("WEAPON_UPSELL_INFO", upsellInfo);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Ignores weapons below minPowerLevel or not good against the weakness. An owned match
    /// replaces the pick each time, so the last one wins. An unowned weapon is picked only while
    /// nothing is picked, if it is not locked, is worth at least recommendedWeaponPower and passes
    /// the hard-cost setting.
    /// </summary>
    private EquipmentInstance GetWeaponToUpsell(int minPowerLevel, int recommendedWeaponPower, EnemyElementWeakness weakness)
    {
        EquipmentInstance recommendedWeapon = null;
        List<EquipmentInstance> allWeapons = PlayerInventory.instance.GetAvailableGear(EItemType.eIT_WeaponBase);
        foreach (EquipmentInstance weapon in allWeapons)
        {
            // Only gather weapons that can defeat this level
            if (weapon.GetItemWorth() < minPowerLevel)
            {
                continue;
            }
            
            // Skip weapons that are not good against the enemy's weakness in this level
            if (!PlayerStats.instance.WeaponIsGoodAgainstWeakness(weakness, weapon))
            {
                continue;
            }
            
            // Select the owned card that's good at defeating this weakness
            if (PlayerInventory.instance.OwnsEquipment(weapon.baseType.UID))
            {
                recommendedWeapon = weapon;
            }
            
            // Skip unowned weapons once one is chosen, and locked or underpowered ones
            if (recommendedWeapon != null || weapon.IsLocked())
            {
                continue;
            }
            if (weapon.GetItemWorth() < recommendedWeaponPower)
            {
                continue;
            }
            
            // Select the first card that's much better than what we have
            // If we're limited to hard currency then skip weapons without a hard cost
            bool hardCostOnly = CombatNumbersTable.instance.GetValue(ECombatNumber.Upsell_Hard_Currency_Weapons_Only) == 1;
            if (hardCostOnly && weapon.baseType.hardCost == 0)
            {
                continue;
            }
            
            recommendedWeapon = weapon;
        }
        
        // If we can't find a better weapon, just recommend the best that we have for the given boss
        if (recommendedWeapon == null)
        {
            int bestWepLevel = 0;
            // Fallback: the highest worth among weapons good against the weakness, with the first
            // kept on ties; weapons worth 0 are never chosen, so the result can still be null.
            foreach (EquipmentInstance weapon in allWeapons)
            {
                if (!PlayerStats.instance.WeaponIsGoodAgainstWeakness(weakness, weapon))
                {
                    continue;
                }
                
                if (weapon.GetItemWorth() > bestWepLevel)
                {
                    bestWepLevel = weapon.GetItemWorth();
                    recommendedWeapon = weapon;
                 }
            }
        }

        return recommendedWeapon;
    }

    // Weapon power may be either the gauntlet's monster power or the gauntlet's recommended weapon power
    public int GetGauntletPower(bool weaponPower = false)
    {
        float gauntletPower = 0;
        float powerScalar = 0;
        float tierPower = 0;
        foreach (TierData tierData in TierDatabase.iter())
        {
            if (tierData.Tier != tierNumber)
            {
                continue; // Skip entries that don't match our tier
            }

            // Found the power scalar for this tier
            if (tierData.PowerScalar != 0 && powerScalar == 0)
            {
                powerScalar = tierData.PowerScalar;
                
                if (gauntletPower != 0 && powerScalar != 0)
                {
                    break;
                }
            }

            // Skip this data entry if it's not for the gauntlet we're looking for
            if (tierData.Mission != selectedGauntlet)
            {
                continue;
            }
            
            // Valid data seems to be using only one of the two cells, so just take whichever one is valid
            tierPower = weaponPower ? tierData.RecommendedWeaponPower : tierData.Power;
            if (tierPower != 0 && gauntletPower == 0)
            {
                gauntletPower = tierPower;
                if (gauntletPower != 0 && powerScalar != 0)
                {
                    break;
                }
            }
        }

        // In some cases, the data tables don't have valid data for certain values. Just set up a bare minimum if nothing has been found
        if (gauntletPower == 0)
        {
            gauntletPower = 1;
        }
        if (powerScalar == 0)
        {
            powerScalar = 1;
        }

        // Adjust power level by tier scalar
        int timesPlayed = PlayerStats.instance.TierData[tierNumber, 0].TimesPlayed[(int)EGauntletType.Behemoth];
        if (timesPlayed > 0)
        {
            gauntletPower *= timesPlayed * powerScalar;
        }

        // Rounds up, so 22.5 becomes 23.
        return Mathf.CeilToInt((float)gauntletPower);
    }
}

// This data container is sturdy and meant to be persistent
public class WeaponUpsellInfo
{
    /// <summary>
    /// Filled by ShowWeaponUpsellPopup and saved under WEAPON_UPSELL_INFO. gauntlet uses 0 to 2 for
    /// gauntlets and 3 for the boss.
    /// </summary>
    public int tier;
    public int gauntlet;
    public int season;
    public int gauntletPower;
    public EquipmentInstance recommendedWeapon;
    public EnemyElementWeakness weakness;
    /// <summary>
    /// The select-tier object that opened the popup.
    /// </summary>
    public GameObject sender;
}
