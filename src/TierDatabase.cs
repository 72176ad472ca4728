/*
 * Enumerates every TierData record of the Tiers table.
 */
using System.Collections.Generic;

public static class TierDatabase
{
	public static DataBundleRecordTable tierTable = "Tiers";

	public static IEnumerable<TierData> iter()
	{
		return tierTable.EnumerateRecords<TierData>();
	}
}
