// Stands in for the DataBundle data system's filter naming the schema a record-link field may point at.
using System;

[AttributeUsage(AttributeTargets.Field)]
public class DataBundleSchemaFilterAttribute : Attribute
{
	public Type Schema { get; private set; }

	public DataBundleSchemaFilterAttribute(Type schema)
	{
		Schema = schema;
	}
}
