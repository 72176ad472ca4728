/*
 * Drives one card in the gauntlet select screen: Start lays out its locked, unknown, loot, virus
 * and elemental visuals from PlayerStats tier data, and Update plays short timed unlock
 * animations. The animations are queued in the shared list PlayerStats.instance.GauntletUnlocks,
 * and every card looks only at the head entry, so cards take turns; a card that finishes an effect
 * removes the head and usually pushes a Wait entry in its place. Pressing fight selects this
 * gauntlet in CurrentGauntlet, may divert to a weapon upsell menu when the equipped weapon is
 * weaker than the gauntlet power, and otherwise starts loading the fight.
 */
using UnityEngine;
using System;


public class GauntletCard : MonoBehaviour
{
	public BriteviaText m_numberOfBattlesText;
	public GameObject m_loot1;
	public GameObject m_loot2;
	public GameObject m_loot3;
	public GameObject m_bossBackground;
	public GameObject m_neutralSet;
	public GameObject m_fireSet;
	public GameObject m_shockSet;
	public GameObject m_poisonSet;
	public GameObject m_bossMVirusText;
	public BriteviaText m_enemyLevel;
	public BriteviaText m_enemyLevelHeader;
	public GameObject m_normalCardSet;
	public GameObject m_unknownCard;
	public GameObject m_lockedCard;
	public GameObject m_virus01;
	public GameObject m_virus02;
	public GameObject m_virus03;
	public GameObject m_newLevelIcon;
	public GameObject m_completedLevelIcon;
	public BriteviaButton m_fightButton;
	public GameObject m_lockIcon;
	public GameObject m_unknownIcon;
	public ParticleSystem m_unlockParticle;
	public ParticleSystem m_virusGetParticle;
	public ParticleSystem m_virusReturnParticle;
	public ParticleSystem m_bossAvailableParticle;
	public ParticleSystem m_bossAvailableParticle2;
	public ParticleSystem m_bossVirusFX1;
	public ParticleSystem m_bossVirusFX2;
	public ParticleSystem m_bossVirusFX3;
	public DamageTextSpawner m_TextSpawner;
	/// <summary>
	/// Zero based tier and gauntlet indices; the on-card label adds one to each, so tier 0 gauntlet
	/// 2 shows "1-3". Season is only passed on to CurrentGauntlet.
	/// </summary>
	public int tier;
	public int season;
	public int gauntlet;
	public GameObject m_useConsumablesMenu_pf;
	/// <summary>
	/// Shared by all cards: once one card starts a fight, fight presses on every card are ignored.
	/// </summary>
	public static bool fightStarted = false;
	/// <summary>
	/// While true, Update on every card returns at once, so queued animations wait and their timers
	/// do not advance until this is set to false.
	/// </summary>
	public static bool loadingGauntletSelectMenu = true;

	/// <summary>
	/// Animation lengths in seconds: 1.5 for loot fade, boss fade and virus fade-in, 2.0 total for
	/// a boss virus (including a 0.5 delay), 2.5 for the virus return fade, 0.5 for the unlock.
	/// </summary>
	const float kUnlockTime =1.5f;
	const float kBossVirusUnlockTime = 2.0f;
	const float kUnlockTime3 = 2.5f;
	const float kUnlockTime2 =0.5f;
	
	/// <summary>
	/// Which timed animation Update is running; idle means the card is waiting for a queue entry
	/// that matches it.
	/// </summary>
	enum ECardState
	{
		idle,
		unlocking,
		virusGet,
		virusGetBoss1,
		virusGetBoss2,
		virusGetBoss3,
		bossUnlock,
		virusReturn,
		virusReturnBoss,

	};
	
	ECardState cardState;
	/// <summary>
	/// Seconds left in the current animation, counted down by Update and clamped to zero when the
	/// animation ends.
	/// </summary>
	float unlockingTimeLeft;
	/// <summary>
	/// Element shown on this card; DoGauntletSelect2Work sets it from the first matching elemental
	/// gauntlet, and OnFightPressed overwrites it from CurrentGauntlet before the upsell check.
	/// </summary>
	EnemyElementWeakness weakness=EnemyElementWeakness.None;
	
	// Use this for initialization
	void Start()
	{
		cardState = ECardState.idle;
		DoGauntletSelect2Work();
	}

