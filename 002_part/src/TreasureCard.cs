// The card of a treasure found in a gauntlet: its worth in soft currency, counted in when the gauntlet completes.
public class TreasureCard : ItemCard
{
	public int m_softCurrencyWorth;

	public int GetTreasureSoftCurrencyWorth()
	{
		return m_softCurrencyWorth;
	}
}
