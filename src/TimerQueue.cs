using System.Collections.Generic;

/// <summary>
/// Values that each stay queued for a fixed time after they were added; Update moves the clock on
/// and drops the values whose time is up.
/// </summary>
public class TimerQueue<T>
{
	private readonly float mfLifeTime;
	private readonly Queue<KeyValuePair<float, T>> mQueue = new Queue<KeyValuePair<float, T>>();
	private float mfTime;

	public TimerQueue(float fLifeTime)
	{
		mfLifeTime = fLifeTime;
	}

	public void Add(T value)
	{
		mQueue.Enqueue(new KeyValuePair<float, T>(mfTime + mfLifeTime, value));
	}

	public void Update(float fDeltaTime)
	{
		mfTime += fDeltaTime;
		while (mQueue.Count > 0 && mQueue.Peek().Key <= mfTime)
		{
			mQueue.Dequeue();
		}
	}

	public IEnumerable<T> GetQueuedValues()
	{
		foreach (KeyValuePair<float, T> entry in mQueue)
		{
			yield return entry.Value;
		}
	}

	public void Clear()
	{
		mQueue.Clear();
	}
}
