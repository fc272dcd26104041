// Stand-in for the Glui UI framework's Britevia atlas record: an atlased texture, read as GluiAtlasedTextureSchema (so its tables are kept under that schema).
[DataBundleClass(Category = "Glui")]
public class BriteviaAtlasedTextureSchema : GluiAtlasedTextureSchema
{
}
