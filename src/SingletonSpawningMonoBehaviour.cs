using UnityEngine;

/// <summary>
/// A scene singleton that makes itself when asked for and none exists: a new game object named
/// after the type, kept across level loads.
/// </summary>
public class SingletonSpawningMonoBehaviour<T> : SingletonMonoBehaviour<T> where T : MonoBehaviour
{
	public new static T Instance
	{
		get
		{
			T instance = SingletonMonoBehaviour<T>.Instance;
			if (instance == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				instance = go.AddComponent<T>();
				SetInstance(instance);
			}
			return instance;
		}
	}

	public new static T GetInstance()
	{
		return Instance;
	}
}
