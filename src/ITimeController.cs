/*
 * Declares a timer service that creates, fetches, lists and destroys TimerObject instances keyed
 * by TypeTimer, and computes time left against a supplied current time.
 */
using System;

public interface ITimeController
{
    event Action<TimerObject> TimerStatusChangedEvent;
    event Action OnUpdateEvent;
    TimerObject GetTimer(TypeTimer typeTimer);
    void DestroyTimer(TimerObject timer);
    TimerObject[] GetAllTimers();
    TimeSpan GetTimeLeft(TimerObject timer, double currentTime);
    double GetCurrentTime();
    /// <summary>
    /// The new() constraint requires T to have a parameterless constructor.
    /// </summary>
    T CreateTimer<T>(TypeTimer typeTimer, double duration,
        params object[] args) where T : TimerObject, new();
}
