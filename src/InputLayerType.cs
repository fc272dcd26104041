/// <summary>
/// How an input container registered with InputManager takes the input: an exclusive one keeps it from the world.
/// </summary>
public enum InputLayerType
{
	Exclusive
}
