/// <summary>
/// What a UIDDataSet describes.
/// </summary>
public enum UIDDataSetType
{
	Unknown,
	AICharacterData,
}
