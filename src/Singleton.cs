/// <summary>
/// A plain class with one instance, made on first use.
/// </summary>
public class Singleton<T> where T : class, new()
{
	private static T sInstance;

	public static T Instance
	{
		get
		{
			if (sInstance == null)
			{
				sInstance = new T();
			}
			return sInstance;
		}
	}

	/// <summary>
	/// True once the instance has been made; asking does not make it.
	/// </summary>
	public static bool Exists
	{
		get { return sInstance != null; }
	}

	/// <summary>
	/// The instance is known from the start of its construction, so what its constructor builds may ask for it.
	/// </summary>
	protected Singleton()
	{
		sInstance = this as T;
	}

	public static T GetInstance()
	{
		return Instance;
	}
}
