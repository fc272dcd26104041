/*
 * Holds a menu icon and a small icon texture for a consumable, keyed by name.
 * ConsumableAssetSchema reads the Icon and SmallIcon fields by name as resource paths.
 */
using UnityEngine;

[DataBundleClass(Category="Consumables")]
public class ConsumableVisualsSchema
{
    [DataBundleKey(ColumnWidth=200)] public string name;
	
	[DataBundleField(ColumnWidth=200, TooltipInfo="The icon for the consumable that will be used in menus.", StaticResource=true)] 
    public Texture2D Icon;
    [DataBundleField(ColumnWidth=200, TooltipInfo="The small icon for the consumable that will be used where necessary.", StaticResource=true)] 
    public Texture2D SmallIcon;
}
