using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Objects with weights; a pick chooses one at random (UnityEngine.Random) in proportion to its
/// weight. Objects added without a weight use their IWeightedObject weight, or 1.
/// </summary>
public class WeightedObjectGroup<T> : IEnumerable<T>
{
	private readonly List<T> mObjects = new List<T>();
	private readonly List<float> mWeights = new List<float>();

	public WeightedObjectGroup()
	{
	}

	public WeightedObjectGroup(IEnumerable<T> objects)
	{
		foreach (T obj in objects)
		{
			AddObject(obj);
		}
	}

	public int Count
	{
		get { return mObjects.Count; }
	}

	public void AddObject(T obj)
	{
		IWeightedObject weighted = obj as IWeightedObject;
		AddObject(obj, weighted != null ? weighted.GetWeight() : 1.0f);
	}

	public void AddObject(T obj, float weight)
	{
		mObjects.Add(obj);
		mWeights.Add(weight);
	}

	/// <summary>
	/// A random object, or the default when the group is empty or has no weight.
	/// </summary>
	public T PickOne()
	{
		int index = PickIndex();
		return index < 0 ? default(T) : mObjects[index];
	}

	public T PickAndRemoveOne()
	{
		int index = PickIndex();
		if (index < 0)
		{
			return default(T);
		}
		T obj = mObjects[index];
		mObjects.RemoveAt(index);
		mWeights.RemoveAt(index);
		return obj;
	}

	private int PickIndex()
	{
		float total = 0.0f;
		foreach (float weight in mWeights)
		{
			total += weight;
		}
		if (total <= 0.0f)
		{
			return -1;
		}
		float roll = UnityEngine.Random.Range(0.0f, total);
		int last = -1;
		for (int i = 0; i < mWeights.Count; i++)
		{
			if (mWeights[i] <= 0.0f)
			{
				continue;
			}
			last = i;
			roll -= mWeights[i];
			if (roll < 0.0f)
			{
				return i;
			}
		}
		return last;
	}

	public IEnumerator<T> GetEnumerator()
	{
		return mObjects.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
