/*
 * Lazily created singleton that caches gauntlet menu data in a kTiers by kGauntlets grid, along
 * with the elemental gauntlet records. ResetGauntletList rebuilds both. For each tier and mission
 * cell, it counts the TierDatabase enemy slots that are not None. The getters call it on first
 * use.
 */
using System.Collections.Generic;

public class GauntletList
{
	public const int kTiers = 4;
	public const int kGauntlets = 4;
	public const int kBehemothMission = 3;

	private static GauntletList m_instance = null;
	public static GauntletList instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = new GauntletList();
			}
			return m_instance;
		}
	}

	private CachedGauntletMenuData[,] m_menuData = null;

	public DataBundleRecordTable elementalGauntletTable = "ElementalGauntlets";
	private List<ElementalGauntlet> m_elementalGauntlets = null;

	// The gauntlets with an elemental weakness; the menu may clear entries, the next reset reads them again.
	public List<ElementalGauntlet> elementalGauntlets
	{
		get
		{
			if(m_elementalGauntlets == null)
			{
				ResetGauntletList();
			}
			return m_elementalGauntlets;
		}
	}

	// Rebuilds the menu data of every gauntlet.
	public void ResetGauntletList()
	{
		// A fresh list is read from the table, so any entries the menu cleared come back.
		m_elementalGauntlets = new List<ElementalGauntlet>(elementalGauntletTable.EnumerateRecords<ElementalGauntlet>());
		m_menuData = new CachedGauntletMenuData[kTiers, kGauntlets];
		for(int tier = 0; tier < kTiers; ++tier)
		{
			for(int gauntlet = 0; gauntlet < kGauntlets; ++gauntlet)
			{
				m_menuData[tier, gauntlet] = new CachedGauntletMenuData();
			}
		}
		foreach(TierData tierData in TierDatabase.iter())
		{
			// Rows outside the 4 by 4 grid are skipped instead of indexing out of range.
			if(tierData.Tier < 0 || tierData.Tier >= kTiers || tierData.Mission < 0 || tierData.Mission >= kGauntlets)
			{
				continue;
			}
			CachedGauntletMenuData data = m_menuData[tierData.Tier, tierData.Mission];
			foreach(EEnemyType enemy in new EEnemyType[] { tierData.Enemy0, tierData.Enemy1, tierData.Enemy2, tierData.Enemy3, tierData.Enemy4 })
			{
				if(enemy != EEnemyType.None)
				{
					// Rows that share a cell add up: rows with 3 and 2 enemies give that cell a
					// NumFights of 5.
					++data.NumFights;
				}
			}
		}
	}

	// The seasons of a tier replay the same gauntlets.
	public CachedGauntletMenuData GetGauntletMenuData(int tier, int season, int gauntlet)
	{
		if(m_menuData == null)
		{
			ResetGauntletList();
		}
		// The season is unused, so every season of a tier returns the same cell; a tier or
		// gauntlet outside 0 to 3 throws.
		return m_menuData[tier, gauntlet];
	}
}