	void DoGauntletSelect2Work()
	{
		// Tiers past the regular range only get special handling for tier 4, which hides the
		// normal card and shows the first loot object.
		if( tier >= GauntletList.kTiers)
		{
			if( tier == 4)
			{
				if( m_normalCardSet != null)
				{
					m_normalCardSet.SetActiveRecursively(false);
				}

				if( m_loot1 != null)
				{
					m_loot1.SetActiveRecursively(true);
				}
			}

		}
		else
		{
			// Regular missions come before the behemoth mission index; the behemoth card is
			// handled in the branch below.
			if( gauntlet < GauntletList.kBehemothMission)
			{
				//Check gauntlet unlock
				if( PlayerStats.instance.TierData[tier,0].GauntletUnlocked-1 >= gauntlet)
				{
					// GauntletUnlocked counts unlocked missions in the tier, so a value of 2
					// unlocks gauntlets 0 and 1.
					m_normalCardSet.SetActiveRecursively(true);
					m_lockIcon.SetActiveRecursively(false);
					m_unknownCard.SetActiveRecursively(false);
					
					m_lockedCard.SetActiveRecursively(false);
					
					// Gauntlets 0, 1 and 2 award Key1, Key2 and Key3; the loot object stays
					// visible only while that key has not been earned.
					if( gauntlet == 0)
					{
						m_loot1.SetActiveRecursively(!PlayerStats.instance.TierData[tier,0].Key1);
					}
					if( gauntlet == 1)
					{
						m_loot1.SetActiveRecursively(!PlayerStats.instance.TierData[tier,0].Key2);
					}
					if( gauntlet == 2)
					{
						m_loot1.SetActiveRecursively(!PlayerStats.instance.TierData[tier,0].Key3);
					}
					
					
					// Pending queue entries override the saved state so the upcoming animation
					// starts from the right look: a Locked entry keeps the lock overlay for the
					// unlock fade, a VirusGet entry keeps the loot visible for the loot fade.
					if( PlayerStats.instance.GauntletUnlocks.Count >0)
					{
						foreach( GauntletUnlockEffect effect in PlayerStats.instance.GauntletUnlocks)
						{
							if( effect.Tier == tier && effect.Gauntlet == gauntlet)
							{
								if( effect.Effect == GauntletUnlockEffect.EEffectType.Locked)
								{
									m_lockedCard.SetActiveRecursively(true);
								}							
								if( effect.Effect == GauntletUnlockEffect.EEffectType.VirusGet)
								{
									m_loot1.SetActiveRecursively(true);
								}
							}
						}
					}
					
					CachedGauntletMenuData data = GauntletList.instance.GetGauntletMenuData(tier, 0, gauntlet);
					
					// One based key such as "FIGHTS_1_3", under which the fight count text is
					// cached for the menu to read.
					string saveKey = "FIGHTS_" + (tier+1).ToString() + "_" + (gauntlet+1).ToString();
					
					string enemieDescription = "";
					if(data.NumFights == 1)
					{
						enemieDescription = StringUtils.GetStringFromStringTag("GauntletSelect_OneFight");
					} 
					else 
					{
						enemieDescription = String.Format(StringUtils.GetStringFromStringTag("GauntletSelect_NumFights"), data.NumFights);
					}
					SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save(saveKey, enemieDescription);			
					
					
					// The first matching entry with Fire, Shock or Poison spawns that element
					// overlay under this card and sets weakness; any later entry for the same tier
					// and mission is cleared to tier -1, mission -1 and no element.
					foreach( ElementalGauntlet glet in GauntletList.instance.elementalGauntlets)
					{
						if( glet.mission == gauntlet && glet.tier == tier)
						{
							if( weakness != EnemyElementWeakness.None)
							{
								glet.tier = -1;
								glet.mission = -1;
								glet.element= EnemyElementWeakness.None;
							}
							else
							{
								switch( glet.element)
								{
								case EnemyElementWeakness.Fire:
									GameObject tmpNSet = Instantiate( m_fireSet) as GameObject;
									tmpNSet.transform.parent = this.transform;
									tmpNSet.transform.localPosition = Vector3.zero;
									weakness = EnemyElementWeakness.Fire;
									break;
								case EnemyElementWeakness.Shock:
									GameObject tmpSSet =  Instantiate( m_shockSet) as GameObject;
									tmpSSet.transform.parent = this.transform;
									tmpSSet.transform.localPosition = Vector3.zero;
									weakness = EnemyElementWeakness.Shock;
									break;
								case EnemyElementWeakness.Poison:
									GameObject tmpPSet =  Instantiate( m_poisonSet) as GameObject;
									tmpPSet.transform.parent = this.transform;
									tmpPSet.transform.localPosition = Vector3.zero;
									weakness = EnemyElementWeakness.Poison;
									break;
								}
							}
						}
					}
				}
				else
				{
					// Zero unlocked missions means the whole tier is unknown; otherwise this
					// mission is just locked.
					if (PlayerStats.instance.TierData[tier,0].GauntletUnlocked == 0)
					{
						m_unknownCard.SetActiveRecursively(true);
						m_lockedCard.SetActiveRecursively(false);
					}
					else
					{
						m_unknownCard.SetActiveRecursively(false);
						m_lockedCard.SetActiveRecursively(true);
					}
					
					
					m_normalCardSet.SetActiveRecursively(false);
					
					m_loot1.SetActiveRecursively(true);
				}
				m_enemyLevel.Text = (tier+1).ToString() + "-" + (gauntlet+1).ToString();
			}
			else if (gauntlet == GauntletList.kBehemothMission)
			{
				// With nothing unlocked in the tier the behemoth card shows as unknown and returns
				// early, so the lock icon below is left as it was.
				if (PlayerStats.instance.TierData[tier,0].GauntletUnlocked == 0)
				{
					m_unknownCard.SetActiveRecursively(true);
					
					m_lockedCard.SetActiveRecursively(false);
					
					m_normalCardSet.SetActiveRecursively(false);
					
					m_virus01.SetActiveRecursively(false);
					
					m_virus02.SetActiveRecursively(false);
					
					m_virus03.SetActiveRecursively(false);
					return;
				}
				else
				{
					m_unknownCard.SetActiveRecursively(false);
					
					m_lockedCard.SetActiveRecursively(false);
					
					// Counts earned keys and shows one virus icon per key.
					int vruses =0;
					if( PlayerStats.instance.TierData[tier,0].Key1)
					{
						vruses++;
						m_virus01.SetActiveRecursively(true);
					}
					else
					{
						m_virus01.SetActiveRecursively(false);
					}
					if( PlayerStats.instance.TierData[tier,0].Key2)
					{
						vruses++;
						m_virus02.SetActiveRecursively(true);
					}
					else
					{
						m_virus02.SetActiveRecursively(false);
					}
					if( PlayerStats.instance.TierData[tier,0].Key3)
					{
						vruses++;
						m_virus03.SetActiveRecursively(true);
					}
					else
					{
						m_virus03.SetActiveRecursively(false);
					}
					bool virusReturned = false;
					// A pending VirusGet for this tier hides the matching virus icon so
					// ShowVirusGot can fade it in later, and flags that the set is not yet fully
					// shown.
					if( PlayerStats.instance.GauntletUnlocks.Count >0)
					{
						foreach( GauntletUnlockEffect effect in PlayerStats.instance.GauntletUnlocks)
						{
							if( effect.Tier == tier  && effect.Effect == GauntletUnlockEffect.EEffectType.VirusGet)
							{
								
								if( effect.Gauntlet ==0)
								{
									m_virus01.SetActiveRecursively(false);
									virusReturned= true;
								}
								if( effect.Gauntlet ==1)
								{
									m_virus02.SetActiveRecursively(false);
									virusReturned= true;
								}
								if( effect.Gauntlet ==2)
								{
									m_virus03.SetActiveRecursively(false);
									virusReturned= true;
								}
							}
						}
						
					}
					m_enemyLevel.Text = "";
					
					// send enemies left to gui
					string saveKey = "FIGHTS_" + (tier+1).ToString() + "_" + (gauntlet+1).ToString();
					
					string enemieDescription = "";
					
					SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save(saveKey, enemieDescription);

					// All three keys enable the fight button, but while a virus animation is still
					// pending the card keeps its locked or unknown overlay until the BossUnlock
					// animation removes it.
					if( vruses == 3)
					{
						m_fightButton.gameObject.SetActiveRecursively(true);
						if( virusReturned)
						{
							if (PlayerStats.instance.TierData[tier,0].GauntletUnlocked == 0)
							{
								m_unknownCard.SetActiveRecursively(true);
								m_lockedCard.SetActiveRecursively(false);
							}
							else
							{
								m_unknownCard.SetActiveRecursively(false);
								m_lockedCard.SetActiveRecursively(true);
							}
						}
					}
					else
					{
						m_fightButton.gameObject.SetActiveRecursively(false);
						m_numberOfBattlesText.gameObject.SetActiveRecursively(true);
						m_enemyLevel.gameObject.SetActiveRecursively(true);
						
						if (PlayerStats.instance.TierData[tier,0].GauntletUnlocked == 0)
						{
							m_unknownCard.SetActiveRecursively(true);
							m_lockedCard.SetActiveRecursively(false);
						}
						else
						{
							m_unknownCard.SetActiveRecursively(false);
							m_lockedCard.SetActiveRecursively(true);
						}
						
						
						
						m_normalCardSet.SetActiveRecursively(false);
					}
				}
				
				m_lockIcon.SetActiveRecursively(false);
				
			}
		}

	}
	
	
	
