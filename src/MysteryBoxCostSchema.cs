/// <summary>
/// Mystery-box row giving an HC cost for each player level key.
/// </summary>
[DataBundleClass(Category = "Mystery Boxes")]
public class MysteryBoxCostSchema
{
	[DataBundleKey]		 public int PlayerLevel;
	[DataBundleField]					   public int HCCost;

}
