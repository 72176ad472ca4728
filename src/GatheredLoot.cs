/*
 * Lazily created singleton that collects gathered XP, currencies, a key piece, equipment and
 * consumables. GiveXP also credits XP to the player's stats right away. The two clear methods
 * reset either XP alone or everything.
 */
using System.Collections.Generic;
using UnityEngine;

public class GatheredLoot
{
	private static GatheredLoot m_instance = null;
	public static GatheredLoot instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = new GatheredLoot();
			}
			return m_instance;
		}
	}

	public uint XP = 0;
	public int HardCurrency = 0;
	public int SoftCurrency = 0;
	public EKeyPiece key = EKeyPiece.None;
	public List<EquipmentInstance> equipment = new List<EquipmentInstance>();
	public List<int> consumables = new List<int>();

	// Experience counts for the player at once, more with the XP doubler; the gauntlet's tally shows it later.
	public void GiveXP(uint xp)
	{
		if(StoreData.Instance.m_DidPurchaseExperiencePointsDoubler)
		{
			// The doubler multiplier comes from the combat numbers table and the result is
			// rounded: 15 XP at 2.0 gives 30.
			xp = (uint)Mathf.RoundToInt(xp * CombatNumbersTable.instance.GetValue(ECombatNumber.Doubler_ExperiencePoints));
		}
		XP += xp;
		PlayerStats.instance.AddXP(xp);
	}

	public void ClearGatheredXp()
	{
		XP = 0;
	}

	public void ClearAllGatheredLoot()
	{
		XP = 0;
		HardCurrency = 0;
		SoftCurrency = 0;
		key = EKeyPiece.None;
		equipment.Clear();
		consumables.Clear();
	}
}
