/*
 * Runs a timed scavenge round. StartScavenge sets a countdown from the combat numbers table, and
 * Update runs it down each frame and reports the round won at zero. While time is left, clicking a
 * point of interest not yet used in the current gauntlet marks it used and pays one reward from
 * GiveLoot, shown as floating text over the point. Until the tutorial is recorded complete, the
 * countdown is longer and a coroutine may attach a tutorial text to a free point; the next
 * successful click removes it.
 */
using System.Collections;
using UnityEngine;

public class ScavengeGrabManager : MonoBehaviour
{
	/// <summary>
	/// Set by the latest Awake; cleared only if the object destroyed is still the registered one.
	/// </summary>
	private static ScavengeGrabManager mInstance = null;

	/// <summary>
	/// Seconds left; above zero means scavenging is on, and Update counts it down.
	/// </summary>
	public float grabTimeLeft = 0.0f;

	public static bool Exists()
	{
		return mInstance != null;
	}

	public static ScavengeGrabManager Get()
	{
		return mInstance;
	}

	void Awake()
	{
		mInstance = this;
	}

	void OnDestroy()
	{
		if (mInstance == this)
		{
			mInstance = null;
		}
	}

	public const string kRewardTextPrefab = "Scavenge/RewardText";
	public const string kTutorialTextPrefab = "Scavenge/TutorialText";

	private GameObject mTutorialText = null;

	public void StartScavenge()
	{
		grabTimeLeft = CombatNumbersTable.instance.GetValue(ECombatNumber.Scavenge_GrabLength);
		SceneObjectsSpawner.CreateSceneObjectSpawner(ESceneObjects.ScavangePOIPointer);
		if (!ApplicationSettings.instance.ScavengingTutorialComplete)
		{
			// The tutorial lengthens the round, e.g. a length of 10 with a scale of 1.5 gives 15
			// s.
			grabTimeLeft *= CombatNumbersTable.instance.GetValue(ECombatNumber.Scavenge_TutorialLengthScale);
			SceneObjectsSpawner.CreateSceneObjectSpawner(ESceneObjects.ScavengeCameraTutorial);
			StartCoroutine(ShowTutorialText());
		}
		Debug.Log("Scavenging for " + grabTimeLeft + " s");
	}

	// A point not yet taken, once it may be clicked and if none has been taken in the while, gets a pointing text.
	private IEnumerator ShowTutorialText()
	{
		// Counted now so that a point taken during the wait cancels the tutorial text.
		int usedAtStart = CurrentGauntlet.instance.usedPOIs.Count;
		yield return new WaitForSeconds(CombatNumbersTable.instance.GetValue(ECombatNumber.Scavenge_TimeTillTutorialText));
		// Waits frame by frame until the points exist and can be clicked, or the round ends.
		while (IsScavenging() && (!POIManager.Exists() || POIManager.instance.poiClickDisabled))
		{
			yield return null;
		}
		if (!IsScavenging() || CurrentGauntlet.instance.usedPOIs.Count != usedAtStart)
		{
			yield break;
		}
		foreach (GameObject point in POIManager.instance.PointsOfInterest)
		{
			if (!CurrentGauntlet.instance.usedPOIs.Contains(point.name))
			{
				mTutorialText = Instantiate(Resources.Load(kTutorialTextPrefab)) as GameObject;
				mTutorialText.GetComponent<ScavengeTutorialTextController>().poiToAttachTo = point;
				yield break;
			}
		}
	}

