/// <summary>
/// A row of an AI degradation table: at or below playerHealthPercent (0-100) of the player's
/// health, the AI's accuracy and damage are scaled by these factors. Rows run from the highest
/// percentage down.
/// </summary>
[DataBundleClass(Category = "AI")]
public class AIDegredationSchema
{
	[DataBundleKey]											public int		playerHealthPercent;
	[DataBundleField, DataBundleDefaultValue(1f)]			public float	AIAccuracy;
	[DataBundleField, DataBundleDefaultValue(1f)]			public float	AIDamage;
}
