using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the timers on the synchronized clock. It makes itself on first use and lives across
/// scenes. Its timers are the save's timer list, so they are saved and restored with it.
/// </summary>
public class TimeController : MonoBehaviour, ITimeController
{
    private static TimeController instance;

    public event Action<TimerObject> TimerStatusChangedEvent;
    public event Action OnUpdateEvent;

    private static List<TimerObject> Timers => PlayerData.PlayerTimersDataWrapper.Timers;

    public static ITimeController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("TimeController").AddComponent<TimeController>();
                DontDestroyOnLoad(instance.gameObject);
            }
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
    /// After a restart the save time is not in the save, and the save's own time stamp stands in:
    /// the synchronized clock now, less the local time since that stamp.
    /// </summary>
    public static double GetTimeLastSave()
    {
        double saveTime = PlayerData.PlayerTimersDataWrapper.SaveTime;
        return saveTime > 0 ? saveTime : SynchronizedTime.Now - (DateTime.Now - PlayerData.GetTimeOfLastSave).TotalSeconds;
    }

    private void Update()
    {
        foreach (TimerObject timer in Timers.ToArray())
        {
            if (timer.CheckStatusChanged())
            {
                TimerStatusChangedEvent?.Invoke(timer);
            }
        }
        OnUpdateEvent?.Invoke();
    }

    public T CreateTimer<T>(TypeTimer typeTimer, double duration, params object[] args) where T : TimerObject, new()
    {
        T timer = new T();
        timer.Init(typeTimer, duration, GetCurrentTime());
        Timers.Add(timer);
        TimerStatusChangedEvent?.Invoke(timer);
        return timer;
    }

    public TimerObject GetTimer(TypeTimer typeTimer)
    {
        return Timers.Find(x => x.Type == typeTimer);
    }

    public void DestroyTimer(TimerObject timer)
    {
        Timers.Remove(timer);
    }

    public TimerObject[] GetAllTimers()
    {
        return Timers.ToArray();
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
