/*
 * Gives each gun type a localized name, an atlased icon and two integer RGB triplets, one for the
 * locked state and one for the active state.
 */
using UnityEngine;

[DataBundleClass(Category="Gun")]
public class GunTypeVisualsSchema
{
    [DataBundleKey(ColumnWidth=200)] public string GunType;
	
	[DataBundleField(ColumnWidth=200)]
    [DataBundleSchemaFilter(typeof(TaggedString))]
    public DataBundleRecordKey stringRef;
	
	[DataBundleField(ColumnWidth=250)] 
    [DataBundleSchemaFilter(typeof(BriteviaAtlasedTextureSchema))]
    public DataBundleRecordKey Icon;
	
    public int R_Locked;
    public int G_Locked;
    public int B_Locked;
    public int R_Active;
    public int G_Active;
    public int B_Active;
}
