/// <summary>
/// Item-category row keyed by HC invested, holding 25 float chances named R{a}_{b}, with a and b
/// each running from 1 to 5.
/// </summary>
[DataBundleClass(Category = "Item")]
public class ModifierUnlockChanceSchema {
    [DataBundleKey]
    public int HC_Invested;

    /// <summary>
    /// Fields run R1_1 to R1_5, then R2_1 onward, so one name of the form R{a}_{b} picks one cell.
    /// </summary>
    public float R1_1;
    public float R1_2;
    public float R1_3;
    public float R1_4;
    public float R1_5;
    public float R2_1;
    public float R2_2;
    public float R2_3;
    public float R2_4;
    public float R2_5;
    public float R3_1;
    public float R3_2;
    public float R3_3;
    public float R3_4;
    public float R3_5;
    public float R4_1;
    public float R4_2;
    public float R4_3;
    public float R4_4;
    public float R4_5;
    public float R5_1;
    public float R5_2;
    public float R5_3;
    public float R5_4;
    public float R5_5;
}
