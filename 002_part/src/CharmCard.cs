// The card of a charm (trinket): the equipment card with no main stat, its bonuses only; the prefab lays it out.
public class CharmCard : BaseEquipmentCard
{
}
