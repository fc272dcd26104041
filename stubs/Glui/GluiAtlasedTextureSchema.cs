// Stand-in for the Glui UI framework's atlased texture record: one image in a texture atlas and its size on screen.
[DataBundleClass(Category = "Glui")]
public class GluiAtlasedTextureSchema
{
	[DataBundleKey]								public string	Name;
	[DataBundleField(StaticResource = true)]	public string	Atlas;
	[DataBundleField]							public float	ActualSizeX;
	[DataBundleField]							public float	ActualSizeY;
}
