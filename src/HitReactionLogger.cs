using UnityEngine;

/// <summary>
/// A custom MonoDevelopLogger for creating and write to a log file.
/// </summary>
public sealed class HitReactionLogger : LoggerSingleton<HitReactionLogger>
{
    public HitReactionLogger()
        : base()
    {
        // The name is set in the constructor, before the logger can be used.
        LoggerSingleton<HitReactionLogger>.SetLoggerName("HitReaction");
    }
}
