/// <summary>
/// Item card worth a set amount of soft currency, returned by its getter.
/// </summary>
public class TreasureCard : ItemCard
{
	public int m_softCurrencyWorth;

	public int GetTreasureSoftCurrencyWorth()
	{
		return m_softCurrencyWorth;
	}
}
