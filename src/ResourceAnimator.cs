using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flies copies of a coin or diamond icon to the money panel; the callback runs when the last copy
/// arrives. AddTextVisual and AddSound set up the animation started by the SetAnimation before
/// them.
/// </summary>
public class ResourceAnimator : MonoBehaviour
{
    [SerializeField]
    private MoneyInformationPanel moneyPanel;
    [SerializeField]
    private Transform flyParent;
    [SerializeField]
    private SoundName arrivalSound;
    [SerializeField]
    private SoundName cashSound;

    private Flight current;
    private bool refused;

    private class Flight
    {
        public float Duration;
        public bool ArrivalSound;
        public bool CashSound;
        public int Left;
        public Tween Text;
    }

    /// <summary>
    /// Copy i leaves after i * interval and flies for flyTime; with pulseTarget the money panel
    /// icon pops at each arrival. While copies fly, a new call (another tap) starts nothing, so
    /// the flight pays once; the calls after it set nothing up either.
    /// </summary>
    public ResourceAnimator SetAnimation(Image icon, TypeMoney typeMoney, Action onComplete, int count, float flyTime, float interval, bool pulseTarget)
    {
        refused = current != null && current.Left > 0;
        if (refused)
            return this;
        Flight flight = current = new Flight { Duration = flyTime + interval * Math.Max(count - 1, 0), Left = count };
        Transform target = (typeMoney == TypeMoney.Diamond ? moneyPanel.IconDiamond : moneyPanel.IconCoin).transform;

        if (count <= 0)
            onComplete?.Invoke();

        for (int i = 0; i < count; i++)
        {
            GameObject copy = Instantiate(icon.gameObject, flyParent);
            copy.transform.position = icon.transform.position;
            copy.transform.DOMove(target.position, flyTime).SetDelay(i * interval).OnComplete(() =>
            {
                Destroy(copy);
                if (flight.ArrivalSound)
                    SoundController.Play2D(arrivalSound);
                if (pulseTarget)
                {
                    target.localScale = Vector3.one * 1.2f;
                    target.DOScale(1f, interval);
                }
                if (--flight.Left > 0)
                    return;
                // The text ends at zero before the callback, which may write a new value in it.
                flight.Text?.Kill(true);
                if (flight.CashSound)
                    SoundController.Play2D(cashSound);
                onComplete?.Invoke();
            });
        }

        return this;
    }

    /// <summary>
    /// The text counts down from value to zero while the copies fly.
    /// </summary>
    public ResourceAnimator AddTextVisual(Text text, double value)
    {
        if (!refused)
            current.Text = DOVirtual.Float(1, 0, current.Duration, share => text.text = GameHelper.FormatPrice(value * share, true));
        return this;
    }

    public ResourceAnimator AddSound(bool onArrival = true, bool onCash = true)
    {
        if (refused)
            return this;
        current.ArrivalSound = onArrival;
        current.CashSound = onCash;
        return this;
    }
}
