// Stand-in for the Glui audio's music event record: an event name and the music it plays.
[DataBundleClass(Category = "Audio")]
public class UMusicEventSchema
{
	[DataBundleKey]								public string	Name;
	[DataBundleField(StaticResource = true)]	public string	Music;
}
