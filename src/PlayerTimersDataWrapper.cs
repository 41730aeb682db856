using System.Collections.Generic;

/// <summary>
/// The save side of the timers: TimeController runs the timers in this list, so they are written
/// with the save and come back when it loads.
/// </summary>
public class PlayerTimersDataWrapper
{
    readonly PlayerTimersData playerTimersData;

    public PlayerTimersDataWrapper(PlayerTimersData playerTimersData)
    {
        this.playerTimersData = playerTimersData;

        if (playerTimersData.Timers == null)
        {
            playerTimersData.Timers = new List<TimerObject>();
        }
    }

    public List<TimerObject> Timers
    {
        get { return playerTimersData.Timers; }
    }

    /// <summary>
    /// A property of the save data, so it is not written to the save and is 0 after a load.
    /// </summary>
    public double SaveTime
    {
        get { return playerTimersData.SaveTime; }
        set { playerTimersData.SaveTime = value; }
    }
}
