public class CharmCard : BaseEquipmentCard
{
}