	// Update is called once per frame
	void Update()
	{		
		// Paused while the menu loads or the consumables menu is open; since deltaTime is not
		// subtracted, a running animation resumes where it stopped.
		if(loadingGauntletSelectMenu || ConsumableSelectMenuScript.sConsumabelMenuOpen)
		{
			return;
		}
		
		switch( cardState)
		{
		case ECardState.idle:
			// Only the head of the queue is examined, so entries play one at a time in list order.
			if( PlayerStats.instance.GauntletUnlocks.Count >0)
			{
				GauntletUnlockEffect effect = PlayerStats.instance.GauntletUnlocks[0];
				if( effect.Tier == tier && effect.Gauntlet == gauntlet)
				{
					if( effect.Effect == GauntletUnlockEffect.EEffectType.Locked)
					{
						DoUnlockFX();
					}
					
					if( effect.Effect == GauntletUnlockEffect.EEffectType.VirusGet)
					{
						DoVirusGetFX();
						
					}
					if( effect.Effect == GauntletUnlockEffect.EEffectType.BossUnlock)
					{
						DoBossAvailable();						
					}
					if( effect.Effect == GauntletUnlockEffect.EEffectType.VirusReturn)
					{
						DoVirusReturnBoss();
						
					}
				}
				// The behemoth card also reacts to a VirusGet for any gauntlet of its tier, fading
				// in that virus while the gauntlet card fades its loot; the behemoth states do not
				// remove the entry, the gauntlet card's virusGet state does.
				if( gauntlet == GauntletList.kBehemothMission)
				{
					if( effect.Tier == tier && effect.Effect == GauntletUnlockEffect.EEffectType.VirusGet)
					{
						ShowVirusGot(effect.Gauntlet);
					}
				}
			}
			break;
		case ECardState.unlocking:
			unlockingTimeLeft -= Time.deltaTime;
			
			float tmpAlpha = unlockingTimeLeft/kUnlockTime2;
			
			// The lock overlay is hidden 0.3 seconds into the 0.5 second unlock.
			if( unlockingTimeLeft <= 0.2f)
			{
				m_lockedCard.SetActiveRecursively(false);
				
			}
			
			if( unlockingTimeLeft <= 0.0f)
			{

				m_TextSpawner.SpawnCustomText(StringUtils.GetStringFromStringTag("Menu_Gauntlet_Unlock"),0.4f);

				unlockingTimeLeft = 0.0f;
				cardState = ECardState.idle;
				m_lockedCard.SetActiveRecursively(false);
				if( PlayerStats.instance.GauntletUnlocks.Count >0)
				{
					// The finished entry is removed and a Wait entry put at the head; Wait matches
					// none of the idle checks, so no card starts another animation from it.
					PlayerStats.instance.GauntletUnlocks.RemoveAt(0);
				}
				
				GauntletUnlockEffect effect = new GauntletUnlockEffect();
				effect.Effect = GauntletUnlockEffect.EEffectType.Wait;
				PlayerStats.instance.GauntletUnlocks.Insert(0,effect);
				
			}
			break;
		case ECardState.virusGet:
			unlockingTimeLeft -= Time.deltaTime;
			
			// Fades the loot from alpha 1 to 0; with 0.75 seconds left the alpha is 0.75 / 1.5 =
			// 0.5.
			float tmpAlpha2 = unlockingTimeLeft/kUnlockTime;
			
			if( unlockingTimeLeft <= 0.0f)
			{
				tmpAlpha2 =0.0f;
				unlockingTimeLeft = 0.0f;
				cardState = ECardState.idle;
				m_loot1.SetActiveRecursively(false);
				
				if( PlayerStats.instance.GauntletUnlocks.Count >0)
				{
					PlayerStats.instance.GauntletUnlocks.RemoveAt(0);
				}
				
				GauntletUnlockEffect effect = new GauntletUnlockEffect();
				effect.Effect = GauntletUnlockEffect.EEffectType.Wait;
				PlayerStats.instance.GauntletUnlocks.Insert(0,effect);
				
				m_virusGetParticle.gameObject.SetActiveRecursively(true);
				// this MUST make it play

				BriteviaSoundSender.SendBriteviaSound("SOUND_BRITEVIA_UNLOCKVIAL",gameObject);
				m_virusGetParticle.Play();
				
				m_TextSpawner.SpawnCustomText(StringUtils.GetStringFromStringTag("Menu_Gauntlet_Virus_Get"),0.4f);
				
				
				// When this virus completes the set of three keys, a BossUnlock for this tier's
				// behemoth card is queued at index 1, directly behind the new Wait entry.
				if( PlayerStats.instance.TierData[tier,0].Key1 && PlayerStats.instance.TierData[tier,0].Key2 && PlayerStats.instance.TierData[tier,0].Key3)
				{
					GauntletUnlockEffect newEf = new GauntletUnlockEffect();
					newEf.Effect = GauntletUnlockEffect.EEffectType.BossUnlock;
					newEf.Tier= tier;
					newEf.Gauntlet = GauntletList.kBehemothMission;
					PlayerStats.instance.GauntletUnlocks.Insert(1,newEf);
				}
				
			}
			PaperDollUtility.MaterialColorAlpha(m_loot1.transform, tmpAlpha2);
			break;
		case ECardState.virusGetBoss1:
		case ECardState.virusGetBoss2:
		case ECardState.virusGetBoss3:
			// Picks the virus icon matching the state; Boss1 to Boss3 map to virus 01 to 03.
			GameObject virusSet= m_virus01;
			if( cardState == ECardState.virusGetBoss2)
			{
				virusSet = m_virus02;
			}
			if( cardState == ECardState.virusGetBoss3)
			{
				virusSet = m_virus03;
			}
			unlockingTimeLeft -= Time.deltaTime;
			
			
			// The timer starts at 2.0 but nothing changes until 1.5 seconds remain, giving a 0.5
			// second delay; then the alpha rises as 1 minus remaining/1.5, so 0.75 seconds left
			// gives 0.5.
			if( unlockingTimeLeft <= kUnlockTime)
			{
				float tmpAlpha3 = unlockingTimeLeft/kUnlockTime;
				if( unlockingTimeLeft <= 0.0f)
				{
					ParticleSystem partSystem = m_bossVirusFX1;
					if( cardState == ECardState.virusGetBoss2)
					{
						partSystem = m_bossVirusFX2;
					}
					if( cardState == ECardState.virusGetBoss3)
					{
						partSystem = m_bossVirusFX3;
					}
					// this MUST make it play

					BriteviaSoundSender.SendBriteviaSound("SOUND_BRITEVIA_UNLOCKVIRUS",gameObject);
					partSystem.Play();
					tmpAlpha3 =0.0f;
					unlockingTimeLeft = 0.0f;
					cardState = ECardState.idle;
					
				}
				// After the timer ends tmpAlpha3 is 0, so the icon is left fully opaque and
				// active.
				PaperDollUtility.MaterialColorAlpha(virusSet.transform, 1.0f-tmpAlpha3);
				virusSet.SetActiveRecursively(true);
				
			}
			break;
		case ECardState.bossUnlock:
			// The lock overlay is forced on and faded from 1 to 0 over 1.5 seconds; on completion
			// the entry is removed without pushing a Wait, so the next queued entry can start at
			// once.
			m_lockedCard.gameObject.SetActiveRecursively(true);
			unlockingTimeLeft -= Time.deltaTime;
			
			float tmpAlpha4 = unlockingTimeLeft/kUnlockTime;
			
			if( unlockingTimeLeft <= 0.0f)
			{
				tmpAlpha4 = 0.0f;
				unlockingTimeLeft = 0.0f;
				cardState = ECardState.idle;
				
				if( PlayerStats.instance.GauntletUnlocks.Count >0)
				{
					PlayerStats.instance.GauntletUnlocks.RemoveAt(0);
				}
				
				m_bossAvailableParticle2.Play();
				
			}
			
			PaperDollUtility.MaterialColorAlpha(m_lockedCard.gameObject.transform, tmpAlpha4);
			break;
		case ECardState.virusReturnBoss:
			unlockingTimeLeft -= Time.deltaTime;
			
			// All three virus icons fade together from 1 to 0 over 2.5 seconds, then are hidden
			// and the return particle stops.
			float tmpAlpha5 = unlockingTimeLeft/kUnlockTime3;
			
			if( unlockingTimeLeft <= 0.0f)
			{
				if( PlayerStats.instance.GauntletUnlocks.Count >0)
				{
					PlayerStats.instance.GauntletUnlocks.RemoveAt(0);
				}
				
				GauntletUnlockEffect ef = new GauntletUnlockEffect();
				ef.Effect = GauntletUnlockEffect.EEffectType.Wait;
				PlayerStats.instance.GauntletUnlocks.Insert(0,ef);
				
				tmpAlpha5 =0.0f;
				unlockingTimeLeft = 0.0f;
				cardState = ECardState.idle;
				m_virus01.SetActiveRecursively(false);
				m_virus02.SetActiveRecursively(false);
				m_virus03.SetActiveRecursively(false);
				m_virusReturnParticle.Stop();
			}

			PaperDollUtility.MaterialColorAlpha(m_virus01.transform, tmpAlpha5);
			PaperDollUtility.MaterialColorAlpha(m_virus02.transform, tmpAlpha5);
			PaperDollUtility.MaterialColorAlpha(m_virus03.transform, tmpAlpha5);
			break;
		}
		
	}

