/// <summary>
/// An asset named by its path under Resources, as a scene object names what it loads.
/// </summary>
[System.Serializable]
public class AssetLink
{
	public string Path;
}
