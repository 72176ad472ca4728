// Stands in for the DataBundle data system's field settings for its table editor (column width, tooltip).
using System;

[AttributeUsage(AttributeTargets.Field)]
public class DataBundleFieldAttribute : Attribute
{
	public int ColumnWidth { get; set; }
	public string TooltipInfo { get; set; }
}
