/// <summary>
/// Campaign-category row per level: XP required plus SC and HC rewards.
/// </summary>
[DataBundleClass(Category = "Campaign")]
public class LevelProgressionSchema {
    [DataBundleKey]
    public int Level;

    public float XP_Required;
    public int SC_Reward;
    public int HC_Reward;
}
