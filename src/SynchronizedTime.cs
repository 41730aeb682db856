using System;
using UnityEngine;

/// <summary>
/// The game's clock in seconds since 1970, kept in step with a time server. The server is stood in
/// for by the engine's clock: the wall-clock time at start, plus what earlier runs on the data
/// folder ran ahead of it, plus the real time since start.
/// </summary>
public static class SynchronizedTime
{
    private static readonly DateTime epoch = new DateTime(1970, 1, 1);

    public static double Now
    {
        get { return ToSeconds(Engine.StartWallClock) + Time.realtimeSinceStartup; }
    }

    public static double ToSeconds(DateTime time)
    {
        return (time - epoch).TotalSeconds;
    }

    /// <summary>
    /// The stand-in server is the engine's clock, which Now always reads, so there is nothing to fetch.
    /// </summary>
    public static void SynchTimeRightNow()
    {
    }
}
