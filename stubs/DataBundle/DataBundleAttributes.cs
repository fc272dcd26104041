// Stand-in for the DataBundle data framework's schema attributes: editor metadata on the schema classes and fields.
using System;

[AttributeUsage(AttributeTargets.Class)]
public class DataBundleClassAttribute : Attribute
{
	public string Category;
}

[AttributeUsage(AttributeTargets.Field)]
public class DataBundleKeyAttribute : Attribute
{
	public int ColumnWidth;
}

[AttributeUsage(AttributeTargets.Field)]
public class DataBundleFieldAttribute : Attribute
{
	public int ColumnWidth;
	public string TooltipInfo;
	/// <summary>The cell holds an asset path.</summary>
	public bool StaticResource;
}

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class DataBundleSchemaFilterAttribute : Attribute
{
	public Type Schema;
	public bool IncludeDerived;

	public DataBundleSchemaFilterAttribute(Type schema, bool includeDerived = true)
	{
		Schema = schema;
		IncludeDerived = includeDerived;
	}
}

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class DataBundleRecordTableFilterAttribute : Attribute
{
	public string Table;

	public DataBundleRecordTableFilterAttribute(string table)
	{
		Table = table;
	}
}

/// <summary>The value a record gets where its cell is blank or its table has no such column.</summary>
[AttributeUsage(AttributeTargets.Field)]
public class DataBundleDefaultValueAttribute : Attribute
{
	public object Value;

	public DataBundleDefaultValueAttribute(object value)
	{
		Value = value;
	}
}
