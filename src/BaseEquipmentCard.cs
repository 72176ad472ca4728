/*
 * Fills an equipment card from an EquipmentInstance and manages its 3D model. SetupCard stores the
 * instance, then SetupStats writes the name, worth and up to three extra stat slots with icons.
 * Load3DModel runs as a coroutine when the item is not locked. SetTags and SetupElementalFx toggle
 * the tags and at most one elemental effect. Purchase and full-stats actions are not handled here;
 * they stash data in the persistent data cache or send named actions and sounds. Most methods read
 * Equipment, so SetupCard or the Equipment setter must run before them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class BaseEquipmentCard : ItemCard 
{
	/// <summary>
	/// Chooses which transform set ItemCardTransform applies when Load3DModel builds the model
	/// pieces.
	/// </summary>
	public enum CardType
	{
		Big,
		Small,
		MainMenu,
	};
	
	public CardType				cardType					= CardType.Big;
	
	public BriteviaButton			m_equipButton;
	public BriteviaButton			m_purchaseButton;
	public BriteviaText				m_purchaseButtonText;
	public StatBonusIconScript 	m_statIcons;
	
	public BriteviaText				m_levelText;
	
	/// <summary>
	/// These three arrays are used in parallel: one index is one display slot, filled in order by
	/// SetupStats.
	/// </summary>
	public BriteviaText[]			m_procStatsText				= new BriteviaText[3];
	public BriteviaText[]			m_statsText					= new BriteviaText[3];
	public Transform[]		 	m_statIconPositions			= new Transform[3];
	
	
	/// <summary>
	/// Set by SetupCard and read by the model loading and by ArmamentCard.
	/// </summary>
	protected	EquipmentInstance	m_equipment;
	
	public EquipmentInstance	Equipment { get{return m_equipment;} set{m_equipment = value;} }
	
	public GameObject		 	m_newItemTag;
	public GameObject		 	m_equippedTag;
	public GameObject			m_badgeTopRight;

	public GameObject			fireFx;
	public GameObject			shockFx;
	public GameObject			poisonFx;
	public GameObject			allFx;

	public GameObject			fireAndShockFx;
	public ParticleSystem		m_coloredRarityParticles;
	
	public BriteviaSprite			m_boundingRect;
	
	public BriteviaSprite			m_cardBackground;
	
	protected override void Update ()
	{
		base.Update();
	}

	public virtual void SetupStats()
	{
		for( int i = 0; i < 3; i++)
		{
			if( m_statsText[i] != null )
				m_statsText[i].Text			= string.Empty;
			// The proc array is length-checked because an inspector may size it smaller than the
			// stat loop assumes.
			if( m_procStatsText.Length > i )
				if (m_procStatsText[i] != null)
					m_procStatsText[i].Text 	= string.Empty;
		}
		
		// Every slot is hidden and emptied first, and only slots that receive a stat below are
		// shown again.
		foreach (Transform iconPosition in m_statIconPositions)
		{
			if( iconPosition == null )
				continue;
			
			PaperDollUtility.EnableRenderer(iconPosition, false);
			PaperDollUtility.DestroyChildren(iconPosition);
			iconPosition.parent.gameObject.SetActiveRecursively(false);
		}

		SetItemName			(Equipment.FullName());
		if( m_levelText != null )
		m_levelText.Text 		= "" + Equipment.GetItemWorth();

		// Counts the filled slots, so the stats pack into slots 0, 1, 2 in enum order.
		int dValStatPlace = 0;
		// Set card item stats
		for(int eStatIterator=0; eStatIterator<23; ++eStatIterator)
		{
			// Walks stat type values 0 to 22. The base stat is skipped because it is not shown in
			// these slots; ArmamentCard shows it separately as the main stat.
			if (Equipment.GetBaseStat().type == (EStatType)eStatIterator)
				continue;
			
			StatDescription statDesc = Equipment.GetStatDescription((EStatType)eStatIterator);
			// Only positive stats take a slot. A stat beyond the array length still advances the
			// counter but displays nothing.
			if (statDesc.Value > 0)
			{
				if( m_statsText.Length > dValStatPlace && m_statsText[dValStatPlace] != null)
					m_statsText[dValStatPlace].Text 	= statDesc.ValueText;
				
				if (eStatIterator == (int)EStatType.FireDamage ||
					eStatIterator == (int)EStatType.ShockDamage ||
					eStatIterator == (int)EStatType.PoisonDamage ||
					eStatIterator == (int)EStatType.RadiationDamage)
				{
					// The next enum value is treated as the matching proc, and it shares the
					// damage stat's slot. For example, fire damage 5 and fire proc 10 put both
					// texts in slot 0, and the next stat goes to slot 1.
					EStatType type = (EStatType)(eStatIterator + 1);
					StatDescription procDesc = Equipment.GetStatDescription(type);
					
					if (procDesc.Value > 0)
					{
						if( m_procStatsText.Length > dValStatPlace && m_procStatsText[dValStatPlace] != null)
							m_procStatsText[dValStatPlace].Text 	= procDesc.ValueText;
						// Skipping the proc here stops it taking a slot of its own. When the proc
						// is zero it is not skipped, but its value fails the check above anyway.
						eStatIterator++;
					}
				}
				
				if( m_statIconPositions.Length > dValStatPlace && m_statIconPositions[dValStatPlace] != null)
				{
					m_statIconPositions[dValStatPlace].parent.gameObject.SetActiveRecursively(true);
					// Only the damage stat's icon is placed. The sprite from StatBonusIconScript
					// is a template that is cloned under the slot.
					BriteviaSprite soonToBeDestroyedSprite = m_statIcons.GetIcon(statDesc.type);
					if( soonToBeDestroyedSprite != null )
						PaperDollUtility.InstantiateChild(soonToBeDestroyedSprite.gameObject, m_statIconPositions[dValStatPlace], false);
					else
						Debug.LogWarning("BaseEquipmentStat::SetupCard icon sprite for " + statDesc.type + " not found.");
				}
				
				dValStatPlace++;
			}
		}
	}

	public virtual void SetupCard(EquipmentInstance equipment)
	{
		Equipment = equipment;

		// SetupStats runs right after Equipment is set, because it reads it.
		SetupStats();

		// Locked items get no 3D model.
		if( !Equipment.IsLocked() )
			StartCoroutine(Load3DModel());

		SetTags();
		
		SetupElementalFx();
		
		SetItemType(equipment.baseType.GetTypeName(), string.Empty);
	}
		
	private void SetupElementalFx()
	{
		// All effects are switched off first, so at most one is active afterwards.
		if (fireFx)
			PaperDollUtility.SetActiveAndRenderer(fireFx, false);
		if (poisonFx)
			PaperDollUtility.SetActiveAndRenderer(poisonFx, false);
		if (shockFx)
			PaperDollUtility.SetActiveAndRenderer(shockFx, false);
		if (allFx)
			PaperDollUtility.SetActiveAndRenderer(allFx, false);
		if (fireAndShockFx)
			PaperDollUtility.SetActiveAndRenderer(fireAndShockFx, false);
		
		float fireDamage	= Equipment.GetStatDescription(EStatType.FireDamage).Value;
		float fireProc		= Equipment.GetStatDescription(EStatType.FireProc).Value;
		
		float poisonDamage	= Equipment.GetStatDescription(EStatType.PoisonDamage).Value;
		float poisonProc	= Equipment.GetStatDescription(EStatType.PoisonProc).Value;
		
		float shockDamage	= Equipment.GetStatDescription(EStatType.ShockDamage).Value;
		float shockProc		= Equipment.GetStatDescription(EStatType.ShockProc).Value;
		
		
		// The checks run in priority order: all three elements, then fire with shock, then fire,
		// shock and poison alone. Fire with poison shows only the fire effect, and shock with
		// poison shows only the shock effect.
		if ((fireDamage > 0 || fireProc > 0) &&
			(poisonDamage > 0 || poisonProc > 0) &&
			(shockDamage > 0 || shockProc > 0))
		{
			if (allFx)
				PaperDollUtility.SetActiveAndRenderer(allFx, true);
		}
		else if ((fireDamage > 0 || fireProc > 0) &&
		         (shockDamage > 0 || shockProc > 0))
		{
				if (fireAndShockFx)
					PaperDollUtility.SetActiveAndRenderer(fireAndShockFx, true);
		}
		else if (fireDamage > 0 || fireProc > 0)
		{
			if (fireFx)
				PaperDollUtility.SetActiveAndRenderer(fireFx, true);
		}
		else if (shockDamage > 0 || shockProc > 0)
		{
			if (shockFx)
				PaperDollUtility.SetActiveAndRenderer(shockFx, true);
		}
		else if (poisonDamage > 0 || poisonProc > 0)
		{
			if (poisonFx)
				PaperDollUtility.SetActiveAndRenderer(poisonFx, true);
		}

	}
	
	public void TagEquipped()
	{
		if( m_equippedTag != null )
			m_equippedTag.SetActiveRecursively(PlayerEquipped.instance.IsEquipped(Equipment));
	}
	
	
	private void SetTags()
	{
		if( m_newItemTag != null )
		{
			// The new tag shows for an owned item whose level requirement is above the level last
			// viewed for its type. For example, a last viewed level of 4 and cLvlReq 5 shows the
			// tag.
			bool unlocked 					= !Equipment.IsLocked() && (EquipmentSelectMenuScript.LastViewedCharacterLevel(Equipment.baseType.type) < Equipment.baseType.cLvlReq);
			m_newItemTag.SetActiveRecursively(unlocked);
		}
		TagEquipped();
	}
	
	public void EnableEquipping(bool enable)
	{
		if( m_equipButton != null )
			PaperDollUtility.SetActiveAndRenderer(m_equipButton.gameObject, enable);
	}
	
	public void EnablePurchasing(bool enable)
	{ 
		if(m_purchaseButton)
			PaperDollUtility.SetActiveAndRenderer(m_purchaseButton.gameObject, enable);
		
		if (m_purchaseButtonText)
		{
			string purchasePrice	= "n/a";
			// The hard cost wins when both costs are set. The ▼ and ▲ glyphs mark hard and soft
			// currency, and "n/a" remains when both costs are zero.
			if( Equipment.baseType.hardCost > 0 )
				purchasePrice	= Equipment.baseType.hardCost.ToString() + "▼";
			else if( Equipment.baseType.softCost > 0 )
				purchasePrice	= Equipment.baseType.softCost.ToString() + "▲";
			
			m_purchaseButtonText.Text	= purchasePrice;
		}
	}
	
	public virtual void AutoPurchase()
	{
		// The reason, this card, its equipment and the cost are stored under fixed keys before
		// TRY_IAP_EQUIPMENTCARD is sent.
		SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("IAP_REASON","Equipment");
		SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("EQUIPMENTCARD_IAP", this);
		SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("EQUIPMENTINSTANCE_IAP", Equipment);
		
		int hardCost = Equipment.baseType.hardCost;
		int softCost = Equipment.baseType.softCost;
		
		// Stores the hard cost when it is positive, otherwise the soft cost, which may be zero.
		if( hardCost > 0 )
			SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("EQUIPMENTINSTANCE_IAP_COST",hardCost);
		else
			SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("EQUIPMENTINSTANCE_IAP_COST",softCost);
		
		BriteviaActionSender.SendBriteviaAction("TRY_IAP_EQUIPMENTCARD",gameObject,null);
	}
	
	public virtual void ViewFullStats()
	{
		// A locked item only plays a cancel sound. An owned item opens the full-stats popup, and
		// any other item goes to the purchase flow.
		if( Equipment.IsLocked() )		//player doesn't own this equipment
		{
			BriteviaSoundSender.SendBriteviaSound("SOUND_BRITEVIA_CANCEL", gameObject);
		}
		else if( PlayerInventory.instance.OwnsEquipment(Equipment.baseType.UID) )
		{		
			//view current equipment inventory stats
			BriteviaSoundSender.SendBriteviaSound("SOUND_BRITEVIA_SELECT", gameObject);
			BriteviaActionSender.SendBriteviaAction("POPUP_EQUIPMENT_FULLSTATS", gameObject, null);
		}
		else
		{
			//view item to be purchased stats
			BriteviaSoundSender.SendBriteviaSound("SOUND_BRITEVIA_SELECT", gameObject);
			BriteviaActionSender.SendBriteviaAction("EQUIPMENTCARD_IAP_PRESSED", gameObject, null);
		}
	}

	void Start()
	{
	}

	public void Unload3DModel()
	{
	}
	
	protected System.Collections.IEnumerator Load3DModel()
	{
		// Destroy is deferred by Unity, so the old model may linger until the end of the frame.
		if (m_3dModel != null)
			Destroy(m_3dModel);
		
		EItemType itemType	= m_equipment.baseType.type;
		DataBundleRecordTable equipmentTable = EquipmentDatabase.instance.GetEquipmentTable(itemType);
		DataBundleRecordHandle<EquipmentData> equipmentRecord = new DataBundleRecordHandle<EquipmentData>(equipmentTable, m_equipment.baseType.UID.ToString());
		// Yields one frame at a time until the data bundle record has loaded.
		while(!equipmentRecord.IsLoaded)
		{
			yield return null;
		}
		
		//check for model art on the record itself
		if(equipmentRecord.Data.modelArt == null)
		{
			Debug.LogWarning("Equipment with ID: " + m_equipment.baseType.UID + " contains no model art.  Please assign 3Dmodel or it won't be displayed.");
			equipmentRecord.Dispose();
			
			yield break;
		}
		yield return 0;
		
		ItemCardTransform[] cardTransforms = PaperDollUtility.GetAllComponents<ItemCardTransform>(equipmentRecord.Data.modelArt.transform);
		// When the art contains ItemCardTransform pieces, each piece is built under a generated
		// container using its transform for cardType. Pieces that opt out of this card type create
		// nothing.
		if( cardTransforms.Length > 0 )
		{
			GameObject defaultObject 			= new GameObject();
			defaultObject.name					= "[Generated]";
			defaultObject.transform.parent 		= m_3dModelPosition;
			defaultObject.transform.localScale	= Vector3.one;
			defaultObject.transform.localRotation=Quaternion.identity;
			defaultObject.transform.localPosition=Vector3.zero;
			m_3dModel							= defaultObject;
			
			foreach(ItemCardTransform pieces in cardTransforms)
			{
				pieces.Instantiate(defaultObject.transform, cardType);
			}
		}
		else
		{
			// Otherwise the whole art is cloned and fitted into m_boundingRect when one is set.
			m_3dModel = PaperDollUtility.InstantiateChild(equipmentRecord.Data.modelArt, m_3dModelPosition, false);
			if (m_boundingRect != null)
			{
				Bounds dest	= m_boundingRect.renderer.bounds;
				Bounds src	= PaperDollUtility.GetEncapsulatedBounds(m_3dModel.transform);
				// Takes the smaller ratio so both axes fit and the aspect is kept. With target
				// extents (2,1) and model extents (4,1), the ratios are 0.5 and 1, so the scale is
				// 0.5. Bounds are then measured again to recentre the scaled model.
				float boundedScaleX = dest.extents.x / src.extents.x;
				float boundedScaleY = dest.extents.y / src.extents.y;
				float scale = Mathf.Min(boundedScaleX, boundedScaleY);
				m_3dModel.transform.localScale *= scale;
				src	= PaperDollUtility.GetEncapsulatedBounds(m_3dModel.transform);
				m_3dModel.transform.position += dest.center - src.center;
			}
		}
		
		//badge on the gear?
		if(m_badgeTopRight != null)
		{
			// Removes any badge left from an earlier load. The badge is built only when its
			// localized text is non-empty.
			PaperDollUtility.DestroyChildren(m_badgeTopRight.transform);
			
			string locText = StringUtils.GetStringFromStringRef(equipmentRecord.Data.badgeTopRightTextLookup);
			if(Equipment.baseType.badgeTopRight != null && !string.IsNullOrEmpty(locText))
			{
				GameObject badgeInstance = Instantiate(equipmentRecord.Data.badgeTopRight) as GameObject;
				badgeInstance.transform.parent = m_badgeTopRight.transform;
				badgeInstance.transform.localPosition = Vector3.zero;
				
				BriteviaText[] briteviaTexts = PaperDollUtility.GetAllComponents<BriteviaText>(badgeInstance.transform);
				
				foreach (BriteviaText txtContainer in briteviaTexts)
				{
					float scale = Equipment.baseType.badgeTopRightTextScale;
					// A zero scale means the badge text keeps its prefab scale.
					if (scale != 0)
						txtContainer.transform.localScale = new Vector3(scale, scale, scale);
					txtContainer.Text	= locText;
				}
			}
		}
		
		// The record is released only after its last use of Data.
		equipmentRecord.Dispose();
		
		if( m_3dModel != null )
		{
			// Render queue 3000 matches Unity's transparent queue value.
			PaperDollUtility.SetLayer(m_3dModel.transform, 8); //LayerMask "ItemCard" is 8
			PaperDollUtility.SetRenderQueue(m_3dModel.transform, 3000);
		}
		
		// Renderers are hidden while the materials change and are enabled again once setup
		// finishes.
		PaperDollUtility.EnableRenderer(m_3dModel.transform, false);
		
		//any remaining set up from the Equipment.cs functions can go here and be sent down
		m_equipment.SetupComponentModel(m_3dModel);
		
		Renderer[] renderers = PaperDollUtility.GetAllComponents<Renderer>(m_3dModel.transform);
		foreach(Renderer rend in renderers)
		{
			// Reading rend.material gives each renderer its own material instance. Shaders tagged
			// Transparent are kept, and all others switch to the rim shader with a white rim.
			bool isTransparent = rend.material.GetTag("RenderType",true,"Nothing").Contains("Transparent");
			if( !isTransparent ) //dont mess with transparent shaders
			{
				rend.material.shader = Shader.Find("Texture/Opaque_Rim__Pulse");
				rend.material.SetColor("_RimColor", Color.white);
				rend.material.SetFloat("_Alpha", 1f);
				rend.material.SetFloat("_RimPower", 3f);
			}
		}
		
		PaperDollUtility.EnableRenderer(m_3dModel.transform, true);
		
		//if any particle systems (like Torso's taunt particles)
		PaperDollUtility.ScaleParticleSystems(m_3dModel.transform, m_3dModelPosition.localScale.x);
	}
	
	
}
