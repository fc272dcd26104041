// Stand-in for the Grip SDK's network session (GripNetwork): no network session is ever up here.
public static class GripNetwork
{
	public static bool Ready
	{
		get { return false; }
	}
}
