// Stands in for the DataBundle data system's mark on the field that receives a record's key.
using System;

[AttributeUsage(AttributeTargets.Field)]
public class DataBundleKeyAttribute : Attribute
{
}
