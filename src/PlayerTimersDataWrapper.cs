using System.Collections.Generic;

/// <summary>
/// The save side of the timers: TimeController runs the timers in this list.
/// </summary>
public class PlayerTimersDataWrapper
{
    readonly PlayerTimersData playerTimersData;

    public PlayerTimersDataWrapper(PlayerTimersData playerTimersData)
    {
        this.playerTimersData = playerTimersData;
    }

    public List<TimerObject> Timers
    {
        get { return playerTimersData.Timers; }
    }

    /// <summary>
    /// Not written to the save, so it is 0 after a load.
    /// </summary>
    public double SaveTime
    {
        get { return playerTimersData.SaveTime; }
        set { playerTimersData.SaveTime = value; }
    }
}
