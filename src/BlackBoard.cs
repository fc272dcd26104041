using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// BlackBoard :
/// This holds persistent aiCharacter State like health, items, and
/// anything else we feel like persisting.
/// This can also be used for anytime we want to send information
/// to any node in the Behavior Tree.
/// </summary>
public class BlackBoard
{
    public BlackBoard()
    {
    }
	/// <summary>
	/// Get the specified name.
	/// </summary>
	/// <param name="name">Name.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
    public virtual T Get<T>(string name)
    {
        // Keys are lowercased on every access, so "Health" and "health" name the same entry. A
        // missing key throws KeyNotFoundException, and T must match the stored type exactly:
        // Get<float> on a stored int throws InvalidCastException.
        name = name.ToLower();
        return (T)mMapData[ name ];
    }
	/// <summary>
	/// Set the specified name and data.
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="data">Data.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
    public virtual void Set<T>(string name, T data)
    {
        name = name.ToLower();
        // Set overwrites any earlier value under the key.
        mMapData[name] = (object) data;
    }
	/// <summary>
	/// returns true if the BlackBoard contains a specified Property
	/// </summary>
	/// <returns><c>true</c>, if property was found, <c>false</c> otherwise.</returns>
	/// <param name="name">Name.</param>
	public virtual bool ContainsProperty(string name)
	{
		name = name.ToLower();
		// We didn't have that value at all
		if( mMapData == null || mMapData.ContainsKey(name) == false ) return false;
		return true;
	}
	
    protected Dictionary<string, object> mMapData = new Dictionary<string,object>();
}
