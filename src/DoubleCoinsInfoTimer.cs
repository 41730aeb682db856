/*
 * Shows the active coin multiplier (x4 or x2) with its remaining time, or an ad prompt when no
 * multiplier is running. Awake subscribes Refresh to TimeController's update event and runs it
 * once. Each refresh picks the x4 timer before the x2 one, removes a finished timer and asks
 * GameController to recompute income, then switches icons and updates the countdown. A scale pulse
 * plays whenever the shown state differs from the previous one.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class DoubleCoinsInfoTimer : MonoBehaviour
{
    [SerializeField] private GameObject timeBack;
    [SerializeField] private Text timeText;
    [SerializeField] private GameObject adsIcon;
    [SerializeField] private GameObject glowRing;

    /// <summary>
    /// Set inside Refresh, so OnDestroy relies on Refresh having run at least once, which Awake
    /// does.
    /// </summary>
    private ITimeController timeController;
    private TimerObject timer;
    private TimeSpan timeLeft;

    //для тимера
    [SerializeField] private GameObject x2ButtonIcon;
    [SerializeField] private GameObject x2TimerIcon;
    [SerializeField] private GameObject x4ButtonIcon;
    [SerializeField] private GameObject x4TimerIcon;
    private MultiplyType state = MultiplyType.none;
    /// <summary>
    /// Holds the state from the last pulse, so the pulse plays only when the state changes.
    /// </summary>
    private MultiplyType oldState = MultiplyType.none;
    private enum MultiplyType
    {
        none, x2, x4
    }

    void Awake()
    {
        TimeController.Instance.OnUpdateEvent += Refresh;
        Refresh();
    }

    private void OnDestroy()
    {
        timeController.OnUpdateEvent -= Refresh;
    }

    private void Refresh()
    {
        timeController = TimeController.Instance;

        // Checking x4 first means the x4 display wins when both timers exist.
        if (timeController.GetTimer(TypeTimer.x4CoinsTimer) != null)
        {
            timer = timeController.GetTimer(TypeTimer.x4CoinsTimer);
            ShowMultiplyUIElements(MultiplyType.x4);
        }
        else if (timeController.GetTimer(TypeTimer.DoubleCoinsTimer) != null)
        {
            timer = timeController.GetTimer(TypeTimer.DoubleCoinsTimer);
            ShowMultiplyUIElements(MultiplyType.x2);
        }
        else
        {
            ShowMultiplyUIElements(MultiplyType.none);
            return;
        }

        // Finished timers are destroyed here, so expiry takes effect on the next update after the
        // time runs out.
        if (timer.IsDone)
        {
            timeController.DestroyTimer(timer);
            // On Awake the game controller is not set up yet; its Init counts the income itself.
            if (GameController.Instance)
                GameController.Instance.ReCalculateCPS();
            ShowMultiplyUIElements(MultiplyType.none);
            return;
        }

        timeLeft = timeController.GetTimeLeft(timer, timeController.GetCurrentTime());

        // Uses the TimeSpan's Hours, Minutes and Seconds components, so any whole days are not
        // part of the text.
        timeText.text = GameHelper.GetTimeStringLikeTimer(timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);
    }

    private void ShowMultiplyUIElements(MultiplyType multType)
    {
        if (multType == MultiplyType.none)
        {
            AdsIconActivate(true);
            timeBack.SetActive(false);
            glowRing.SetActive(false);
            timeText.gameObject.SetActive(false);

            x2ButtonIcon.SetActive(true);
            x2TimerIcon.SetActive(false);
            x4ButtonIcon.SetActive(false);
            x4TimerIcon.SetActive(false);

            state = MultiplyType.none;
        }
        else if (multType == MultiplyType.x2)
        {
            AdsIconActivate(false);
            glowRing.SetActive(true);
            timeBack.SetActive(true);
            timeText.gameObject.SetActive(true);

            x2ButtonIcon.SetActive(true);
            x2TimerIcon.SetActive(true);
            x4ButtonIcon.SetActive(false);
            x4TimerIcon.SetActive(false);

            state = MultiplyType.x2;
        }
        else if (multType == MultiplyType.x4)
        {
            AdsIconActivate(false);
            glowRing.SetActive(true);
            timeBack.SetActive(true);
            timeText.gameObject.SetActive(true);

            x2ButtonIcon.SetActive(false);
            x2TimerIcon.SetActive(false);
            x4ButtonIcon.SetActive(true);
            x4TimerIcon.SetActive(true);

            state = MultiplyType.x4;
        }

        if (state != oldState)
        {
            StartIconAnimationScale();
            oldState = state;
        }

    }

    private void StartIconAnimationScale()
    {
        // Resetting the scale and killing the running tween first keeps overlapping pulses from
        // leaving the object enlarged. Two yoyo loops grow it to 1.3 over 0.15 s and bring it back
        // to 1.
        transform.localScale = Vector3.one;
        transform.DOKill();
        transform.DOScale(Vector3.one * 1.3f, 0.15f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.InBounce);
    }

    private void AdsIconActivate(bool active)
    {
        if (!active)
        {
            adsIcon.SetActive(false);
            return;
        }

        // The ad icon appears only while a rewarded video is loaded, and it pulses only when it
        // goes from hidden to shown.
        if (Dordevel.DordevelLocator.getPlugin().IsRewardedVideoLoaded)
        {
            if(!adsIcon.activeSelf)
                StartIconAnimationScale();
            adsIcon.SetActive(true);
        }
        else
        {
            adsIcon.SetActive(false);
        }
    }

}
