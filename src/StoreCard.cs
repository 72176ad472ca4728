/*
 * Fills a store card's name and price texts from item data, and keeps the data for later reads.
 */
using UnityEngine;

public class StoreCard : MonoBehaviour
{
	public BriteviaText CardNameText;
	public BriteviaText CardPriceText;

	private StoreItemData m_cardData;
	public StoreItemData CardData { get { return m_cardData; } }

	public void UpdateCardStats(StoreItemData cardData)
	{
		m_cardData = cardData;
		if(CardNameText != null)
		{
			// Trimmed, so a missing second name part leaves no trailing space.
			CardNameText.Text = (StringUtils.GetStringFromStringRef(cardData.itemNameLookup) + " " + StringUtils.GetStringFromStringRef(cardData.itemName2Lookup)).Trim();
		}
		if(CardPriceText != null)
		{
			// Hard cost wins over soft cost; an item with neither shows no price.
			if(cardData.hardCost > 0)
				CardPriceText.Text = cardData.hardCost.ToString() + "▼";
			else if(cardData.softCost > 0)
				CardPriceText.Text = cardData.softCost.ToString() + "▲";
			else
				CardPriceText.Text = string.Empty;
		}
	}
}
