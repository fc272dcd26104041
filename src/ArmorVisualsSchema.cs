/*
 * Names one armor visual set with a menu icon and a larger detail icon, both limited to
 * GluiAtlasedTextureSchema. ArmorAssetSchema reads these columns by name and falls back to Icon.
 */
using UnityEngine;

[DataBundleClass(Category="Armor")]
public class ArmorVisualsSchema
{
    [DataBundleKey(ColumnWidth=200)]
    public string name;

    [DataBundleField(ColumnWidth=200, TooltipInfo="The icon for the gun that will be used in menus.", StaticResource=true)]
    [DataBundleSchemaFilter(typeof(GluiAtlasedTextureSchema))]
    public Texture2D Icon;

    [DataBundleSchemaFilter(typeof(GluiAtlasedTextureSchema))]
    [DataBundleField(ColumnWidth = 200, TooltipInfo = "The large icon for the gun that will be used in item detail menus.", StaticResource=true)]
    public Texture2D LargeIcon;
}
