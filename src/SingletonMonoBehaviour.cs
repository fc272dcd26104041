using UnityEngine;

/// <summary>
/// The scene's one instance of a behaviour: registered in Awake, or found in the scene when asked
/// for before it woke. Stand-in behaviours that do not derive from this class are found the same way.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T sInstance;

	public static T Instance
	{
		get
		{
			if (sInstance == null)
			{
				sInstance = FindObjectOfType<T>();
			}
			return sInstance;
		}
	}

	public static bool Exists
	{
		get { return Instance != null; }
	}

	public static T GetInstance()
	{
		return Instance;
	}

	protected static void SetInstance(T instance)
	{
		sInstance = instance;
	}

	protected virtual void Awake()
	{
		sInstance = this as T;
	}

	protected virtual void OnDestroy()
	{
		if (sInstance == this)
		{
			sInstance = null;
		}
	}

	protected virtual void OnApplicationQuit()
	{
	}
}
