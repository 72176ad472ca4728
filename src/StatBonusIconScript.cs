/*
 * Maps stat types to sprite templates assigned in the inspector. GetIcon returns the field for the
 * given stat type, or null for types it does not handle. BaseEquipmentCard clones the returned
 * sprite's object into its stat slots.
 */
using UnityEngine;

public class StatBonusIconScript : MonoBehaviour
{
	#region ugui
	/// <summary>
	/// Some names differ from their stat types: m_meleeProc serves CritChance, m_damage serves
	/// BaseDamage and m_blockValue serves Block.
	/// </summary>
	public BriteviaSprite			m_hitPoints;
	public BriteviaSprite			m_damage;
	public BriteviaSprite			m_meleeProc;
	public BriteviaSprite			m_AC;
	public BriteviaSprite			m_blockValue;
	
	public BriteviaSprite			m_fireDamage;
	public BriteviaSprite			m_fireProc;
	public BriteviaSprite			m_shockDamage;
	public BriteviaSprite			m_shockProc;
	public BriteviaSprite			m_poisonDamage;
	public BriteviaSprite			m_poisonProc;
	
	public BriteviaSprite			m_xpBonus;
	public BriteviaSprite			m_rageBonus;
	public BriteviaSprite			m_moneyBonus;
	public BriteviaSprite			m_findBonus;
	#endregion
	
	public BriteviaSprite GetIcon(EStatType statType)
	{
		// Each case returns straight away, so the break after each return is never reached.
		switch (statType)
		{
			case (EStatType.HP):
			{
				return m_hitPoints;
			}
			break;
			
			case (EStatType.AC):
			{
				return m_AC;
			}
			break;
			
			case (EStatType.Block):
			{
				return m_blockValue;
			}
			break;
			
			case (EStatType.CritChance):
			{
				return m_meleeProc;
			}
			break;
			
			case (EStatType.BaseDamage):
			{
				return m_damage;
			}
			break;
			
			case (EStatType.FireDamage):
			{
				return m_fireDamage;
			}
			break;
			
			case (EStatType.FireProc):
			{
				return m_fireProc;
			}
			break;
			
			case (EStatType.ShockDamage):
			{
				return m_shockDamage;
			}
			break;
			
			case (EStatType.ShockProc):
			{
				return m_shockProc;
			}
			break;
			
			case (EStatType.PoisonDamage):
			{
				return m_poisonDamage;
			}
			break;
			
			case (EStatType.PoisonProc):
			{
				return m_poisonProc;
			}
			break;
			
			case (EStatType.XPBonus):
			{
				return m_xpBonus;
			}
			break;
			
			case (EStatType.RageBonus):
			{
				return m_rageBonus;
			}
			break;
			
			case (EStatType.MoneyBonus):
			{
				return m_moneyBonus;
			}
			break;
			
			case (EStatType.FindBonus):
			{
				return m_findBonus;
			}
			break;
		}

		// Returned for RadiationDamage, RadiationProc, ReactiveDamage and any other value without
		// a case. A listed type whose field is unassigned also yields an empty reference.
		return null;
	}
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