	///////////////////////////////////////////////////////////////////////
	public void OnFightPressed()
	{
		// A started fight blocks further presses on every card through the static flag.
		if(fightStarted)
		{
			return;
		}

		CurrentGauntlet.instance.SetCurrentGauntlet(tier,season,gauntlet);
		// The weakness must be read before the upsell check, since the upsell search filters
		// weapons by it.
		weakness = CurrentGauntlet.instance.gauntlet.weakness;

		// When the upsell menu is shown the fight does not start here.
		if( ShowWeaponUpsellPopup())
		{
			return;
		}

		OpenConsumablesSelectPopupMenu();
	}
	
	/// <summary>
	/// Returns the power for this card's tier and mission, either the enemy power or, with
	/// weaponPower, the recommended weapon power, scaled by how often the tier has been played.
	/// </summary>
	public int GetGauntletPower( bool weaponPower = false)
	{
		// For fight power, grab the first power scalar found in this tier and multiply it by the number of times the player has played, to make the gauntlet
		// progressively change higher in power level.
		// Use that to scale the gauntlet's power

		float basePower = 0.0f;
		float powerScalar = 0.0f;

		float mostPower = 0.0f;

		// Scans all tier rows, keeping the first non-zero PowerScalar in the tier and the first
		// non-zero power for this mission, and stops once both are found.
		foreach( TierData right in TierDatabase.iter())
		{
			if( right.Tier != tier)
			{

			}
			else
			{
				// Get the first powerScalar we find off any enemy in this gauntlet
				if( right.PowerScalar != 0.0f && powerScalar == 0.0f)
				{
					powerScalar = right.PowerScalar;

					if( basePower != 0.0f && powerScalar != 0.0f)
					{
						break;
					}
				}

				// Get the first power we find for this mission
				if( right.Mission == gauntlet)
				{
					mostPower = weaponPower ? right.RecommendedWeaponPower : right.Power;

					if( mostPower != 0.0f && basePower == 0.0f)
					{
						basePower = mostPower;

						if( basePower != 0.0f && powerScalar != 0.0f)
						{
							break;
						}
					}
				}
			}
		}

		// Missing values default to 1, so a tier with no data yields 1 when it has not been
		// played.
		if( basePower == 0.0f)
		{
				basePower = 1;
		}

		if( powerScalar == 0.0f)
		{
			powerScalar = 1;
		}

		// With TimesPlayed[3] of 0 the base power is used unscaled; otherwise e.g. base 12, scalar
		// 0.5 and 3 plays give 12 * 3 * 0.5 = 18, rounded up to an integer.
		int brunt = PlayerStats.instance.TierData[tier,0].TimesPlayed[3];

		if( brunt > 0)
		{
			basePower *= ((float)brunt) * (powerScalar);
		}

		return Mathf.CeilToInt(basePower);
	}

