// Stands in for the DataBundle data system's mark on a record class (a schema of the data files).
using System;

[AttributeUsage(AttributeTargets.Class)]
public class DataBundleClassAttribute : Attribute
{
}
