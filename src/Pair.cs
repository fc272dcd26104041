/// <summary>
/// Two values kept together.
/// </summary>
public class Pair<T, U>
{
	public T Key;
	public U Value;

	public Pair(T key, U value)
	{
		Key = key;
		Value = value;
	}
}
