/*
 * Drives the results screen after a gauntlet. SetupGauntletCompletedMenu starts the XP animation
 * and shows the key icon if a key piece was gathered. It then fills the scroll list with one card
 * per gathered equipment item and consumable, yielding a frame after each. PlayXP animates the
 * level text, meter and XP count from the pre-gauntlet total to the current one, and opens a
 * level-up popup when the whole level changed. ContinuePressed stops that animation and runs
 * PlayOutro. PlayOutro flies treasure cards into the currency label and, after the final round,
 * saves and loads the inventory scene.
 */
using UnityEngine; 
using System.Collections;
using System.Collections.Generic;

public class GauntletCompleteMenuScript : MonoBehaviour 
{
	public  TransitionManager m_transitionManager;
	public float m_transitionTime; 
	public BriteviaScrollList m_gatheredLootScrollList;
	public GameObject m_key;
	public BriteviaText m_softCurrencyText;
	public bool dailyBonusStatusAcknowlegded = false;
	
	
	public TreasureCard m_treasureCardPrefab;
	public ConsumableCard m_consumableCardPrefab;
	
	public GameObject m_DDD_FightSuccessfull_Popup_pf;

	
	private float TREASURE_TO_GOLD_TIME = 1f;
	
	
    public BriteviaText m_levelText;
    public BriteviaMeter m_expMeter;
    public BriteviaText m_expText;
	
	public GameObject m_levelUpPopUpPrefab;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	IEnumerator PlayXP()
	{
		// The end total is GetXpRequired for the current level plus CurrentXP. The start total
		// removes this gauntlet's gathered XP, so 1000 + 200 with 300 gathered animates from 900
		// to 1200.
		uint endTotalXp = PlayerStats.instance.GetXpRequired(PlayerStats.instance.CurrentLevel) + PlayerStats.instance.CurrentXP;
		float endLevel = PlayerStats.instance.GetPlayerLevel(endTotalXp);
		
		uint startTotalXp = endTotalXp - GatheredLoot.instance.XP;
		float startLevel = PlayerStats.instance.GetPlayerLevel(startTotalXp);
		
		float expAnimValue = (float)startTotalXp;
		float expAnimEnd = (float)endTotalXp;
		float expAnimDelta = expAnimEnd - expAnimValue;
		do
		{
			float levelAnim = PlayerStats.instance.GetPlayerLevel((uint)expAnimValue);
			
			m_levelText.Text = "Lvl: " + Mathf.FloorToInt(levelAnim).ToString();
			// The meter shows only the fractional part of the level, so 5.4 fills it to 0.4.
			m_expMeter.Value = levelAnim - Mathf.FloorToInt(levelAnim);
			
			// Each frame adds deltaTime/2.5 of the whole gap, so the count finishes in about 2.5
			// seconds at any frame rate. A 300 XP gap at 60 fps adds 2 per frame. The do-while
			// writes the labels at least once, even when no XP was gathered.
			float gain = ( Time.deltaTime * expAnimDelta ) / 2.5f; 
			expAnimValue +=  gain; 
			
			m_expText.Text = string.Format("{0:n0}", (int)expAnimValue);
		
			yield return null;
		}while(expAnimValue < expAnimEnd);
		
		// Level-up is judged on whole levels: 4.8 to 5.1 opens the popup, but 5.1 to 5.9 does not.
		// The level text and HP gained are saved to the persistent cache before the popup is
		// instantiated.
		if(Mathf.FloorToInt(startLevel) != Mathf.FloorToInt(endLevel))
		{
			SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("LEVELUP_LEVEL_TEXT",
			Mathf.FloorToInt(endLevel).ToString());
        	SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("LEVELUP_HITPOINTS_GAINED_TEXT",
			(PlayerStats.instance.BasePlayerHPAtLevel(Mathf.FloorToInt(endLevel)) - PlayerStats.instance.BasePlayerHPAtLevel(Mathf.FloorToInt(startLevel))).ToString());
			
			GameObject levelUpPopup = Instantiate(m_levelUpPopUpPrefab) as GameObject;
			PaperDollUtility.AttachChild(levelUpPopup, transform, true);
		}
	}	

	
	
