/*
 * Tracks how many free diamond rewards remain, persisting the count in PlayerPrefs and raising
 * ChangeCounterEvent after each write. Callers share one lazily created instance from GetInstance.
 */
using System;
using UnityEngine;

public class FreeDiamondCounterController
{
    private static FreeDiamondCounterController instance;
    private int freeDiamondRewardCount = Constants.FreeDiamondRewardCount;

    public event Action ChangeCounterEvent;

    private FreeDiamondCounterController()
    {
    }

    private int RewardCount
    {
        get
        {
            // Before the key is first saved, the count reads as the configured starting amount.
            return PlayerPrefs.GetInt("RewardCount", freeDiamondRewardCount);
        }
        set
        {
            PlayerPrefs.SetInt("RewardCount", value);
            OnFreeDiamondCounterChange();
        }
    }

    public void ResetCounter()
    {
        RewardCount = freeDiamondRewardCount;
    }

    public static FreeDiamondCounterController GetInstance() 
    {
        if (instance == null)
        {
            instance = new FreeDiamondCounterController();
        }
        return instance;
    }

    public bool IsAvailable()
    {
        return RewardCount > 0;
    }

    public void DecrementCounter(int value)
    {
        // At zero nothing is written, so no change event fires.
        if (RewardCount > 0)
        {
            var newValue = RewardCount - value;
            // Clamps at zero: with 2 left and a value of 5, the count becomes 0 rather than -3.
            RewardCount = newValue < 0 ? 0 : newValue;
        }
    }

    public string RefreshLabel()
    {
        return RewardCount.ToString();
    }

    public void OnFreeDiamondCounterChange()
    {
        ChangeCounterEvent?.Invoke();
    }
}
