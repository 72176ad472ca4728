using UnityEngine;

// A card in the store's list: shows its StoreItemData's price.
public class StoreCard : MonoBehaviour
{
	public BriteviaText CardPriceText;

	private StoreItemData m_cardData;
	public StoreItemData CardData { get { return m_cardData; } }

	public void UpdateCardStats(StoreItemData cardData)
	{
		m_cardData = cardData;
		if(CardPriceText != null)
		{
			if(cardData.hardCost > 0)
				CardPriceText.Text = cardData.hardCost.ToString() + "▼";
			else if(cardData.softCost > 0)
				CardPriceText.Text = cardData.softCost.ToString() + "▲";
			else
				CardPriceText.Text = string.Empty;
		}
	}
}
