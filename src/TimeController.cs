using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the timers on the synchronized clock. It makes itself on first use and lives across
/// scenes. Its timers are the save's timer list (PlayerData.PlayerTimersDataWrapper), taken up
/// whenever PlayerData has loaded a save, so they are saved and restored with it.
/// </summary>
public class TimeController : MonoBehaviour, ITimeController
{
    private static TimeController instance;

    public event Action<TimerObject> TimerStatusChangedEvent;
    public event Action OnUpdateEvent;

    private PlayerTimersDataWrapper timersData;
    private List<TimerObject> timers = new List<TimerObject>();

    public static ITimeController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("TimeController").AddComponent<TimeController>();
                DontDestroyOnLoad(instance.gameObject);
            }
            instance.LoadTimers();
            return instance;
        }
    }

    /// <summary>
    /// The timers already live in the save, so saving them only stamps the save time.
    /// </summary>
    public static void Save()
    {
        PlayerData.PlayerTimersDataWrapper.SaveTime = SynchronizedTime.Now;
    }

    /// <summary>
    /// After a restart the save time is not in the save, and the save's own time stamp stands in.
    /// </summary>
    public static double GetTimeLastSave()
    {
        double saveTime = PlayerData.PlayerTimersDataWrapper.SaveTime;
        return saveTime > 0 ? saveTime : SynchronizedTime.ToSeconds(PlayerData.GetTimeOfLastSave);
    }

    private void LoadTimers()
    {
        if (PlayerData.PlayerTimersDataWrapper != null && PlayerData.PlayerTimersDataWrapper != timersData)
        {
            timersData = PlayerData.PlayerTimersDataWrapper;
            timers = timersData.Timers;
        }
    }

    private void Update()
    {
        LoadTimers();
        foreach (TimerObject timer in timers.ToArray())
        {
            if (timer.CheckStatusChanged() && TimerStatusChangedEvent != null)
            {
                TimerStatusChangedEvent(timer);
            }
        }
        if (OnUpdateEvent != null)
        {
            OnUpdateEvent();
        }
    }

    public T CreateTimer<T>(TypeTimer typeTimer, double duration, params object[] args) where T : TimerObject, new()
    {
        T timer = new T();
        timer.Init(typeTimer, duration, GetCurrentTime());
        timers.Add(timer);
        if (TimerStatusChangedEvent != null)
        {
            TimerStatusChangedEvent(timer);
        }
        return timer;
    }

    public TimerObject GetTimer(TypeTimer typeTimer)
    {
        return timers.Find(x => x.Type == typeTimer);
    }

    public void DestroyTimer(TimerObject timer)
    {
        timers.Remove(timer);
    }

    public TimerObject[] GetAllTimers()
    {
        return timers.ToArray();
    }

    public TimeSpan GetTimeLeft(TimerObject timer, double currentTime)
    {
        return TimeSpan.FromSeconds(Math.Max(0, timer.GetTimeLeft(currentTime)));
    }

    public double GetCurrentTime()
    {
        return SynchronizedTime.Now;
    }
}
