/*
 * Gives, for each expected player level, one integer value for each of five challenge types.
 */
using UnityEngine;

[DataBundleClass(Category="Campaign")]
public class FightRewardSchema
{
    [DataBundleKey] public int expected_player_level;
    public int Challenge_Type_1;
    public int Challenge_Type_2;
    public int Challenge_Type_3;
    public int Challenge_Type_4;
    public int Challenge_Type_5;
}
