/// <summary>
/// A designer variable: its value in A as text, parsed by the reader (XPRewardManager runs
/// float.Parse on it); a vector fills A, B and C.
/// </summary>
[DataBundleClass(Category = "Designer Variables")]
public class DesignerVariablesSchema
{
	[DataBundleKey(ColumnWidth = 250)]		public string	Name;
	[DataBundleField(ColumnWidth = 150)]	public string	A;
	[DataBundleField(ColumnWidth = 150)]	public string	B;
	[DataBundleField(ColumnWidth = 150)]	public string	C;
}
