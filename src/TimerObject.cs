using System;
using UnityEngine;

/// <summary>
/// A countdown on the synchronized clock. A running timer keeps its end time, so it runs on while
/// the game is closed; a paused one keeps the seconds it has left.
/// </summary>
[Serializable]
public class TimerObject
{
    [SerializeField]
    private TypeTimer type;

    [SerializeField]
    private double duration;

    [SerializeField]
    private double endTime;

    [SerializeField]
    private double pausedTimeLeft;

    [SerializeField]
    private bool isPause;

    private bool reportedDone;
    private bool reportedPause;

    public TypeTimer Type
    {
        get { return type; }
    }

    public bool IsPause
    {
        get { return isPause; }
    }

    public bool IsDone
    {
        get { return GetTimeLeft(SynchronizedTime.Now) <= 0; }
    }

    public void Init(TypeTimer type, double duration, double currentTime)
    {
        this.type = type;
        this.duration = duration;
        SetTimeLeft(duration, currentTime);
    }

    /// <summary>
    /// Seconds left; zero or less once the timer is done.
    /// </summary>
    public double GetTimeLeft(double currentTime)
    {
        return isPause ? pausedTimeLeft : endTime - currentTime;
    }

    public float GetProgress(double currentTime)
    {
        return duration > 0 ? Mathf.Clamp01((float)(1 - GetTimeLeft(currentTime) / duration)) : 1f;
    }

    public void DecrementSecond()
    {
        pausedTimeLeft--;
        endTime--;
    }

    public void SetCurrentProgress(float progress, double currentTime)
    {
        SetTimeLeft(duration * (1 - progress), currentTime);
    }

    public void SetPause(bool value, double currentTime)
    {
        double timeLeft = GetTimeLeft(currentTime);
        isPause = value;
        SetTimeLeft(timeLeft, currentTime);
    }

    /// <summary>
    /// True when the timer was paused, resumed or ended since the last call.
    /// </summary>
    public bool CheckStatusChanged()
    {
        bool done = IsDone;
        bool changed = done != reportedDone || isPause != reportedPause;
        reportedDone = done;
        reportedPause = isPause;
        return changed;
    }

    private void SetTimeLeft(double timeLeft, double currentTime)
    {
        pausedTimeLeft = timeLeft;
        endTime = currentTime + timeLeft;
    }
}