	public IEnumerator SetupGauntletCompletedMenu()
	{
		if(m_gatheredLootScrollList == null)
		{
			Debug.LogWarning("CombatVictoryMenuScript::SetupVictoryMenu failed.  No scroll list provided.");
			 yield break;
		}
		
		// PlayXP is started by name because ContinuePressed stops it with StopCoroutine("PlayXP"),
		// which only affects coroutines started by name. It runs alongside the card filling below.
		StartCoroutine("PlayXP");
		
		if(m_key != null)
		{
			m_key.SetActiveRecursively(GatheredLoot.instance.key != EKeyPiece.None);
		}
		else
		{
			Debug.LogWarning("CombatLootMenuScript::SetupGauntletCompletedMenu failed.  No key icon provided.  Please provide key icon to " + gameObject.name);
		}
		
		//Clear any old stuff
		m_gatheredLootScrollList.Clear();
		m_gatheredLootScrollList.Reframe();
		
		foreach (EquipmentInstance equipment in GatheredLoot.instance.equipment)
		{
			BaseEquipmentCard equipmentCard = null;
			// CreateCard returns its card through the callback. Yielding on it waits until it
			// finishes, so equipmentCard is set before the next line uses it.
			yield return StartCoroutine(ItemCardHelper.instance.CreateCard(equipment,
			delegate(BaseEquipmentCard value)
			{
				equipmentCard = value;
			}));
			
           equipmentCard.EnableEquipping(false);
		
			//Place it in our scroll list
			m_gatheredLootScrollList.AddObject(equipmentCard.gameObject);
			m_gatheredLootScrollList.Reframe();
			
			yield return null;
		}
		
		foreach(int consumableID in GatheredLoot.instance.consumables)
		{
			GameObject cardObject = Instantiate(m_consumableCardPrefab.gameObject) as GameObject;
			ConsumableCard card = cardObject.GetComponent<ConsumableCard>();
			// Each ID becomes its own one-count instance, so repeated IDs show as separate cards.
			ConsumableInstance instance = new ConsumableInstance();
			instance.Uid = consumableID;
			instance.Count = 1;
            card.SetupCard(instance);
            card.EnableUse(false);

			m_gatheredLootScrollList.AddObject(cardObject);
			m_gatheredLootScrollList.Reframe();
			
			yield return null;
		}

	}

	public void ContinuePressed()
	{
		GatheredLoot.instance.ClearGatheredXp();
		// Stopping PlayXP cuts off any animation still running, including its level-up popup step.
		StopCoroutine("PlayXP");
		StartCoroutine(PlayOutro());

	}
	
	IEnumerator PlayOutro()
	{
		if (CurrentGauntlet.instance.gauntlet.levelData == null)
		{
			yield break;
		}
		
		BriteviaItemCatalog.Item nextItem = null;
		TreasureCard nextTreasureCard = null;
		GameObject nextGameObject = null;
		// Only the label total grows here; GatheredLoot's SoftCurrency is read but not changed.
		int softCurrency = GatheredLoot.instance.SoftCurrency;
		
		foreach(BriteviaItemCatalog.Item item in m_gatheredLootScrollList.Items)
		{
			nextItem = item;
			nextGameObject = nextItem.gameObject;
			nextTreasureCard = nextGameObject.GetComponent<TreasureCard>() as TreasureCard;
			
			// Only items with a TreasureCard are animated. Other cards are skipped without
			// waiting.
			if(nextTreasureCard)
			{ 
				iTween.MoveTo(nextGameObject, m_softCurrencyText.transform.position, TREASURE_TO_GOLD_TIME);
				iTween.ScaleTo(nextGameObject,new Vector3(0,0,0), TREASURE_TO_GOLD_TIME);
				
				yield return new WaitForSeconds(TREASURE_TO_GOLD_TIME);
				
				softCurrency += nextTreasureCard.GetTreasureSoftCurrencyWorth();
				m_softCurrencyText.Text = softCurrency.ToString();
				iTween.ScaleFrom(m_softCurrencyText.gameObject, new Vector3(2,2,2), TREASURE_TO_GOLD_TIME/3);

			}
			
		}
		
		yield return new WaitForSeconds(TREASURE_TO_GOLD_TIME);
		
		
		// currentRound is zero-based: with 3 entries in levelData, only round 2 leads to the save
		// and scene load. Any other round just logs and stays here.
		if(CurrentGauntlet.instance.gauntlet.currentRound == CurrentGauntlet.instance.gauntlet.levelData.Count - 1)
		{	
			//We've completed the last round, so the gauntlet has been won.
			LoadingScreen.instance.Open();
			// Waits one frame after opening the loading screen before the loading work below.
			yield return null;

            LevelLoader.instance.LoadNextGauntlet();
			CurrentGauntlet.instance.clearUsedPOIList();

			PlayerInventory.instance.GetAllGatheredEquipment();

            GauntletCard.fightStarted = false;
            SaveManager.Save(GlobalData.kSaveName);
            InitialGameSetup.m_Initialized = false;
			
			LevelLoader.instance.FreeEnemy();
			
			Application.LoadLevel("blankInventory");			
		}	
		else
		{
			Debug.LogError("GauntletCompleteMenuScript::ContinuePressed() was hit even though we didn't finish the gauntlet!  This is bad.");
		}
	}


}
