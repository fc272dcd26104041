// Stand-in for the Glui audio's sound event record: an event name of a theme and the clip it plays.
[DataBundleClass(Category = "Audio")]
public class USoundThemeEventSetSchema
{
	[DataBundleKey]								public string	Name;
	[DataBundleField(StaticResource = true)]	public string	Clip;
}
