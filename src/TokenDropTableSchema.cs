/*
 * One token drop entry, keyed by a string index, with its drop weight.
 */
using System;

[DataBundleClass(Category = "Loot")]
public class TokenDropTableSchema
{
	[DataBundleKey]					public string Index;
	[DataBundleField]				public float TokenDropWeight;
}
