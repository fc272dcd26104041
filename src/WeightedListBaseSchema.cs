/// <summary>
/// The base of the weighted loot lists: each row is picked in proportion to its Weight.
/// </summary>
public class WeightedListBaseSchema : IWeightedObject
{
	[DataBundleField, DataBundleDefaultValue(1f)]	public float	Weight;

	public float GetWeight()
	{
		return Weight;
	}
}
