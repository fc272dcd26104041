/// <summary>
/// Holds a modifier name paired with two float values set by the constructor.
/// </summary>
public class ModifierValues
{
	public SpecialModifierNamesEnum Name;
	public float ValueA;
	public float ValueB;
	
	public ModifierValues( SpecialModifierNamesEnum name, float valueA, float valueB )
	{
		Name = name;
		ValueA = valueA;
		ValueB = valueB;
	}
}
