/// <summary>
/// Picks one of two columns of a modifier's values, ValueA or ValueB.
/// </summary>
public enum ModifierValueColumnEnum
{
    ValueA,
    ValueB
}
