/// <summary>
/// An equipment card type that adds nothing to BaseEquipmentCard.
/// </summary>
public class CharmCard : BaseEquipmentCard
{
}
