/*
 * Links an integer index in the Bundles table to a model resource and to a table of
 * AvatarAnimationSchema records giving that model's animations.
 */
using UnityEngine;

[DataBundleClass(Category="Avatar")]
public class AvatarAnimationBundlerSchema
{
    public const string TableName = "Bundles";

    [DataBundleKey]
    [DataBundleField(ColumnWidth=150)]
    public int index;

    [DataBundleField(TooltipInfo="The icon for the consumable that will be used in menus.", ColumnWidth=200, StaticResource=true)]
    public GameObject modelResource;

    [DataBundleField(ColumnWidth=200)]
    [DataBundleSchemaFilter(typeof(AvatarAnimationSchema))]
    public DataBundleRecordTable animTable;
}
