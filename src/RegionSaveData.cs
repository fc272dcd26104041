using System;
using UnityEngine;

/// <summary>
/// Container class for state information. Derive from this class and publically serialize data you wish to save
/// </summary>
public class RegionSaveData : SerializableObject
{
    public string SaveDictionaryKey;
    public int DifficultyReached;

    public DateTime StartTime;

    public RegionSaveData()
        : base()
    {
    }

    /// <summary>
    /// The string keys are the stored names, so renaming one stops existing saves from loading that
    /// field.
    /// </summary>
    protected override void OnSerialize()
    {
        Serialize(ref SaveDictionaryKey, "SaveDictionaryKey", string.Empty);
        Serialize(ref DifficultyReached, "DifficultyReached", 0);
        Serialize(ref StartTime, "StartTime");
    }

    /// <summary>
    /// Copy values from one state object to another.
    /// </summary>
    /// <param name="other">State to copy mutable properties from.</param>
    public void Copy(RegionSaveData other)
    {
        // Copies every serialized field, so a newly serialized field also needs copying here.
        this.StartTime = other.StartTime;
        this.SaveDictionaryKey = other.SaveDictionaryKey;
        this.DifficultyReached = other.DifficultyReached;
    }
}
