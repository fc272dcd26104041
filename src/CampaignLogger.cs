using UnityEngine;

/// <summary>
/// Interface to the logger system, manages toggling levels at runtime and other mgmt
/// </summary>
public class CampaignLogger : LoggerSingleton<CampaignLogger>
{
    /// <summary>
    /// Initialization
    /// </summary>
    public CampaignLogger()
        : base()
    {
        // All campaign log output is grouped under this name.
        SetLoggerName("Campaign");
    }
}
