/*
 * Animates the offer tab's chest and timer and keeps the countdown text current while the tab is
 * shown. Awake hooks the tab's shown and hidden events and collapses both elements to zero scale.
 * Showing subscribes to time updates, fetches the offer timer and pops the elements in, with the
 * timer appearing 0.3 s later at 0.8 scale. Hiding unsubscribes and collapses the elements again.
 * Once the timer is done, updates stop and the offer is ended.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OfferPurchaseTab : MonoBehaviour
{
	[SerializeField]
	private Transform ches;

	[SerializeField]
	private Transform timer;

	[SerializeField]
	private Text timerText;

	private TabButtonSpript tabButtonScript;

	private TimerObject timerOffer;

	private void Awake()
	{
		tabButtonScript = GetComponent<TabButtonSpript>();
		tabButtonScript.TabOpenedEvent += OnTabButtonShowedHandler;
		tabButtonScript.TabHiddenEvent += OnTabButtonHiddenHandler;
		ResetSizeElements();
	}

	private void OnUpdateTimeControllerHandler()
	{
		TimeSpan timeLeft = TimeController.Instance.GetTimeLeft(timerOffer, TimeController.Instance.GetCurrentTime());
		timerText.text = GameHelper.GetTimeStringLikeTimer((int)timeLeft.TotalHours, timeLeft.Minutes, timeLeft.Seconds);
		if (timerOffer.IsDone)
		{
			TimeController.Instance.OnUpdateEvent -= OnUpdateTimeControllerHandler;
			OfferPurchasesController.StopOfferPurchase();
		}
	}

	private void OnTabButtonShowedHandler()
	{
		TimeController.Instance.OnUpdateEvent += OnUpdateTimeControllerHandler;
		timerOffer = TimeController.Instance.GetTimer(TypeTimer.OfferPurchase1000DiamondTimer);
		ches.DOScale(1f, 0.25f).SetEase(Ease.OutBack);
		timer.DOScale(0.8f, 0.25f).SetEase(Ease.OutBack).SetDelay(0.3f);
	}

	private void OnTabButtonHiddenHandler()
	{
		TimeController.Instance.OnUpdateEvent -= OnUpdateTimeControllerHandler;
		ResetSizeElements();
	}

	private void ResetSizeElements()
	{
		// Zero scale keeps both elements invisible until the tab is shown.
		ches.localScale = (timer.localScale = Vector3.zero);
	}
}
