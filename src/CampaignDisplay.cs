using UnityEngine;

/// <summary>
/// Base for panels that fill themselves from a fight's LocationSchema. The default does nothing.
/// </summary>
public class CampaignDisplay : MonoBehaviour
{
    /// <summary>
    /// Virtual; override this function to initialize the script with fight data
    /// </summary>
    /// <param name="fightData">The location schema to initialize with</param>
    public virtual void SetFightData(LocationSchema fightData)
    {
    }
}