	public EnemyElementWeakness GetWeakness()
	{
		return weakness;
	}

	/// <summary>
	/// Returns true when the upsell menu was opened: the equipped weapon's worth, 0 if none is
	/// equipped, is below the gauntlet power and a weapon to offer was found. The card and weapon
	/// are cached under fixed keys for the upsell menu.
	/// </summary>
	private bool ShowWeaponUpsellPopup()
	{
		bool showUpsellPopup = false;
		int currentWeaponPower = 0;
		EquipmentInstance currentlyEquippedWeapon = PlayerEquipped.instance.GetCurrentlyEquipped(EItemType.eIT_WeaponBase);
		
		if (currentlyEquippedWeapon != null)
		{
			currentWeaponPower = currentlyEquippedWeapon.GetItemWorth();
		}
		
		int gauntletPower = GetGauntletPower();
		int gauntletWeaponPower = GetGauntletPower(true);

		if (currentWeaponPower < gauntletPower)
		{
			showUpsellPopup = true;
		}
		

		if (showUpsellPopup)
		{
			EquipmentInstance weaponToUpsell = GetWeaponToUpsell(gauntletPower, gauntletWeaponPower, weakness);
			
			if (weaponToUpsell == null)
				return false;

			BriteviaActionSender.SendBriteviaAction("MENU_WEAPONUPSELL", gameObject, null);
			SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("WEAPON_UPSELL_GAUNTLET_CARD", this);
			SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("WEAPON_UPSELL_RECOMMENDED_WEAPON", weaponToUpsell);
			
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Among available weapons at or above minPowerLevel and good against the weakness, an owned
	/// weapon always replaces the current pick, so the last owned match wins. An unowned weapon is
	/// taken only if nothing is picked yet, it is not locked, its worth reaches
	/// recommendedWeaponPower and, when the table flag is 1, it has a non-zero hard cost.
	/// </summary>
	private EquipmentInstance GetWeaponToUpsell(int minPowerLevel, int recommendedWeaponPower, EnemyElementWeakness weakness)
	{
		EquipmentInstance weaponToUpsell = null;
		
		foreach (EquipmentInstance weapon in PlayerInventory.instance.GetAvailableGear(EItemType.eIT_WeaponBase))
		{
			if (weapon.GetItemWorth() < minPowerLevel)
				continue;
			
			if (!PlayerStats.instance.WeaponIsGoodAgainstWeakness(weakness, weapon))
				continue;
			
			if (PlayerInventory.instance.OwnsEquipment(weapon.baseType.UID))
			{
				weaponToUpsell = weapon;
			}
			else
			{
				if( weaponToUpsell != null || weapon.IsLocked())
					continue;
				
				if( weapon.GetItemWorth() < recommendedWeaponPower)
					continue;

				bool onlyOfferItemsWithRealMoney = CombatNumbersTable.instance.GetValue(ECombatNumber.Upsell_Hard_Currency_Weapons_Only) == 1 ? true : false;
				if( onlyOfferItemsWithRealMoney && weapon.baseType.hardCost == 0)
					continue;

				weaponToUpsell = weapon;
			}
		}
		
		// if we found no weapon that would work, grab the highest power level one we have available
		if (weaponToUpsell == null)
		{
			// Fallback picks the highest worth weapon good against the weakness; since max starts
			// at 0, worth 0 weapons are never picked and ties keep the first found, so null is
			// still possible.
			int max = 0;
			foreach (EquipmentInstance weapon in PlayerInventory.instance.GetAvailableGear(EItemType.eIT_WeaponBase))
			{
				if (!PlayerStats.instance.WeaponIsGoodAgainstWeakness(weakness, weapon))
					continue;
				
				if (weapon.GetItemWorth() > max)
				{
					max = weapon.GetItemWorth();
					weaponToUpsell = weapon;
				}
			}
		}
		
		return weaponToUpsell;
	}
	///////////////////////////////////////////////////////////////////////
	public void DoUnlockFX()
	{
		m_unlockParticle.Play();
		m_lockedCard.SetActiveRecursively(true);
		cardState = ECardState.unlocking;
		unlockingTimeLeft = kUnlockTime2;

		BriteviaSoundSender.SendBriteviaSound("SOUND_BRITEVIA_UNLOCKENEMY",gameObject);
	}
	
	/// <summary>
	/// Shows the loot and starts its 1.5 second fade in Update.
	/// </summary>
	public void DoVirusGetFX()
	{
		m_loot1.SetActiveRecursively(true);
		cardState = ECardState.virusGet;
		unlockingTimeLeft = kUnlockTime;
	}
	
	/// <summary>
	/// virusNum is the gauntlet index 0 to 2; the icon is made active but fully transparent so
	/// Update can fade it in. Other values fall back to virus 01 without changing the state.
	/// </summary>
	public void ShowVirusGot(int virusNum)
	{
		GameObject virusSet= m_virus01;
		if( virusNum == 1)
		{
			virusSet = m_virus02;
		}
		if( virusNum == 2)
		{
			virusSet = m_virus03;
		}
		virusSet.SetActiveRecursively(true);
		PaperDollUtility.MaterialColorAlpha(virusSet.transform, 0.0f);
		if( virusNum == 0)
		{
			cardState = ECardState.virusGetBoss1;
		}
		else if( virusNum == 1)
		{
			cardState = ECardState.virusGetBoss2;
		}
		else if( virusNum == 2)
		{
			cardState = ECardState.virusGetBoss3;
		}
		unlockingTimeLeft = kBossVirusUnlockTime;
	}
	
	/// <summary>
	/// Starts the 1.5 second BossUnlock fade of the lock overlay, with particle, text and sound.
	/// </summary>
	public void DoBossAvailable()
	{
		m_bossAvailableParticle.Play();
		cardState = ECardState.bossUnlock;
		unlockingTimeLeft = kUnlockTime;

		m_TextSpawner.SpawnCustomText(StringUtils.GetStringFromStringTag("Menu_Gauntlet_Unlock_Boss"),0.4f);
		// this MUST make it play
		BriteviaSoundSender.SendBriteviaSound("SOUND_BRITEVIA_UNLOCKBOSS",gameObject);
	}
	
	/// <summary>
	/// Plays both boss particles without changing the animation state.
	/// </summary>
	public void DoBossPlayable()
	{
		m_bossAvailableParticle.Play();
		m_bossAvailableParticle2.Play();
	}
	
	/// <summary>
	/// Shows all three virus icons fully and starts their 2.5 second fade out in Update.
	/// </summary>
	public void DoVirusReturnBoss()
	{
		m_virusReturnParticle.gameObject.SetActiveRecursively(true);
		m_virusReturnParticle.Play();
		cardState = ECardState.virusReturnBoss;
		unlockingTimeLeft = kUnlockTime3;
		m_virus01.SetActiveRecursively(true);
		m_virus02.SetActiveRecursively(true);
		m_virus03.SetActiveRecursively(true);
	}
	
	public void OpenConsumablesSelectPopupMenu()
	{
		// Starts a random loading screen on this card's coroutine runner, marks the fight as
		// started for all cards and begins the current gauntlet through LevelLoader.
		StartCoroutine(LoadingScreen.instance.LoadRandom(true));
		fightStarted = true;
		LevelLoader.instance.BeginGauntlet(CurrentGauntlet.instance.gauntlet);
	}
}
