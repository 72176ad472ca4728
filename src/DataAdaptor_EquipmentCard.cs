using UnityEngine;

/// \ingroup UI
/// \interface DataAdaptor_EquipmentCard
/// \brief Adapt data objects into as EquipmentInstance to view to bind to an EquipmentCard.
/// \details Copies the data fields of an object of type EquipmentInstance to the data fields of an EquipmentCard object.
//  Note: Used to display Equipment (Armament or Charm) in the Inventory interface.
[System.Serializable]
[ UnityEngine.AddComponentMenu("")]
public class DataAdaptor_EquipmentCard : DataAdaptorBase
{
    public ArmamentCard armamentCard;
    public CharmCard charmCard;

    /// \fn DataAdaptor_EquipmentCard::SetData(object data)
    /// \param data The data to be used to set up the mapping.
    /// \brief Overides the DataAdaptorBase::SetData() method.  Sets the properties on this object from an object of type EquipmentInstance.

	public override void SetData( object data )
    {
        // The cast throws if data is not an EquipmentInstance; the item's base type then decides
        // which card shows it.
        EquipmentInstance eInstance = (EquipmentInstance)data;
        // Trinkets go to the charm card only when one is assigned; anything else, including a
        // trinket with no charm card, goes to the armament card. The other card is hidden and
        // never reactivated here.
        if (charmCard != null && eInstance.baseType.type == EItemType.eIT_Trinket)
        {
            charmCard.SetupCard(eInstance);
            if (armamentCard != null)
                armamentCard.gameObject.SetActiveRecursively(false);
        }
        else if (armamentCard != null)
        {
            armamentCard.SetupCard(eInstance);
            if (charmCard != null)
                charmCard.gameObject.SetActiveRecursively(false);
        }  
        
    } 

}
