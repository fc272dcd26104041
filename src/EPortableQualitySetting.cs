/// <summary>
/// The quality tiers the game tells apart.
/// </summary>
public enum EPortableQualitySetting
{
	Low,
	Medium,
	High,
}
