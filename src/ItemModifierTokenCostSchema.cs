/*
 * Item-category row keyed by modifier count, holding a token string for each rarity from 1 to 5.
 */
using System;

[DataBundleClass(Category = "Item")]
public class ItemModifierTokenCostSchema
{
    [DataBundleKey]
    public int ModifierCount;

    public String Rarity_1_Token;
    public String Rarity_2_Token;
    public String Rarity_3_Token;
    public String Rarity_4_Token;
    public String Rarity_5_Token;
	
}
