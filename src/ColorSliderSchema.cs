using UnityEngine;

/// <summary>
/// A colour an avatar piece may be tinted with; an AvatarVisualsSchema ColorTable is a table of these.
/// </summary>
[DataBundleClass(Category = "Avatar")]
public class ColorSliderSchema
{
	[DataBundleKey]							public string	Name;
	[DataBundleField]						public Color	Color;
}
