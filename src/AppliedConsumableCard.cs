/*
 * Shows one applied consumable as a card. SetupCard stores the consumable instance and takes the
 * first extra stat of a component as the card's running stat, and UpdateCard adds or subtracts
 * another component's first extra stat from that total and reformats the text.
 * ResetConsumableCardQuantity writes the count and name into the base card's name field. SetupCard
 * must run first, because every other method except Start and Update reads m_consumableInstance or
 * m_stat1.
 */
using UnityEngine;

public class AppliedConsumableCard : ItemCard
{
	public BriteviaText m_text;
	public StatDescription	m_stat1;
	
	public ParticleSystem	textSparks;
	public GameObject		removeButton;

	private ConsumableInstance m_consumableInstance;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public int GetConsumableUID(){ return m_consumableInstance.Uid; }

	public void ResetConsumableCardQuantity()
	{
		// Writes the count before the upper-cased name: a count of 3 with the name POTION gives "3
		// POTION(s)".
		SetItemName(m_consumableInstance.Count.ToString() + " " + GetName() + "(s)");
	}


	public string GetName()
	{
		// The name is looked up by the consumable's Uid, and "n/a" is returned when the database
		// has no entry for it.
		ComponentData data = ConsumableDatabase.GetComponentData(m_consumableInstance.Uid);
		if( data != null )
			return StringUtils.GetStringFromStringRef(data.itemNameLookup).ToUpper();
		
		return "n/a";
	}
	
	public int GetConsumableQuantity() { return m_consumableInstance.Count; }

	public void SetupCard( ConsumableInstance consumableInstance, ComponentInstance componentInstance)
	{
		m_consumableInstance = consumableInstance;

		m_stat1 = componentInstance.ExtraStat(0);

		if (m_stat1 != null)
		{
			m_text.Text = m_stat1.StatName + " " + m_stat1.StatName2 + " " + m_stat1.ValueText;
		}
	}

	public void UpdateCard(ComponentInstance componentInstance, bool Adding = true)
	{
		StatDescription tempStat1 = componentInstance.ExtraStat(0);
		if (tempStat1 != null)
		{
			// Adding true adds the component's value to the running total and false subtracts it:
			// a total of 10 with an incoming 5 becomes 15 or 5.
			if( Adding )
				m_stat1.Value += tempStat1.Value;
			else
				m_stat1.Value -= tempStat1.Value;

			switch(m_stat1.type)
			{
			case EStatType.HP:							//double HP is a unique case (other EStatTypes are also unique values)
			case EStatType.RageBonus:						//double Rage is a unique case (other EStatTypes are also unique values)
				// The cast truncates, so a total of 12.6 shows as "+12%".
				m_stat1.ValueText = "+" + ((int)m_stat1.Value).ToString() + "%";
				break;
				
			case EStatType.AC:
			case EStatType.Block:
			case EStatType.BaseDamage:
			case EStatType.ReactiveDamage:
			case EStatType.FireDamage:
			case EStatType.ShockDamage:
			case EStatType.RadiationDamage:
			case EStatType.PoisonDamage:
				m_stat1.ValueText = "+" + ((int)m_stat1.Value).ToString();
				break;
				
			case EStatType.CritChance:
			case EStatType.FireProc:
			case EStatType.ShockProc:
			case EStatType.RadiationProc:
			case EStatType.PoisonProc:
			case EStatType.XPBonus:
			case EStatType.MoneyBonus:
			case EStatType.FindBonus:
				// These stats round to the nearest integer, so 12.6 shows as "+13%". Stat types
				// with no case here keep their previous ValueText.
				m_stat1.ValueText = "+" + Mathf.RoundToInt(m_stat1.Value).ToString() + "%";
				break;
			}
			
			// The label is rebuilt only when the incoming component has an extra stat.
			m_text.Text = m_stat1.StatName + " " + m_stat1.StatName2 + " " + m_stat1.ValueText;
		}
	}

}
