/*
 * Holds one color for each rarity tier under a string key, and ColorForRarity maps tiers 1 to 5 to
 * those colors.
 */
using UnityEngine;

[DataBundleClass(Category = "UI")]
public class RarityColorSchema
{
	[DataBundleKey(ColumnWidth = 150)]	public string ColorKey;
	public Color R1_Color;
	public Color R2_Color;
	public Color R3_Color;
	public Color R4_Color;
	public Color R5_Color;

	/// <summary>
	/// Any tier outside 1 to 5, such as 0 or 6, falls back to white instead of failing.
	/// </summary>
	public Color ColorForRarity(int rarity)
	{
		switch (rarity)
		{
			case 1:
				return R1_Color;
			case 2:
				return R2_Color;
			case 3:
				return R3_Color;
			case 4:
				return R4_Color;
			case 5:
				return R5_Color;
		}
		return Color.white;
	}
}
