/// <summary>
/// One part of a dotted UID: its number, and whether the text was a number at all.
/// </summary>
public class UIDComponent
{
	/// <summary>
	/// The meaning of a component by its place in the UID; the modifiers follow rarity and skin, as in GunUIDIndex.
	/// </summary>
	public enum Type
	{
		TYPE,
		SUB_TYPE,
		LVL,
		MOD_1 = 5,
	}

	public int Value { get; private set; }
	public bool IsValid { get; private set; }
	/// <summary>
	/// The text of the component, as a record key names it.
	/// </summary>
	public string StringValue { get; private set; }

	public UIDComponent(string text)
	{
		StringValue = text;
		int value;
		IsValid = int.TryParse(text, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out value);
		Value = value;
	}
}
