/*
 * Treats the records of a named data bundle table as the members of an enum. It converts between a
 * record's position in that table's key list and a table-qualified key string, which round-trips
 * through the runtime's separator. Without a loaded DataBundleRuntime, each method logs an error
 * and returns 0 or an empty string.
 */
using UnityEngine;

[DataBundleClass]
public class DynamicEnum
{
	[DataBundleKey]
	[DataBundleField(ColumnWidth = 300)]
	public string value;


	public static int Count(string enumName)
	{
		if(DataBundleRuntime.Instance != null)
		{
			return DataBundleRuntime.Instance.GetRecordTableLength(typeof(DynamicEnum), enumName);
		}

		Debug.LogError("Cannot access dynamic enum value without loading the DataBundleRuntime.");
		return 0;
	}

	public static string FromIndex(string enumName, int index)
	{
		if(DataBundleRuntime.Instance != null)
		{
			return DataBundleRuntime.TableRecordKey(enumName, DataBundleRuntime.Instance.GetRecordKeys(typeof(DynamicEnum), enumName, false)[index]);
		}

		Debug.LogError("Cannot access dynamic enum value without loading the DataBundleRuntime.");
		return string.Empty;
	}

	public static int ToIndex(string enumValue)
	{
		if(DataBundleRuntime.Instance != null)
		{
			// A valid value splits into exactly two parts, table name then record key. Any other
			// shape logs an error and returns 0.
			string[] tableRecordParts = enumValue.Split(DataBundleRuntime.separator);
			if(tableRecordParts.Length == 2)
			{
				return DataBundleRuntime.Instance.GetRecordKeys(typeof(DynamicEnum), tableRecordParts[0], false).IndexOf(tableRecordParts[1]);
			}
			else
			{
				Debug.LogError("Invalid dynamic enum value: " + enumValue);
			}
		}
		else
		{
			Debug.LogError("Cannot access dynamic enum value without loading the DataBundleRuntime.");
		}
		return 0;
	}
}
