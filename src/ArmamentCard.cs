/*
 * Specialises the equipment card for shields, weapons and armor. SetupCard picks the 3D model
 * anchor by item type before running the base setup, so the model loads under that anchor. It then
 * shows a weak badge for weapons and places the main stat's icon. SetupStats also writes the
 * rounded base stat value. Update3dModel turns weapons about z and shields about their own
 * rotation axis by one degree on each call, and leaves armor still.
 */
using UnityEngine;

public class ArmamentCard : BaseEquipmentCard
{
	public BriteviaText				m_mainStatText;
	public Transform			m_mainStatIconPosition;
	public BriteviaText				m_mainStatTypeName;
	
	public Transform			m_weaponTransform;
	public Transform			m_shieldTransform;
	public Transform			m_torsoTransform;


	public GameObject			m_weakBadge;

	// Use this for initialization
	void Start ()
	{
		if( m_weakBadge != null )
			m_weakBadge.SetActiveRecursively(false);
	}

	protected override void Update3dModel()
	{
		if( m_equipment == null || m_3dModel == null)
			return;
		
		switch(m_equipment.baseType.type)
		{
			case EItemType.eIT_Armor:
			{
			}
			break;
			
			case EItemType.eIT_WeaponBase:
			{
				Vector3 euler = m_3dModel.transform.localRotation.eulerAngles;
				// Adds one degree around z on each call, so the spin speed depends on how often
				// this is called.
				m_3dModel.transform.localRotation	= Quaternion.Euler(new Vector3(euler.x, euler.y, euler.z + 1.0f));
			}
			break;
			
			case EItemType.eIT_Shield:
			{
				float angle;
				Vector3 axis;
				// Splits the current rotation into angle and axis, then rebuilds it one degree
				// further about the same axis.
				m_3dModel.transform.localRotation.ToAngleAxis(out angle, out axis);
				m_3dModel.transform.localRotation	= Quaternion.AngleAxis(angle + 1.0f, axis);
			}
			break;
		}
	}

	public override void ViewFullStats()
	{
		base.ViewFullStats();
	}
	
	public override void AutoPurchase()
	{
		base.AutoPurchase();
	}

	public override void SetupStats()
	{
		base.SetupStats();
		
		// The value is rounded to the nearest integer for display: a base stat of 7.4 shows as
		// "7".
		int mainStat = Mathf.RoundToInt(Equipment.GetBaseStat().Value);
		if( m_mainStatText != null )
			m_mainStatText.Text 	= ""+mainStat;
	}

	public override void SetupCard(EquipmentInstance equipment)
	{

		// This must come before base.SetupCard, because Load3DModel parents the model to
		// m_3dModelPosition. Item types not listed keep whatever anchor was set before.
		switch(equipment.baseType.type)
		{
		case EItemType.eIT_Shield:
			m_3dModelPosition 	= m_shieldTransform;
			break;
			
		case EItemType.eIT_WeaponBase:
			m_3dModelPosition 	= m_weaponTransform;
			break;
			
		case EItemType.eIT_Armor:
			m_3dModelPosition 	= m_torsoTransform;
			break;
		}
		
		base.SetupCard(equipment);

		if( m_mainStatTypeName != null )
			m_mainStatTypeName.Text 					= "";
		
		if( equipment.baseType.type == EItemType.eIT_WeaponBase && m_weakBadge != null )
		{
			// Only weapons update the badge. For other types it stays as Start or an earlier call
			// left it.
			bool armorIsWeak = PlayerStats.instance.IsWeaponWeak(equipment);
			if( armorIsWeak )
				m_weakBadge.SetActiveRecursively(true);
			else
				m_weakBadge.SetActiveRecursively(false);
		}
		
		// Clears the icon from any previous setup. It then clones the base stat's icon, reading
		// m_equipment, which base.SetupCard has just assigned.
		PaperDollUtility.DestroyChildren(m_mainStatIconPosition);
		PaperDollUtility.InstantiateChild(m_statIcons.GetIcon(m_equipment.GetBaseStat().type).gameObject, m_mainStatIconPosition, false);
	}

}