	// Takes the point's loot if the scavenging is on and the point was not taken before in this gauntlet.
	public bool OnPOIClicked(GameObject poi)
	{
		if (!IsScavenging() || CurrentGauntlet.instance.usedPOIs.Contains(poi.name))
		{
			return false;
		}
		CurrentGauntlet.instance.usedPOIs.Add(poi.name);
		CurrentGauntlet.instance.scavangePointsCollected++;
		string reward = GiveLoot();
		Debug.Log("Scavenged " + poi.name + ": " + reward);

		GameObject rewardText = Instantiate(Resources.Load(kRewardTextPrefab)) as GameObject;
		rewardText.GetComponent<BriteviaText>().Text = reward;
		Camera hudCamera = HUDVisible.instance.cameraObject.GetComponent<Camera>();
		// Maps the point's centre through the main camera's viewport into the HUD camera's world
		// space, so the text sits over the point.
		rewardText.transform.position = hudCamera.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(poi.collider.bounds.center));
		if (mTutorialText != null)
		{
			Destroy(mTutorialText);
		}
		return true;
	}

	// Death Diamonds by chance; else, by the tier's chances, a health vial or a charm; else skulls: an average
	// scavenge gathers as many as the enemy had hit points, twice as many with the skulls doubler.
	private string GiveLoot()
	{
		CombatNumbersTable numbers = CombatNumbersTable.instance;
		// Clamped to 0-3 and added to the Tier1 entry to pick one of four per-tier chances; e.g.
		// tier 5 uses Tier1 + 3.
		int tier = (int)Mathf.Clamp(CurrentGauntlet.instance.gauntlet.tier, 0, 3);
		if (Random.value < numbers.GetValue(ECombatNumber.Scavenge_ChanceForHC))
		{
			int hard = (int)numbers.GetValue(ECombatNumber.Scavence_HCDropAmmount);
			GatheredLoot.instance.HardCurrency += hard;
			return "+" + hard + " " + StringUtils.GetStringFromStringTag("Store_DeathDiamonds");
		}
		// Each kind gets a fresh roll, so a later kind is tried only after every earlier roll
		// missed.
		if (Random.value < numbers.GetValue(ECombatNumber.Scavenge_HealDropChanceTier1 + tier))
		{
			// The first consumable with positive hp is given; if none has any, the charm roll
			// follows.
			foreach (ComponentData consumable in ConsumableDatabase.consumableTable.EnumerateRecords<ComponentData>())
			{
				if (consumable.hp > 0)
				{
					GatheredLoot.instance.consumables.Add(consumable.UID);
					return consumable.itemNameLookup.GetStringFromStringRef();
				}
			}
		}
		if (Random.value < numbers.GetValue(ECombatNumber.Scavenge_CharmDropChanceTier1 + tier))
		{
			EquipmentData[] charms = EquipmentDatabase.instance.accessoryTable.InitializeRecords<EquipmentData>();
			EquipmentInstance charm = new EquipmentInstance();
			charm.baseType = charms[Random.Range(0, charms.Length)];
			charm.rarity = EquipmentInstance.kCommonStart;
			charm.level = EquipmentInstance.ItemLevelForRarity(ERarity.Common);
			charm.SetupComponents(ERarity.Common);
			charm.isNew = true;
			GatheredLoot.instance.equipment.Add(charm);
			return charm.FullName();
		}
		// E.g. 300 enemy hit points over an average grab count of 10 give 30 skulls, or 60 with a
		// doubler of 2.
		float skulls = CurrentGauntlet.instance.GetCurrentLevelData().Value.gauntletEnemy.hitPoints / numbers.GetValue(ECombatNumber.Scavenge_AverageGrabCount);
		if (StoreData.Instance.m_DidPurchaseScavengedSkullsDoubler)
		{
			skulls *= numbers.GetValue(ECombatNumber.Doubler_ScavengedSkulls);
		}
		GatheredLoot.instance.SoftCurrency += Mathf.RoundToInt(skulls);
		return "+" + Mathf.RoundToInt(skulls) + " " + StringUtils.GetStringFromStringTag("Store_Skulls");
	}

	public bool IsScavenging()
	{
		return grabTimeLeft > 0.0f;
	}

	void Update()
	{
		if (grabTimeLeft > 0.0f)
		{
			grabTimeLeft -= Time.deltaTime;
			// Fires once per round: after this, Update does nothing until StartScavenge sets a new
			// time.
			if (grabTimeLeft <= 0.0f)
			{
				LevelLoader.instance.OnRoundWon();
			}
		}
	}
}
