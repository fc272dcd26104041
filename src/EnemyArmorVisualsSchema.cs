using UnityEngine;

/// <summary>
/// Icon is filtered to BriteviaAtlasedTextureSchema records and keyed by name.
/// </summary>
[DataBundleClass(Category="Armor")]
public class EnemyArmorVisualsSchema
{
    [DataBundleKey(ColumnWidth=300)] public string name;
    [DataBundleField(ColumnWidth=200, TooltipInfo="The icon for the weapon resistance that will be used in menus.", StaticResource=true)] 
    [DataBundleSchemaFilter(typeof(BriteviaAtlasedTextureSchema))]
    public Texture2D Icon;
}
