using System.Collections.Generic;

/// <summary>
/// A UID such as "3.1.2.5": numbers joined by dots, each a UIDComponent.
/// </summary>
public class UIDData
{
	private readonly List<UIDComponent> mComponents = new List<UIDComponent>();

	public string UID { get; private set; }

	public UIDData(string uid)
	{
		UID = uid ?? string.Empty;
		if (UID.Length > 0)
		{
			foreach (string part in UID.Split('.'))
			{
				mComponents.Add(new UIDComponent(part));
			}
		}
	}

	public UIDData(int[] values)
		: this(string.Join(".", values))
	{
	}

	public int GetNumberOfComponents()
	{
		return mComponents.Count;
	}

	/// <summary>
	/// The component at the index, or null when the UID is shorter.
	/// </summary>
	public UIDComponent GetComponent(int index)
	{
		return index >= 0 && index < mComponents.Count ? mComponents[index] : null;
	}

	public UIDComponent GetComponent(UIDComponent.Type type)
	{
		return GetComponent((int)type);
	}

	/// <summary>
	/// The number at the index, or the fallback when it is missing or not a number.
	/// </summary>
	public int TryGetValue(int index, int fallback)
	{
		UIDComponent component = GetComponent(index);
		return component != null && component.IsValid ? component.Value : fallback;
	}
}
